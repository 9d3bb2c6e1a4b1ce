/*
 * A physics-driven projectile. Each frame, a zero-length circle cast at its collider radius tests
 * for overlap with layerMask. Any hit spawns the optional impact and destroys the bullet, but only
 * Player hits take damage. The bullet is also destroyed once no camera sees it.
 */
using UnityEngine;

public class BulletBallistic : MonoBehaviour
{
    private CircleCollider2D coll;
    public LayerMask layerMask;
    public int damage;
    public GameObject impactDefault;
    private Rigidbody2D rb;
    // Use this for initialization
    void Start()
    {
        coll = GetComponent<CircleCollider2D>();
        rb = GetComponent<Rigidbody2D>();
    }

    private void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }

    public void AddLimitedForce(Vector2 force, float maxXSpd)
    {
        // Predicts the velocity after one physics step; if x would pass the cap, force.x becomes
        // the force that lands exactly on it. Example: mass 1, fixedDeltaTime 0.02, x velocity 4,
        // cap 5 and force.x 100 predict 6, so force.x becomes (5 - 4) * 1 / 0.02 = 50. The y force
        // is left as is.
        Vector2 predictedVelocity = rb.velocity + force * Time.fixedDeltaTime / rb.mass;

        if (predictedVelocity.x > maxXSpd)
        {
            force.x = (maxXSpd - (rb.velocity.x)) * rb.mass / Time.fixedDeltaTime;
        }
        else if (predictedVelocity.x < -maxXSpd)
        {
            force.x = (-maxXSpd - (rb.velocity.x)) * rb.mass / Time.fixedDeltaTime;
        }

        rb.AddForce(force);
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit2D hit = Physics2D.CircleCast(transform.position, coll.radius, transform.right, 0f, layerMask);

        if (hit.collider != null)
        {
            if (hit.collider.CompareTag("Player"))
            {
                hit.transform.GetComponent<HealthChild>().Damage(damage, hit.point);
            }
            transform.position = hit.point;
            if (impactDefault != null)
            {
                Instantiate(impactDefault, transform.position, transform.rotation);
            }
            Destroy(this.gameObject);
        }

    }
}
