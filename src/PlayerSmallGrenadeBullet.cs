/*
 * Moves a player projectile that is randomized at spawn in speed, sideways offset, angle and
 * animation start. It stops on the first collider its box cast meets. Move damages a tagged
 * target, snaps the projectile to the contact point and sets needToDestroy. The next Update spawns
 * the impact and destroys the projectile. Timeout and leaving the view also end it, and at most
 * one misc object takes damage.
 */
using UnityEngine;

public class PlayerSmallGrenadeBullet : MonoBehaviour
{
    public Animator anim;

    public Vector2 sizeOfRaycastingShape;
    public GameObject impactDefault;
    public float speed;
    public float maxLifeTime;
    public float randomSpawn;
    public float randomAngle;
    public float randomSpeed;
    float currentLifeTime;
    public int damage;
    public LayerMask layerMask;
    public LayerMask miscMask;

    bool needToDestroy;
    bool miscHitted;


    public string nameOfAnimation;

    RaycastHit2D hit;
    RaycastHit2D[] hitMisc;

    // Start is called before the first frame update
    void Start()
    {
        currentLifeTime = 0;
        // Speed varies by up to plus or minus randomSpeed; for example, 10 with randomSpeed 2
        // gives a value from 8 to 12.
        speed = speed + Random.Range(-randomSpeed, randomSpeed);

        // Starts the named state at a random normalized time from 0 to 1, so copies do not animate
        // in step.
        anim.Play(nameOfAnimation, -1, Random.Range(0f, 1f));

        Vector3 newPos = transform.position;

        // The spawn point shifts along the local up axis, sideways to the flight direction, by up
        // to plus or minus randomSpawn.
        newPos = newPos + transform.up * Random.Range(-randomSpawn, randomSpawn);
        transform.position = newPos;

        Quaternion newRotation = transform.rotation;
        // Only z changes, so the flight direction turns by up to plus or minus randomAngle
        // degrees.
        newRotation.eulerAngles = new Vector3(
        newRotation.eulerAngles.x,
        newRotation.eulerAngles.y,
        newRotation.eulerAngles.z + Random.Range(-randomAngle, randomAngle));
        transform.rotation = newRotation;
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
            // Colliders without these tags take no damage but still stop the projectile below.
            if (hit.collider.CompareTag("Enemy") || hit.collider.CompareTag("Damageable"))
            {
                hit.collider.gameObject.GetComponent<HealthChild>().Damage(damage, hit.point);
            }

            // Moving the length of offset along transform.right places the projectile at the
            // contact point instead of the full frame distance.
            Vector2 offset = hit.point - (Vector2)transform.position;
            transform.position = transform.position + transform.right * (offset.magnitude);
            needToDestroy = true;

            if (!miscHitted)
            {
                // hit.point - offset is the position before the snap, so the misc cast covers the
                // stretch just travelled.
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

    // Update is called once per frame
    void Update()
    {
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
            // needToDestroy was set by the previous frame's Move, so the impact spawns one frame
            // after the snap, at the hit position.
            if (impactDefault != null)
            {
                Instantiate(impactDefault, transform.position, transform.rotation);
            }

            Destroy(this.gameObject);
        }
    }
}
