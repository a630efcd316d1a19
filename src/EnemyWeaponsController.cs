using UnityEngine;

/// <summary>
/// The weapon of an enemy vehicle's rider: while its vehicle sets TargetDetected, it fires
/// bulletPrefab from shootPoint every delayBetweenShoot seconds.
/// </summary>
public class EnemyWeaponsController : MonoBehaviour
{
    public bool TargetDetected;
    public GameObject bulletPrefab;
    public Transform shootPoint;
    public float delayBetweenShoot = 2f;
    float shootTime;

    void Update()
    {
        if (TargetDetected)
        {
            Shoot();
        }
    }

    void Shoot()
    {
        shootTime += Time.deltaTime;

        if (shootTime > delayBetweenShoot)
        {
            Instantiate(bulletPrefab, shootPoint.position, shootPoint.rotation);
            shootTime = 0;
        }
    }
}
