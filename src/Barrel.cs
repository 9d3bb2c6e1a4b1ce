/*
 * Removes the barrel when it leaves the screen or when its health reaches zero. On death it spawns
 * corpse, explosion and effect objects in its place.
 */
using UnityEngine;

public class Barrel : MonoBehaviour
{
    public Health health;
    public GameObject corpses, explosion, soundAndParticles;

    void Start()
    {
        
    }
    private void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }
    void Update()
    {
        if(health.health <= 0)
        {
            // Destroy takes effect after this frame, so the transform and renderer read below are
            // still valid.
            Destroy(this.gameObject);
            GameObject details = Instantiate(corpses, this.transform.position, this.transform.rotation);
            details.GetComponent<SpriteRenderer>().sortingOrder = this.GetComponent<SpriteRenderer>().sortingOrder;
            Instantiate(explosion, this.transform.position, this.transform.rotation);
            Instantiate(soundAndParticles, this.transform.position, this.transform.rotation);
        }
    }
}
