/*
 * Moves a falling bomb with a speed and an acceleration on each axis. It explodes in one of three
 * ways: touching a Player-tagged trigger, which also deals 1000 damage through HealthChild, any
 * physical collision, or running out of lifetime. Each path spawns the explosion prefab and a
 * sound object set up with the bomb's clip, then destroys the bomb. The SetCollider methods step
 * the active collider through the first four entries of collidersList.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bomb : MonoBehaviour
{
    public GameObject explosion;
	public GameObject soundObj;
	public AudioClip sound;    
    public float maxLifeTime;
    public float startSpeedY;
    public float velocityY;
    public float startSpeedX;
    public float velocityX;
    float currentLifeTime;
    float speedY;
    float speedX;
    public List<GameObject> collidersList;
    Vector2 pos;

    void Start()
    {
        speedX = startSpeedX;
        speedY = startSpeedY;
    }
    /// <summary>
    /// Each step deactivates the previous collider and activates the next, so the methods must be
    /// called in the order 2, 3, 4, with at least four list entries.
    /// </summary>
    void SetCollider2 ()
    {
        collidersList [0].SetActive(false);
        collidersList [1].SetActive(true);
    }
    void SetCollider3 ()
    {
        collidersList [1].SetActive(false);
        collidersList [2].SetActive(true);
    }
    void SetCollider4 ()
    {
        collidersList [2].SetActive(false);
        collidersList [3].SetActive(true);
    }
    
    void OnTriggerEnter2D (Collider2D coll)
    {
        if (coll.CompareTag("Player"))
        {
            coll.transform.GetComponent<HealthChild>().Damage(1000, coll.transform.position);
            Instantiate (explosion, transform.position, Quaternion.identity);
            GameObject go = Instantiate (soundObj, transform.position, Quaternion.identity);
			go.GetComponent<SelfDestroySound>().SetUpSound(sound);
            Destroy (gameObject);
        }
    }
    
    void OnCollisionEnter2D () 
    {
            Instantiate (explosion, transform.position, Quaternion.identity);
            GameObject go = Instantiate (soundObj, transform.position, Quaternion.identity);
			go.GetComponent<SelfDestroySound>().SetUpSound(sound);
            Destroy (gameObject);
    }

    void Update()
    {
        currentLifeTime += Time.deltaTime;
        if (currentLifeTime >= maxLifeTime)
        {
            Instantiate (explosion, transform.position, Quaternion.identity);
            GameObject go = Instantiate (soundObj, transform.position, Quaternion.identity);
			go.GetComponent<SelfDestroySound>().SetUpSound(sound);
            // Destroy takes effect at the end of the frame, so the movement below still runs once
            // on the last frame.
            Destroy (gameObject);
        }
        speedX += velocityX * Time.deltaTime;
        // Speeds grow by the velocity values per second; with startSpeedY 2 and velocityY 10,
        // speedY is 3 after 0.1 s.
        speedY += velocityY * Time.deltaTime;
        pos = transform.position;
        // Both speeds are subtracted, so positive speeds move the bomb down and to the left.
        pos.y -= speedY * Time.deltaTime;
        pos.x -= speedX * Time.deltaTime;
        transform.position = pos;    
    }
}
