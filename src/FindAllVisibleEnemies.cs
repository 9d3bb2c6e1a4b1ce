/*
 * When asked, destroys every object tagged Enemy or EnemyProjectile whose collider in layerMask
 * overlaps a 32 by 24 world-unit box centred on this object.
 */
using UnityEngine;

public class FindAllVisibleEnemies : MonoBehaviour
{

    public LayerMask layerMask;

    // Start is called before the first frame update
    void Start()
    {

    }


    public void FindAllEnemiesOnScreen()
    {

        RaycastHit2D[] hit;

        // Fixed world-space box size, not derived from the camera.
        Vector2 onScreenSize = new Vector2(32, 24);

        hit = Physics2D.BoxCastAll(transform.position, onScreenSize, 0, Vector2.zero, 0, layerMask);

        if (hit.Length > 0)
        {
            foreach (RaycastHit2D ray in hit)
            {

                // Colliders in the mask with other tags are left untouched.
                if (ray.transform.CompareTag("EnemyProjectile") || ray.transform.CompareTag("Enemy"))
                {

                    Destroy(ray.transform.gameObject);

                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
