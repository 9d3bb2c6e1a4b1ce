/*
 * Flies back and forth across the screen between two screen-space x positions, pausing at each end
 * and bobbing on a sine wave. It drops bursts of bombs on a timer. Between frames the position is
 * kept in screen space: each movement step converts lastScreenPos back to world space and moves
 * it, and Update stores the new screen position last. That keeps the car at the same screen spot
 * while the camera moves. Bombing and movement are separate state machines advanced in the same
 * Update.
 */
using UnityEngine;

public class FlyingCar : MonoBehaviour
{
    public Vector2 endScreenPos;
    public Vector2 startScreenPos;

    public float bombingDelayMax;

    public float delayBetweenBombsMax;

    public float speedX;

    public float waitingTimeMax;

    public int numberOfBombsMax;


    /// <summary>
    /// Quiet time before a new burst; reset to zero when it reaches bombingDelayMax.
    /// </summary>
    float currentbombingDelay;
    float delayBetweenBombsCurrent;

    float waitingTimeCurrent;

    /// <summary>
    /// World-space baseline for the bob. The height is always startYPos plus the wave, so only x
    /// follows the camera.
    /// </summary>
    float startYPos;

    bool bombing;
    bool endPosReached;
    bool waiting;

    int numberOfBombsCurrent;

    public GameObject bomb;

    public Transform shootingPos;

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

    // Start is called before the first frame update
    void Start()
    {

        startYPos = transform.position.y;

        // Seeds lastScreenPos so the first ChaseEndPos starts from the spawn position.
        lastScreenPos = Camera.main.WorldToScreenPoint(transform.position);

        targetPosEnd = Camera.main.ScreenToWorldPoint(endScreenPos);

        Debug.Log(Camera.main.WorldToScreenPoint(transform.position));
    }





    float SmoothSineWave()
    {
        // Recomputes the frequencies only when period changes, e.g. period 2 gives frequency 0.5
        // and angular frequency π, one full bob every 2 seconds.
        if (1.0f / period != frequency)
        {
            frequency = 1.0f / period;
            angularFrequency = 2.0f * Mathf.PI * frequency;
        }

        // A single elapsedTime feeds every movement state, so the wave continues smoothly through
        // waits and turns.
        elapsedTime += Time.deltaTime;

        float t = angularFrequency * elapsedTime;
        return amplitude * Mathf.Sin(t + phase);
    }

    /// <summary>
    /// Once bombing is set, Update calls this every frame. It drops one bomb each
    /// delayBetweenBombsMax seconds until numberOfBombsMax have fallen, then clears bombing. E.g. 3
    /// bombs at 0.5 s fall 0.5, 1.0 and 1.5 s into the burst.
    /// </summary>
    void Bomb()
    {
        bombing = true;
        delayBetweenBombsCurrent += Time.deltaTime;


        if (delayBetweenBombsCurrent >= delayBetweenBombsMax)
        {
            numberOfBombsCurrent++;

            Instantiate(bomb, shootingPos.position, shootingPos.rotation);

            delayBetweenBombsCurrent = 0;

            if (numberOfBombsCurrent >= numberOfBombsMax)
            {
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

        // Height is replaced by the baseline plus wave, discarding the converted y.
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
            Debug.Log("start pos reached");
            endPosReached = false;
            currentPos.x = targetPosStart.x;
            waiting = true;
        }

        currentPos.y = startYPos + SmoothSineWave();
        transform.position = currentPos;
    }

    void Wait()
    {
        // Holds the car at its last screen position while the wait timer runs, then reapplies the
        // bob.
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

    // Update is called once per frame
    void Update()
    {
        // A burst in progress continues across movement states; currentbombingDelay only
        // accumulates between bursts.
        if (bombing)
        {
            Bomb();
        }
        else
        {
            currentbombingDelay += Time.deltaTime;
            if (currentbombingDelay >= bombingDelayMax)
            {
                currentbombingDelay = 0;
                Bomb();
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
