/*
 * Fires bullets from two muzzles on independent timers, whose periods and bullet speed come from
 * Manager.difficulty. Start picks those values, reads Health, primes the first timer and disables
 * the component; OnBecameVisible turns it back on and OnBecameInvisible destroys the object. While
 * it is enabled and not paused, Update advances both timers, and each timer that runs out calls
 * Shoot, which sets that muzzle's animator flag and spawns a bullet whose rotation depends on the
 * cannon's facing.
 */
using UnityEngine;

public class WallCannon : MonoBehaviour
{
    private Health health;

    public Animator anim1, anim2;

    private float shootingTimeMax1, shootingTimeMax2;
    private float bulletSpeed;

    private float shootingTimeCurrent1, shootingTimeCurrent2;

    public GameObject bulletPrefab;
    public Transform shootingPos1, shootingPos2;

    public float shootingTimeMax1Hard, shootingTimeMax1Normal, shootingTimeMax1Easy;
    public float shootingTimeMax2Hard, shootingTimeMax2Normal, shootingTimeMax2Easy;
    public float bulletSpeedEasy, bulletSpeedNormal, bulletSpeedHard;

    // Use this for initialization
    void Start ()
    {
        SetDifficulty();

        health = GetComponent<Health>();

        // Starting at 10% of the period makes the first muzzle fire after 90% of it (a 2 s period
        // gives a first shot at 1.8 s), while the second muzzle starts from zero.
        shootingTimeCurrent1 = shootingTimeMax1 * 0.1f;

        enabled = false;
    }

    private void SetDifficulty()
    {
        // Difficulty values other than 0, 1 or 2 match no case and leave the bullet speed and both
        // periods at zero.
        switch (Manager.difficulty)
        {
            case 0: //easy
                bulletSpeed = bulletSpeedEasy;
                shootingTimeMax1 = shootingTimeMax1Easy;
                shootingTimeMax2 = shootingTimeMax2Easy;
                break;

            case 1: //normal
                bulletSpeed = bulletSpeedNormal;
                shootingTimeMax1 = shootingTimeMax1Normal;
                shootingTimeMax2 = shootingTimeMax2Normal;
                break;

            case 2: //hard
                bulletSpeed = bulletSpeedHard;
                shootingTimeMax1 = shootingTimeMax1Hard;
                shootingTimeMax2 = shootingTimeMax2Hard;
                break;
        }
    }

    void OnBecameVisible()
    {
        enabled = true;
    }

    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    private void Shoot(Vector3 _pos, bool _first)
    {
        if (_first)
        {
            anim1.SetBool("Shoot", true);
        }
        else
        {
            anim2.SetBool("Shoot", true);
        }

        GameObject bullet;

        Quaternion rotation = transform.rotation;

        // A local x scale of exactly 1 rotates the bullet 180 degrees about z; any other scale
        // keeps the cannon's own rotation.
        if (transform.localScale.x == 1)
        {
            rotation = Quaternion.Euler(0f, 0f, 180f);
        }

        bullet = Instantiate(bulletPrefab, _pos, rotation);

        bullet.GetComponent<EnemyBulletSelfAngled>().selfGuidedAtSpawn = false;
        bullet.GetComponent<EnemyBulletSelfAngled>().SetSpeed(bulletSpeed);
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Manager.GetPauseState())
        {
            return;
        }

        // Once health reaches zero both timers stop, but Update does not destroy the object
        // itself.
        if (health.health <= 0)
        {
            return;
        }

        shootingTimeCurrent1 += Time.deltaTime;

        if (shootingTimeCurrent1 >= shootingTimeMax1)
        {
            Shoot(shootingPos1.position, true);
            shootingTimeCurrent1 = 0;
        }

        shootingTimeCurrent2 += Time.deltaTime;

        if (shootingTimeCurrent2 >= shootingTimeMax2)
        {
            Shoot(shootingPos2.position, false);
            shootingTimeCurrent2 = 0;
        }
    }
}
