/*
 * Switches one laser effect between a firing look and a stopped look. StartFire plays the sound,
 * sparks and main particles with the normal velocity, tile count and material, and turns on the
 * damage collider. StopFire halts these and turns off the collider; with _needSmoke it also gives
 * the same particle system the smoke velocity, tile count and material and plays the separate
 * smoke particles. Both methods rewrite the shared particle modules, so the last one called
 * decides how the particles look.
 */
using UnityEngine;

public class ShaftBossBigLaser : MonoBehaviour
{

    public AudioSource source;
    public Material normalMaterial;
    public Material smokeMaterial;
    public ParticleSystem particles;
    public ParticleSystem sparks;
    public ParticleSystem smokeParticles;
    public ParticleSystemRenderer particleRenderer;
    public GameObject damageCollider;
    public int numberOfTilesXNormal;
    public int numberOfTilesXSmoke;
    public float velocNormalx;
    public float velocNormaly;
    public float velocSmokex;
    public float velocSmokey;

    public void StopFire(bool _needSmoke)
    {
        source.Stop();
        particles.Stop();
        sparks.Stop();
        // The smoke settings are applied after particles.Stop. The material swap therefore changes
        // the look of beam particles that are still alive as they fade out.
        if (_needSmoke)
        {
            var velocityModule = particles.velocityOverLifetime;
            velocityModule.enabled = true;
            velocityModule.x = velocSmokex;
            velocityModule.y = velocSmokey;

            var textureModule = particles.textureSheetAnimation;
            textureModule.enabled = true;
            particleRenderer.material = smokeMaterial;
            textureModule.numTilesX = numberOfTilesXSmoke;

            smokeParticles.Play();
        }
        damageCollider.SetActive(false);
    }

    /// <summary>
    /// Every module value is set again here because an earlier StopFire(true) leaves the particle
    /// system in its smoke settings.
    /// </summary>
    public void StartFire()
    {
        source.Play();
        var velocityModule = particles.velocityOverLifetime;
        velocityModule.enabled = true;
        velocityModule.x = velocNormalx;
        velocityModule.y = velocNormaly;

        var textureModule = particles.textureSheetAnimation;
        textureModule.enabled = true;
        textureModule.numTilesX = numberOfTilesXNormal;
        particleRenderer.material = normalMaterial;

        particles.Play();
        sparks.Play();
        damageCollider.SetActive(true);
    }

}
