/*
 * Drives a four-phase shaft boss and its death from Update. Each frame while the boss is alive, it
 * checks health against three thresholds that swap damage sprites and enable objects. Then, unless
 * a pause between phases is running, it activates the phase object chosen by currentPhase. When
 * health reaches zero, it tears down all four phases, zeroes the health of nearby enemies, swaps
 * hit boxes and shows an explosion. After startScreenTimeMax seconds it stores run statistics and
 * loads the PointsCounter scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BossShaft : MonoBehaviour
{
    public Health health;

    public GameObject hitBox;
    public GameObject destroyedHitBox;
    public GameObject mysteryShadow;
    public GameObject explosion;

    public ShaftBossPhase1 phase1;
    public ShaftBossPhase2 phase2;
    public ShaftBossPhase3 phase3;
    public ShaftBossPhase4 phase4;

    public SpriteRenderer damageRenderer;
    public Sprite damage1;
    public Sprite damage2;
    public Sprite damage3;

    public LayerMask layerMask;

    /// <summary>
    /// Chooses which phase object Update starts: 0 starts phase1 and 3 starts phase4, while any
    /// other value starts nothing.
    /// </summary>
    public int currentPhase;
    public bool pauseBetweenPhases;
    /// <summary>
    /// Set once a phase object has been started. While it is true, every Phase method does nothing,
    /// so a phase is reset only once until this flag is cleared.
    /// </summary>
    public bool phaseEnabled;
    public float phaseDelay;
    float phaseDelayCurrent;

    /// <summary>
    /// Health thresholds checked in the order 1, 2, 3, each one firing only on the first frame
    /// health is at or below it.
    /// </summary>
    public float phrase1HP;
    public float phrase2HP;
    public float phrase3HP;

    public float startScreenTimeMax;
    float startScreenTimeCurrent;

    bool isDead;

    bool canPlayDead;

    bool phrase1;
    bool phrase2;
    bool phrase3;

    public GameObject phrase1GO;
    public GameObject phrase2GO;
    public GameObject phrase3GO;

    bool startEndScreen;

    void Start()
    {
        canPlayDead = true;
        phaseEnabled = false;
    }

    /// <summary>
    /// Case 0 starts phase1 by enabling its object and calling ResetPhase; each later case is
    /// shifted by one in the same way.
    /// </summary>
    void Phase0() {
        if (phaseEnabled == false)
        {
            phaseEnabled = true;
            phase1.gameObject.SetActive(true);
            phase1.ResetPhase();
        }
    }

    void Phase1() {
        if (phaseEnabled == false)
        {
            phaseEnabled = true;
            phase2.gameObject.SetActive(true);
            phase2.ResetPhase();
        }
    }

    void Phase2() {
        if (phaseEnabled == false)
        {
            phaseEnabled = true;
            phase3.gameObject.SetActive(true);
            phase3.ResetPhase();
        }
    }

    void Phase3() {
        if (phaseEnabled == false)
        {
            phaseEnabled = true;
            phase4.gameObject.SetActive(true);
            phase4.ResetPhase();
        }
    }

    /// <summary>
    /// Each threshold is latched by its bool, so its object is enabled only once. If one hit
    /// crosses several thresholds in a frame, they all fire in order and the last sprite wins. For
    /// example, with phrase1HP 300 and phrase2HP 200, health dropping from 350 to 150 ends on
    /// damage2.
    /// </summary>
    void CheckHealth() {
        if (phrase1 == false)
        {
            if (health.health <= phrase1HP)
            {
                phrase1 = true;
                phrase1GO.SetActive(true);
                damageRenderer.sprite = damage1;
            }
            
        }

        if (phrase2 == false)
        {
            if (health.health <= phrase2HP)
            {
                phrase2 = true;
                phrase2GO.SetActive(true);
                damageRenderer.sprite = damage2;
            }
            
        }

        if (phrase3 == false)
        {
            if (health.health <= phrase3HP)
            {
                phrase3 = true;
                phrase3GO.SetActive(true);
                damageRenderer.sprite = damage3;
            }
            
        }

        // isDead is acted on from the next frame, when Update calls PlayDead instead of
        // CheckHealth.
        if (health.health <= 0) {
            isDead = true;
        }
    }

    /// <summary>
    /// Clearing canPlayDead first makes PlayDead run its sequence only once even though isDead
    /// stays true every frame; calling this method from elsewhere also blocks PlayDead.
    /// </summary>
    public void KillAllEnemiesOnScreen() {
        canPlayDead = false;
        RaycastHit2D[] hits;
        // A zero distance and zero direction make this an overlap test of a 32 by 24 box centred
        // on the boss, filtered by layerMask.
        hits = Physics2D.BoxCastAll(transform.position, new Vector2(32, 24), 0f, Vector2.zero, 0, layerMask);

        if (hits.Length > 0)
        {
            foreach (RaycastHit2D hit in hits)
            {
                if (hit.transform.CompareTag("DamageToPlayer") || hit.transform.CompareTag("Enemy"))
                {
                    if (hit.transform.GetComponent<Health>() != null)
                    {
                        // Health is set to zero directly rather than through damage, so each
                        // object reacts in its own Update, for example BossShaftJumpingBullet
                        // explodes when it sees health at or below zero.
                        hit.transform.GetComponent<Health>().health = 0;
                    }
                }
            }
        }
    }

    void PlayDead() {
        if (canPlayDead)
        {
            phase1.DestroyBoss();
            phase2.DestroyBoss();
            phase3.DestroyBoss();
            phase4.DestroyBoss();

            KillAllEnemiesOnScreen();
            damageRenderer.gameObject.SetActive(false);
            hitBox.SetActive(false);
            destroyedHitBox.SetActive(true);
            mysteryShadow.SetActive(false);
            explosion.SetActive(true);
            startEndScreen = true;
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        // The timer only counts after PlayDead has set startEndScreen. The flag is cleared after
        // loading, so the scene load is requested only once.
        if (startEndScreen) {
            startScreenTimeCurrent += Time.deltaTime;
            if (startScreenTimeCurrent >= startScreenTimeMax) {
                Statisctic.nextLevelName = "Start";
                // The elapsed time is truncated to a whole number before it is stored.
                Statisctic.timeT = (int)DebugUI.timeCurrent;
                Statisctic.weapon = Manager.playerWeapon.playerShooter.currentWeapon;
                Statisctic.weaponLevel = Manager.playerWeapon.playerShooter.weaponLevel;
                SceneManager.LoadSceneAsync("PointsCounter", LoadSceneMode.Single);
                startEndScreen = false;
            }
        }

        if (isDead)
        {
            PlayDead();
        }
        else
        {
            CheckHealth();
            // While pauseBetweenPhases is true no phase starts. After phaseDelay seconds the timer
            // resets and the flag clears, so the switch runs on the following frames.
            if (pauseBetweenPhases)
            {
                phaseDelayCurrent += Time.deltaTime;
                if (phaseDelayCurrent >= phaseDelay)
                {
                    phaseDelayCurrent = 0;
                    pauseBetweenPhases = false;
                }
            }
            else
            {
                switch (currentPhase)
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
                    default:

                        break;
                }
            }

        }
        

    }
}
