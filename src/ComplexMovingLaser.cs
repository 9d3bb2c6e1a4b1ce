/*
 * A laser that drifts left at a difficulty-set speed, fades its sprites in over fadingTimeMax,
 * switches its four colliders on when the fade ends, and stays frozen until startTimeMax passes.
 * timeToShowMax later its beams start a cycle that never stops. The lower beam swings between the
 * centre and lowPos, and the upper pair swings between the centre and upPos/topPos, with a
 * waitingToAttackMax pause after each arrival. movingUp and waitingToAttack carry this cycle
 * between frames.
 */
using UnityEngine;

public class ComplexMovingLaser : MonoBehaviour {

    public Transform upLaser;
    public Transform topLaser;
    public Transform lowLaser;

    public Transform lowPos;
    public Transform upPos;
    public Transform topPos;

    public float speed;

    public float startTimeMax;
    private float startTimeCurrent;

    public float fadingTimeMax;
    private float fadingTimeCurrent;
    public SpriteRenderer[] spRenderers;

    public float timeToShowMax;
    private float timeToShowCurrent;

    public float showingSpeed;

    public float waitingToAttackMax;
    private float waitingToAttackCurrent;

    private Vector2 pos;

    public bool up;

    public Collider2D coll1;
    public Collider2D coll2;
    public Collider2D coll3;
    public Collider2D coll4;

    private bool fading;
    private bool starting;
    private bool open;
    private bool showing;

    /// <summary>
    /// Starts false, so each beam's first move is downward: the lower beam toward lowPos, the upper
    /// pair back toward the centre.
    /// </summary>
    private bool movingUp;

    /// <summary>
    /// Starts false, so the first move begins as soon as showing starts, with no pause.
    /// </summary>
    private bool waitingToAttack;

    public float speedNormal;
    public float speedEasy;

    void Start() {
        SetDifficulty();
        foreach (SpriteRenderer spRenderer in spRenderers) {
            spRenderer.material.color = new Color(1, 1, 1, 0);
        }
        fading = true;
        starting = true;
    }

    void SetDifficulty() {
        // Difficulty 0 picks speedEasy and 1 picks speedNormal; other values keep the serialized
        // speed.
        switch (Manager.difficulty) {
            case 0:
                speed = speedEasy;
                break;
            case 1:
                speed = speedNormal;
                break;
        }
    }

    /// <summary>
    /// Only sets the timer, which first counts during the pause after the first move; with
    /// waitingToAttackMax 2 and a value of 1.5, that pause lasts 0.5 s.
    /// </summary>
    public void SetUpLaser(float _waitingToAttackCurrent) {
        waitingToAttackCurrent = _waitingToAttackCurrent;
    }

    /// <summary>
    /// Leaving every camera's view destroys the laser.
    /// </summary>
    void OnBecameInvisible() {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Each arrival snaps the beam to its end point, flips movingUp and starts a pause.
    /// </summary>
    void MoveFromMidToLow() {
        if (movingUp) {
            Vector2 laserPos = lowLaser.position;
            laserPos.y += showingSpeed * Time.deltaTime;
            lowLaser.position = laserPos;
            if (laserPos.y >= transform.position.y) {
                lowLaser.position = transform.position;
                movingUp = false;
                waitingToAttack = true;
            }
        } else {
            Vector2 laserPos = lowLaser.position;
            laserPos.y -= showingSpeed * Time.deltaTime;
            lowLaser.position = laserPos;
            if (laserPos.y <= lowPos.position.y) {
                lowLaser.position = lowPos.position;
                movingUp = true;
                waitingToAttack = true;
            }
        }
    }

    /// <summary>
    /// topLaser moves at twice showingSpeed; when either upper beam arrives, both snap to their end
    /// points (upPos and topPos going up, the centre going down).
    /// </summary>
    void MoveFromMidToTop() {
        if (movingUp) {
            Vector2 laserPos = upLaser.position;
            laserPos.y += showingSpeed * Time.deltaTime;
            upLaser.position = laserPos;
            if (laserPos.y >= upPos.position.y) {
                upLaser.position = upPos.position;
                topLaser.position = topPos.position;
                movingUp = false;
                waitingToAttack = true;
            }

            laserPos = topLaser.position;
            laserPos.y += showingSpeed * Time.deltaTime * 2;
            topLaser.position = laserPos;
            if (laserPos.y >= topPos.position.y) {
                upLaser.position = upPos.position;
                topLaser.position = topPos.position;
                movingUp = false;
                waitingToAttack = true;
            }
        } else {
            Vector2 laserPos = upLaser.position;
            laserPos.y -= showingSpeed * Time.deltaTime;
            upLaser.position = laserPos;
            if (laserPos.y <= transform.position.y) {
                upLaser.position = transform.position;
                topLaser.position = transform.position;
                movingUp = true;
                waitingToAttack = true;
            }

            laserPos = topLaser.position;
            laserPos.y -= showingSpeed * Time.deltaTime * 2;
            topLaser.position = laserPos;
            if (laserPos.y <= transform.position.y) {
                upLaser.position = transform.position;
                topLaser.position = transform.position;
                movingUp = true;
                waitingToAttack = true;
            }
        }
    }

    void Show() {

        if (!up) {

            // One timer serves both beams; it resets to zero after each pause, so SetUpLaser's
            // value affects only the first pause.
            if (waitingToAttack) {
                waitingToAttackCurrent += Time.deltaTime;
                if(waitingToAttackCurrent >= waitingToAttackMax) {
                    waitingToAttackCurrent = 0;
                    waitingToAttack = false;
                }
            } else {
                MoveFromMidToLow();
            }

        } else {

            if (waitingToAttack) {
                waitingToAttackCurrent += Time.deltaTime;
                if (waitingToAttackCurrent >= waitingToAttackMax) {
                    waitingToAttackCurrent = 0;
                    waitingToAttack = false;
                }
            } else {
                MoveFromMidToTop();
            }
        }
    }

    void Update() {
        // Alpha rises linearly, and the four colliders are enabled only once the fade completes.
        if (fading == true) {
            fadingTimeCurrent += Time.deltaTime;
            if (fadingTimeCurrent >= fadingTimeMax) {
                fading = false;
                foreach (SpriteRenderer spRenderer in spRenderers) {
                    spRenderer.material.color = new Color(1, 1, 1, 1);
                }

                coll1.enabled = true;
                coll2.enabled = true;
                coll3.enabled = true;
                coll4.enabled = true;
            } else {
                foreach (SpriteRenderer spRenderer in spRenderers) {
                    spRenderer.material.color = new Color(1, 1, 1, (fadingTimeCurrent / fadingTimeMax));
                }
            }
        }
        if (starting == true) {
            startTimeCurrent += Time.deltaTime;
            if (startTimeCurrent >= startTimeMax) {
                starting = false;
            } else {
                // The early return also halts the leftward drift until startTimeMax passes.
                return;
            }
        }
        if (open == false) {
            timeToShowCurrent += Time.deltaTime;
            if (timeToShowCurrent >= timeToShowMax) {
                open = true;
                showing = true;
            }
        }
        // showing is never cleared in this class, so once open the swing cycle runs for the rest
        // of the laser's life.
        if (showing == true) {
            Show();
        }
        // The drift continues through swings and pauses alike.
        pos = transform.position;
        pos.x -= speed * Time.deltaTime;
        transform.position = pos;
    }
}
