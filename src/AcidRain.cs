/*
 * Drops acid in bursts. After delayBetweenSpawnMax seconds, a window of spawnTimeMax seconds opens
 * in which a drop falls every delayBetweenParticlesMax seconds. When the window ends, a final drop
 * is forced and both timers reset.
 */
using UnityEngine;

public class AcidRain : MonoBehaviour
{
    public EnemyHealth enemyHealth;
    public GameObject acidPrefab;
    public GameObject splash;
    public float delayBetweenParticlesMax;
    public float delayBetweenSpawnMax;
    public float spawnTimeMax;

    public float delayBetweenParticlesCurrent;
    public float delayBetweenSpawnCurrent;
    public float spawnTimeCurrent;

    bool isDead;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void SpawnParticles(bool _lastDrop)
    {
        delayBetweenParticlesCurrent += Time.deltaTime;
        if (delayBetweenParticlesCurrent >= delayBetweenParticlesMax || _lastDrop == true)
        {
            delayBetweenParticlesCurrent = 0;

            GameObject newGo = Instantiate(acidPrefab, transform.position, transform.rotation);
            newGo.GetComponent<FallInLiquid>().goSplash = splash;
            // Without a parent, the drop is told to kill its splash, and isDead stops all further
            // spawning for good. With a parent, only the last drop of a burst deactivates the
            // splash.
            if (transform.parent == null)
            {
                newGo.GetComponent<FallInLiquid>().goSplash = splash;
                newGo.GetComponent<FallInLiquid>().killSplash = true;
                isDead = true;
            }
            else
            {
                if (_lastDrop == true)
                {

                    newGo.GetComponent<FallInLiquid>().deactivateSplash = true;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isDead == true)
        {
            return;
        }
        delayBetweenSpawnCurrent += Time.deltaTime;
        // delayBetweenSpawnCurrent isn't reset during the window, so this stays true until the
        // forced last drop.
        if(delayBetweenSpawnCurrent >= delayBetweenSpawnMax)
        {
            spawnTimeCurrent += Time.deltaTime;
            if(spawnTimeCurrent > spawnTimeMax)
            {
                SpawnParticles(true);
                delayBetweenSpawnCurrent = 0;
                spawnTimeCurrent = 0;
            }
            else
            {
                SpawnParticles(false);
            }
        }



    }
}
