/*
 * Runs the tail phase. Restart places the full tail at startPos, and HideTail makes Update slide
 * it right past endPos. After startDelayMax, Update fires bullets from two alternating points
 * every shootDelayMax. It also spawns one ground strike at a time under the player every
 * timeBetweenAttacksMax. Each strike reports back through SetTailInActionFalse. After
 * numberOfTailAttackMax strikes, the tail slides back to startPos and Update idles. ShowTail
 * followed by HideTailPhase1 then moves the tail to endPos and restarts the walking phase with
 * phase 2 next.
 */
using UnityEngine;

public class BaseBoss1 : MonoBehaviour
{
    public Health health;
    public Animator anim;

    public BaseBoss05 phase;

    public int numberOfTailAttackMax;

    public bool phaseIsActive;

    /// <summary>
    /// Set by HideTail. While true and ended is false, Update slides tailFull to the right.
    /// </summary>
    public bool justStarted;

    public float tailFullMovingSpeed;

    public float timeBetweenAttacksMax;

    public float shootDelayMax;

    public float startDelayMax;

    public float tailSpawnY;


    public GameObject tailFull;
    public GameObject tailAttack;
    public GameObject bullet;

    public Transform startPos;
    public Transform endPos;

    public Transform bulletPos1;
    public Transform bulletPos2;


    private Vector2 tailFullPos;

    private bool ended;
    private bool smallTailInAction;
    private bool shootFromPos1;
    private bool startDelay;
    private bool tailIsReturning;

    private int numberOfTailAttackCurrent;
    private float timeBetweenAttacksCurrent;
    private float shootDelayCurrent;
    private float startDelayCurrent;

    /// <summary>
    /// Set by ShowTail and consumed by HideTailPhase1, so HideTailPhase1 does nothing unless
    /// ShowTail ran after the tail's return.
    /// </summary>
    private bool hideTailOnNextFrame;
    private bool stopAfterReturning;


    void Start()
    {
        
    }

    public void HideTail()
    {
        justStarted = true;
    }

    /// <summary>
    /// Called by each BaseBossTailAttack once it has sunk back, which lets HuntForPlayer spawn the
    /// next one. For example, with numberOfTailAttackMax 3, the third call starts the tail's
    /// return.
    /// </summary>
    public void SetTailInActionFalse()
    {
        smallTailInAction = false;

        numberOfTailAttackCurrent += 1;

        if (numberOfTailAttackCurrent >= numberOfTailAttackMax)
        {
            tailIsReturning = true;
            stopAfterReturning = true;
        }
    }

    void ReturnTail()
    {
        tailFullPos = tailFull.transform.position;
        tailFullPos.x -= tailFullMovingSpeed * Time.deltaTime;

        // Clamps at startPos so the return ends exactly there, and Update stops calling
        // ReturnTail.
        if (tailFullPos.x <= startPos.position.x)
        {
            tailFullPos = startPos.position;
            tailIsReturning = false;
        }

        tailFull.transform.position = tailFullPos;
    }

    public void ShowTail()
    {
        if (!phaseIsActive) return;

        // Acts only once the tail has finished returning after the final strike. Any earlier call
        // is ignored.
        if (!tailIsReturning && stopAfterReturning)
        {
            anim.SetBool("Phase2", false);
            hideTailOnNextFrame = true;
        }
    }

    public void HideTailPhase1()
    {
        if (!hideTailOnNextFrame) return;
        if (!phaseIsActive) return;

        hideTailOnNextFrame = false;
        tailFull.transform.position = endPos.position;
        phaseIsActive = false;
        // Hands over to the walking phase with phase 2 chosen to follow it.
        phase.Restart(2);
    }

    public void Restart()
    {
        stopAfterReturning = false;

        hideTailOnNextFrame = false;

        tailIsReturning = false;
        tailFull.SetActive(true);
        tailFull.transform.position = startPos.position;

        startDelay = true;
        startDelayCurrent = 0;

        justStarted = false;

        phaseIsActive = true;

        ended = false;
        smallTailInAction = false;

        numberOfTailAttackCurrent = 0;
        timeBetweenAttacksCurrent = 0;
        // Starting at the max makes the first bullet fire on the first frame after the start
        // delay.
        shootDelayCurrent = shootDelayMax;
    }

    void HuntForPlayer()
    {
        // Only one strike exists at a time, and the attack timer is paused while it is out.
        if (smallTailInAction) return;

        timeBetweenAttacksCurrent += Time.deltaTime;
        if (timeBetweenAttacksCurrent >= timeBetweenAttacksMax)
        {
            timeBetweenAttacksCurrent = 0;
            smallTailInAction = true;

            // The strike is aimed at the player's x at spawn time, at the fixed height tailSpawnY.
            Vector2 spawnPos = Manager.player.transform.position;
            spawnPos.y = tailSpawnY;

            GameObject strike = Instantiate(tailAttack, spawnPos, Quaternion.identity);
            // The link back is needed so the strike can call SetTailInActionFalse when it
            // finishes.
            strike.GetComponent<BaseBossTailAttack>().boss = this;
        }
    }

    /// <summary>
    /// Alternates between bulletPos1 and bulletPos2. Restart does not reset shootFromPos1, so the
    /// alternation carries over between restarts.
    /// </summary>
    void Shoot()
    {
        Vector2 shotPos;

        if (shootFromPos1)
        {
            shotPos = bulletPos1.position;
            shootFromPos1 = false;
        }
        else
        {
            shotPos = bulletPos2.position;
            shootFromPos1 = true;
        }

        Instantiate(bullet, shotPos, Quaternion.identity);
    }

    void Update()
    {
        if (phaseIsActive == false) return;

        // Forcing the count to the max means the next SetTailInActionFalse call starts the return.
        // Update does not return here, so the current frame still runs.
        if (health.health <= 0)
        {
            numberOfTailAttackCurrent = numberOfTailAttackMax;
            anim.SetBool("IsDead", true);
        }

        if (tailIsReturning)
        {
            ReturnTail();
            return;
        }
        // After the return the phase idles here until ShowTail and HideTailPhase1 hand over.
        if (stopAfterReturning) return;

        if(justStarted && ended == false)
        {
            tailFullPos = tailFull.transform.position;
            tailFullPos.x += tailFullMovingSpeed * Time.deltaTime;
            tailFull.transform.position = tailFullPos;

            // ended latches, so the slide runs only once per Restart.
            if (tailFullPos.x > endPos.position.x)
            {
                justStarted = false;
                ended = true;
            }
        }

        if (ended)
        {
            if (startDelay)
            {
                startDelayCurrent += Time.deltaTime;
                if (startDelayCurrent >= startDelayMax)
                {
                    startDelay = false;
                }
            }
            else
            {
                shootDelayCurrent += Time.deltaTime;
                if (shootDelayCurrent >= shootDelayMax)
                {
                    shootDelayCurrent = 0;
                    Shoot();
                }

                HuntForPlayer();
            }
        }
    }
}
