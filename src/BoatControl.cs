using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BoatControl : MonoBehaviour
{
    // DEPLACEMENT DU BATEAU

    [SerializeField] GameObject[] sails; // déclaration d'un tableau d'objet appelé sails qui correspond aux voiles
    [SerializeField] ConstantForce cf;
    [SerializeField] Rigidbody rig; // rigidbody est le composant physique de Unity
    [SerializeField] float speed = 0.3f;

    [SerializeField] private Transform[] leftGuns;
    [SerializeField] private Transform[] rightGuns;
    [SerializeField] private GameObject bullet;
    private float shotPower = 3000.0f;
    [SerializeField] private Transform frontGun;
    [SerializeField] private GameObject shootVFX;
    [SerializeField] private AudioClip shotSfx;
    private AudioSource audioSrc;

    private bool canShoot = true;

    private float reloadTime = 2f;


    void Start()
    {
        audioSrc = GetComponent<AudioSource>();
        Cursor.lockState = CursorLockMode.Confined; // retraction de la souris
    }
    private float dir = 0;

    // Update is called once per frame
    void Update()
    {
        handleSails();
        handleSteering();
        handleShoot();
    }

    private void handleSails()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // The constant force is the only thing driving the boat, so turning it off both stops
            // the boat and disables steering.
            cf.enabled = !cf.enabled;


            Vector3 scaleTo = cf.enabled ? Vector3.one : new Vector3(1, 0.2f, 0.2f); // si ca avance les voiles sont a fond et les voiles sont plat quand on est en belle

            foreach (var sail in sails)
            {
                iTween.ScaleTo(sail, scaleTo, 2.0f);
            }
        }
    }

    private void handleSteering()
    {
        if (cf.enabled)
        {
            // The smoothing step is scaled by frame time and clamped to 1 by SmoothStep, so at 60
            // fps dir moves about a sixth of the way toward the input each frame.
            dir = Mathf.SmoothStep(dir, Input.GetAxis("Horizontal"), Time.deltaTime * 10f);
            // Angular velocity is overwritten, not added to, so turning stays capped at speed
            // radians per second (0.3 with full input).
            Vector3 boatRotation = dir * speed * new Vector3(0, 1, 0); //  fait tourner le bateau
            rig.angularVelocity = boatRotation;
        }
    }

    private void handleShoot() // gere les tir du bateau
    {
        if (Input.GetMouseButtonDown(0)) // bouton gauche de la souris
        {
            foreach (var gun in leftGuns)
            {
                ShotBullet(gun);
            }
            // While reloading, a click neither fires nor restarts the 2 second wait.
            Rechargement();
        }
        if (Input.GetMouseButtonDown(1)) // bouton droit de la souris
        {
            foreach (var gun in rightGuns)
            {
                ShotBullet(gun);
            }
            Rechargement();
        }
        if (Input.GetMouseButtonDown(2)) // bouton milieu de la souris
        {
            ShotBullet(frontGun);
            Rechargement();
        }

    }

    private void ShotBullet(Transform t)
    {
        // The reload flag is checked per gun, so a whole broadside fires before Rechargement
        // clears it.
        if (!canShoot) return;

        audioSrc.PlayOneShot(shotSfx);

        Destroy(Instantiate(shootVFX, t.position, Quaternion.identity), 3f); // destruction de l'effet de tir

        // instaciation d'une bullet
        GameObject Bullet = Instantiate(bullet, t.position, Quaternion.identity);
        Bullet.GetComponent<Rigidbody>().AddForce(t.forward * shotPower);

        Destroy(Bullet, 10.0f); // delai du missile
    }

    void Reload()
    {
        canShoot = true;
        canShootIndicator.interactable = true;
    }

    [SerializeField] private Button canShootIndicator;

    private void Rechargement()
    {
        if (!canShoot) return;
        canShootIndicator.interactable = false;
        canShoot = false;
        // Reload is called by name, so renaming that method silently stops the guns from
        // reloading.
        Invoke("Reload", reloadTime);
    }

    // fonction pour la collision avec l'ile
    private void OnTriggerEnter(Collider col)
    {
        // Any trigger tagged island ends the battle and loads the island scene at once.
        if (col.gameObject.CompareTag("island"))
        {
            SceneManager.LoadScene("island1");
        }
    }

}
