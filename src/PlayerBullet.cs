/*
 * Moves a projectile along its right axis with a box cast that covers the whole distance it
 * travels in each frame. A hit on layerMask damages Enemy or Damageable targets, moves the bullet
 * to the contact distance and marks it for removal. The next Update then spawns impactDefault and
 * destroys the bullet. Separately, each bullet damages at most one object on miscMask. Expiring or
 * leaving the view also removes the bullet.
 */
using UnityEngine;

public class PlayerBullet : MonoBehaviour
{
    public Vector2 sizeOfRaycastingShape;
    

    public GameObject impactDefault;

    public float speed;
    public float maxLifeTime;
    public float currentLifeTime;

    public int damage;

    public LayerMask layerMask;
    public LayerMask miscMask;

    bool needToDestroy;
    bool miscHitted;

    RaycastHit2D hit;
    RaycastHit2D[] hitMisc;

    // Use this for initialization
    void Start()
    {
        currentLifeTime = 0;
    }

    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    void Move()
    {
        hit = Physics2D.BoxCast(transform.position, sizeOfRaycastingShape, 0, transform.right, speed * Time.deltaTime, layerMask);
        if (hit.collider != null)
        {
            // Tagged targets must carry a HealthChild; other colliders on layerMask only stop the
            // bullet.
            if (hit.collider.CompareTag("Enemy") || hit.collider.CompareTag("Damageable"))
                hit.collider.gameObject.GetComponent<HealthChild>().Damage(damage,hit.point);

            // Example: a bullet at (0,0) that hits at (3,0) advances 3 units along its right axis
            // to the contact point.
            Vector2 deltaToHit = hit.point - (Vector2)transform.position;
            transform.position += transform.right* deltaToHit.magnitude;

            needToDestroy = true;

            if (!miscHitted)
            {
                // The origin hit.point - deltaToHit equals the position before the move, so this
                // cast spans the segment the bullet just travelled.
                hitMisc = Physics2D.BoxCastAll(hit.point - deltaToHit, sizeOfRaycastingShape, 0, transform.right, deltaToHit.magnitude, miscMask);
                foreach (var m in hitMisc)
                {
                    if (m.collider != null)
                    {
                        // Checked for each result, so only the first result with a collider is
                        // damaged, and never a second one for this bullet.
                        if (!miscHitted)
                        {
                            m.collider.gameObject.GetComponent<Misc>().Damage(damage);
                            miscHitted = true;
                        }

                    }
                }
            }
        }
        else
        {
            transform.position += transform.right * speed * Time.deltaTime;
            if (!miscHitted)
            {
                hitMisc = Physics2D.BoxCastAll(transform.position, sizeOfRaycastingShape, 0, transform.right, speed * Time.deltaTime, miscMask);
                foreach (var m in hitMisc)
                {
                    if (m.collider != null)
                    {
                        if (!miscHitted)
                        {
                            m.collider.gameObject.GetComponent<Misc>().Damage(damage);
                            miscHitted = true;
                        }
                    }
                }
            }
        }
    }

    private void Update()
    {
        // After a hit, removal waits one frame, so the impact spawns at the contact position that
        // Move set.
        if (needToDestroy == false)
        {
            if (currentLifeTime < maxLifeTime)
            {
                currentLifeTime += Time.deltaTime;
                Move();
            }
            else
            {
                if (impactDefault != null)
                {
                    Instantiate(impactDefault, transform.position, transform.rotation);
                }
                Destroy(gameObject);
            }
        }
        else
        {
            if (impactDefault != null)
            {
                Instantiate(impactDefault, transform.position, transform.rotation);
            }
            Destroy(gameObject);
        }
    }
}
