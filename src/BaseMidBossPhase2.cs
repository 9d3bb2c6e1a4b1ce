/*
 * Runs the second attack stage. After StartPhase and an opening wait, it fires one laser prefab
 * from midPos every delayMax seconds in a fixed low/up sequence and repeats that sequence a set
 * number of times. When the repeats run out, it hands control to phase3 on difficulty 2 or higher
 * and otherwise straight to phase4, then marks itself stopped so Update goes idle. Start picks the
 * delay between shots from the difficulty settings.
 */
using UnityEngine;


public class BaseMidBossPhase2 : MonoBehaviour
    {
        public BaseMidBossPhase3 phase3;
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
        /// <summary>
        /// Public so it can be set in the inspector; while it is true Update does nothing, and
        /// StartPhase clears it.
        /// </summary>
        public bool stopped;
        int counterMax;
        int counterCurrent;
        int iterationsCurrent;
        public int iterationsMax;
        bool phaseStartWaitng;

        public float delayMaxNormal;
        public float delayMaxEasy;
        
        void Start()
        {
            SetDifficulty();
            // The counter wraps when it reaches 5, so one sequence is the shots for counter values
            // 0 to 4: low, up, up, low, up.
            counterMax = 5;
        }

        void SetDifficulty ()
        {
            // Difficulty 0 uses delayMaxEasy and 1 uses delayMaxNormal; other values keep the
            // inspector delayMax.
            switch (Manager.difficulty){
                case 0:
                    delayMax = delayMaxEasy;
                    break;
                case 1:
                    delayMax = delayMaxNormal;
                    break;
            }
        }

        /// <summary>
        /// Called to begin this stage. It resets every timer and counter so a restart begins from
        /// the first shot, and arms the opening wait.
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
                Instantiate (goLow, midPos.position, midPos.rotation);
            }
            if (counterCurrent == 1)
            {
                Instantiate (goUp, midPos.position, midPos.rotation);
            }
            if (counterCurrent == 2)
            {
                Instantiate (goUp, midPos.position, midPos.rotation);
            }
            if (counterCurrent == 3)
            {
                Instantiate (goLow, midPos.position, midPos.rotation);
            }
            if (counterCurrent == 4)
            {
                Instantiate (goUp, midPos.position, midPos.rotation);
            }
            if (counterCurrent == 5)
            {
                Instantiate (goLow, midPos.position, midPos.rotation);
            }
            
            counterCurrent++;

            if (counterCurrent >= counterMax)
            {
                counterCurrent = 0;
                iterationsCurrent++;
                
                // The strict comparison means iterationsMax + 1 full sequences are fired; with
                // iterationsMax 2 that is 3 sequences of 5 shots, 15 lasers in total.
                if (iterationsCurrent > iterationsMax)
                {
                    iterationsCurrent = 0;
                    if (Manager.difficulty >= 2)
                    {
                        phase3.StartPhase();
                    }
                    else
                    {
                        phase4.StartPhase();
                    }
                    // Set after the handover so this component stops firing while the next stage
                    // runs.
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
                    // Returning here holds back the shot timer until the opening wait has fully
                    // elapsed.
                    return;
                }
            }

            delayCurrent += Time.deltaTime;
            if (delayCurrent >= delayMax)
            {
                // Resetting to zero rather than subtracting delayMax drops any leftover time, so
                // each interval lasts at least delayMax.
                delayCurrent = 0;
                Phase();
            }
        }
    }
