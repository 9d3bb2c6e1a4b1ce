/*
 * Runs the boss's death explosion. StartExplosions acts only when health is at or below zero: it
 * fades the music, enables explosionGO and starts a timer. When explosionTimeMax is reached, it
 * spawns the corpses at corpsesPos and destroys this object.
 */
using UnityEngine;

public class BaseBossHealth : MonoBehaviour
{
    public MusicController music;

    public Transform corpsesPos;

    public float explosionTimeMax;
    private float explosionTimeCurrent;

    private bool explStarted;

    public GameObject explosionGO;
    public GameObject corpses;
    public GameObject explosionSound;

    public Health health;

    
    void Start()
    {
        
    }

    public void StartExplosions()
    {      
        if (health.health <= 0)
        {
            if (music != null)
            {
                music.RollOff();
            }

            explStarted = true;
            explosionGO.SetActive(true);
        }
    }

    void Update()
    {
        if (explStarted == false) return;

        explosionTimeCurrent += Time.deltaTime;
        if(explosionTimeCurrent >= explosionTimeMax)
        {
            // The sound is detached first so it survives this object's Destroy, and its stop flag
            // is set so it can end on its own.
            explosionSound.transform.parent = null;
            explosionSound.GetComponent<SoundOfManyExplosions>().stop = true;
            Instantiate(corpses, corpsesPos.position, corpsesPos.rotation);
            Destroy(gameObject);
        }
    }
}
