/*
 * Moves a single shotgun pellet with a box cast each frame and draws a trail through its last six
 * positions with a LineRenderer. The pellet stops at the first hit on a damageable target that
 * still has health, or on any collider without those tags. On such a hit it snaps to the contact
 * point, damages a tagged target and sets needToDestroy. Targets with no health left are flown
 * through. Update then spawns the impact once and keeps the pellet for about
 * postMortemIterationsMax more frames, while the stored trail positions collapse onto the stopped
 * point.
 */
using UnityEngine;

public class PlayerShotgunBulletOne : MonoBehaviour
{

    public LineRenderer lineRenderer;
    public Vector2 sizeOfRaycastingShape;
    public GameObject impactDefault;
    public float speed;
    public float maxLifeTime;
    public float currentLifeTime;
    public int damage;
    public int postMortemIterationsMax;

    public LayerMask layerMask;
    public LayerMask miscMask;

    bool needToDestroy;
    bool postMortem;
    bool miscHitted;
    RaycastHit2D hit;
    RaycastHit2D[] hitMisc;

    public WeaponType weaponType;
    /// <summary>
    /// Trail history, newest first: lastPos is the position at the start of this frame and lastPos4
    /// the oldest; together with the current position they fill six LineRenderer points.
    /// </summary>
    Vector3 lastPos;
    Vector3 lastPos1;
    Vector3 lastPos2;
    Vector3 lastPos3;
    Vector3 lastPos4;

    int postMortemIterationsCurrent;
    void Start()
    {
        // Every slot starts at the spawn point, so the first trail collapses to that point instead
        // of reaching back to the world origin.
        lastPos = transform.position;
        lastPos1 = transform.position;
        lastPos2 = transform.position;
        lastPos3 = transform.position;
        lastPos4 = transform.position;
        currentLifeTime = 0;
    }

    private void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }

    void Move()
    {
        hit = Physics2D.BoxCast(transform.position, sizeOfRaycastingShape, 0, transform.right, speed * Time.deltaTime, layerMask);

        if (hit.collider != null)
        {
            if (hit.collider.CompareTag("Enemy") || hit.collider.CompareTag("Damageable"))
            {
                // Only a target whose health is above zero stops the pellet; a dead target is
                // passed as if the space were empty.
                if (hit.collider.gameObject.GetComponent<HealthChild>().health.health > 0)
                {
                    hit.collider.gameObject.GetComponent<HealthChild>().Damage(damage, weaponType);
                    // offset points to the contact. Moving its length along transform.right places
                    // the pellet at the hit; for example, a hit 0.3 units ahead moves it 0.3 units
                    // instead of the full frame distance.
                    Vector2 offset = hit.point - (Vector2)transform.position;
                    transform.position = transform.position + transform.right * (offset.magnitude);
                    needToDestroy = true;

                    if (!miscHitted)
                    {
                        // hit.point - offset is the position before the snap, so the misc cast
                        // covers exactly the stretch just travelled.
                        hitMisc = Physics2D.BoxCastAll(hit.point - offset, sizeOfRaycastingShape, 0, transform.right, offset.magnitude, miscMask);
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
                else
                {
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
                // Any other collider in layerMask stops the pellet the same way but takes no
                // damage.
                Vector2 offset = hit.point - (Vector2)transform.position;
                transform.position = transform.position + transform.right * (offset.magnitude);
                needToDestroy = true;

                if (!miscHitted)
                {
                    hitMisc = Physics2D.BoxCastAll(hit.point - offset, sizeOfRaycastingShape, 0, transform.right, offset.magnitude, miscMask);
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
            transform.position = transform.position + transform.right * speed * Time.deltaTime;

            if (!miscHitted)
            {

                // With no hit, the misc cast looks ahead from the new position over the next
                // frame's distance.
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

    void LineRender()
    {

        // Index 5 is the newest point; the LineRenderer needs at least six positions for these
        // calls.
        lineRenderer.SetPosition(5, transform.position);

        lineRenderer.SetPosition(4, lastPos);

        lineRenderer.SetPosition(3, lastPos1);

        lineRenderer.SetPosition(2, lastPos2);

        lineRenderer.SetPosition(1, lastPos3);

        lineRenderer.SetPosition(0, lastPos4);
    }

    void SetLastPos()
    {
        lastPos4 = lastPos3;
        lastPos3 = lastPos2;
        lastPos2 = lastPos1;
        lastPos1 = lastPos;
        lastPos = transform.position;
    }

    /// <summary>
    /// Update runs this right after SetLastPos, so each post-mortem frame shifts the history twice
    /// and the stopped point fills it two slots per frame.
    /// </summary>
    void PostMortem()
    {
        lastPos4 = lastPos3;
        lastPos3 = lastPos2;
        lastPos2 = lastPos1;
        lastPos1 = lastPos;
        lastPos = transform.position;

        postMortemIterationsCurrent++;

        // For example, postMortemIterationsMax 3 keeps the pellet for three PostMortem frames
        // after the frame that spawned the impact.
        if (postMortemIterationsCurrent >= postMortemIterationsMax)
        {
            Destroy(this.gameObject);
        }
    }
    void Update()
    {
        // The history shifts before Move, so lastPos holds where the pellet was before this
        // frame's step.
        SetLastPos();
        if (!needToDestroy)
        {
            if (currentLifeTime < maxLifeTime)
            {
                currentLifeTime = currentLifeTime + Time.deltaTime;
                Move();
            }
            else
            {
                if (impactDefault != null)
                {
                    Instantiate(impactDefault, transform.position, transform.rotation);
                }

                Destroy(this.gameObject);
            }
        }
        else
        {
            if (postMortem)
            {
                PostMortem();
            }
            else
            {
                // First frame after the stop: spawn the impact once; later frames run the
                // post-mortem countdown.
                postMortem = true;
                if (impactDefault != null)
                {
                    Instantiate(impactDefault, transform.position, transform.rotation);
                }
            }
        }
        // The trail is redrawn every frame, including during the post-mortem frames.
        LineRender();
    }
}
