/*
 * While the player is inside this trigger, both guns use the min to max bullet force range.
 * Leaving restores each gun's defaults, which are captured in that gun's Start, so Start must have
 * run before any trigger.
 */
using UnityEngine;

public class Boss_1_gun_pointer : MonoBehaviour
{
    public float min;
    public float max;
    public Boss_1_gun_1 gun1;
    public Boss_1_gun_1 gun2;


    void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Player")) {
            gun1.minBulletForce = min;
            gun2.minBulletForce = min;
            gun1.maxBulletForce = max;
            gun2.maxBulletForce = max;
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if (other.CompareTag("Player")) {
            gun1.RestoreDefaultBulletForce();
            gun2.RestoreDefaultBulletForce();
        }
    }
}
