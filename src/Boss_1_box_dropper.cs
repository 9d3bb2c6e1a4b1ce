/*
 * Runs a box-dropping carriage for the first boss once the boss is activated. It alternates
 * between reloading and chasing. When reloading, it drives to reloadingPos, spawns a frozen box as
 * its child, and moves that box vertically from spawnPos.y to reloadedPos.y over reloadingTimeMax
 * seconds. When chasing, it follows the player's x until within minDistanceToPlayer, releases the
 * box, waits attackingTimeMax seconds and goes back to reloading.
 */
using UnityEngine;

public class Boss_1_box_dropper : MonoBehaviour
{
    public GameObject box;
    public GameObject instBox;
    public Boss_1_box_Anim anim1;
    public Boss_1_box_Anim anim2;
    public Vector2 spawnPos;
    public Vector2 reloadedPos;
    public bool chasing;
    public bool reloading;
    public bool attacking;
    public float speed;
    public float minDistanceToPlayer;
    public float heading;
    public float attackingTimeMax;
    public float reloadingPos;
    public float minDistanceToReloading;
    public float reloadingTimeMax;
    public float delayBetweenReloadingMax;
    float attackingTimeCurrent;
    float reloadingTimeCurrent;
    float delayBetweenReloadingCurrent;
    Vector2 pos;
    Vector2 boxPos;
    public AI_BOSS_1 boss;



    // Start is called before the first frame update
    void Start()
    {
        pos = transform.position;
    }

    void StartReloading() {
        anim1.StopSpinning();
        anim2.StopSpinning();

        reloading = true;
        reloadingTimeCurrent = 0;
        instBox = Instantiate(box, spawnPos, transform.rotation);
        // FreezeAll keeps the box from falling while it rides along as a child.
        instBox.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        instBox.transform.parent = gameObject.transform;
        boxPos = instBox.transform.position;
    }

    void ChasePlayer() {
        if (instBox != null) {
            
            if (attacking) {
                anim1.StopSpinning();
                anim2.StopSpinning();

                attackingTimeCurrent += Time.deltaTime;
                if (attackingTimeCurrent > attackingTimeMax) {
                    attacking = false;
                    chasing = false;
                    attackingTimeCurrent = 0;
                }
            } else {
                // Sign gives -1 or 1 (1 at zero distance), so the carriage moves toward the
                // player's x at speed per second.
                heading = Mathf.Sign(Manager.player.transform.position.x - transform.position.x);

                pos.x = transform.position.x + speed * Time.deltaTime * heading;
                transform.position = pos;

                anim1.SetSpinning(heading);
                anim2.SetSpinning(heading);

                if (Mathf.Abs(Manager.player.transform.position.x - transform.position.x) < minDistanceToPlayer) {
                    attacking = true;
                    attackingTimeCurrent = 0;
                    // Freezing only x and rotation lets the released box drop straight down, and
                    // removing the parent stops the carriage from carrying it.
                    instBox.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
                    instBox.transform.parent = null;
                }
            }
        } else {
            // The box is gone before the attack finished, so the cycle returns straight to
            // reloading.
            attacking = false;
            chasing = false;
            attackingTimeCurrent = 0;
        }
    }

    void Reload() {
        if (reloading) {
            // If the box was destroyed during reloading, the carriage waits
            // delayBetweenReloadingMax seconds and then spawns a new one.
            if (instBox == null) {
                delayBetweenReloadingCurrent += Time.deltaTime;
                if (delayBetweenReloadingCurrent > delayBetweenReloadingMax) {
                delayBetweenReloadingCurrent = 0;
                StartReloading();
            }
            } else {
                
                reloadingTimeCurrent += Time.deltaTime;
                // step is the elapsed fraction of reloadingTimeMax. With 2 seconds and 1 elapsed,
                // the box sits halfway between spawnPos.y and reloadedPos.y.
                float step = Mathf.InverseLerp(0, reloadingTimeMax, reloadingTimeCurrent);
                boxPos.y = Mathf.Lerp(spawnPos.y, reloadedPos.y, step);

                if (reloadingTimeCurrent > reloadingTimeMax) {
                    chasing = true;
                    reloading = false;
                    attackingTimeCurrent = 0;
                    // On the final frame the box snaps to reloadedPos in both x and y.
                    boxPos = reloadedPos;
                }
            
                instBox.transform.position = boxPos;
            }
            
        } else {
            heading = Mathf.Sign(reloadingPos - transform.position.x);

            pos.x = transform.position.x + speed * Time.deltaTime * heading;
            transform.position = pos;

            anim1.SetSpinning(heading);
            anim2.SetSpinning(heading);

            if (Mathf.Abs(reloadingPos - transform.position.x) < minDistanceToReloading) {
                // Snaps x to reloadingPos once close enough and starts reloading; because
                // reloading is now true, this branch is not entered again this cycle.
                pos.x = reloadingPos;
                transform.position = pos;
                StartReloading();

                
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (boss.activated==false) {
            
        }else{
        if (chasing)
        {
            ChasePlayer();
        } else {
            Reload();
        }
    }
    }
}
