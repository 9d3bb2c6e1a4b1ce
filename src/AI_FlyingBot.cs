/*
 * Flying enemy that steers toward Manager.player with a constant force and fires a bullet aimed at
 * the player on a fixed timer. Update owns the shooting timer, while FixedUpdate applies the
 * force, caps speed, and picks facing and animation from the resulting velocity.
 */
using UnityEngine;

public class AI_FlyingBot : MonoBehaviour
{
    Rigidbody2D rgBody2D;
    public Vector2 velocity;
    public float velocityMax;
    public float speed, speedRandomizer, velocityMaxRandomizer,
        shootingDelayMax;

    Animator animator;
    private float shootingDelayCurrent;
    public GameObject goBullet;
    public Transform shootingPos;

    // Start is called before the first frame update
    void Start()
    {
        // Each instance gets its own speed and cap, spread uniformly within plus or minus the
        // randomizer values.
        speed += Random.Range(-speedRandomizer, speedRandomizer);
        velocityMax += Random.Range(-velocityMaxRandomizer, velocityMaxRandomizer);

        rgBody2D = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
    }

    Vector2 DirectionToTarget(Vector2 _target)
    {
        Vector2 ret = _target - (Vector2)transform.position;
        ret.Normalize();
        return ret;
    }

    private void Shoot()
    {
        Vector3 dir = Manager.player.transform.position - transform.position;
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        // The bullet is rotated about Z by the atan2 angle, so its local right axis points at the
        // player.
        Instantiate(goBullet, shootingPos.position, Quaternion.AngleAxis(angle, Vector3.forward));
    }

    private void Update()
    {
        shootingDelayCurrent += Time.deltaTime;

        if (shootingDelayCurrent > shootingDelayMax)
        {
            shootingDelayCurrent = 0f;
            Shoot();
        }
    }

    void FixedUpdate()
    {
        rgBody2D.AddForce(DirectionToTarget(Manager.player.transform.position) * speed, ForceMode2D.Force);
        velocity = rgBody2D.velocity;
        // Each axis is clamped separately, so diagonal speed can reach about 1.41 times
        // velocityMax.
        velocity.x = Mathf.Clamp(velocity.x, -velocityMax, velocityMax);
        velocity.y = Mathf.Clamp(velocity.y, -velocityMax, velocityMax);

        // Mostly horizontal motion flips the sprite through X scale. Mostly vertical motion, or
        // equal axes, sets Mid instead and keeps the last facing.
        if (Mathf.Abs(velocity.x) > Mathf.Abs(velocity.y))
        {
            animator.SetBool("Mid", false);
            if (velocity.x < 0)
            {
                this.transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                this.transform.localScale = new Vector3(1, 1, 1);
            }
        }
        else
        {
            animator.SetBool("Mid", true);
        }

        rgBody2D.velocity = velocity;
    }
}
