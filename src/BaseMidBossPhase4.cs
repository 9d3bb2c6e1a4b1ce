/*
 * Runs the final attack stage. After StartPhase and an opening wait, it fires a volley every
 * phaseDelayMax seconds; each volley spawns simpleLaser at forward anchors and simpleLaserBack at
 * the matching back anchors. Following the counter, volleys switch between a mid+low pair and a
 * mid+top+endTop triple. After iterationsMax + 1 sequences it calls bossStopper.StopBoss and goes
 * idle. Phase 2 and phase 3 start it through StartPhase.
 */
using UnityEngine;


public class BaseMidBossPhase4 : MonoBehaviour
    {
        public BaseMidBossStopper bossStopper;
        public float phaseDelayMax;
        public float phaseStartWaitngMax;
        float phaseDelayCurrent;
        float phaseStartWaitngCurrent;
        
        public GameObject simpleLaser;
        public GameObject simpleLaserBack;
        
        public Transform  midPos;
        public Transform  lowPos;
        public Transform  midPosBack;
        public Transform  lowPosBack;
        public Transform  topPos;
        public Transform endTopPos;
        public Transform  topPosBack;
        public Transform endTopPosBack;
        
        int counterMax;
        int counterCurrent;
        int iterationsCurrent;
        public int iterationsMax;
        
        public bool stopped;
        bool phaseStartWaitng;

        
        void Start()
        {
            // The counter wraps after five volleys per sequence.
            counterMax = 5;
        }

        /// <summary>
        /// Resets timers and counters and arms the opening wait; stopped is cleared so Update
        /// starts counting.
        /// </summary>
        public void StartPhase()
        {
            phaseStartWaitngCurrent = 0;
            phaseStartWaitng = true;
            stopped = false;
            phaseDelayCurrent = 0;
            counterCurrent = 0;
            iterationsCurrent = 0;
        }

        /// <summary>
        /// Fires one volley per call, chosen by counterCurrent. Values 0, 2 and 3 fire the mid and
        /// low lanes, and values 1 and 4 fire mid, top and endTop. Each forward laser gets a twin
        /// from the back prefab at the mirrored anchor.
        /// </summary>
        void Phase1 ()
        {
            if (counterCurrent == 0)
            {
                Instantiate (simpleLaser, midPos.position, midPos.rotation);
                // Every spawn uses midPos.rotation whichever anchor supplies the position, so all
                // lasers share one orientation.
                Instantiate (simpleLaser, lowPos.position, midPos.rotation);

                Instantiate (simpleLaserBack, midPosBack.position, midPos.rotation);
                Instantiate (simpleLaserBack, lowPosBack.position, midPos.rotation);
            }
            if (counterCurrent == 1)
            {
                Instantiate (simpleLaser, midPos.position, midPos.rotation);
                Instantiate (simpleLaser, topPos.position, midPos.rotation);
                // This is the wider volley: three lanes from each side, six lasers in total,
                // against four for the pair volleys.
                Instantiate (simpleLaser, endTopPos.position, midPos.rotation);
                
                Instantiate (simpleLaserBack, midPosBack.position, midPos.rotation);
                Instantiate (simpleLaserBack, topPosBack.position, midPos.rotation);
                Instantiate (simpleLaserBack, endTopPosBack.position, midPos.rotation);
            }
            if (counterCurrent == 2)
            {
                Instantiate (simpleLaser, midPos.position, midPos.rotation);
                Instantiate (simpleLaser, lowPos.position, midPos.rotation);
                
                Instantiate (simpleLaserBack, midPosBack.position, midPos.rotation);
                Instantiate (simpleLaserBack, lowPosBack.position, midPos.rotation);
            }
            if (counterCurrent == 3)
            {
                Instantiate (simpleLaser, midPos.position, midPos.rotation);
                Instantiate (simpleLaser, lowPos.position, midPos.rotation);
                
                Instantiate (simpleLaserBack, midPosBack.position, midPos.rotation);
                Instantiate (simpleLaserBack, lowPosBack.position, midPos.rotation);
            }
            if (counterCurrent == 4)
            {
                Instantiate (simpleLaser, midPos.position, midPos.rotation);
                Instantiate (simpleLaser, topPos.position, midPos.rotation);
                Instantiate (simpleLaser, endTopPos.position, midPos.rotation);
                
                Instantiate (simpleLaserBack, midPosBack.position, midPos.rotation);
                Instantiate (simpleLaserBack, topPosBack.position, midPos.rotation);
                Instantiate (simpleLaserBack, endTopPosBack.position, midPos.rotation);
            }
            if (counterCurrent == 5)
            {
                Instantiate (simpleLaser, midPos.position, midPos.rotation);
                Instantiate (simpleLaser, lowPos.position, midPos.rotation);
                
                Instantiate (simpleLaserBack, midPosBack.position, midPos.rotation);
                Instantiate (simpleLaserBack, lowPosBack.position, midPos.rotation);
            }
            
            
            counterCurrent++;

            if (counterCurrent >= counterMax)
            {
                counterCurrent = 0;
                iterationsCurrent++;
                
                // With iterationsMax 1, two sequences of five volleys run before the stopper is
                // called.
                if (iterationsCurrent > iterationsMax)
                {
                    iterationsCurrent = 0;
                    // Marked stopped before StopBoss is called, so this stage fires no further
                    // volleys.
                    stopped = true;
                    
                    bossStopper.StopBoss();
                }
            }
        }
        
        void Update() {
            if (stopped){
                return;
                }

            if (phaseStartWaitng)
            {
                phaseStartWaitngCurrent += Time.deltaTime;
                if (phaseStartWaitngCurrent >= phaseStartWaitngMax)
                {
                    phaseStartWaitng = false;
                    phaseStartWaitngCurrent = 0;
                }
                else
                {
                    // Volleys are held back until the opening wait ends.
                    return;
                }
            }

            phaseDelayCurrent += Time.deltaTime;
            if (phaseDelayCurrent >= phaseDelayMax)
            {
                // Any time beyond phaseDelayMax is dropped rather than carried into the next
                // interval.
                phaseDelayCurrent = 0;
                Phase1();
            }
        }
    }
