/*
 * Plays a boss intro: a timed camera rumble, then a leftward walk that hands control to the next
 * phase. Nothing happens in Update until phaseIsActive is true. During the rumble, Shake moves the
 * main camera from side to side around originalPosition. When rumblingTimeMax is reached, the
 * camera is restored, the boss music starts and the rumble sound stops. The boss then walks left
 * at speed until stopPosX, clears its own flag and sets phase.phaseIsActive.
 */
using UnityEngine;

public class BaseBoss0 : MonoBehaviour
{
    public AudioSource audioSource;
    public MusicController music;

    public BaseBoss phase; // следующая фаза
    public bool phaseIsActive;

    public float speed;

    // куда идти
    public float stopPosX;

    // шакалитись
    public float oneshakeTimeMax;
    /// <summary>
    /// Size of each shake step: the camera jumps between originalPosition.x - range and
    /// originalPosition.x + range.
    /// </summary>
    public float range;

    public float rumblingTimeMax;
    private float rumblingTimeCurrent;
    private bool shake;

    private bool rumbling;

    private Vector2 pos;

    /// <summary>
    /// Must hold the camera's resting position before the rumble begins, because Shake offsets from
    /// it and the end of the rumble writes it back to the camera.
    /// </summary>
    public Vector3 originalPosition; // сохраняет позицию камеры
    private Vector3 shakePos;

    private float oneshakeTimeCurrent;

    void Start()
    {
        // The rumble always comes first, and the walk branch only runs after it finishes.
        rumbling = true;

        if (music != null)
        {
            music.RollOff();
        }
    }


    /// <summary>
    /// Each time the accumulated time passes oneshakeTimeMax, the camera flips sides. shake starts
    /// false, so the first jump goes to x - range, the next to x + range, and so on.
    /// </summary>
    void Shake()
    {
        oneshakeTimeCurrent = oneshakeTimeCurrent + Time.deltaTime;
        if (oneshakeTimeCurrent > oneshakeTimeMax)
        {
            oneshakeTimeCurrent = 0;
            if (shake == true)
            {
                shakePos = originalPosition;
                shakePos.x += range;
                Camera.main.transform.position = shakePos;
                shake = false;
            }
            else
            {
                shakePos = originalPosition;
                shakePos.x -= range;
                Camera.main.transform.position = shakePos;
                shake = true;
            }
        }
    }


    void Update()
    {
        if (phaseIsActive == false) return;

        if (rumbling)
        {
            rumblingTimeCurrent = rumblingTimeCurrent + Time.deltaTime;

            // Once the rumble ends, the camera goes back to originalPosition, as BossTrigger does.
            if (rumblingTimeCurrent >= rumblingTimeMax)
            {
                Camera.main.transform.position = originalPosition;
                if (music != null)
                {
                    music.ChangeMusicToBoss();
                }

                rumbling = false;
                audioSource.Stop();
                // Returning here skips Shake and the walk for this frame, so the walk begins on
                // the next frame.
                return;
            }

            Shake();
        }
        else
        {
            pos = transform.position;
            pos.x = pos.x - speed * Time.deltaTime;

            // Clamping stops the boss overshooting stopPosX, and the handover to the next phase
            // happens in the same frame.
            if (pos.x <= stopPosX)
            {
                pos.x = stopPosX;
                phaseIsActive = false;
                phase.phaseIsActive = true;
            }

            transform.position = pos;
        }



       
    }
}
