/*
 * One segment of the rotating projectile. It stays inert, with enemyHealth.isDead set, until its
 * parent calls Starting. It then moves outward along its own right or up axis until it is the
 * absolute value of lenght away from parentGO, switches its sprite sorting order to
 * layerAfterStart, and from then on orbits the parent's position about the z axis at speed degrees
 * per second.
 */
using UnityEngine;

public class ShaftBossBulletRotChild : MonoBehaviour
{
    public GameObject parentGO;
    public float speed;
    public float lenght;
    public float startTime;
    Vector3 rot;
    public bool horizontal;
    bool starting;
    float startSpeed;
    public EnemyHealth enemyHealth;
    public int layerAfterStart;
    SpriteRenderer spRenderer;

    private void Start()
    {
        spRenderer = GetComponentInChildren<SpriteRenderer>();
        rot = new Vector3(0, 0, 1);
        // This speed covers lenght units in startTime seconds: lenght 2 and startTime 0.5 give 4
        // units per second.
        startSpeed = lenght / startTime;
        enemyHealth.isDead = true;
    }

    public void Starting()
    {
        starting = true;
        enemyHealth.isDead = false;
    }

    private void Update()
    {
        if (starting)
        {
            float dist = Vector2.Distance(transform.position, parentGO.transform.position);
            // lenght * Sign(lenght) equals |lenght|, so a negative lenght still gives a positive
            // radius.
            if (Mathf.Abs(dist) >= lenght * Mathf.Sign(lenght))
            {
                spRenderer.sortingOrder = layerAfterStart;
                starting = false;
            }
            else
            {
                Vector2 pos = transform.position;
                if (horizontal)
                {
                    pos += ((Vector2)transform.right * Time.deltaTime * startSpeed);
                }
                else
                {
                    pos += ((Vector2)transform.up * Time.deltaTime * startSpeed);
                }
                transform.position = pos;
            }
        }
        else
        {
            // Orbiting starts only after extension ends, so the radius reached during extension
            // stays fixed.
            transform.RotateAround(parentGO.transform.position, rot, speed * Time.deltaTime);
        }
    }

}
