/*
 * Replays its particles once per pass of SparkeSpawner: while the spawner is active and its
 * currentPos reaches this x, the sparks restart, and they re-arm only after the spawner goes
 * inactive.
 */
using UnityEngine;

public class RailSparks : MonoBehaviour {

    public ParticleSystem particlesGO;
    bool readyToShoot;

    void Update () 
    {
        if(SparkeSpawner.activeNow)
        {
            if(readyToShoot)
                if(transform.position.x >= SparkeSpawner.currentPos)
                {
                    readyToShoot = false;
                    // Calling Stop before Play makes Play start a new cycle instead of being
                    // ignored on a system that is already playing.
                    particlesGO.GetComponent<ParticleSystem>().Stop();
                    particlesGO.GetComponent<ParticleSystem>().Play();
                }   
        }
        else
        {
            readyToShoot = true;
        }
    }
}
