/*
 * Runs the third boss stage as a state machine on currentPhase. It flashes the left warning and
 * docks the gun holder with its targeting laser on, then sweeps the holder to endFirePos. Next it
 * warms up and fires the left big laser, then the right one, and finally hands BossShaft phase 3.
 * The danger flashes, warm-up particles and two ShaftBossBigLaser objects are switched in a fixed
 * order across these steps. DestroyBoss freezes Update and tears down only the effects of the step
 * that was running when it was called.
 */
using UnityEngine;

public class ShaftBossPhase3 : MonoBehaviour
{
    public AudioSource source;
    public BossShaftDangerFlash dangerLeft;
    public BossShaftDangerFlash dangerRight;
    public ShaftBossAutodocker docker;
    public BossShaft bossShaft;
    public Animator gun1;
    public Animator gun1Cover;
    public Animator gun2;
    public Animator gun2Cover;
    public int spriteLayer1;
    public int spriteLayer2;
    int currentPhase = 0;
    public GameObject gunHolder;
    public GameObject gunHolderTargetingLaser;
    public GameObject bulletPrefab;
    public ParticleSystem bigLaserWarmingUpLeft;
    public ParticleSystem bigLaserWarmingUpRight;
    public ShaftBossBigLaser bigLaserFireLeft;
    public ShaftBossBigLaser bigLaserFireRight;
    public Transform dockingPos;
    public Transform firePos1;
    public Transform firePos2;
    public Transform endFirePos;
    public float speedDocking;
    public float minDeltaToTarget;
    public float speed;
    public float dangerShowMax;
    public float bigLaserWarminUpMax;
    public float bigLaserFireMax;
    public float fasterLeftBigGunFire;

    float dangerShowMaxCurrent;
    float shootDelayCurrent;
    float bigLaserWarminUpCurrent;
    float bigLaserFireCurrent;
    bool fireRightGun = false;
    bool dangerRapidFireWasShown;
    bool dangerBigGunFireWasShown;
    bool bigLaserRightFiring;
    bool bossIsDead;

    /// <summary>
    /// Leaves both lasers stopped without smoke, both flashes restarted and every timer at zero,
    /// ready for the next activation.
    /// </summary>
    public void ResetPhase()
    {
        bigLaserFireCurrent = 0;
        bigLaserRightFiring = false;
        dangerRight.Restart();
        dangerBigGunFireWasShown = false;


        dangerRapidFireWasShown = false;
        dangerShowMaxCurrent = 0;
        currentPhase = 0;
        dangerLeft.Restart();

        bigLaserWarminUpCurrent = 0;

        bigLaserFireLeft.StopFire(false);
        bigLaserFireRight.StopFire(false);
    }

    /// <summary>
    /// Cleanup depends on the running step. During the sweep the docker stops auto-docking and
    /// spawns smoke. During the laser step both warm-ups stop, and the laser that is current stops
    /// with smoke; bigLaserRightFiring tells which one that is.
    /// </summary>
    public void DestroyBoss()
    {
        bossIsDead = true;
        source.Stop();
        dangerLeft.Stop();
        dangerRight.Stop();
        if (currentPhase == 1)
        {
            docker.autoDocking = false;
            gunHolderTargetingLaser.SetActive(false);
            docker.SpawnSmoke();
        }
        if(currentPhase == 2)
        {
            bigLaserWarmingUpLeft.Stop();
            bigLaserWarmingUpRight.Stop();
            if (bigLaserRightFiring)
            {
                bigLaserFireRight.StopFire(true);
            }
            else
            {
                bigLaserFireLeft.StopFire(true);
            }
        }
    }

    private void DockRoofGun()
    {
        // The warning plays for dangerShowMax seconds before the holder moves; Play is called on
        // every frame of that wait.
        if (dangerRapidFireWasShown)
        {
            gunHolder.transform.position = Vector2.MoveTowards(gunHolder.transform.position, new Vector2(dockingPos.position.x, gunHolder.transform.position.y), speedDocking * Time.deltaTime);
            if (Mathf.Abs(dockingPos.position.x - gunHolder.transform.position.x) <= minDeltaToTarget)
            {
                // This sound keeps playing through the sweep and the lasers; the only Stop call
                // for it is in DestroyBoss.
                source.Play();
                gunHolderTargetingLaser.SetActive(true);
                currentPhase = 1;
            }
        }
        else
        {
            dangerLeft.Play();
            dangerShowMaxCurrent += Time.deltaTime;
            if (dangerShowMaxCurrent >= dangerShowMax)
            {
                dangerShowMaxCurrent = 0f;
                dangerRapidFireWasShown = true;
                dangerLeft.Stop();
            }
        }
    }

