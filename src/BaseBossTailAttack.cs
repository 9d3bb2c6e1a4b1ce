using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives one ground tail strike through four stages in order: wait, rise, pause and sink. While
/// waiting, it scatters a random particle every particlesDelayMax. At waitTillAttackMax it fires a
/// burst of particles, swaps the rumble sound for the strike sound and rises at speed to heightMax.
/// After waitToHideMax it sinks to heightMin, reports to the BaseBoss1 that spawned it and destroys
/// itself.
/// </summary>
public class BaseBossTailAttack : MonoBehaviour
{

    public AudioSource rumblingSound;
    public AudioSource strikeSound;

    public int numberOfParticlesInBurst;

    public Transform posOfParticles;
    public List<GameObject> particles;

    public float speed;

    public float waitTillAttackMax;
    private float waitTillAttackCurrent;

    public float heightMin;
    public float heightMax;

    private float heightCurrent;

    public float waitToHideMax;
    private float waitToHideCurrent;

    public float particlesDelayMax;
    private float particlesDelayCurrent;

    public float minXParticle;
    public float maxXParticle;

    public float additionalYPowerToBurstParticles;

    /// <summary>
    /// At most one of these flags is true at a time: each stage clears its own flag and sets the
    /// next.
    /// </summary>
    private bool waitingToAttack;
    private bool attacking;
    private bool waitingToHide;
    private bool hiding;
    private Vector2 pos;

    public BaseBoss1 boss;

    void Start()
    {
        waitingToAttack = true;
    }

    GameObject GetRandomParticle()
    {
        // The integer Random.Range excludes its max, so any index from 0 to Count - 1 can come up.
        // The list must not be empty.
        return particles[Random.Range(0, particles.Count)];
    }

    void Burst()
    {
        for (int i = 0; i < numberOfParticlesInBurst; i++)
        {
            Vector2 particlePos = posOfParticles.position;
            particlePos.x += Random.Range(minXParticle, maxXParticle);
            particlesDelayCurrent = 0;
            GameObject particle = Instantiate(GetRandomParticle(), particlePos, posOfParticles.rotation);
            // Each particle prefab needs an ExplosionParticles component. Burst particles get
            // additionalYPowerToBurstParticles added to yMax, which the waiting trickle does not.
            particle.GetComponent<ExplosionParticles>().yMax += additionalYPowerToBurstParticles;
        }
    }



    void Update()
    {
        if (waitingToAttack)
        {
            particlesDelayCurrent += Time.deltaTime;
            if (particlesDelayCurrent >= particlesDelayMax)
            {
                Vector2 particlePos = posOfParticles.position;
                particlePos.x += Random.Range(minXParticle, maxXParticle);
                particlesDelayCurrent = 0;
                Instantiate(GetRandomParticle(), particlePos, posOfParticles.rotation);
            }

            waitTillAttackCurrent += Time.deltaTime;
            if(waitTillAttackCurrent >= waitTillAttackMax)
            {
                waitingToAttack = false;
                attacking = true;
                Burst();

                rumblingSound.Stop();
                strikeSound.Play();
            }
        }

        // These are separate ifs rather than else-ifs, so a stage entered earlier in this frame
        // starts running in the same frame.
        if (attacking)
        {
            pos = transform.position;
            pos.y = pos.y + speed * Time.deltaTime;
            if(pos.y >= heightMax)
            {
                pos.y = heightMax;
                attacking = false;
                waitingToHide = true;
            }
            transform.position = pos;
        }

        if (waitingToHide)
        {
            waitToHideCurrent += Time.deltaTime;
            if(waitToHideCurrent >= waitToHideMax)
            {
                waitingToHide = false;
                hiding = true;
            }
        }

        if (hiding)
        {
            pos = transform.position;
            pos.y = pos.y - speed * Time.deltaTime;
            if (pos.y <= heightMin)
            {
                pos.y = heightMin;
                // Reports before destroying, so the boss can spawn the next strike or begin the
                // tail's return.
                boss.SetTailInActionFalse();
                Destroy(gameObject);
            }
            transform.position = pos;
        }
    }
}
