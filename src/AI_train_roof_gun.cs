/*
 * Fires bullets from a train-roof gun at a fixed interval set by difficulty, starting only once
 * the gun becomes visible. Update stops while paused. When health reaches zero, it disables the
 * animator and colliders once and stops firing. Otherwise a timer calls Shoot, which orients a
 * bullet at shootingPos and sets its speed.
 */
using UnityEngine;

public class AI_train_roof_gun : MonoBehaviour
{
    public Animator anim;
    private Health health;
    public float shootingTimeMax;
    public float bulletSpeed;
    public float shootingDelayMaxNormal;
    public float shootingDelayEasy;
    private float shootingTime;
    public GameObject bulletPrefab;
    public Transform shootingPos;
    private bool dead;

    // Start is called before the first frame update
    void Start()
    {
        this.enabled = false;
        SetDifficulty();
        anim = GetComponent<Animator>();
        health = GetComponent<Health>();
        // Runs after SetDifficulty, so the timer starts halfway through the chosen interval: with
        // 2 s, the first shot comes 1 s after the gun is enabled.
        shootingTime = shootingTimeMax * 0.5f;
    }

    void OnBecameVisible()
    {
        this.enabled = true;
    }

    private void SetDifficulty()
    {
        // Difficulty 2, or any other value, leaves shootingTimeMax at its inspector value.
        switch (Manager.difficulty)
        {
            case 0:
                shootingTimeMax = shootingDelayEasy;
                break;

            case 1:
                shootingTimeMax = shootingDelayMaxNormal;
                break;
        }
    }

    public void DisableColliders()
    {
        Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
        foreach (Collider2D c in colliders)
        {
            c.enabled = false;
        }
    }

    private void ShootAnimEnd()
    {
        anim.SetBool("Shooting", false);
    }

    private void Shoot()
    {
        anim.SetBool("Shooting", true);

        Quaternion rotation = transform.rotation;
        // An x scale of exactly 1 flips the bullet 180 degrees, and any other scale uses the gun's
        // own rotation.
        if (transform.localScale.x == 1.0f)
        {
            rotation = Quaternion.Euler(0.0f, 0.0f, 180.0f);
        }

            GameObject bullet = Instantiate(bulletPrefab, shootingPos.position, rotation);
            bullet.GetComponent<EnemyBulletThick>().speed = bulletSpeed;
    }

    // Update is called once per frame
    void Update()
    {
		if (Manager.GetPauseState()) { return; }
        if(health.health <= 0)
        {
            // The dead flag makes the shutdown run only once, while the health check keeps firing
            // stopped on every later frame.
            if (!dead)
			{
				dead = true;
				anim.enabled = false;
				DisableColliders();
			}
		}
        else
        {
            shootingTime += Time.deltaTime;
            if (shootingTime >= shootingTimeMax)
            {
                Shoot();
                shootingTime = 0;
            }
        }
    }
}
