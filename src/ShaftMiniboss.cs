/*
 * Runs a multi-phase boss fight as a state machine on currentPhase, advanced from Update. Phase 0
 * waits phase0Max seconds and opens the iron curtain. In phases 1 to 4, once health falls to that
 * phase's threshold, CheckHealth bumps the phase and ChangeStageTo destroys each
 * ShaftMinibossDestroyByCommand under parentOfDestroyable; a pause of phaseDelay seconds then
 * follows. Phase 1 cycles laser volleys and bullet waves, phase 2 and phase 3 switch on prepared
 * hazard objects and open the robot doors, and phase 4 adds lasers with ball spawners above
 * difficulty 0. Phase 5 frees the camera, starts the platforms and swaps the boss for its corpses.
 */
using System;
using UnityEngine;

public class ShaftMiniboss : MonoBehaviour
{
    public Animator ironCurtain;
    public Animator[] platformAnim;

    public SpriteRenderer spRenderer;
    public Sprite[] spritesStages;

    public GameObject[] movingPlatform;

    public GameObject explosion;

    public GameObject bulletPrefab;

    public GameObject parentOfDestroyable;

    public GameObject phase2;

    public GameObject phase3turret1;
    public GameObject phase3turret2;
    public GameObject phase3fake;
    public GameObject phase3Laser;

    public GameObject phase4;

    public GameObject corpses;

    public GameObject ballSpawner1;
    public GameObject ballSpawner2;
    public GameObject ballSpawner3;

    public ShaftMinibossRoborSpawner rightDoor;
    public ShaftMinibossRoborSpawner leftDoor;
    public ShaftMinibossFireHole[] fireHoles;
    public Transform[] bulletStart;
    public Transform[] bulletMiddle;
    public ShaftMinibossLaser[] lasers;

    public int currentPhase;
    public float phase0Max;
    public float currentTime1;
    public float currentTime2;
    public float phase1Sub1Delay;
    public float phase1Sub2Delay;
    public float phaseDelay;
    public bool subPhaseIsActive;
    bool subPhase2IsActive;
    public bool phase1Active;
    public bool phase2Active;
    public bool phase3Active;
    public bool phase4Active;
    public bool phase5Active;
    /// <summary>
    /// The lane left clear by the previous laser volley. It starts at 0, so the first volley cannot
    /// leave lane 0 safe.
    /// </summary>
    int lastSafeLane;

    public Health health;
    public HealthChild healthChild;
    public int healthStage1;
    public int healthStage1_1;
    public int healthStage2;
    public int healthStage3;
    public int healthStage4;
    /// <summary>
    /// Set when a phase's threshold is crossed. While it is true, Update runs the pause instead of
    /// any phase.
    /// </summary>
    private bool pauseBetweenPhases;
    /// <summary>
    /// Cleared by CheckHealth so that the pause swaps the sprite once, at its midpoint.
    /// </summary>
    private bool spriteChanged;
    float phaseDelayCurrent;
    float phase0Current;

    public GameObject floorByTrigger;
    public GameObject floorToHidden;

    public float phase1Sub1DelayNormal;
    public float phase1Sub1DelayEasy;
    public float phase1Sub2DelayNormal;
    public float phase1Sub2DelayEasy;

    private void Start()
    {
        SetDifficulty();
        // This class sets these two floors only here.
        floorByTrigger.SetActive(true);
        floorToHidden.SetActive(false);
    }

    void SetDifficulty()
    {
        // Only difficulties 0 and 1 pick delays. Other values keep the inspector's phase1Sub1Delay
        // and phase1Sub2Delay.
        switch(Manager.difficulty)
        {
            case 0:
                phase1Sub1Delay = phase1Sub1DelayEasy;
                phase1Sub2Delay = phase1Sub2DelayEasy;
                break;
            case 1:
                phase1Sub1Delay = phase1Sub1DelayNormal;
                phase1Sub2Delay = phase1Sub2DelayNormal;
                break;
        }
    }

    void Phase0()
    {
        phase0Current += Time.deltaTime;
        // No pause follows this change, so phase 1 starts on the next frame.
        if(phase0Current >= phase0Max)
        {
            currentPhase = 1;
            ironCurtain.SetTrigger("Open");
        }
    }

