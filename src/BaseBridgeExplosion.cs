/*
 * Runs the bridge collapse on timers. After changeCameraAfterDelayMax the chase camera is moved to
 * pos2. At waitMax the sound plays and Explode runs: it hides the floor and bridge, shows the
 * cover, lays a row of explosions and releases the camera's y so it heads downward. The object is
 * destroyed five seconds later.
 */
using UnityEngine;

public class BaseBridgeExplosion : MonoBehaviour
{
    public AudioSource audioSource;
    public ChasePlayerCamera chaseCam;

    public GameObject explosionGO;
    public GameObject bridge;
    public GameObject cover;
    public GameObject floor;

    public float step;
    public float yRandom;

    public float waitMax;
    private float waitCurrent;

    public float changeCameraAfterDelayMax;
    private float changeCameraAfterDelayCurrent;

    public int numberOfSteps;

    public Vector2 pos;

    public Vector2 pos2;

    private bool exploded;
    private bool cameraChanged;

    void Explode()
    {
        floor.SetActive(false);
        bridge.SetActive(false);
        cover.SetActive(true);

        // Explosions are laid along x from pos, step apart, each with a random y offset. For
        // example, pos.x 0, step 2 and 4 steps give x = 0, 2, 4, 6. pos itself ends advanced by
        // numberOfSteps * step.
        for (int i = 0; i < numberOfSteps; i++)
        {
            Instantiate(explosionGO, new Vector3(pos.x, pos.y + Random.Range(-yRandom, yRandom), 0),
                Quaternion.identity);

            pos.x += step;

        }

        chaseCam.ChangeXFreeze(true);
        chaseCam.ChangeYFreeze(false);

        chaseCam.ChangeYHeading(-1);
    }


    void Update()
    {
        // exploded keeps Update idle during the five seconds before Destroy. If waitMax comes
        // before changeCameraAfterDelayMax, the camera move is skipped.
        if (exploded) return;

        if (cameraChanged == false)
        {
            changeCameraAfterDelayCurrent += Time.deltaTime;
            if (changeCameraAfterDelayCurrent >= changeCameraAfterDelayMax)
            {
                chaseCam.SetPosition(pos2, true, 0);
                cameraChanged = true;
            }
        }

        waitCurrent += Time.deltaTime;
        if (waitCurrent >= waitMax)
        {
            audioSource.Play();
            exploded = true;
            Explode();
            Destroy(gameObject, 5f);
        }
    }
}
