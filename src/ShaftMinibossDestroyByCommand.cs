/*
 * Lets ShaftMiniboss clear a hazard at a phase change by spawning its explosion unrotated, then
 * destroying the hazard's object.
 */
using UnityEngine;

public class ShaftMinibossDestroyByCommand : MonoBehaviour
{
    public GameObject explosion;
    public void DestroyMe()
    {
        Instantiate(explosion, transform.position, Quaternion.Euler(0, 0, 0));
        Destroy(gameObject);
    }
}
