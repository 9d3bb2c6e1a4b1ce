/*
 * Switches two particle systems together between a low and a high smoke level by setting emission
 * rate and start speed, and can stop both. Start must run before either setter, because the
 * setters write through module structs cached there. The modules are handles to the live particle
 * systems, so writing to the cached copies changes the systems themselves.
 */
using UnityEngine;

public class BOSS_TANK_smoke : MonoBehaviour
{
    ParticleSystem.EmissionModule emissionModule0;
    ParticleSystem.EmissionModule emissionModule1;

    ParticleSystem.MainModule mainModule0;
    ParticleSystem.MainModule mainModule1;

    public float emissionLowRate;
    public float emissionHightRate;

    public float speedLow;
    public float speedHight;
    public ParticleSystem part0;
    public ParticleSystem part1;
    // Start is called before the first frame update
    void Start()
    {
        emissionModule0 = part0.emission;
        mainModule0 = part0.main;

        emissionModule1 = part1.emission;
        mainModule1 = part1.main;
    }

    public void SetSmokeHight()
    {
        emissionModule0.rateOverTime = emissionHightRate;
        mainModule0.startSpeed = speedHight;

        emissionModule1.rateOverTime = emissionHightRate;
        mainModule1.startSpeed = speedHight;

    }

    public void SetSmokeLow()
    {
        emissionModule0.rateOverTime = emissionLowRate;
        mainModule0.startSpeed = speedLow;

        emissionModule1.rateOverTime = emissionLowRate;
        mainModule1.startSpeed = speedLow;
    }

    public void StopAll() {
        part0.Stop();
        part1.Stop();
    }
}
