using TMPro;
using UnityEngine;

public class BoatHealth : MonoBehaviour
{
    // nombre de vie
    [SerializeField] private int vie = 5;
    [SerializeField] private bool isPlayer = false;

    // affichage de la vie sur le bateau de base
    [SerializeField] private TMP_Text healthText;

    public void takeDamage() // retirer de l,a vie
    {
        vie--;

        if (isPlayer)
        {
            SetHealthUI();
        }

        // The check is for exactly zero, so the boat sinks only once and later hits push health
        // negative without sinking again.
        if (vie == 0) // si la vie tombe a 0
        {
            Sink(); // lance la coulée du bateau
        }
    }


    private void Sink()
    {
        print("Bloup !");
        if (!isPlayer)
        {
            gameObject.GetComponent<FollowBoat>().enabled = false; // pour faire couler le bateau
            // Detaching the marker keeps it from sinking with the hull; this throws if no child
            // has that name.
            transform.Find("EnnemyPosition").parent = null; // pour faire disparaitre le niumero au dessus du bateau
        }

        Rigidbody boatRb = gameObject.GetComponent<Rigidbody>(); // recupérer le composant Rigidbody de mon bateau
        boatRb.mass = 4f; // je change la masse du bateau
        // Only after these changes do physics take over and pull the boat down instead of holding
        // it in place.
        boatRb.isKinematic = false; // on désactive le kinematic
        boatRb.useGravity = true; // on active la gravité
        boatRb.constraints = RigidbodyConstraints.None; // on désacctive les contraintes
    }

    private void SetHealthUI()
    {
        // The maximum shown is fixed at 5, so changing vie in the inspector leaves the display
        // wrong.
        healthText.text = vie + "/5";
    }
}
