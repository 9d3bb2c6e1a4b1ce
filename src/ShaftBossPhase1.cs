/*
 * Runs the first boss stage as a state machine on currentPhase. The gun holder first chases the
 * player and fires from two guns in turn, then docks, then launches two rotating projectiles and
 * waits until both are gone. Each shot is stored in fireWallList so the final cleanup can put out
 * the floor fires that remain. Cleanup sets BossShaft to phase 1 with a pause, resets the local
 * state and deactivates this object. ResetPhase must run before the first Fire, because it is what
 * creates fireWallList.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShaftBossPhase1 : MonoBehaviour
{
    public BossShaft bossShaft;
    public Animator gun1;
    public Animator gun1Cover;
    public Animator gun2;
    public Animator gun2Cover;
    public GameObject gunHolder;
    public GameObject bulletPrefab;
    public GameObject complexBulletPrefab;
    public GameObject cleaner;
    public GameObject fireSound;
    public Transform firePos1;
    public Transform firePos2;
    public Transform dockingPos;
    public Transform bigGunFirePosLeft;
    public Transform bigGunFirePosRight;
    public Transform bigGunFirePosExitLeft;
    public Transform bigGunFirePosExitRight;
    public Transform roofGunMiddle;
    public float speedChase;
    public float speedDocking;
    public float minDeltaToFire;
    public float firingPauseTimeMax;
    public float gun1XCorrection;
    public float gun2XCorrection;
    public float volume;
    float firingPauseTimeCurrent;
    bool firingPause;
    bool bigGunEnabled;
    bool bossIsDead;
    public int fireCounterMax;
    public int spriteLayer1;
    public int spriteLayer2;
    public int currentPhase = 0;

    int fireCounter = 0;
    GameObject bullet1;
    GameObject bullet2;
    GameObject cleanerSpanwed;
    public AudioClip audioClip1;
    public AudioClip audioClip2;
    List<GameObject> fireWallList;
    public int fireCounterMaxNormal;
    public int fireCounterMaxEasy;

    void Start()
    {
        SetDifficulty();
    }

    /// <summary>
    /// Only difficulties 0 and 1 are mapped; any other value keeps the serialized fireCounterMax.
    /// </summary>
    void SetDifficulty()
    {
        switch (Manager.difficulty)
        {
            case 0:
                fireCounterMax = fireCounterMaxEasy;
                break;
            case 1:
                fireCounterMax = fireCounterMaxNormal;
                break;
        }
    }
    /// <summary>
    /// A new list is created rather than the old one being cleared. Fires spawned earlier are no
    /// longer tracked after a reset.
    /// </summary>
    public void ResetPhase()
    {
        fireWallList = new List<GameObject>();
        bigGunEnabled = false;
        currentPhase = 0;
        fireCounter = 0;
    }

    /// <summary>
    /// Sets a flag that makes Update return at once, so the running step stops where it is.
    /// </summary>
    public void DestroyBoss()
    {
        bossIsDead = true;
    }

    private void Fire()
    {
        // Even counts use gun 1 and odd counts use gun 2. ChasePlayer picks its aim offset by the
        // same parity, so the offset always matches the gun that fires next.
        if (fireCounter % 2 == 0)
        {
            gun1.SetTrigger("Fire");
            gun1Cover.SetTrigger("Fire");
            GameObject bullet = Instantiate(bulletPrefab, firePos1.position, firePos1.rotation);
            bullet.GetComponentInChildren<ParticleSystemRenderer>().sortingOrder = spriteLayer1;
            fireWallList.Add(bullet);
            GameObject fs = Instantiate(fireSound, transform.position, transform.rotation);
            fs.GetComponent<SelfDestroySound>().SetUpSound(audioClip1, volume);
        }
        else
        {
            gun2.SetTrigger("Fire");
            gun2Cover.SetTrigger("Fire");
            GameObject bullet = Instantiate(bulletPrefab, firePos2.position, firePos1.rotation);
            bullet.GetComponentInChildren<ParticleSystemRenderer>().sortingOrder = spriteLayer2;
            fireWallList.Add(bullet);
            GameObject fs = Instantiate(fireSound, transform.position, transform.rotation);
            fs.GetComponent<SelfDestroySound>().SetUpSound(audioClip2, volume);
        }
    }

    /// <summary>
    /// Alternates between moving toward the player and pausing after each shot. The counter
    /// advances only when a pause ends: with fireCounterMax 4 it goes 1, 2, 3, then 4, at which
    /// point it resets to 0 and docking begins. That makes four shots in all.
    /// </summary>
    private void ChasePlayer()
    {
        if (firingPause)
        {
            firingPauseTimeCurrent += Time.deltaTime;
            if (firingPauseTimeCurrent >= firingPauseTimeMax)
            {
                firingPauseTimeCurrent = 0f;
                firingPause = false;
                fireCounter++;
                if (fireCounter >= fireCounterMax)
                {
                    fireCounter = 0;
                    currentPhase = 1;
                }
            }
        }
        else
        {
            float targetX;
            if (fireCounter % 2 == 0)
            {
                // The target is the player's x shifted by the offset of whichever gun fires next.
                targetX = Manager.player.transform.position.x + gun1XCorrection;
            }
            else
            {
                targetX = Manager.player.transform.position.x + gun2XCorrection;
            }
            // Only x moves; the holder keeps its current height.
            gunHolder.transform.position = Vector2.MoveTowards(gunHolder.transform.position, new Vector2(targetX, gunHolder.transform.position.y), speedChase * Time.deltaTime);
            // A shot fires on the frame the holder comes within minDeltaToFire of the target. A
            // player who moves faster than speedChase can delay it indefinitely.
            if (Mathf.Abs(targetX - gunHolder.transform.position.x) <= minDeltaToFire)
            {
                firingPause = true;
                firingPauseTimeCurrent = 0f;
                Fire();
            }
        }

    }

    private void DockRoofGun()
    {
        // Docking reuses minDeltaToFire as its arrival tolerance.
        gunHolder.transform.position = Vector2.MoveTowards(gunHolder.transform.position, new Vector2(dockingPos.position.x, gunHolder.transform.position.y), speedDocking * Time.deltaTime);
        if (Mathf.Abs(dockingPos.position.x - gunHolder.transform.position.x) <= minDeltaToFire)
        {
            currentPhase = 2;
        }
    }

    private void BigGunFire()
    {
        // Both projectiles spawn once, on the first frame of this step; later frames only check
        // whether they still exist.
        if (!bigGunEnabled)
        {
            bigGunEnabled = true;
            bullet1 = Instantiate(complexBulletPrefab, bigGunFirePosLeft.position, transform.rotation);
            bullet1.GetComponent<ShaftBossBulletRot>().exitPos = bigGunFirePosExitLeft;
            bullet2 = Instantiate(complexBulletPrefab, bigGunFirePosRight.position, transform.rotation);
            bullet2.GetComponent<ShaftBossBulletRot>().exitPos = bigGunFirePosExitRight;
        }
        else
        {
            // Unity's == operator reports destroyed objects as null. This becomes true once both
            // ShaftBossBulletRot objects have destroyed themselves.
            if (bullet1 == null && bullet2 == null)
            {
                currentPhase = 3;
            }
        }
    }

    /// <summary>
    /// Fires that still exist get DestroyFire and fade out; entries that are already destroyed
    /// compare equal to null and are skipped. Each stored object must carry ShaftBossFloorFire.
    /// </summary>
    private void ClearUp()
    {
        bossShaft.currentPhase = 1;
        bossShaft.pauseBetweenPhases = true;
        bossShaft.phaseEnabled = false;
        foreach (var fire in fireWallList)
        {
            if (fire != null)
            {
                fire.GetComponent<ShaftBossFloorFire>().DestroyFire();
            }

        }
        ResetPhase();
        // Deactivating the object stops Update until the object is activated again.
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
                ChasePlayer();
                break;
            case 1:
                DockRoofGun();
                break;
            case 2:
                BigGunFire();
                break;
            case 3:
                ClearUp();
                break;
        }
    }
}
