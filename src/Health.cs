/*
 * Holds an object's hit points. It scales them once at start for the easy and normal difficulties,
 * clamps healing to healthMax and clamps damage at zero. A hit sound plays at most once every 50
 * ms.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class Health : MonoBehaviour
{

    public bool immortal;
    public bool customDifficultyHealth;

    public int health;
    public int healthMax;

    public int customNormalHealth;
    public int customEasyHealth;

    public AudioSource source;

    private float lastHitTime;

    private float timeSinceLastHit;

    // Start is called before the first frame update
    void Start()
    {
        SetDifficulty();
    }

    /// <summary>
    /// Easy halves health and normal takes 75%, truncated; custom values replace the scaling.
    /// healthMax is not scaled.
    /// </summary>
    void SetDifficulty()
    {
        switch (Manager.difficulty)
        {
            case 0://easy
                if (customDifficultyHealth)
                {
                    health = customEasyHealth;
                } else
                {
                    health = (int)(health * 0.50);
                }
                
                break;
            case 1://mormal
                if (customDifficultyHealth)
                {
                    health = customNormalHealth;
                }
                else
                {
                    health = (int)(health * 0.75);
                }
                break;
        }
        // A tiny base can truncate to 0, for example 1 × 0.5 on easy; it is raised to 1 so the
        // object does not start dead.
        if (health == 0)
        {
            health = 1;
        }
    }

    public void Heal(int _amount)
    {
        health = health + _amount;
        // Example: health 90, healthMax 100, Heal(20) gives 100.
        if (health > healthMax)
        {
            health = healthMax;
        }
    }

    public void Damage(int _amount)
    {
        if (!immortal)
        {
            health = health - _amount;
            // Damage that would go below zero sets health to 0 and plays no sound. A hit that
            // leaves exactly 0 still can play it.
            if (health < 0)
            {
                health = 0;
            }
            else
            {
                timeSinceLastHit = Time.timeSinceLevelLoad - lastHitTime;
                // The sound is skipped when the previous one played less than 0.05 s of level time
                // ago.
                if (source != null && timeSinceLastHit >= 0.05)
                {
                    lastHitTime = Time.timeSinceLevelLoad;
                    source.Play();
                }

            }

        }
    }
}
