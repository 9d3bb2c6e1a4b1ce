/*
 * Runs a door shaft that waits a difficulty-dependent delay once it is on screen, then triggers
 * the door's Open animation. When Spawn runs, it places one AI_RunnerToSniper enemy and keeps the
 * door open for a while before triggering Close. Only one spawned enemy is tracked at a time, and
 * a new countdown starts only after spawnedChild has been destroyed. The shaft stops for good once
 * enemyHealth reaches zero, and it destroys itself when it leaves the camera view.
 */
using UnityEngine;


public class SpawnerShaft : MonoBehaviour {

    public Animator anim;
    public Health enemyHealth;
    public GameObject enemyPrefab;
    public GameObject spawnedChild;
    public Transform spawnPos;
    public Transform stopPos;
    public float spawnDelayMax;
    public float stayOpenAfterSpawnMax;
    public float dirX;
    /// <summary>
    /// Seconds counted toward spawnDelayMax while the door is closed and no spawned enemy is alive.
    /// </summary>
    float spawnDelay = 0f;
    float stayOpenAfterSpawnCurrent = 0f;
    /// <summary>
    /// True from OpenDoor until Spawn, and it blocks the countdown while the door opens.
    /// </summary>
    bool spawning = false;
    bool isDead = false;
    /// <summary>
    /// True after a spawn until stayOpenAfterSpawnMax has elapsed and Close is triggered.
    /// </summary>
    bool delayAfterOpening = false;

    public float spawnDelayMaxNormal;
    public float spawnDelayMaxEasy;

    void Start()
    {
        SetDifficulty();
        // Update stays off until OnBecameVisible enables the component again.
        enabled = false;
    }

    /// <summary>
    /// Difficulty 0 and 1 take the easy and normal delay; 2 keeps the spawnDelayMax set in the
    /// inspector.
    /// </summary>
    void SetDifficulty()
    {
        switch (Manager.difficulty)
        {
            case 0:
                spawnDelayMax = spawnDelayMaxEasy;
                break;
            case 1:
                spawnDelayMax = spawnDelayMaxNormal;
                break;
            case 2:
                break;
        }
    }

    void OnBecameVisible()
    {
        enabled = true;
    }

    void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }

    void Spawn()
    {
        if (isDead)
            return;
        spawning = false;
        delayAfterOpening = true;
        spawnDelay = 0f;
        GameObject enemy = Instantiate(enemyPrefab, spawnPos.position, Quaternion.identity);
        spawnedChild = enemy;
        // The enemy gets the walking direction, the x at which it should stop, and this spawner.
        enemy.GetComponent<AI_RunnerToSniper>().SetMeUp(dirX, stopPos.position.x, this);
    }

    void OpenDoor()
    {
        anim.SetTrigger("Open");
    }





    // Update is called once per frame
    void Update()
    {
        if (Manager.GetPauseState())
            return;
        // isDead is never reset, so once health drops to zero or below the shaft neither spawns
        // nor closes its door again.
        if(enemyHealth.health <=0)
            isDead = true;
        if (isDead)
        {
            return;
        }
        if (delayAfterOpening)
        {
            stayOpenAfterSpawnCurrent += Time.deltaTime;
            if (stayOpenAfterSpawnCurrent > stayOpenAfterSpawnMax)
            {
                stayOpenAfterSpawnCurrent = 0f;
                delayAfterOpening = false;
                anim.SetTrigger("Close");
            }
            return;
        }

        if (spawning)
            return;
        // Waits until the previous enemy object has been destroyed before counting the next delay.
        if(spawnedChild != null)
            return;
        spawnDelay += Time.deltaTime;
        if(spawnDelay > spawnDelayMax)
        {
            spawning = true;
            spawnDelay = 0f;
            OpenDoor();
        }
    }
}
