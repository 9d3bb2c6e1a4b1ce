/*
 * When spawned, finds every collider in layerMask within radius of this object and deals 500
 * damage to each through its HealthChild, just once.
 */
using UnityEngine;

public class ExplosionDamageableAll : MonoBehaviour
{

    public LayerMask layerMask;
    public float radius;
    RaycastHit2D[] hit;

    // Start is called before the first frame update
    void Start()
    {
        // A zero-length cast with zero direction acts as an overlap test at the current position.
        hit = Physics2D.CircleCastAll(transform.position, radius, Vector2.zero, 0, layerMask);

        foreach (RaycastHit2D ray in hit)
        {

            ray.collider.gameObject.GetComponent<HealthChild>().Damage(500);

        }

    }
}
