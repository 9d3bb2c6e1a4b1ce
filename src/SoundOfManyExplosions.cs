/*
 * Replays the audio clip every soundTimerMax seconds until Stop is called; because stop is public,
 * it can also be set from the Inspector.
 */
using UnityEngine;

public class SoundOfManyExplosions : MonoBehaviour
{
    public AudioSource audioSource;
    public float soundTimerMax;
    private float soundTimerCurrent;
    public bool stop;
    void Start()
    {

    }

    public void Stop()
	{
        stop = true;
	}

    // Update is called once per frame
    void Update()
    {
        if (!stop)
        {
            soundTimerCurrent += Time.deltaTime;
            // The comparison is strict, so each play happens on the first frame after the timer
            // exceeds the interval.
            if (soundTimerCurrent > soundTimerMax)
            {
                soundTimerCurrent = 0;
                audioSource.Play();
            }
        }
    }
}
