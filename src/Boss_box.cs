/*
 * Damages a touching player by 100 and itself by 500, and also takes 500 when it enters Floor or
 * Laser; how many hits it survives depends on its Health.
 */
using UnityEngine;

public class Boss_box : MonoBehaviour
{
    Health health;
    // Start is called before the first frame update
    void Start()
    {
        health = GetComponent<Health>();
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.CompareTag("Player"))
        {
            other.transform.GetComponent<HealthChild>().Damage(100, transform.position);
            health.Damage(500);
        }
        if (other.name == "Floor" || other.name == "Laser") {
            health.Damage(500);
        }
    }
}
