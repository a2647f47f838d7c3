using UnityEngine;

public class FollowBoat : MonoBehaviour
{
    [SerializeField] private Transform positionToFollow;
    [SerializeField] private float followSpeed;

    [SerializeField] private GameObject bullet;
    [SerializeField] private GameObject shootVFX;
    [SerializeField] private Transform gunPosition;
    private float shotPower = 4000.0f;

    private int fireRate = 3;       // firerate en dur car jinai pas réussir a besoin que les ennemies tire en meme temps que le joueur

    private bool startFollow = true; // gere la suivit du joueur

    private void ShootPlayer()
    {
        if (enabled && Vector3.Distance(positionToFollow.position, transform.position) < 60)
        {
            Destroy(Instantiate(shootVFX, gunPosition.position, Quaternion.identity), 3f); // destruction de l'effet de tir

            GameObject Bullet = Instantiate(bullet, gunPosition.position, Quaternion.identity);
            Bullet.GetComponent<Rigidbody>().AddForce(gunPosition.forward * shotPower);

            Destroy(Bullet, 10.0f); // delai du missile
        }
    }

    private void Start()
    {
        // Every enemy fires every 3 seconds from start, but only shots taken while enabled and
        // within 60 units actually spawn a bullet.
        InvokeRepeating("ShootPlayer", fireRate, fireRate);
    }

    /// <summary>
    /// Nothing shown calls this; each call multiplies the follow speed by ten again.
    /// </summary>
    private void goFast()
    {
        followSpeed *= 10;
    }

    private void LateUpdate()
    {
        if (startFollow)
        {
            // Lerping by speed times frame time moves a fixed fraction of the remaining gap each
            // frame, so the enemy closes in fast from afar and slows near the target, matching its
            // rotation too.
            transform.position = Vector3.Lerp(transform.position, positionToFollow.position, followSpeed * Time.deltaTime);
            transform.rotation = Quaternion.Lerp(transform.rotation, positionToFollow.rotation, followSpeed * Time.deltaTime);
        }
    }
}
