/*
 * Saves the Rigidbody2D velocity on disable and restores it on enable; on the first enable the
 * stored value is zero, so the body starts at rest.
 */
using UnityEngine;

public class KinematicKeeper : MonoBehaviour
{
    private Rigidbody2D rgbody2D;
    Vector3 velocity;

    void Awake()
    {
        rgbody2D = GetComponent<Rigidbody2D>();
    }

    void OnEnable()
    {
        if (rgbody2D != null)
        {
            rgbody2D.velocity = velocity;
        }
    }

    void OnDisable()
    {
        if (rgbody2D != null)
        {
            velocity = rgbody2D.velocity;
        }
    }
}
