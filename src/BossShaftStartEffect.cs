/*
 * Runs a boss shaft's fire effect in two stages. StartAll plays the main particles and sparks.
 * StopFire stops them and turns that same main system into smoke by giving it a fixed drift, a
 * texture-sheet animation and the smoke material. It then plays the separate smoke particles and
 * hides the fire object.
 */
using UnityEngine;

public class BossShaftStartEffect : MonoBehaviour
{
    public GameObject fireParticles;
    public ParticleSystem particles;
    public ParticleSystem sparks;
    public ParticleSystem smokeParticles;
    public ParticleSystem fakeAftersmoke;
    public ParticleSystemRenderer particleRenderer;
    public Material smokeMaterial;

    public int numberOfTilesXSmoke;
    public int numOfTilesY;

    public float velocSmokex;
    public float velocSmokey;

    public float min;
    public float max;

    public void StartAll()
    {
        particles.Play();
        sparks.Play();
    }

    public void StopFire()
    {      
        particles.Stop();
        sparks.Stop();
        fakeAftersmoke.Play();
        fakeAftersmoke.Stop();

        // Particle module structs write through to their system, so setting fields on these locals
        // changes the live particles.
        var velocSmoke = particles.velocityOverLifetime;
        velocSmoke.enabled = true;
        velocSmoke.x = velocSmokex;
        velocSmoke.y = velocSmokey;

        var textureSmokeAnim = particles.textureSheetAnimation;
        textureSmokeAnim.enabled = true;
        
        particleRenderer.material = smokeMaterial;
        textureSmokeAnim.numTilesX = numberOfTilesXSmoke;
        textureSmokeAnim.numTilesY = numOfTilesY;
        

        smokeParticles.Play();
        fireParticles.SetActive(false);
    }
}
