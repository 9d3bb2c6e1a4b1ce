/*
 * Walks the boss and the main camera to the left between attack phases. Restart records which
 * attack phase comes next and sets the Walk animation. Nothing moves until CanMoveCam is called.
 * Update then moves the boss at bossWalkSpeed and the camera at a speed picked from the gap
 * between them. After walkTimeMax it switches to stopping speeds. Once the gap falls to
 * normalDistanceToCamera, FullStop snaps the boss to the grid, restarts the chosen phase and
 * deactivates this one.
 */
using UnityEngine;

public class BaseBoss05 : MonoBehaviour
{
    public Health health;

    /// <summary>
    /// Read by FullStop: 0 restarts phase0, 1 restarts phase1 and 2 restarts phase2. Any other
    /// value restarts nothing.
    /// </summary>
    int nextPhase;

    public Transform boltSpawnPos;
    public GameObject cameraMain;
    public GameObject energyBolt;

    public BaseBoss1 phase1;
    public BaseBoss2 phase2;
    public BaseBoss phase0;

    public Animator anim;

    public bool phaseIsActive;

    public float walkTimeMax;
    private float walkTimeCurrent;

    public float cameraSpeedMin;
    public float cameraSpeedMax;

    public float normalDistanceToCamera;
    public float maxDistanceToCamera;

    public float bossWalkSpeed;

    private Vector3 camPos;
    private Vector3 bossPos;

    private bool canMoveCam;

    /// <summary>
    /// RoundTransform divides by this value, so it must not be zero.
    /// </summary>
    public float snapValue;

    private bool maxDelayReached;
    private bool minDelayReached;
    private bool needToStop;

    public float boltSpawnPosY;
    void Start()
    {
    }

    /// <summary>
    /// Re-arms the walk. canMoveCam is cleared here, so movement waits for a new CanMoveCam call.
    /// </summary>
    public void Restart(int _phase)
    {
        nextPhase = _phase;

        minDelayReached = false;
        needToStop = false;
        maxDelayReached = false;
        canMoveCam = false;
        anim.SetBool("Phase1", false);
        anim.SetBool("Walk", true);

        phaseIsActive = true;
        walkTimeCurrent = 0;
    }

    public void SpawnBolt()
    {
        Instantiate(energyBolt, boltSpawnPos.position, boltSpawnPos.rotation);
    }

    /// <summary>
    /// Ignored while the phase is inactive, so it only unlocks movement for a walk started by
    /// Restart.
    /// </summary>
    public void CanMoveCam()
    {
        if (phaseIsActive == false) return;

        canMoveCam = true;
    }

    /// <summary>
    /// Snaps x and y to multiples of snapValue and keeps z. For example, with snapValue 0.0625 and
    /// x = 1.03: 1.03/0.0625 = 16.48, which rounds to 16, giving x = 1.0.
    /// </summary>
    private Vector3 RoundTransform(Vector3 v, float snapValue)
    {
        return new Vector3(snapValue * Mathf.Round(v.x / snapValue), snapValue * Mathf.Round(v.y / snapValue), v.z);
    }

    /// <summary>
    /// Does nothing until Update has set minDelayReached, which happens only after walkTimeMax has
    /// run out and the gap has closed.
    /// </summary>
    public void FullStop()
    {
        if (minDelayReached)
        {
            if (nextPhase == 0)
            {
                transform.position = RoundTransform(transform.position, snapValue);
                phase0.Restart();
                phaseIsActive = false;
                anim.SetBool("Phase1", true);
                anim.SetBool("Walk", false);
            }

            if (nextPhase == 1)
            {
                transform.position = RoundTransform(transform.position, snapValue);
                phase1.Restart();
                phaseIsActive = false;
                anim.SetBool("Phase2", true);
                anim.SetBool("Walk", false);
            }

            if (nextPhase == 2)
            {
                transform.position = RoundTransform(transform.position, snapValue);
                phase2.Restart();
                phaseIsActive = false;
                anim.SetBool("Phase3", true);
                anim.SetBool("Walk", false);
            }
        }

    }


    void Update()
    {
        if (phaseIsActive == false) return;

        if (canMoveCam == false) return;

        // Returning on every frame while dead halts both boss and camera. Setting walkTimeCurrent
        // to its max also leaves the walk timer finished.
        if (health.health <= 0)
        {
            walkTimeCurrent = walkTimeMax;
            anim.SetBool("IsDead", true);
            return;
        }

        bossPos = transform.position;
        camPos = cameraMain.transform.position;

        if (needToStop)
        {
            // The gap bossPos.x - camPos.x changes each second by the camera speed minus
            // bossWalkSpeed. For example, with bossWalkSpeed 2 and camera speed 1, it shrinks by 1
            // per second.
            if (bossPos.x - camPos.x <= normalDistanceToCamera)
            {
                minDelayReached = true;
            }

            if (minDelayReached)
            {
                camPos.x = camPos.x - cameraSpeedMin * Time.deltaTime;
            }
            else
            {
                camPos.x = camPos.x - (cameraSpeedMax - cameraSpeedMin) * Time.deltaTime;
            }
        }
        else
        {
            // maxDelayReached latches until the next Restart, so after the gap first reaches
            // maxDistanceToCamera the camera stays at cameraSpeedMin.
            if (bossPos.x - camPos.x >= maxDistanceToCamera)
            {
                maxDelayReached = true;
            }

            if (maxDelayReached)
            {
                camPos.x = camPos.x - cameraSpeedMin * Time.deltaTime;
            }
            else
            {
                camPos.x = camPos.x - cameraSpeedMax * Time.deltaTime;
            }
        }

        bossPos.x = bossPos.x - bossWalkSpeed * Time.deltaTime;

        cameraMain.transform.position = camPos;
        transform.position = bossPos;

        walkTimeCurrent += Time.deltaTime;
        if (walkTimeCurrent >= walkTimeMax)
        {
            // needToStop also latches, which switches the camera branch above for the rest of this
            // walk.
            needToStop = true;
        }
    }

}
