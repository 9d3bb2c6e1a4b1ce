/*
 * Uses the same screen-anchored back-and-forth flight, end pauses and sine bob as a timed bomber,
 * but fires projectiles toward the player. Each Update first computes the angle to the player and
 * swaps the visible sprite and the muzzle transform. It then advances the firing burst and the
 * move or wait state, and finally stores the screen position that the next frame's movement starts
 * from. Both animators' Firing flag stays true for the length of each burst.
 */
using UnityEngine;

public class FlyingCarSniper : MonoBehaviour
{

    public SpriteRenderer spriteLeft;
    public SpriteRenderer spriteDown;

    public Animator anim;
    public Animator animDown;

    public Vector2 endScreenPos;
    public Vector2 startScreenPos;

    public float bombingDelayMax;

    public float delayBetweenBombsMax;

    public float speedX;

    public float waitingTimeMax;

    public int numberOfBombsMax;


    float currentbombingDelay;
    float delayBetweenBombsCurrent;

    float waitingTimeCurrent;

    float startYPos;

    bool bombing;
    bool endPosReached;
    bool waiting;

    int numberOfBombsCurrent;

    public GameObject bomb;

    public Transform shootingPos;
    public Transform shootingPosDown;
    public Transform shootingPosLeft;

    Vector3 targetPosEnd;
    Vector3 targetPosStart;

    Vector3 currentPos;

    Vector3 lastScreenPos;

    float frequency;
    float elapsedTime;

    float angularFrequency;
    public float amplitude;
    public float period;
    public float phase;

    /// <summary>
    /// Angle from car to player, exposed in the inspector; AngleDeg is normalized to 0–360, with 0
    /// pointing right and angles increasing counterclockwise.
    /// </summary>
    public float AngleRad;

    public float AngleDeg;

    // Start is called before the first frame update
    void Start()
    {
        
        startYPos = transform.position.y;

        // Seeds lastScreenPos so the first ChaseEndPos starts from the spawn position.
        lastScreenPos = Camera.main.WorldToScreenPoint(transform.position);

        targetPosEnd = Camera.main.ScreenToWorldPoint(endScreenPos);
    }





    float SmoothSineWave()
    {
        // Recomputes the frequencies only when period changes, e.g. period 4 gives angular
        // frequency π/2, one full bob every 4 seconds.
        if (1.0f / period != frequency)
        {
            frequency = 1.0f / period;
            angularFrequency = 2.0f * Mathf.PI * frequency;
        }

        // A single elapsedTime feeds every movement state, so the bob stays continuous through
        // waits and turns.
        elapsedTime += Time.deltaTime;

        float t = angularFrequency * elapsedTime;
        return amplitude * Mathf.Sin(t + phase);
    }

    /// <summary>
    /// Called every frame while bombing. It sets Firing on both animators and fires one shot each
    /// delayBetweenBombsMax seconds. After numberOfBombsMax shots it clears Firing and bombing,
    /// which hands control back to the quiet delay in Update.
    /// </summary>
    void Shoot()
    {
        anim.SetBool("Firing", true);
        animDown.SetBool("Firing", true);
        bombing = true;
        delayBetweenBombsCurrent += Time.deltaTime;


        if (delayBetweenBombsCurrent >= delayBetweenBombsMax)
        {
            numberOfBombsCurrent++;

            // Uses whichever muzzle RotateToPlayer chose this frame, so shots leave from the
            // sprite that is showing.
            Instantiate(bomb, shootingPos.position, shootingPos.rotation);

            delayBetweenBombsCurrent = 0;

            if (numberOfBombsCurrent >= numberOfBombsMax)
            {
                anim.SetBool("Firing", false);
                animDown.SetBool("Firing", false);
                numberOfBombsCurrent = 0;
                bombing = false;

            }
        }

    }



    void ChaseEndPos()
    {
        targetPosEnd = Camera.main.ScreenToWorldPoint(endScreenPos);

        currentPos = Camera.main.ScreenToWorldPoint(lastScreenPos);

        // Moves right while at or left of the target. The first frame past it snaps x to the
        // target, flips direction and starts a wait.
        if (currentPos.x <= targetPosEnd.x)
        {

            currentPos.x += speedX * Time.deltaTime;
        }
        else
        {

            endPosReached = true;
            currentPos.x = targetPosEnd.x;
            waiting = true;
        }

        // Height is replaced by the baseline plus wave, so only x follows the camera.
        currentPos.y = startYPos + SmoothSineWave();
        transform.position = currentPos;

    }

    void ChaseStartPos()
    {

        targetPosStart = Camera.main.ScreenToWorldPoint(startScreenPos);

        currentPos = Camera.main.ScreenToWorldPoint(lastScreenPos);

        // Mirror of ChaseEndPos, moving left until x drops below the start target.
        if (currentPos.x >= targetPosStart.x)
        {

            currentPos.x -= speedX * Time.deltaTime;
        }
        else
        {
            endPosReached = false;
            currentPos.x = targetPosStart.x;
            waiting = true;
        }

        currentPos.y = startYPos + SmoothSineWave();
        transform.position = currentPos;
    }

    void Wait()
    {
        // Holds the car at its last screen position while the wait timer runs.
        transform.position = Camera.main.ScreenToWorldPoint(lastScreenPos);

        waitingTimeCurrent += Time.deltaTime;

        if (waitingTimeCurrent >= waitingTimeMax)
        {
            waitingTimeCurrent = 0;
            waiting = false;
        }

        currentPos = transform.position;
        currentPos.y = startYPos + SmoothSineWave();
        transform.position = currentPos;
    }

    /// <summary>
    /// Angles above 255 cover the player being below the car, from 15 degrees left of straight down
    /// round to level on the right. Those angles show the downward sprite and muzzle; e.g. 270
    /// (directly below) picks down, 225 (lower left) picks left. Sprites are hidden through alpha
    /// rather than disabled.
    /// </summary>
    void RotateToPlayer(float _angle)
    {

        if (_angle > 255)
        {
            shootingPos = shootingPosDown;
            spriteLeft.color = new Color(1, 1, 1, 0);
            spriteDown.color = new Color(1, 1, 1, 1);
        }
        else
        {
            shootingPos = shootingPosLeft;
            spriteLeft.color = new Color(1, 1, 1, 1);
            spriteDown.color = new Color(1, 1, 1, 0);
        }

    }

    // Update is called once per frame
    void Update()
    {

        AngleRad = Mathf.Atan2(Manager.player.transform.position.y - transform.position.y, Manager.player.transform.position.x - transform.position.x);
        AngleDeg = (180 / Mathf.PI) * AngleRad;
        // Atan2 returns −180 to 180, so negatives are wrapped, e.g. −90 (player straight below)
        // becomes 270.
        if (AngleDeg < 0)
        {
            AngleDeg += 360;
        }

       RotateToPlayer(AngleDeg);

        // An active burst continues every frame; otherwise the quiet delay counts up to
        // bombingDelayMax.
        if (bombing)
        {
            Shoot();
        }
        else
        {
            currentbombingDelay += Time.deltaTime;
            if (currentbombingDelay >= bombingDelayMax)
            {
                currentbombingDelay = 0;
                Shoot();
            }
        }


        if (waiting)
        {
            Wait();
        }
        else
        {
            if (!endPosReached)
            {

                ChaseEndPos();


            }
            else
            {

                ChaseStartPos();
            }
        }


        // Stored last, so the next frame's movement starts from where the car appears on screen.
        lastScreenPos = Camera.main.WorldToScreenPoint(transform.position);
    }


}
