/*
 * Drives a rocket-launcher boss through timed phases in Update: a start delay, then a volley of
 * four rockets, then two separate timers. One timer spawns the player-hunting object and the other
 * sends the animator's "Close" trigger. A reload wait then sends "GoToFire". The public methods
 * only spawn objects or raise flags, and Update does all the timing, so a flag raised during the
 * start delay waits until that delay ends. ShowBackground must run before a volley, because Fire
 * uses the four rockets it creates. When the shared Health reaches zero, Update runs a one-time
 * shutdown and skips every timer.
 */
using UnityEngine;


public class Forest_RSZO : MonoBehaviour
{

    public AudioSource source;

    public Health health;

    public Transform downLeft;
    public Transform upLeft;
    public Transform downRight;
    public Transform upRight;
    public Transform backFirePos;

    public Animator anim;

    public GameObject background;
    public GameObject rocket;
    public GameObject backFire;
    public GameObject huntForPlayer;

    public GameObject sniper;

    private GameObject rocketDL;
    private GameObject rocketUL;
    private GameObject rocketDR;
    private GameObject rocketUR;

    //fire rocket
    public float delayBetweenShootMax;

    /// <summary>
    /// Set by FireAll and cleared by Update after the fourth rocket. While it is true, Update fires
    /// one rocket every delayBetweenShootMax seconds.
    /// </summary>
    private bool firingRockets;

    public float delayAfterShootingMax;
    public float delayAfterShootingToAttackMax;

    //reloading delay
    public float waitingInReloadMax;
    public float startDelayMax;

    //after shooting timer
    private bool delayAfterShooting;
    /// <summary>
    /// Both post-volley flags are raised together but timed separately, so the hunt spawn and the
    /// Close trigger can come in either order, depending on their Max values.
    /// </summary>
    private bool attackAfterShooting;
    private bool reloading;
    /// <summary>
    /// Marks that the death shutdown has run. Update checks it so the shutdown happens only once.
    /// </summary>
    private bool cameraSetFree;
    private bool startDelay;

    private float delayBetweenShootCurrent;
    private float delayAfterShootingCurrent;
    private float delayAfterShootingToAttackCurrent;
    private float waitingInReloadCurrent;
    private float startDelayCurrent;

    
    /// <summary>
    /// Index of the next rocket to fire, 0 to 3 in the order UL, UR, DL, DR. It goes back to 0
    /// after the fourth shot.
    /// </summary>
    private int rocketCounter;

    // Start is called before the first frame update
    void Start()
    {
        // Clears immortality on the shared Health so the boss can be damaged. The start delay then
        // holds every timer until startDelayMax seconds have passed.
        health.immortal = false;
        startDelay = true;
    }

    public void ShowBackground()
    {
        // Creates a new rocket at each of the four mounts and keeps the references that Fire and
        // the death shutdown use. A second call replaces the references and does not destroy the
        // earlier rockets.
        rocketDL = Instantiate(rocket, downLeft.position, downLeft.rotation);
        rocketDR = Instantiate(rocket, downRight.position, downRight.rotation);
        rocketUR = Instantiate(rocket, upRight.position, upRight.rotation);
        rocketUL = Instantiate(rocket, upLeft.position, upLeft.rotation);
        // Only the upper-left rocket gets a fixed sorting order of 22. The other three keep the
        // prefab's order.
        rocketUL.GetComponent<SpriteRenderer>().sortingOrder = 22;
        background.SetActive(true);
    }

    public void FireAll()
    {
        firingRockets = true;
    }

    /// <summary>
    /// Maps an index to one rocket and calls its Shoot. It then spawns a backfire effect for every
    /// call, so an index outside 0 to 3 fires nothing but still spawns the effect.
    /// </summary>
    private void Fire(int _number)
    {
        switch (_number)
        {
            case 0:
                rocketUL.GetComponent<RSZO_rocket>().Shoot();
                break;
            case 1:
                rocketUR.GetComponent<RSZO_rocket>().Shoot();
                break;
            case 2:
                rocketDL.GetComponent<RSZO_rocket>().Shoot();
                break;
            case 3:
                rocketDR.GetComponent<RSZO_rocket>().Shoot();
                break;
        }

        Instantiate(backFire, backFirePos.position, backFirePos.rotation);
    }

