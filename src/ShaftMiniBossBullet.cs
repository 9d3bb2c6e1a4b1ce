/*
 * Drives one boss projectile in two legs. After SetMeUp aims it at a middle point, it flies there
 * and parks, while a delay counts down. When the delay ends, it turns toward the player and flies
 * straight until it hits something, outlives maxLifeTime or leaves every camera view. SetMeUp runs
 * right after Instantiate and before Start, so Start setting waiting does not undo the setup. Both
 * legs share Move, which raycasts one frame's travel ahead so that a collider on this frame's path
 * is hit rather than skipped.
 */
using UnityEngine;

public class ShaftMiniBossBullet : MonoBehaviour
{
    public float startSpeed;
    public float speed;
    public float maxLifeTime;
    public float stopDistance;
    float currentLifeTime;
    public int damage;

    public LayerMask layerMask;

    public GameObject impactDefault;

    float attackDelayMax;
    float attackDelayCurrent;
    Vector3 middlePos;
    bool starting;
    bool waiting;

    public float speedNormal;
    public float speedEasy;

    private void Start()
    {
        SetDifficulty();
        waiting = true;
    }

    void SetDifficulty()
    {
        // Difficulty 0 uses speedEasy and 1 uses speedNormal. Any other value keeps the prefab's
        // speed, which also drives the first leg.
        switch (Manager.difficulty)
        {
            case 0:
                speed = speedEasy;
                break;
            case 1:
                speed = speedNormal;
                break;
        }
    }

    public void SetMeUp(Vector3 _middlePos, float _attackDelay)
    {
        
        middlePos = _middlePos;
        LookAtTarget(middlePos);
        attackDelayMax = _attackDelay;
        starting = true;
    }

    void Move()
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.right, speed * Time.deltaTime, layerMask);
        if (hit.collider != null)
        {
            if (hit.collider.CompareTag("Player"))
            {
                // Only Player-tagged hits deal damage. Any other hit on layerMask just ends the
                // bullet at the impact point.
                hit.transform.GetComponent<HealthChild>().Damage(damage, hit.point);
            }
            transform.position = hit.point;
            if (impactDefault != null)
            {
                Instantiate(impactDefault, transform.position, transform.rotation);
            }
            Destroy(gameObject);
            
        }
        else
        {
            transform.position += transform.right * speed * Time.deltaTime;
        }
    }

    void LookAtTarget(Vector3 _target)
    {
        Vector3 dir = _target - transform.position;
        dir.Normalize();
        float zRot = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, zRot);

    }

    private void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }

    void CheckPos()
    {
        // Once within stopDistance, the bullet snaps to middlePos and the first leg ends. Distance
        // is measured in 2D, so z is ignored.
        if(Mathf.Abs(Vector2.Distance(transform.position, middlePos)) <= stopDistance)
        {
            transform.position = middlePos;
            starting = false;
        }
    }

    void Update()
    {
        if (starting)
        {
            Move();
            CheckPos();
        }
        // The delay counts from the first frame, not from arrival. With a delay of 2.3 s, the
        // bullet turns toward the player 2.3 s after spawning even if it is still travelling to
        // middlePos, which cuts the first leg short.
        if (waiting)
        {
            attackDelayCurrent += Time.deltaTime;
            if (attackDelayCurrent >= attackDelayMax)
            {
                waiting = false;
                starting = false;
                LookAtTarget(Manager.player.transform.position);
            }
        }
        else
        {

            currentLifeTime += Time.deltaTime;
            if (currentLifeTime > maxLifeTime)
            {
                Destroy(gameObject);
            }
            Move();
        }
    }
}
