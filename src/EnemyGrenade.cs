/*
 * Enemy grenade that gets an impulse toward the player on its first collision, plays a random
 * bounce clip on every collision, and explodes into a randomly chosen explosion prefab once
 * lifeTimeMax seconds have passed since Start.
 */
using UnityEngine;

public class EnemyGrenade : MonoBehaviour
{
    public float lifeTimeMax;
    public float forceAddedAtCollision;
    float lifeTimeCurrent;

    public GameObject[] goExplosions;

    Rigidbody2D rigidBody;

    public AudioSource source;

    public AudioClip[] soundsToPlay;

    /// <summary>
    /// Makes the player-directed impulse apply only on the first collision; later collisions only
    /// replay a sound.
    /// </summary>
    bool bounced;



    // Start is called before the first frame update
    void Start()
    {
        rigidBody = GetComponent<Rigidbody2D>();
        source = GetComponent<AudioSource>();
    }

    private void OnCollisionEnter2D()
    {
        if (!bounced)
        {
            Vector2 direction = (Vector2)Manager.player.transform.position - (Vector2)transform.position;
            direction.Normalize();

            rigidBody.AddForce(direction * forceAddedAtCollision, ForceMode2D.Impulse);

            bounced = true;
        }

        // Stopping first lets each impact start a fresh random clip from its beginning.
        if (source.isPlaying)
        {
            source.Stop();
        }
        
        source.clip = GetRandomClip();
        source.Play();
    }

    AudioClip GetRandomClip()
    {
        // The integer Range excludes its upper bound, so the index runs from 0 to Length - 1 and
        // every clip can be picked.
        return soundsToPlay[UnityEngine.Random.Range(0, soundsToPlay.Length)];
    }
    void Explode()
    {

        // Explosion spawns where the grenade is at that moment, with its current rotation.
        Instantiate(GetRandomExplosion(), transform.position, transform.rotation);
        Destroy(gameObject);
    }

    GameObject GetRandomExplosion()
    {
        return goExplosions[UnityEngine.Random.Range(0, goExplosions.Length)];
    }
    // Update is called once per frame
    void Update()
    {
        lifeTimeCurrent += Time.deltaTime;
        if (lifeTimeCurrent >= lifeTimeMax)
        {
            Explode();
        }
    }
}
