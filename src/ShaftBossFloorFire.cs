/*
 * Falls at speed until it lands at yImpactPos and stays there. When its health is at or below zero
 * it turns off the damage object, stops its particles and destroys itself three seconds later,
 * which gives the particles time to fade.
 */
using UnityEngine;

public class ShaftBossFloorFire : MonoBehaviour
{
    public Health health;
    public GameObject damageGO;
    public ParticleSystem particles;
    Vector2 pos;
    public float speed;
    public float yImpactPos;
    bool moving;

    void Start()
    {
        moving = true;
    }

    public void DestroyFire()
    {
        damageGO.SetActive(false);
        particles.Stop();
        Destroy(gameObject, 3f);
    }

    void Update()
    {
        // This check runs every frame, so while health stays at or below zero DestroyFire is
        // called again on each frame until the object is gone.
        if (health.health <= 0)
        {
            DestroyFire();
        }

        if (moving)
        {
            pos = transform.position;
            pos.y -= speed * Time.deltaTime;
            transform.position = pos;
            if (transform.position.y <= yImpactPos)
            {
                pos.y = yImpactPos;
                transform.position = pos;
                moving = false;
            }
        }
    }
}
