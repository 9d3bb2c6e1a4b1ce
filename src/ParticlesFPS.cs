/*
 * Every delayMax seconds, flips the particle system between paused and playing, so it alternates
 * periods of delayMax seconds each.
 */
using UnityEngine;

public class ParticlesFPS : MonoBehaviour
{
    public ParticleSystem particle;

    public float delayMax;
    float delayCurrent;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        delayCurrent += Time.deltaTime;
        if (delayCurrent >= delayMax)
        {
            delayCurrent = 0;
            if (particle.isPaused)
            {
                particle.Play();
            }
            else
            {
                particle.Pause();
            }
        }
    }
}
