/*
 * Spawns AI_Runner enemies in packs once the shaft is on screen. Every spawnDelayMax seconds one
 * enemy appears at spawnPos heading in dirX. After numberOfEnemiesInPackMax enemies, a pause of
 * packDelayMax seconds follows before the next pack. The pause length depends on difficulty, and
 * the object destroys itself when it leaves the camera view.
 */
using UnityEngine;


public class SpawnerShaftEndless : MonoBehaviour {

    public GameObject enemyPrefab;
    public Transform spawnPos;
    public float spawnDelayMax;
    public float stayOpenAfterSpawnMax;
    public float dirX;
    public float packDelayMax;
    float spawnDelay = 0f;
    float stayOpenAfterSpawnCurrent = 0f;
    float packDelayCurrent;
    public int numberOfEnemiesInPack;
    public int numberOfEnemiesInPackMax;
    int currentSpawnedEnemies;
    bool spawning = false;
    bool packDelay;
    public float packDelayMaxNormal;
    public float packDelayMaxEasy;

    void Start()
    {
        SetDifficulty();
        enabled = false;
    }


    /// <summary>
    /// Difficulty 0 and 1 choose the easy and normal pack pause; 2 keeps the packDelayMax set in
    /// the inspector.
    /// </summary>
    void SetDifficulty()
    {
        switch (Manager.difficulty)
        {
            case 0:
                packDelayMax = packDelayMaxEasy;
                break;
            case 1:
                packDelayMax = packDelayMaxNormal;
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
        spawning = false;
        spawnDelay = 0f;
        GameObject enemy = Instantiate(enemyPrefab, spawnPos.position, Quaternion.identity);
        enemy.GetComponent<AI_Runner>().dirX = dirX;

    }
    // Update is called once per frame
    void Update()
    {
        if (Manager.GetPauseState())
            return;
        // Nothing else is counted during the pack pause, so the spawn delay resumes from the zero
        // it was reset to at the last spawn.
        if (packDelay)
        {
            packDelayCurrent += Time.deltaTime;
            if(packDelayCurrent >= packDelayMax)
            {
                packDelayCurrent = 0f;
                packDelay = false;
            }
            return;
        }
        if (spawning)
            return;
        spawnDelay += Time.deltaTime;
        if (spawnDelay > spawnDelayMax)
        {
            spawning = true;
            spawnDelay = 0f;
            Spawn();
            numberOfEnemiesInPack++;
            // With numberOfEnemiesInPackMax at 3, the third spawn brings the count to 3, resets it
            // to 0 and starts the pause.
            if(numberOfEnemiesInPack >= numberOfEnemiesInPackMax)
            {
                numberOfEnemiesInPack = 0;
                packDelay = true;
            }
        }
    }
}
