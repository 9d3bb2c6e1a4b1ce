/*
 * Runs a timed laser pattern. StartPhase arms a start wait of phaseStartWaitngMax and resets the
 * counters. After that, Update calls Phase1 every phaseDelayMax, and Phase1 spawns simpleLaser
 * copies at the positions picked by counterCurrent. After enough rounds it sets stopped and starts
 * phase2. stopped is the only gate: while it is false and no start wait is armed, volleys fire.
 */
using UnityEngine;

public class BaseMidBoss : MonoBehaviour
{
    public BaseMidBossPhase2 phase2;

    public float phaseDelayMax;
    public float phaseStartWaitngMax;

    public float phaseDelayMaxNormal;
    public float phaseDelayMaxEasy;

    private float phaseDelayCurrent;
    private float phaseStartWaitngCurrent;

    public GameObject simpleLaser;

    public Transform midPos;
    public Transform topPos;
    public Transform endTopPos;
    public Transform lowPos;

        /// <summary>
        /// Set to 5 in Start, so counterCurrent takes the values 0 to 4 within a round.
        /// </summary>
        private int counterMax;
        private int counterCurrent;

        private int iterationsCurrent;
        public int iterationsMax;

        public bool stopped;
    private bool phaseStartWaitng;
    void Start()
    {
        SetDifficulty();
        counterMax = 5;
    }

    /// <summary>
    /// Difficulty 0 uses the easy delay and 1 the normal delay. Any other value keeps the
    /// phaseDelayMax set in the inspector.
    /// </summary>
    void SetDifficulty()
    {
        switch (Manager.difficulty)
        {
            case 0:
                phaseDelayMax = phaseDelayMaxEasy;
                break;
            case 1:
                phaseDelayMax = phaseDelayMaxNormal;
                break;
        }
    }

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
    /// Every laser uses midPos.rotation and only the position differs, so all of them face the same
    /// way.
    /// </summary>
    void Phase1()
    {
        if (counterCurrent == 0)
        {
            Instantiate(simpleLaser, midPos.position, midPos.rotation);
            Instantiate(simpleLaser, lowPos.position, midPos.rotation);
        }

        if (counterCurrent == 1)
        {
            Instantiate(simpleLaser, midPos.position, midPos.rotation);
            Instantiate(simpleLaser, topPos.position, midPos.rotation);
            Instantiate(simpleLaser, endTopPos.position, midPos.rotation);            
        }

        if (counterCurrent == 2)
        {
            Instantiate(simpleLaser, midPos.position, midPos.rotation);
            Instantiate(simpleLaser, lowPos.position, midPos.rotation);
        }

        if (counterCurrent == 3)
        {
            Instantiate(simpleLaser, midPos.position, midPos.rotation);
            Instantiate(simpleLaser, lowPos.position, midPos.rotation);
        }

        if (counterCurrent == 4)
        {
            Instantiate(simpleLaser, midPos.position, midPos.rotation);
            Instantiate(simpleLaser, topPos.position, midPos.rotation);
            Instantiate(simpleLaser, endTopPos.position, midPos.rotation);
        }

        if (counterCurrent == 5)
        {
            Instantiate(simpleLaser, midPos.position, midPos.rotation);
            Instantiate(simpleLaser, lowPos.position, midPos.rotation);
        }



        counterCurrent += 1;
        if (counterCurrent >= counterMax)
        {
            counterCurrent = 0;
            iterationsCurrent += 1;
            // Because of the strict comparison, iterationsMax + 1 rounds run. For example,
            // iterationsMax 2 gives 3 rounds of 5 volleys, which is 15 volleys before phase2.
            if (iterationsCurrent > iterationsMax)
            {
                iterationsCurrent = 0;
                stopped = true;
                phase2.StartPhase();
            }
        }
    }

    void Update()
    {
        if (stopped) return;

        // The else return keeps volleys from firing until the start wait has fully elapsed.
        if (phaseStartWaitng)
        {
            phaseStartWaitngCurrent += Time.deltaTime;
            if (phaseStartWaitngCurrent >= phaseStartWaitngMax)
            {
                phaseStartWaitng = false;
                phaseStartWaitngCurrent = 0;
            }
            else return;
        }

        phaseDelayCurrent += Time.deltaTime;
        if(phaseDelayCurrent >= phaseDelayMax)
        {
            phaseDelayCurrent = 0;
            Phase1();
        }
    }
}
