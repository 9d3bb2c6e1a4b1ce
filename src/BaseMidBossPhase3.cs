/*
 * Runs the third attack stage, which phase 2 starts on difficulty 2 or above. After StartPhase and
 * an opening wait, it fires one laser from midPos every delayMax seconds in the same low/up order
 * as phase 2. Each spawned laser is configured through its ComplexMovingLaser component with its
 * own inspector value, huy1 to huy5 in shot order. After iterationsMax + 1 sequences it starts
 * phase4 and stops itself. Unlike phase 2, delayMax comes straight from the inspector with no
 * difficulty lookup.
 */
using UnityEngine;


public class BaseMidBossPhase3 : MonoBehaviour
    {
        public BaseMidBossPhase4 phase4;

        public Transform  midPos;
        public Transform topPos;
        public Transform endTopPos;
        public Transform  lowPos;
        public GameObject goLow;
        public GameObject goUp;
        public float delayMax;
        public float phaseStartWaitngMax;
        float delayCurrent;
        float phaseStartWaitngCurrent;
        public bool stopped;
        int counterMax;
        int counterCurrent;
        int iterationsCurrent;
        public int iterationsMax;
        bool phaseStartWaitng;
        
        public float huy1;
        public float huy2;
        public float huy3;
        public float huy4;
        public float huy5;
        public float huy6;

        
        void Start()
        {
            // The counter wraps at 5, giving five shots per sequence.
            counterMax = 5;
        }

        /// <summary>
        /// Clears all timers and counters and arms the opening wait, so firing restarts from the
        /// first shot.
        /// </summary>
        public void StartPhase()
        {
            phaseStartWaitngCurrent = 0;
            phaseStartWaitng = true;
            stopped = false;
            delayCurrent = 0;
            counterCurrent = 0;
            iterationsCurrent = 0;
        }

        void Phase ()
        {
            if (counterCurrent == 0)
            {
                GameObject currentGO = Instantiate (goLow, midPos.position, midPos.rotation);
                // Each prefab must carry a ComplexMovingLaser, since the result of GetComponent is
                // used without a null check.
                currentGO.GetComponent<ComplexMovingLaser>().SetUpLaser(huy1);
            }
            if (counterCurrent == 1)
            {
                GameObject currentGO = Instantiate (goUp, midPos.position, midPos.rotation);
                currentGO.GetComponent<ComplexMovingLaser>().SetUpLaser(huy2);
            }
            if (counterCurrent == 2)
            {
                GameObject currentGO = Instantiate (goUp, midPos.position, midPos.rotation);
                currentGO.GetComponent<ComplexMovingLaser>().SetUpLaser(huy3);
            }
            if (counterCurrent == 3)
            {
                GameObject currentGO = Instantiate (goLow, midPos.position, midPos.rotation);
                currentGO.GetComponent<ComplexMovingLaser>().SetUpLaser(huy4);
            }
            if (counterCurrent == 4)
            {
                GameObject currentGO = Instantiate (goUp, midPos.position, midPos.rotation);
                currentGO.GetComponent<ComplexMovingLaser>().SetUpLaser(huy5);
            }
            if (counterCurrent == 5)
            {
                GameObject currentGO = Instantiate (goLow, midPos.position, midPos.rotation);
                currentGO.GetComponent<ComplexMovingLaser>().SetUpLaser(huy6);
            }

            counterCurrent++;
            
            if (counterCurrent >= counterMax)
            {
                counterCurrent = 0;
                iterationsCurrent++;
                
                // The comparison is strict, so iterationsMax 1 yields two full sequences, 10
                // lasers, before the handover.
                if (iterationsCurrent > iterationsMax)
                {
                    iterationsCurrent = 0;
                    // Phase 4 is started before this phase marks itself stopped; both happen in
                    // the same frame.
                    phase4.StartPhase();
                    stopped = true;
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
                    // Nothing below runs until the opening wait has elapsed.
                    return;
                }
            }
            
            delayCurrent += Time.deltaTime;
            if (delayCurrent >= delayMax)
            {
                // Any time beyond delayMax is discarded at each shot.
                delayCurrent = 0;
                Phase();
            }
        }
    }
