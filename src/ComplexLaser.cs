/*
 * A laser that drifts left at a difficulty-set speed through three phases. Its sprites fade in
 * over fadingTimeMax, after which its four colliders switch on. A startTimeMax wait freezes
 * everything except the fade. Then, timeToShowMax later, its beams extend to the centre once.
 * Leaving camera view destroys it.
 */
using UnityEngine;

public class ComplexLaser : MonoBehaviour {
    public Transform upLaser;
    public Transform topLaser;
    public Transform lowLaser;

    public float speed;

    public float startTimeMax;
    private float startTimeCurrent;

    public float fadingTimeMax;
    private float fadingTimeCurrent;
    public SpriteRenderer[] spRenderers;

    public float timeToShowMax;
    private float timeToShowCurrent;

    public float showingSpeed;

    private Vector2 pos;

    public bool up;

    private bool fading;
    private bool starting;
    private bool open;
    private bool showing;

    public Collider2D coll1;
    public Collider2D coll2;
    public Collider2D coll3;
    public Collider2D coll4;

    public float speedNormal;
    public float speedEasy;

    void Start() {
        SetDifficulty();
        foreach (SpriteRenderer spRenderer in spRenderers) {
            // Sprites start fully transparent and are made opaque by the fade in Update.
            spRenderer.material.color = new Color(1, 1, 1, 0);
        }
        fading = true;
        starting = true;
    }

    void SetDifficulty() {
        // Difficulty 0 picks speedEasy and 1 picks speedNormal; any other value keeps the
        // serialized speed.
        switch (Manager.difficulty) {
            case 0:
                speed = speedEasy;
                break;
            case 1:
                speed = speedNormal;
                break;
        }
    }

    void OnBecameInvisible() {
        Destroy(this.gameObject);
    }

    void Show() {
        // Without up, only lowLaser rises to the centre. With up, upLaser descends at showingSpeed
        // and topLaser at twice that, and whichever reaches the centre first snaps both there.
        if (!up) {
            Vector2 laserPos = lowLaser.position;
            laserPos.y += showingSpeed * Time.deltaTime;
            lowLaser.position = laserPos;
            if (laserPos.y >= transform.position.y) {
                lowLaser.position = transform.position;
                showing = false;
            }
        } else {
            Vector2 laserPos = upLaser.position;
            laserPos.y -= showingSpeed * Time.deltaTime;
            upLaser.position = laserPos;
            if (laserPos.y <= transform.position.y) {
                upLaser.position = transform.position;
                topLaser.position = transform.position;
                showing = false;
            }

            laserPos = topLaser.position;
            laserPos.y -= showingSpeed * Time.deltaTime*2;
            topLaser.position = laserPos;
            if (laserPos.y <= transform.position.y) {
                upLaser.position = transform.position;
                topLaser.position = transform.position;
                showing = false;
            }
        }
    }
    void Update () {
        if(fading == true) {
            fadingTimeCurrent += Time.deltaTime;
            // Alpha grows linearly; with fadingTimeMax 2, sprites are at alpha 0.25 after 0.5 s.
            if(fadingTimeCurrent >= fadingTimeMax) {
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
                    spRenderer.material.color = new Color(1, 1, 1, (fadingTimeCurrent/fadingTimeMax));
                }
            }
        }
        if (starting == true) {
            startTimeCurrent += Time.deltaTime;
            if (startTimeCurrent >= startTimeMax) {
                starting = false;
            } else {
                // Returning here also skips the leftward drift, so the laser stays put until
                // startTimeMax passes.
                return;
            }
        }
        // open makes this count run once; Show clears showing when the beams arrive.
        if(open == false) {
            timeToShowCurrent += Time.deltaTime;
            if (timeToShowCurrent >= timeToShowMax) {
                open = true;
                showing = true;
            }
        }
        if(showing == true) {
            Show();
        }
        pos = transform.position;
        pos.x -= speed * Time.deltaTime;
        transform.position = pos;
    }
}
