/*
 * Runs a stationary shooter that, once its renderer has become visible, fires a bullet every
 * shootingTimeMax seconds at bulletSpeed. Each shot raises a Shooting flag on its own Animator and
 * on the grass Animator. When Health reaches zero, it freezes both animators and disables its
 * colliders once.
 */
using UnityEngine;

public class AI_Turret_Underground : MonoBehaviour
{
    Animator anim;
    public Animator grassAnim;
    Health health;
    public float bulletSpeed;
    public float shootingDelayMaxHard, shootingDelayMaxNormal, shootingDelayEasy;
    float shootingTimeMax;
    float shootingTime;
    public GameObject bulletPrefab;
    public Transform shootingPos;
    bool dead, aggred;
    void Start()
    {
        SetDifficulty();
        anim = GetComponent<Animator>();
        health = GetComponent<Health>();
        // SetDifficulty runs first so shootingTimeMax is set before the timer is seeded at half of
        // it, which makes the first shot come after half an interval.
        shootingTime = shootingTimeMax * 0.5f;
    }
    private void OnBecameVisible()
    {
        aggred = true;
    }
    private void SetDifficulty()
    {
        switch (Manager.difficulty)
        {
            case 0:
                shootingTimeMax = shootingDelayEasy;
                break;
            case 1:
                shootingTimeMax = shootingDelayMaxNormal;
                break;
            case 2:
                shootingTimeMax = shootingDelayMaxHard;
                break;
        }
    }
    public void DisableColliders()
    {
        foreach (Collider2D collider in GetComponentsInChildren<Collider2D>())
        {
            collider.enabled = false;
        }
    }
    void ShootAnimEnd()
    {
        // Clears the Shooting flags that Shoot sets.
        anim.SetBool("Shooting", false);
        grassAnim.SetBool("Shooting", false);
    }
    void Shoot()
    {
        anim.SetBool("Shooting", true);
        grassAnim.SetBool("Shooting", true);

        GameObject bullet;
        Quaternion rot = transform.rotation;
        // A scale x of exactly 1 fires at a fixed z of 180. Any other scale, such as a mirrored
        // -1, uses the turret's own rotation.
        if(transform.localScale.x == 1)
        {
            rot = Quaternion.Euler(0f, 0f, 180f);
        }
        bullet = Instantiate(bulletPrefab, shootingPos.position, rot);

        bullet.GetComponent<EnemyBulletThick>().selfGuidedAtSpawn = false;
        bullet.GetComponent<EnemyBulletThick>().speed = bulletSpeed;
    }
    void Update()
    {
        if (Manager.GetPauseState())
            return;
        if (!aggred)
            return;

        // After the first dead frame this branch does nothing, so the turret never shoots again.
        if(health.health <= 0)
        {
            if(!dead)
            {
                dead = true;
                anim.enabled = false;
                grassAnim.enabled = false;
                DisableColliders();
                return;
            }
        }
        else
        {
            shootingTime += Time.deltaTime;
            if(shootingTime >= shootingTimeMax)
            {
                Shoot();
                shootingTime = 0f;
            }
        }
    }
}
