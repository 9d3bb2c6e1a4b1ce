/*
 * Ends the mid-boss encounter once phase 4 calls StopBoss. It first changes the settings of the
 * chasing camera. During a waiting period it spawns a wall of pusher lasers once. It then fades
 * the boss sprite out and destroys the object. Update does nothing until StopBoss has set stopping
 * and waiting.
 */
using UnityEngine;


public class BaseMidBossStopper : MonoBehaviour
    {
        public Transform lowPosBack;
        public Transform midPosBack;
        public Transform topPosBack;
        public Transform endTopPosBack;
        public GameObject goPusher;
        public GameObject ivisibleSpawnerUp;
        public GameObject invisibleSpawnerDown;
        public SpriteRenderer spriteRenderer;
        public float speed;
        public float waitTillStopMax;
        public float timeToSpawnKillerMax;
        public float pusherSpeed;
        bool stopping;
        bool waiting;
        bool pusherSpawned;
        float currentAlpha;
        float waitTillStopCurrent;
        float timeToSpawnKillerCurrent;
        
        
        void Start()
        {
            currentAlpha = 1;
        }

        public void StopBoss()
        {
            // Unfreezes camera X, freezes Y with heading 1 and turns off ySpawnMoveUp before the
            // timed sequence starts.
            Camera.main.GetComponent<ChasePlayerCamera>().ChangeXFreeze(false);
            Camera.main.GetComponent<ChasePlayerCamera>().ChangeYFreeze(true);
            Camera.main.GetComponent<ChasePlayerCamera>().ChangeYHeading(1);
            Camera.main.GetComponent<ChasePlayerCamera>().ySpawnMoveUp = false;
            stopping = true;
            waiting = true;
        }

        void SpawnPusher()
        {
            // Spawns four pushers, one per back lane from low to endTop, all using lowPosBack's
            // rotation.
            GameObject go = Instantiate (goPusher, lowPosBack.position, lowPosBack.rotation);
            // Assigned right after Instantiate, before the laser's Start runs. Unless the prefab
            // has doNotUseDifficultySettings set, that Start replaces this value with the
            // difficulty speed on difficulty 0 or 1.
            go.GetComponent<BaseMidBossLaser>().speed = pusherSpeed;
            GameObject go1 = Instantiate (goPusher, midPosBack.position, lowPosBack.rotation);
            go1.GetComponent<BaseMidBossLaser>().speed = pusherSpeed;
            GameObject go2 = Instantiate (goPusher, topPosBack.position, lowPosBack.rotation);
            go2.GetComponent<BaseMidBossLaser>().speed = pusherSpeed;
            GameObject go3 = Instantiate (goPusher, endTopPosBack.position, lowPosBack.rotation);
            go3.GetComponent<BaseMidBossLaser>().speed = pusherSpeed;
            
            // The two spawner objects are switched on together with the pushers.
            ivisibleSpawnerUp.SetActive(true);
            invisibleSpawnerDown.SetActive(true);
        }
        
        void Update() {
            if (stopping)
            {
                if (waiting)
                {
                    // The pushers spawn once; pusherSpawned keeps later frames from spawning them
                    // again.
                    if (!pusherSpawned)
                    {
                        timeToSpawnKillerCurrent += Time.deltaTime;
                        if (timeToSpawnKillerCurrent >= timeToSpawnKillerMax)
                        {
                            SpawnPusher();
                            pusherSpawned = true;
                        }
                    }
                    waitTillStopCurrent += Time.deltaTime;
                    if (waitTillStopCurrent >= waitTillStopMax)
                    {
                        // If waitTillStopMax is shorter than timeToSpawnKillerMax, the waiting
                        // stage ends first and the pushers are never spawned.
                        waiting = false;
                    }
                }
                else
                {
                    // Alpha drops by speed per second from 1; with speed 2 the sprite is gone
                    // after 0.5 s.
                    currentAlpha -= Time.deltaTime * speed;
                    if (currentAlpha <= 0)
                    {
                        Destroy (gameObject);
                    }
                    else
                    {
                        spriteRenderer.material.color = new Color(1,1,1, currentAlpha);
                    }
                }
                }
 
        }
    }
