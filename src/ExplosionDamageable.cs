/*
 * Disables the circle collider when Harmless is called, so the explosion stops touching anything
 * from then on.
 */
using UnityEngine;

public class ExplosionDamageable : MonoBehaviour
{

    public CircleCollider2D circleCollider;

    public void Harmless()
    {
        circleCollider.enabled = false;
    }
}