    void Phase1()
    {
        // CheckHealth already advanced currentPhase and cleared hazards, so nothing more of this
        // phase runs.
        if (CheckHealth(healthStage1))
        {
            Instantiate(explosion, transform.position, transform.rotation);
            pauseBetweenPhases = true;
            // The lane lasers are switched off rather than destroyed because the same objects are
            // reused in phase 4.
            lasers[0].gameObject.SetActive(false);
            lasers[1].gameObject.SetActive(false);
            lasers[2].gameObject.SetActive(false);
            return;
        }

        if(!phase1Active)
        {
            // The first time health reaches healthStage1_1, the boss shows spritesStages[0].
            // phase1Active guards only this swap.
            if (health.health <= healthStage1_1)
            {
                spRenderer.sprite = spritesStages[0];
                phase1Active = true;
            }
        }

        // Lasers follow phase1Sub1Delay and bullets phase1Sub2Delay, each with its own flag.
        Phase1Subphase1(false);
        Phase1Subphase2();
    }

    void Phase2()
    {
        // No return follows, but phase2Active is already true after the phase's first frame, so
        // the block below does not run again.
        if (CheckHealth(healthStage2))
        {
            Instantiate(explosion, transform.position, transform.rotation);
            pauseBetweenPhases = true;
            phase2.SetActive(false);
        }
        if (!phase2Active)
        {
            phase2.SetActive(true);
            phase2Active = true;
        }
    }

    void Phase3()
    {
        if (CheckHealth(healthStage3))
        {
            Instantiate(explosion, transform.position, transform.rotation);
            pauseBetweenPhases = true;
            phase3Laser.SetActive(false);
        }
        if (!phase3Active)
        {
            rightDoor.OpenDoor();
            leftDoor.OpenDoor();
            phase3turret1.SetActive(true);
            phase3turret2.SetActive(true);
            // Reparenting puts the turrets where ChangeStageTo's sweep looks, so any
            // ShaftMinibossDestroyByCommand on them is reached when phase 3 ends.
            phase3turret1.transform.parent = parentOfDestroyable.transform;
            phase3turret2.transform.parent = parentOfDestroyable.transform;
            phase3fake.SetActive(false);
            phase3Active = true;
            phase3Laser.SetActive(true);
        }
    }

    void Phase4()
    {
        if (CheckHealth(healthStage4))
        {
            phase4.SetActive(false);
            Instantiate(explosion, transform.position, transform.rotation);
            pauseBetweenPhases = true;
            lasers[0].gameObject.SetActive(false);
            lasers[1].gameObject.SetActive(false);
            lasers[2].gameObject.SetActive(false);
            return;
        }
        if (!phase4Active)
        {
            lasers[0].gameObject.SetActive(false);
            lasers[1].gameObject.SetActive(false);
            lasers[2].gameObject.SetActive(false);
            // Only currentTime1 is reset. If phase 1 ended mid-cycle, subPhaseIsActive may still
            // be true, and the first phase-4 volley then waits a full phase1Sub1Delay.
            currentTime1 = 0;
            phase4.SetActive(true);
            phase4Active = true;
        }

        // On difficulty 0, this class adds no lasers or ball spawners in phase 4, so only what the
        // phase4 object holds is active.
        if(Manager.difficulty > 0)
        {
            Phase1Subphase1(true);
        }
    }

    void Phase1Subphase1(bool _additional)
    {
        // A volley fires on the first call of each cycle. Once currentTime1 reaches
        // phase1Sub1Delay, the flag clears and the next call fires again. With a 5 s delay, a
        // volley starts every 5 s, and each armed laser is live from 2 s to 4 s after its volley.
        if(!subPhaseIsActive)
        {
            subPhaseIsActive = true;
            RandomLaserFire(_additional);
        }
        currentTime1 += Time.deltaTime;
        if(currentTime1 >= phase1Sub1Delay)
        {
            currentTime1 = 0;
            subPhaseIsActive = false;
            
        }
    }
    void RandomLaserFire(bool _additional)
    {
        // Range with ints excludes the max, giving lanes 0 to 2. A repeat of the last safe lane is
        // bumped to the next lane, wrapping 2 to 0, so the safe lane always moves. After lane 0
        // was safe, rolls of 0 and 1 both pick lane 1, making it twice as likely as lane 2.
        int safeLane = UnityEngine.Random.Range(0, 3);

        if (safeLane == lastSafeLane)
        {
            safeLane++;
            if (safeLane >= 3)
            {
                safeLane = 0;
            }
        }
        // The safe lane's laser stays off, and the other two get 2 s of warm-up within a 4 s run.
        // In phase 4, the ball spawner matching the safe lane is the one left enabled.
        switch (safeLane)
        {
            case 0:
                if (_additional)
                {
                    ballSpawner1.SetActive(true);
                    ballSpawner2.SetActive(false);
                    ballSpawner3.SetActive(false);
                }
                lasers[1].gameObject.SetActive(true);
                lasers[1].SetMeUp(2, 4);
                lasers[2].gameObject.SetActive(true);
                lasers[2].SetMeUp(2, 4);
                break;
            case 1:
                if (_additional)
                {
                    ballSpawner1.SetActive(false);
                    ballSpawner2.SetActive(true);
                    ballSpawner3.SetActive(false);
                }
                lasers[0].gameObject.SetActive(true);
                lasers[0].SetMeUp(2, 4);
                lasers[2].gameObject.SetActive(true);
                lasers[2].SetMeUp(2, 4);
                break;
            case 2:
                if (_additional)
                {
                    ballSpawner1.SetActive(false);
                    ballSpawner2.SetActive(false);
                    ballSpawner3.SetActive(true);
                }
                lasers[0].gameObject.SetActive(true);
                lasers[0].SetMeUp(2, 4);
                lasers[1].gameObject.SetActive(true);
                lasers[1].SetMeUp(2, 4);
                break;
        }
        lastSafeLane = safeLane;
    }

