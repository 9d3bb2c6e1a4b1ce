/*
 * Hits anything tagged Enemy or Player that enters this trigger with 10000 damage through its
 * HealthChild component.
 */
using UnityEngine;

public class BOSS_TANK_Laser_Killer : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.CompareTag("Enemy") || other.gameObject.CompareTag("Player")) {
            other.gameObject.GetComponent<HealthChild>().Damage(10000, Vector3.zero);
        }
    }
}
