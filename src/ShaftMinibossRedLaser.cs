/*
 * Moves a red laser straight down at speed units per second and destroys it once no camera renders
 * it.
 */
using UnityEngine;

public class ShaftMinibossRedLaser : MonoBehaviour
{
    public float speed;
    private Vector2 pos;
    private void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        pos = transform.position;
        pos.y -= speed * Time.deltaTime;
        transform.position = pos;
    }
}
