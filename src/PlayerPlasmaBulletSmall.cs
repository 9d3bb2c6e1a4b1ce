/*
 * Moves a piercing player projectile forward each frame with a box cast. The cast damages each
 * enemy or damageable collider once and the bullet keeps flying through it. Over its whole life
 * the bullet damages at most one object on the misc layers. Update counts the lifetime and calls
 * Move until maxLifeTime is reached, then spawns the optional impact effect and destroys the
 * bullet; leaving every camera's view also destroys it. listOfDamagedObjects stops the same target
 * from being hit again on later frames while the box still overlaps it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerPlasmaBulletSmall : MonoBehaviour
{
    public Vector2 sizeOfRaycastingShape;
    public GameObject impactDefault;
    public float speed;
    public float maxLifeTime;
    public float currentLifeTime;
    public int damage;
    public LayerMask layerMask;
    public LayerMask miscMask;
    RaycastHit2D hit;
    RaycastHit2D[] hitMisc;
    /// <summary>
    /// Set after the first misc hit; from then on no misc box casts run, so the bullet damages at
    /// most one misc object over its life.
    /// </summary>
    bool miscHitted;
    /// <summary>
    /// Targets this bullet has already damaged; AlreadyDamaged checks this list so a target
    /// overlapped for several frames takes damage only once.
    /// </summary>
    public List<GameObject> listOfDamagedObjects = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        currentLifeTime = 0;
    }

    private void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Linear scan comparing with Unity object equality; an empty list returns false.
    /// </summary>
    bool AlreadyDamaged(GameObject _go)
    {
        foreach (GameObject go in listOfDamagedObjects)
        {
            if (go == _go)
            {
                return true;
            }
        }
        return false;
    }

    void Move()
    {
        // Sweeps the box from the current position along the bullet's right axis by this frame's
        // travel distance, so colliders between this frame's and the next frame's position are
        // found; only the first collider in layerMask is reported.
        hit = Physics2D.BoxCast(transform.position, sizeOfRaycastingShape, 0, transform.right, speed * Time.deltaTime, layerMask);

        if (hit.collider != null)
        {
            if (hit.collider.CompareTag("Enemy") || hit.collider.CompareTag("Damageable"))
            {
                if (!AlreadyDamaged(hit.collider.gameObject))
                {
                    // Assumes the tagged collider carries a HealthChild; the contact point is
                    // passed along with the damage.
                    hit.collider.gameObject.GetComponent<HealthChild>().Damage(damage, hit.point);
                    listOfDamagedObjects.Add(hit.collider.gameObject);
                }


                // The bullet still moves the full frame distance after a hit, which is what lets
                // it pass through enemies.
                transform.position = transform.position + transform.right * speed * Time.deltaTime;

                if (!miscHitted)
                {
                    // The misc cast starts from the already advanced position, so it checks the
                    // stretch the bullet will cover next frame.
                    hitMisc = Physics2D.BoxCastAll(transform.position, sizeOfRaycastingShape, 0, transform.right, speed * Time.deltaTime, miscMask);
                    foreach (RaycastHit2D miscHit in hitMisc)
                    {
                        if (miscHit.collider != null && !miscHitted)
                        {
                            // Only the first collider reported takes damage; the flag stops the
                            // loop from damaging the others.
                            miscHit.collider.gameObject.GetComponent<Misc>().Damage(damage);
                            miscHitted = true;
                        }
                    }
                }
            }
            else
            {

                // A collider without either tag takes no damage and does not stop the bullet.
                transform.position = transform.position + transform.right * speed * Time.deltaTime;

                if (!miscHitted)
                {
                    hitMisc = Physics2D.BoxCastAll(transform.position, sizeOfRaycastingShape, 0, transform.right, speed * Time.deltaTime, miscMask);
                    foreach (RaycastHit2D miscHit in hitMisc)
                    {
                        if (miscHit.collider != null && !miscHitted)
                        {
                            miscHit.collider.gameObject.GetComponent<Misc>().Damage(damage);
                            miscHitted = true;
                        }
                    }
                }
            }
        }
        else
        {

            // No collider ahead: move the full frame distance and run the same one-time misc
            // check.
            transform.position = transform.position + transform.right * speed * Time.deltaTime;
            if (!miscHitted)
            {
                hitMisc = Physics2D.BoxCastAll(transform.position, sizeOfRaycastingShape, 0, transform.right, speed * Time.deltaTime, miscMask);
                foreach (RaycastHit2D miscHit in hitMisc)
                {
                    if (miscHit.collider != null && !miscHitted)
                    {
                        miscHit.collider.gameObject.GetComponent<Misc>().Damage(damage);
                        miscHitted = true;
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Lifetime counts up in seconds; for example, maxLifeTime 0.5 at 60 fps gives about 30
        // Move calls before the timeout.
        if (currentLifeTime < maxLifeTime)
        {
            currentLifeTime = currentLifeTime + Time.deltaTime;
            Move();
        }

        else
        {
            if (impactDefault != null)
            {
                // The impact effect is optional and spawns only on timeout, not when the bullet
                // leaves the view.
                Instantiate(impactDefault, transform.position, transform.rotation);
            }

            Destroy(this.gameObject);
        }
    }
}
