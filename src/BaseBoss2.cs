/*
 * Fires bullet volleys from tailShootPos, one every delayFireMax, alternating between the angle
 * lists shot1 and shot2. After numberOfShotsMax volleys it waits phaseEndDelayMax, then calls
 * Restart(0) on the walking phase and deactivates itself. On death, counters are forced to their
 * limits so the phase ends soon after.
 */
using UnityEngine;

public class BaseBoss2 : MonoBehaviour
{
    public Health health;

    public BaseBoss05 phase;

    public int numberOfShotsMax;

    public float[] shot1;
    public float[] shot2;

    public Animator anim;

    public Transform tailStartPos;
    public Transform tailEndPos;
    public Transform tailShootPos;

    public GameObject tail;
    public GameObject bullet;

    public float tailSpeed;

    public float delayFireMax;
    private float delayFireCurrent;

    public float phaseEndDelayMax;
    private float phaseEndDelayCurrent;

    private int numberOfShotsCurrent;

    public bool phaseIsActive;

    public bool shootPhase = false;

    public bool waitTillBulletsGo;
    private Vector2 tailPos;

    
    void Start()
    {
    }

    public void Restart()
    {
        waitTillBulletsGo = false;
        phaseEndDelayCurrent = 0;

        phaseIsActive = true;

        numberOfShotsCurrent = 0;
    }

    void Fire()
    {
        // shootPhase starts false, so the first volley uses shot2. Restart resets neither this
        // flag nor delayFireCurrent.
        if (shootPhase)
        {
            shootPhase = !shootPhase;
            for (int i = 0; i < shot1.Length; i++)
            {
                ShootBullet(shot1[i]);
            }
        }
        else
        {
            shootPhase = !shootPhase;
            for (int i = 0; i < shot2.Length; i++)
            {
                ShootBullet(shot2[i]);
            }
        }

        numberOfShotsCurrent += 1;
        if(numberOfShotsCurrent >= numberOfShotsMax)
        {
            waitTillBulletsGo = true;
        }
    }

    void ShootBullet(float _angle)
    {
        // Each angle is a rotation in degrees about z. For example, 90 spawns the bullet turned a
        // quarter turn from the shooter's default.
        Instantiate(bullet, tailShootPos.position, Quaternion.Euler(0, 0, _angle));
    }

    void Update()
    {
        if (phaseIsActive == false) return;

        // With the shot count at its max, the next Fire sets waitTillBulletsGo. Because the end
        // delay is already full, the handover follows one frame later.
        if (health.health <= 0)
        {
            numberOfShotsCurrent = numberOfShotsMax;
            phaseEndDelayCurrent = phaseEndDelayMax;
            anim.SetBool("IsDead", true);
        }

        if (waitTillBulletsGo)
        {
            phaseEndDelayCurrent += Time.deltaTime;
            if (phaseEndDelayCurrent >= phaseEndDelayMax)
            {
                phase.Restart(0);
                phaseIsActive = false;
            }
        }
        else
        {
            delayFireCurrent += Time.deltaTime;
            if (delayFireCurrent >= delayFireMax)
            {
                delayFireCurrent = 0;
                Fire();
            }
        }       
    }
}
