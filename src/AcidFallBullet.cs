using UnityEngine;

/// <summary>
/// Moves straight down at speed units per second in world space and is destroyed once it is off
/// screen.
/// </summary>
public class AcidFallBullet : MonoBehaviour
{
    public float speed;
    Vector2 pos;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        pos = transform.position;
        pos.y = pos.y - speed * Time.deltaTime;
        transform.position = pos;
    }
}