    void SpawnBulletsPhase1()
    {
        float addDelay = 0;
        // Six bullets need at least six entries in bulletStart and bulletMiddle. Their delays run
        // 2.0, 2.1, and so on up to 2.5 s, so they turn toward the player one after another.
        // Parenting places them where ChangeStageTo's sweep looks.
        for (int i = 0; i < 6; i++)
        {
            GameObject bullet = Instantiate(bulletPrefab, bulletStart[i].position, Quaternion.identity);
            bullet.GetComponent<ShaftMiniBossBullet>().SetMeUp(bulletMiddle[i].position, 2 + addDelay);
            addDelay += 0.1f;
            bullet.transform.parent = parentOfDestroyable.transform;
        }
    }

    void Phase1Subphase2()
    {
        // Same cycle as the laser subphase, but using currentTime2, so a bullet wave starts every
        // phase1Sub2Delay seconds.
        if (!subPhase2IsActive)
        {
            subPhase2IsActive = true;
            SpawnBulletsPhase1();
        }
        currentTime2 += Time.deltaTime;
        if (currentTime2 >= phase1Sub2Delay)
        {
            currentTime2 = 0;
            subPhase2IsActive = false;
        }
    }

    private bool CheckHealth(int _health)
    {
        // Because thresholds compare with <=, one big hit past several thresholds still advances
        // one phase per call. Each following phase then finds its own threshold already met on its
        // first frame, after the pause.
        if (health.health <= _health)
        {
            spriteChanged = false;
            ChangeStageTo(currentPhase + 1);
            return true;
        }
        else
            return false;
    }

    void PlayDead()
    {
        Camera.main.GetComponent<ChasePlayerCamera>().ChangeYFreeze(false);
        movingPlatform[0].SetActive(true);
        movingPlatform[1].SetActive(true);
        movingPlatform[2].SetActive(true);
        platformAnim[0].SetTrigger("Move");
        platformAnim[1].SetTrigger("Move");

        Instantiate(corpses, transform.position, transform.rotation);
        // Destroying the boss ends its Update, so phase 5 runs PlayDead once.
        Destroy(gameObject);
        
    }

    void ChangeStageTo(int _phase)
    {
        currentPhase = _phase;
        // GetComponentsInChildren searches all depths, including parentOfDestroyable itself, but
        // skips inactive objects, so hidden hazards survive the sweep.
        ShaftMinibossDestroyByCommand[] hazards = parentOfDestroyable.GetComponentsInChildren<ShaftMinibossDestroyByCommand>();
        foreach(ShaftMinibossDestroyByCommand hazard in hazards)
        {
            hazard.DestroyMe();
        }
    }

    void Update()
    {
        if (pauseBetweenPhases)
        {
            // During the pause, healthChild.multiplier stays 0 and no phase logic runs. Halfway
            // through, for example 1 s into a 2 s phaseDelay, the sprite becomes
            // spritesStages[currentPhase - 1], which is index 1 after entering phase 2.
            healthChild.multiplier = 0;
            phaseDelayCurrent += Time.deltaTime;
            if (!spriteChanged)
            {
                if(phaseDelayCurrent >= phaseDelay / 2)
                {
                    spriteChanged = true;
                    spRenderer.sprite = spritesStages[currentPhase - 1];
                }
            }
            if(phaseDelayCurrent >= phaseDelay)
            {
                healthChild.multiplier = 1;
                phaseDelayCurrent = 0;
                pauseBetweenPhases = false;
            }
        }
        else
        {
            // Phase 5 has no threshold of its own. It is reached from phase 4's CheckHealth and
            // runs PlayDead once the pause ends.
            switch(currentPhase)
            {
                case 0:
                    Phase0();
                    break;
                case 1:
                    Phase1();
                    break;
                case 2:
                    Phase2();
                    break;
                case 3:
                    Phase3();
                    break;
                case 4:
                    Phase4();
                    break;
                case 5:
                    PlayDead();
                    break;
            }
        }
    }
}
