using UnityEngine;

public class RoofGunBullet : MonoBehaviour
{
    public float yDetonatingPos;
    public float speed;

    Vector2 pos;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void DestroyMe()
    {
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        pos = transform.position;

        pos.y -= speed * Time.deltaTime;
        // Clamps at yDetonatingPos for the frame it is destroyed, so it never passes below that
        // height.
        if(pos.y <= yDetonatingPos)
        {
            DestroyMe();
            pos.y = yDetonatingPos;
        }
        transform.position = pos;
    }
}
