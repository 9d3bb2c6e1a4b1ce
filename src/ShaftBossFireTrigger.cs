/*
 * Any collider entering the trigger starts the linked BossShaftStartEffect, and then this object
 * destroys itself.
 */
using UnityEngine;

public class ShaftBossFireTrigger : MonoBehaviour
{
    public BossShaftStartEffect particles;

    public void OnTriggerEnter2D(Collider2D collision)
    {
        particles.StartAll();
        Destroy(gameObject);
    }
}
