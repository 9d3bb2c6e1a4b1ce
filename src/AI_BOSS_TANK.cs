/*
 * Runs a boss tank that drives along the x axis and cycles through attack phases chosen by
 * phaseCountAll. Start applies difficulty, parks the tank at coverPositionX and deactivates the
 * object, so Update only runs once the object is activated again. Each frame, Update checks in
 * order the global pause, the intro drive, death, the wait between phases and finally the current
 * phase. Phases move the tank through the shared pos field, write it back to the transform, and
 * hand over by setting phaseCountAll, often setting pause and delayPhasesMax to insert a wait. The
 * cycle runs 0, 1, 11, 2, 3, 4, 5 and back to 0.
 */
using UnityEngine;

public class AI_BOSS_TANK : MonoBehaviour
{
    public float speedForward; //hp bot forward
    public float speedBackward; //hp bot backward
    public float firePositionX; //position where hp bot will shoot from
    public float coverPositionX; //position where hp bot will hide
    public float fireMidPos; // position where hp bot will fire the laser from
    public float coverMidPos; // position where hp bot retreats to before the laser
    /// <summary>
    /// Leftmost x reached in phase 4; driving forward decreases x.
    /// </summary>
    public float maxPosX;

    public Health health;

    public bool pause;
    public float startAnimDelayMax;
    public bool startAnimation;
    public bool startDelay;

    /// <summary>
    /// Splits phase 1 into two legs: false while backing to coverMidPos, true while driving forward
    /// to fireMidPos.
    /// </summary>
    bool phase1ReachedMidCover;

    /// <summary>
    /// Limits the death handling in Update to a single run.
    /// </summary>
    bool dead;

    float delayPhasesCurrent; //for the delay between enter phese and exit from one
    float delayPhasesMax; //for the delay between enter phese and exit from one
    float startAnimDelayCurrent;

    float phase0ShootDelayCurrent;
    float phase11TimeCurrent;
    float phase3ShootDelayCurrent;

    public float delayAfterPhase0;
    public float delayAfterPhase11;
    public float delayAfterPhase2;
    public float delayAfterPhase3;
    public float delayAfterPhase4;

    int phase0NumberOfShotsCurrent;
    int phase2NumberOfShotsCurrent;
    int phase3NumberOfShotsCurrent;
    int phase4SubPhase;
    int phase4numberOfActivePointers;

    public Animator animLeftTrack;
    public Animator animRightTrack;
    public Animator gun;

    /// <summary>
    /// Position that the phases change step by step and write back to the transform. Phase0 reloads
    /// it from the transform before phase 1 starts.
    /// </summary>
    Vector3 pos;

    public float phase0ShootDelayMax;
    public float speedOfShrapnel;
    public float phase3ShootDelayMax;

    public int phaseCountAll; // 0.gun fire, 1.move to mid position, 11.laser, 2.return to fire position, 3.shrapnel, 4.move to end position, 5.return to fire position
    public int phase0NumberOfShotsMax;
    /// <summary>
    /// This and phase11StartLaserTime are whole seconds compared against the float timer in
    /// Phase11.
    /// </summary>
    public int phase11TimeMax;
    public int phase11StartLaserTime;
    public int phase3NumberOfShotsMax;
    public int phase4NumberOfLasers;

    public GameObject phase0Bullet0;
    public GameObject phase0Bullet1;
    public GameObject phase3BulletPrefab;
    public GameObject phase2Missle;
    public GameObject collisionDetonatingBulletPrefab;

    public GameObject laser;
    public GameObject laserSmall;
    public GameObject human;

    public Transform pointerGun;
    public Transform pointerCore;
    public Transform pointerShrapnel0;
    public Transform pointerShrapnel1;
    public Transform pointerShrapnel2;
    public Transform pointerShrapnel3;

    public BOSS_TANK_smoke smokeParticles;
    public AudioSource audioTrucks;
    public AudioSource audioGun;
    public AudioClip soundBlaster;
    public AudioClip soundGrenade;
    public AudioClip soundRocket;
    public AudioClip soundSkyLaserAlert;
    public AudioClip soundSkyLaser;
    public MusicController musicController;

    public FindAllVisibleEnemies findAllVisibleEnemies;
    public GameObject bossDefeatTrigger;

    public ParticleSystem laserParticleSystem;
    public ParticleSystem startLaserParticleSystem;

    public float phase0ShootDelayMaxNormal;
    public float phase0ShootDelayMaxEasy;

    public float phase3ShootDelayMaxNormal;
    public float phase3ShootDelayMaxEasy;

