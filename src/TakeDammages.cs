using UnityEngine;

public class TakeDammages : MonoBehaviour
{
    private BoatHealth bh;

    [SerializeField] private GameObject boom;

    private void Start()
    {
        bh = GetComponent<BoatHealth>();
    }


    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Bullet")) // si on touche un objet avec le tag bullet
        {
            GameObject bombVFX = Instantiate(boom, collision.transform.position, Quaternion.identity); // explosion de la bullet au contact du boat
            // The bullet is destroyed right after the explosion is placed at its position, so a
            // single bullet deals only one hit.
            Destroy(collision.gameObject);

            bh.takeDamage();


            Destroy(bombVFX, 3.0f); // detruit le VFX au bout de 3.0f secondes
        }
    }
}