    public void HideBackground()
    {
        background.SetActive(false);
    }

    public void StartReloading()
    {
        reloading = true;
    }

    public void HuntForPlayer()
    {
        Instantiate(huntForPlayer, transform.position, transform.rotation);
    }

    private void SetNewRules()
    {
        // Unfreezes the main camera's X axis and freezes its Y axis. Only the death shutdown calls
        // this.
        Camera.main.GetComponent<ChasePlayerCamera>().ChangeXFreeze(false);
        Camera.main.GetComponent<ChasePlayerCamera>().ChangeYFreeze(true);
    }

    public void DisableColliders()
    {
        // Turns off every 2D collider under the parent, including this object and its siblings, so
        // the dead boss no longer blocks or takes hits.
        foreach (Collider2D c in transform.parent.GetComponentsInChildren<Collider2D>()) {
                c.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Death shutdown: kills the sniper through its Health and removes rockets still on their
        // mounts, while rockets already flying carry on. It then freezes the animator, releases
        // the camera and disables colliders.
        if (health.health <= 0)
        {
            if (!cameraSetFree)
            {
                if (sniper != null)
                {
                    sniper.GetComponent<Health>().health = 0;
                }
                if (rocketDL != null)
                {
                    if (!rocketDL.GetComponent<RSZO_rocket>().flying)
                    {
                        Destroy(rocketDL);
                    }
                }
                if (rocketDR != null)
                {
                    if (!rocketDR.GetComponent<RSZO_rocket>().flying)
                    {
                        Destroy(rocketDR);
                    }
                }
                if (rocketUL != null)
                {
                    if (!rocketUL.GetComponent<RSZO_rocket>().flying)
                    {
                        Destroy(rocketUL);
                    }
                }
                if (rocketUR != null)
                {
                    if (!rocketUR.GetComponent<RSZO_rocket>().flying)
                    {
                        Destroy(rocketUR);
                    }
                }
                // Speed 0 freezes the animator on its current frame, so no animation event fires
                // after death.
                anim.speed = 0;
                SetNewRules();
                cameraSetFree = true;
                DisableColliders();
            }
        }
        else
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
                if (firingRockets)
                {
                    delayBetweenShootCurrent += Time.deltaTime;

                    // Example: with delayBetweenShootMax 0.5 and the start delay over, the four
                    // shots fire about 0.5, 1.0, 1.5 and 2.0 s after FireAll, because the counter
                    // resets to 0 after each shot.
                    if (delayBetweenShootCurrent >= delayBetweenShootMax)
                    {
                        // Restarting the source makes each shot's sound play from the beginning,
                        // even if the previous one is still playing.
                        source.Stop();
                        source.Play();
                        delayBetweenShootCurrent = 0;
                        Fire(rocketCounter);
                        rocketCounter++;
                        if (rocketCounter >= 4)
                        {
                            rocketCounter = 0;
                            firingRockets = false;
                            delayAfterShooting = true;
                            attackAfterShooting = true;
                        }
                    }
                }

                if (attackAfterShooting)
                {
                    delayAfterShootingToAttackCurrent += Time.deltaTime;
                    if (delayAfterShootingToAttackCurrent >= delayAfterShootingToAttackMax)
                    {
                        HuntForPlayer();
                        delayAfterShootingToAttackCurrent = 0;
                        attackAfterShooting = false;
                    }
                }

                if (delayAfterShooting)
                {
                    delayAfterShootingCurrent += Time.deltaTime;
                    if (delayAfterShootingCurrent >= delayAfterShootingMax)
                    {
                        delayAfterShootingCurrent = 0;
                        delayAfterShooting = false;
                        // After delayAfterShootingMax seconds the animator gets the Close trigger.
                        // The reload wait does not start here; it starts only when StartReloading
                        // is called.
                        anim.SetTrigger("Close");
                    }
                }

                if (reloading)
                {
                    waitingInReloadCurrent += Time.deltaTime;
                    if (waitingInReloadCurrent >= waitingInReloadMax)
                    {
                        // Ends the reload wait by sending GoToFire. The next volley still needs
                        // FireAll to set firingRockets.
                        anim.SetTrigger("GoToFire");
                        waitingInReloadCurrent = 0;
                        reloading = false;
                    }
                }
            }
        }
    }
}
