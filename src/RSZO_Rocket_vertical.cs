/*
 * Moves a rocket straight down each frame. Once it passes detonatingPointY it spawns an explosion
 * and a one-shot sound at explosionPos, then removes both itself and its pointer marker.
 */
using UnityEngine;

public class RSZO_Rocket_vertical : MonoBehaviour
{
    public AudioClip explosionClip;
    public Transform explosionPos;
    public GameObject pointer;
    public GameObject explosion;
    public GameObject explosionSound;
    public float speed;
    public float detonatingPointY;
    Vector2 pos;

    // Start is called before the first frame update
    void Start()
    {
        // Detaching the pointer keeps it in place while the rocket falls.
        pointer.transform.parent = null;
    }

    // Update is called once per frame
    void Update()
    {
        pos = transform.position;

        pos.y -= speed * Time.deltaTime;
        if(pos.y < detonatingPointY)
        {
            pos.y = detonatingPointY;
            Instantiate(explosion, explosionPos.position, explosionPos.rotation);
            GameObject sound = Instantiate(explosionSound, explosionPos.position, explosionPos.rotation);
            // Passing false makes the sound play on the spawned object's own AudioSource.
            sound.GetComponent<SelfDestroySound>().SetUpSound(explosionClip, false);
            Destroy(gameObject);
            Destroy(pointer);
        }

        transform.position = pos;
    }
}
