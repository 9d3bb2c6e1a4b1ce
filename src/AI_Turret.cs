/*
 * Runs a walking turret enemy as a small state machine of still, shoot and walk flags that Update
 * advances with timers. It starts still, switches to shoot after stillTimeMax, and fires once
 * after shootingTimeMax. It then waits until ReadyForWalk starts a leftward walk of walkTimeMax,
 * which ends in the still state again. FullStop makes later walk requests fall straight back to
 * still. The turret stays disabled until visible, is destroyed when it leaves view, and shows a
 * fixed death sprite once its health is gone.
 */
using UnityEngine;

public class AI_Turret : MonoBehaviour
{
	public SpriteRenderer spRenderer;
	public Sprite deathSprite;
    private Animator anim;
    private Health health;
    public float shootingTimeMax;
    public float walkTimeMax;
    public float stillTimeMax;
    public float speed;
    public float shootingTimeMaxNormal;
    public float shootingTimeMaxEasy;
    private float shootingTime;
    private float walkTimeCurrent;
    private float stillTimeCurrent;
    public GameObject bulletPrefab;
    public Transform shootingPos;
    public bool stopped;
    private bool walk;
    private bool shoot;
    private bool still;
    private Vector2 pos;

    // Start is called before the first frame update
    void Start()
    {
        SetDifficulty();
        still = true;
        this.enabled = false;
        anim = GetComponent<Animator>();
        health = GetComponent<Health>();
    }

    private void SetDifficulty()
    {
        // Difficulty 2, or any other value, has no case, so shootingTimeMax keeps its inspector
        // value.
        switch (Manager.difficulty)
        {
            case 0:
                shootingTimeMax = shootingTimeMaxEasy;
                break;

            case 1:
                shootingTimeMax = shootingTimeMaxNormal;
                break;
        }
    }

    void OnBecameVisible()
    {
        this.enabled = true;
    }

	private void OnBecameInvisible()
	{
		Destroy(gameObject);
	}

	public void ReadyForWalk()
    {
        walk = true;
    }

    public void FullStop()
    {
        stopped = true;
        still = true;
        stillTimeCurrent = 0;
        walk = false;
        shoot = false;
        shootingTime = 0;
        anim.SetBool("Walk", false);
    }

    private void Shoot()
    {
        anim.SetTrigger("Shoot");

        GameObject bullet;
        Quaternion rotation = transform.rotation;
        // Facing is read from an exact x scale. A scale of 1 turns the bullet 180 degrees, while
        // -1 keeps the turret's rotation but mirrors the bullet.
        if (transform.localScale.x == 1.0f)
        {
            rotation = Quaternion.Euler(0.0f, 0.0f, 180.0f);
        }
        bullet = Instantiate(bulletPrefab, shootingPos.position, rotation);
        bullet.GetComponent<EnemyBulletThick>().selfGuidedAtSpawn = false;
        bullet.GetComponent<EnemyBulletThick>().speed = 20f;
        if (transform.localScale.x == -1)
        {
            bullet.transform.localScale = new Vector3(-1f, 1, 1);
        }
    }

    // Update is called once per frame
    void Update()
    {
		// Runs every frame after death, keeping the Animator off so the sprite stays on
		// deathSprite.
		if (health.health <= 0) {
			anim.enabled = false;
			spRenderer.sprite = deathSprite;
            return;
        }
        if (walk)
        {
            // A walk requested after FullStop turns straight into a still phase without moving.
            if (stopped)
            {
                walk = false;
                still = true;
            }
            else
            {
                anim.SetBool("Walk", true);
                pos = transform.position;
                pos.x -= speed * Time.deltaTime;
                transform.position = pos;
                walkTimeCurrent += Time.deltaTime;
                if (walkTimeCurrent >= walkTimeMax)
                {
                    walkTimeCurrent = 0;
                    walk = false;
                    anim.SetBool("Walk", false);
                    still = true;
                }
            }
        }
        if(shoot)
        {
            shootingTime += Time.deltaTime;
            if (shootingTime >= shootingTimeMax)
            {
                Shoot();
                shootingTime = 0;
                shoot = false;
            }
        }
        // The still block runs after the shoot block, so the shot timer it starts begins counting
        // on the next frame.
        if(still)
        {
            anim.SetBool("Still", true);
            stillTimeCurrent += Time.deltaTime;
            if(stillTimeCurrent >= stillTimeMax)
            {
                anim.SetBool("Still", false);
                still = false;
                stillTimeCurrent = 0;
                shoot = true;
            }
        }
    }
}
