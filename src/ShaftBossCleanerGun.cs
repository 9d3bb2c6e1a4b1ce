/*
 * Once started is set, fires a bullet every shotDelayMax seconds from this object's position. The
 * bullet follows this object's rotation when right is set and a fixed 180-degree z rotation
 * otherwise. Each spawned EnemyBulletSelfAngled gets selfGuidedAtSpawn turned off and its speed
 * set to bulletSpeed.
 */
using UnityEngine;

public class ShaftBossCleanerGun : MonoBehaviour
{
    int numberOfShotsCurrent = 0;
    public float shotDelayMax;
    public float bulletSpeed;
    public float shotDelayCurrent = 0f;
    public bool started;
    public bool right;
    public GameObject bulletGO;

    private void Shoot()
    {
        Quaternion rot = transform.rotation;
        if (!right)
        {
            rot = Quaternion.Euler(0f, 0f, 180);
        }
        GameObject bullet = Instantiate(bulletGO, transform.position, rot);
        bullet.GetComponent<EnemyBulletSelfAngled>().selfGuidedAtSpawn = false;
        bullet.GetComponent<EnemyBulletSelfAngled>().speed = bulletSpeed;
    }

    private void Update()
    {
        if (started)
        {
            shotDelayCurrent += Time.deltaTime;
            // The timer is reset to zero rather than reduced by shotDelayMax, so leftover time is
            // dropped. At low frame rates the gaps between shots run slightly longer than
            // shotDelayMax.
            if (shotDelayCurrent >= shotDelayMax)
            {
                shotDelayCurrent = 0f;
                Shoot();
            }
        }
    }

}