    public LayerMask layerMask;

    // Start is called before the first frame update
    void Start()
    {
        SetDifficulty();
        SetTracksSpeed(-10);
        pos = transform.position;
        pos.x = coverPositionX;
        transform.position = pos;
        // Start won't run again when the object is re-enabled, so the cover position and
        // difficulty are set only once.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Difficulty 0 takes the Easy delays and 1 the Normal ones; any other value keeps the delays
    /// set in the Inspector.
    /// </summary>
    void SetDifficulty()
    {
        switch (Manager.difficulty)
        {
            case 0:
                phase0ShootDelayMax = phase0ShootDelayMaxEasy;
                phase3ShootDelayMax = phase3ShootDelayMaxEasy;
                break;

            case 1:
                phase0ShootDelayMax = phase0ShootDelayMaxNormal;
                phase3ShootDelayMax = phase3ShootDelayMaxNormal;
                break;
        }
    }

    /// <summary>
    /// A negative speed is used while driving forward and a positive one while reversing. Any
    /// nonzero value raises the truck volume and the smoke, and zero silences the audio and lowers
    /// the smoke.
    /// </summary>
    void SetTracksSpeed(float _speed)
    {
        animLeftTrack.SetFloat("Speed", _speed);
        animRightTrack.SetFloat("Speed", _speed);


        if (_speed != 0)
        {
            audioTrucks.volume = 1;
            smokeParticles.SetSmokeHight();
        }
        else
        {
            audioTrucks.volume = 0;
            smokeParticles.SetSmokeLow();
        }
    }

    /// <summary>
    /// Runs every frame while startAnimation is true. It waits startAnimDelayMax seconds while
    /// startDelay is set, then drives forward until firePositionX, where the tracks stop and human
    /// is shown.
    /// </summary>
    void StartAnimation()
    {
        SetTracksSpeed(-10);
        if (startDelay == true)
        {
            startAnimDelayCurrent = startAnimDelayCurrent + Time.deltaTime;
            if(startAnimDelayCurrent > startAnimDelayMax)
            {
                startDelay = false;
            }
        }
        else
        {
            // move forward until position//////////
            pos.x = pos.x - Time.deltaTime * speedForward;
            // The clamp stops overshoot; for example, with firePositionX 10, pos.x 10.05 and a
            // step of 0.1, the tank would reach 9.95 but is set back to 10.
            if(pos.x <= firePositionX)
            {
                pos.x = firePositionX;
                SetTracksSpeed(0);
                human.SetActive(true);
            }
            transform.position = pos;
        }
    }

    void EndLevel()
    {
        SetNewCameraRules();
        musicController.RollOff();
        findAllVisibleEnemies.FindAllEnemiesOnScreen();
        bossDefeatTrigger.SetActive(true);
    }

    void SetNewCameraRules()
    {
        Camera.main.GetComponent<ChasePlayerCamera>().ChangeXFreeze(false);
        Camera.main.GetComponent<ChasePlayerCamera>().ChangeYFreeze(true);
    }

    /// <summary>
    /// Fires one shot every phase0ShootDelayMax seconds and alternates by shot count. Even counts
    /// spawn phase0Bullet0 at pointerGun with the gun's Fire animation, and odd counts spawn
    /// phase0Bullet1 at pointerCore with the gun's rotation. With phase0NumberOfShotsMax 4, the
    /// order is Bullet0, Bullet1, Bullet0, Bullet1, after which the laser charge effect starts.
    /// </summary>
    void Phase0()
    {
        phase0ShootDelayCurrent = phase0ShootDelayCurrent + Time.deltaTime;
        if(phase0ShootDelayCurrent >= phase0ShootDelayMax)
        {
            if (phase0NumberOfShotsCurrent % 2 == 0)
            {
                Instantiate(phase0Bullet0, pointerGun.position, pointerGun.rotation);
                gun.SetTrigger("Fire");
            }
            else
            {
                Instantiate(phase0Bullet1, pointerCore.position, pointerGun.rotation);
            }
            audioGun.clip = soundBlaster;
            audioGun.Play();

            phase0ShootDelayCurrent = 0;
            phase0NumberOfShotsCurrent = phase0NumberOfShotsCurrent + 1;

            if (phase0NumberOfShotsCurrent >= phase0NumberOfShotsMax)
            {
                startLaserParticleSystem.Play();
                phase0ShootDelayCurrent = 0;
                phase0NumberOfShotsCurrent = 0;
                phaseCountAll = 1; //to phase 1
                delayPhasesMax = delayAfterPhase0;
                pause = true;
                pos = transform.position;
            }
        }
    }

    /// <summary>
    /// First reverses at speedBackward to coverMidPos, then drives forward at speedForward to
    /// fireMidPos, where the small laser appears and phase 11 starts without a pause. The flag is
    /// cleared on arrival, so the next cycle begins with the reverse leg again.
    /// </summary>
    void Phase1()
    {
        if (phase1ReachedMidCover == true)
        {
            //move forward
            pos.x = pos.x - Time.deltaTime * speedForward;
            if (pos.x <= fireMidPos)
            {
                laserSmall.SetActive(true);
                phase1ReachedMidCover = false;
                SetTracksSpeed(0);
                pos.x = fireMidPos;
                phaseCountAll = 11; // to phase 11
            }
            transform.position = pos;
        }
        else
        {
            SetTracksSpeed(10);
            //move back
            pos.x = pos.x + Time.deltaTime * speedBackward;
            if (pos.x >= coverMidPos)
            {
                phase1ReachedMidCover = true;
                SetTracksSpeed(-10);
                pos.x = coverMidPos;
            }
            transform.position = pos;
        }
    }

    /// <summary>
    /// Once the timer passes phase11StartLaserTime, the big laser replaces the small one, and these
    /// calls repeat on every later frame of the phase. Past phase11TimeMax, the laser stops and the
    /// timer resets for the next cycle.
    /// </summary>
    void Phase11() // laser attack
    {
        phase11TimeCurrent = phase11TimeCurrent + Time.deltaTime;
        if (phase11TimeCurrent > phase11StartLaserTime)
        {
            startLaserParticleSystem.Stop();
            laserParticleSystem.Play();
            laser.SetActive(true);
            laserSmall.SetActive(false);
        }

        if (phase11TimeCurrent > phase11TimeMax)
        {
            laserParticleSystem.Stop();
            laser.SetActive(false);
            phase11TimeCurrent = 0;
            phaseCountAll = 2; //to phase 2
            pause = true;
            delayPhasesMax = delayAfterPhase11;
        }
    }
    /// <summary>
    /// Places the new shell at the shrapnel pointer chosen by _pointer, using pointer 0 for values
    /// outside 0 to 3. It then gives the shell an impulse of _angle times _power and passes the
    /// detonation time, speedOfShrapnel and five angles from 225 to 315 in steps of 22.5 to its
    /// DetonatinBullet.
    /// </summary>
    void ShootDetonator(float _power, Vector2 _angle, float _mass, float _gravityScale, float _detonationTime, int _pointer)
    {

        GameObject newGo = null;
        newGo = Instantiate(phase3BulletPrefab, pointerShrapnel0.position, pointerShrapnel0.rotation);

        switch (_pointer)
        {
            case 0:
                newGo.transform.position = pointerShrapnel0.position;
                break;

            case 1:
                newGo.transform.position = pointerShrapnel1.position;
                break;

            case 2:
                newGo.transform.position = pointerShrapnel2.position;
                break;

            case 3:
                newGo.transform.position = pointerShrapnel3.position;
                break;

            default:
                newGo.transform.position = pointerShrapnel0.position;
                break;
        }
        

        newGo.GetComponent<Rigidbody2D>().mass = _mass;
        newGo.GetComponent<Rigidbody2D>().gravityScale = _gravityScale;
        newGo.GetComponent<Rigidbody2D>().AddForce(_angle * _power, ForceMode2D.Impulse);
        newGo.GetComponent<DetonatinBullet>().detonatingTimeMax = _detonationTime;
        newGo.GetComponent<DetonatinBullet>().speedOfShrapnel = speedOfShrapnel;
        newGo.GetComponent<DetonatinBullet>().angles = new float[] { 225, 247.5f, 270, 292.5f, 315 };
    }

    /// <summary>
    /// Returns to firePositionX after the laser and moves straight on to phase 3 without a pause.
    /// </summary>
    void Phase2() //to firePos
    { 
        SetTracksSpeed(-10);
        //move forward
        pos.x = pos.x - Time.deltaTime * speedForward;
        if (pos.x <= firePositionX)
        {
            SetTracksSpeed(0);
            pos.x = firePositionX;
            phaseCountAll = 3; // to phase 3
        }
        transform.position = pos;
    }

    /// <summary>
    /// Every phase3ShootDelayMax seconds, fires four shells, one per shrapnel pointer, all along
    /// (-1, 1) with mass 1. The impulses run from (-10, 10) to (-19, 19), so each shell leaves
    /// faster than the one before it.
    /// </summary>
    void Phase3() // shrapnel bullets
    {
        phase3ShootDelayCurrent = phase3ShootDelayCurrent + Time.deltaTime;
        if (phase3ShootDelayCurrent >= phase3ShootDelayMax)
        {
            ShootDetonator(10, Vector2.up + Vector2.left, 1, 1, 1, 0); //up
            ShootDetonator(13, Vector2.up + Vector2.left, 1, 1, 1, 1); //up / left
            ShootDetonator(16, Vector2.up + Vector2.left, 1, 1, 1, 2); // up / left 2
            ShootDetonator(19, Vector2.up + Vector2.left, 1, 1, 1, 3); // up / left 3


            phase3ShootDelayCurrent = 0;
            phase3NumberOfShotsCurrent = phase3NumberOfShotsCurrent + 1;
        }
        // Checked on every frame, not only after a volley.
        if(phase3NumberOfShotsCurrent >= phase3NumberOfShotsMax)
        {
            delayPhasesMax = delayAfterPhase3;
            pause = true;
            phase3NumberOfShotsCurrent = 0;
            phaseCountAll = 4; // to phase 4
        }
    }

    /// <summary>
    /// Uses a fixed 4 units per second here rather than speedForward.
    /// </summary>
    void Phase4() //move forward to end pos //start to move
    {

        SetTracksSpeed(-10);
        pos.x = pos.x - Time.deltaTime * 4;
        if (pos.x <= maxPosX)
        {
            SetTracksSpeed(0);
            delayPhasesMax = delayAfterPhase4;
            pause = true;
            pos.x = maxPosX;
            phaseCountAll = 5; // to phase 5
        }
        transform.position = pos;
    }

    /// <summary>
    /// Reverses at the same fixed 4 units per second and restarts phase 0 without a pause.
    /// </summary>
    void Phase5() //move backward to fire position
    {
        SetTracksSpeed(10);
        pos.x = pos.x + Time.deltaTime * 4;
        if (pos.x >= firePositionX)
        {
            pos.x = firePositionX;
            SetTracksSpeed(0);
            phaseCountAll = 0; // to phase 0
           
        }
        transform.position = pos;
    }

    /// <summary>
    /// A box cast with zero direction and zero distance acts as an overlap test of a 50 by 50 area
    /// centred on the tank, limited to layerMask. Each hit with one of the three tags and a Health
    /// component has its health set to 0, and other hits are left alone.
    /// </summary>
    public void KillAllEnemiesOnScreen()
    {
        RaycastHit2D[] hits;
        Vector2 areaOfSpawning = new Vector2(50.0f, 50.0f);

        hits = Physics2D.BoxCastAll(transform.position, areaOfSpawning, 0, Vector2.zero, 0, layerMask);

        if (hits.Length > 0)
        {
            foreach (RaycastHit2D hit in hits)
            {
                if (hit.transform.tag == "DamageToPlayer" || hit.transform.tag == "Enemy" || hit.transform.tag == "EnemyProjectile")
                {
                    if (hit.transform.GetComponent<Health>() != null)
                    {
                        hit.transform.GetComponent<Health>().health = 0;
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // While the game is paused, every timer and movement in this class stays frozen.
        if (Manager.GetPauseState() == true)
        {
            return;
        }
        // The intro takes precedence over the death check, so health reaching 0 during it is
        // handled only after startAnimation becomes false.
        if (startAnimation == true)
        {
            StartAnimation();
        }
        else if (health.health <= 0)
        {
            if (dead == false)
            {
                KillAllEnemiesOnScreen();


                SetTracksSpeed(0);
                EndLevel();

                //TURN OFF ALL LESER GUN SMOKE MISSLES.
                smokeParticles.StopAll();
                laserParticleSystem.Stop();
                startLaserParticleSystem.Stop();
                laser.SetActive(false);
                laserSmall.SetActive(false);

                dead = true;
            }
        }

        else if (pause == true)
        {
            // Death is checked before this branch, so the tank can die during a wait. When the
            // wait ends, the next frame runs the phase already stored in phaseCountAll.
            delayPhasesCurrent = delayPhasesCurrent + Time.deltaTime;
            if (delayPhasesCurrent > delayPhasesMax)
            {
                delayPhasesCurrent = 0;
                pause = false;
            }
        }
        else
        {
            //while in combat(enter).

            switch (phaseCountAll)
            {
                case 0:
                    Phase0();
                    break;

                case 1:
                    Phase1();
                    break;

                case 11:
                    Phase11();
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
                    Phase5();
                    break;
            }
        }
    }
}
