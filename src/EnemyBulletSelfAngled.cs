using UnityEngine;

/// <summary>
/// Enemy projectile that flies along its own right axis and raycasts one frame's travel ahead, so
/// it cannot tunnel through thin colliders between two frames.
/// </summary>
public class EnemyBulletSelfAngled : MonoBehaviour
{
    public float speed;
    public float maxLifeTime;
    private float currentLifeTime;
    public int damage;
    public LayerMask layerMask;
    public bool selfGuidedAtSpawn = true;
    public GameObject impactDefault;

    void Start()
    {
        // The aim is fixed once at spawn; shooters that set the angle themselves turn this off
        // right after Instantiate, before Start runs.
        if (selfGuidedAtSpawn)
        {
            LookAtPlayer();
        }
    }

    public void SetSpeed(float _speed)
    {
        speed = _speed;
    }

    private void Move()
    {
        RaycastHit2D temphit = Physics2D.Raycast(transform.position, transform.right, speed * Time.deltaTime, layerMask);

        if (temphit.collider != null)
        {
            if (temphit.collider.CompareTag("Player"))
            {
                temphit.transform.GetComponent<HealthChild>().Damage(damage, temphit.point);
            }
            // The impact spawns on the surface that was hit, not at the bullet's old position.
            transform.position = temphit.point;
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

    void LookAtPlayer()
    {
        Vector3 difference = Manager.player.transform.position - transform.position;
        difference.Normalize();
        float rot_z = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0f, 0f, rot_z);
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    void Update()
    {
        currentLifeTime += Time.deltaTime;
        if (currentLifeTime > maxLifeTime)
        {
            Destroy(gameObject);
        }

        Move();
    }
}
