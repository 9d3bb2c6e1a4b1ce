using UnityEngine;

public class RSZO_rocket : MonoBehaviour
{
    public float speed;
    public bool flying;
    Vector2 pos;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Starts flight and caps its life at 5 seconds even if it stays on screen.
    /// </summary>
    public void Shoot()
    {
        flying = true;
        Destroy(gameObject, 5);
    }

    // Update is called once per frame
    void Update()
    {
        if(flying)
        {
            pos = transform.position;

            // Moves up and left at equal rates, a 45 degree path.
            pos.x -= speed * Time.deltaTime;
            pos.y += speed * Time.deltaTime;
            transform.position = pos;
        }
    }
}