    private void RapidFire()
    {
        gunHolder.transform.position = Vector2.MoveTowards(gunHolder.transform.position, new Vector2(endFirePos.position.x, gunHolder.transform.position.y), speed * Time.deltaTime);
        // On arrival the docker takes over with autoDocking, the right-hand danger flash plays and
        // the left laser starts warming up.
        if (Mathf.Abs(endFirePos.position.x - gunHolder.transform.position.x) <= minDeltaToTarget)
        {
            docker.autoDocking = true;
            docker.SpawnSmoke();
            currentPhase = 2;
            dangerRight.Play();
            bigLaserWarmingUpLeft.Play();
            gunHolderTargetingLaser.SetActive(false);
        }
    }

    /// <summary>
    /// dangerBigGunFireWasShown marks that a laser is firing, and bigLaserRightFiring tells which
    /// side. The warm-up timer advances only while no laser fires. After the left laser has fired
    /// for bigLaserFireMax it stops with smoke, and the right warm-up and left flash begin. When
    /// the right laser's time is up as well, the step ends.
    /// </summary>
    private void BigLaserFire()
    {
        if (dangerBigGunFireWasShown)
        {
            bigLaserFireCurrent += Time.deltaTime;
            if (bigLaserRightFiring)
            {
                if (bigLaserFireCurrent >= bigLaserFireMax)
                {
                    bigLaserFireRight.StopFire(true);
                    currentPhase = 3;
                    bigLaserRightFiring = false;
                }
            }
            else
            {
                if (bigLaserFireCurrent >= bigLaserFireMax)
                {
                    // Only the left branch zeroes the fire timer; after the right laser,
                    // ResetPhase zeroes it.
                    bigLaserFireCurrent = 0f;
                    bigLaserFireLeft.StopFire(true);
                    bigLaserRightFiring = true;
                    dangerBigGunFireWasShown = false;
                    bigLaserWarmingUpRight.Play();
                    dangerLeft.Play();
                }
            }
        }
        else
        {
            bigLaserWarminUpCurrent += Time.deltaTime;
            if (bigLaserWarminUpCurrent >= bigLaserWarminUpMax)
            {
                if (bigLaserRightFiring)
                {
                    bigLaserWarminUpCurrent = 0f;
                    bigLaserWarmingUpRight.Stop();
                    bigLaserFireRight.StartFire();
                    dangerLeft.Stop();
                    dangerBigGunFireWasShown = true;
                }
                else
                {
                    // The right warm-up then starts from fasterLeftBigGunFire instead of zero,
                    // which shortens it. With bigLaserWarminUpMax 3 and fasterLeftBigGunFire 1, it
                    // lasts 2 seconds.
                    bigLaserWarminUpCurrent = fasterLeftBigGunFire;
                    bigLaserWarmingUpLeft.Stop();
                    bigLaserFireLeft.StartFire();
                    dangerRight.Stop();
                    dangerBigGunFireWasShown = true;
                }
            }
        }
    }

    /// <summary>
    /// Hands BossShaft phase 3 with a pause, resets the local state and deactivates this object.
    /// The left flash is stopped after ResetPhase restarts it.
    /// </summary>
    private void EndPhase()
    {
        bossShaft.currentPhase = 3;
        bossShaft.pauseBetweenPhases = true;
        bossShaft.phaseEnabled = false;
        ResetPhase();
        dangerLeft.Stop();
        gameObject.SetActive(false);
    }



    void Update()
    {
        if (bossIsDead)
        {
            return;
        }

        switch (currentPhase)
        {
            case 0:
                DockRoofGun();
                break;
            case 1:
                RapidFire();
                break;
            case 2:
                BigLaserFire();
                break;
            case 3:
                EndPhase();
                break;
        }
    }
}
