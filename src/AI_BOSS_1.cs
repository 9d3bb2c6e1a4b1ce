/*
 * Drives a boss's face display from the Health component on the same object. Start hides every
 * face, glass and text object, and Update then runs one of three states. While idle, Update
 * compares health with lastHealth each frame, and any change starts the damage state. The damage
 * state shows pain, red glass and red text for animationTimeMax seconds, then picks a smile from
 * the current health band. LooseAnyComponent starts a separate lose state that outranks the damage
 * state in Update and ends the same way. No face appears until the first health change or
 * LooseAnyComponent call.
 */
using UnityEngine;

public class AI_BOSS_1 : MonoBehaviour
{

    public Health health;
    public GameObject redText;
    public GameObject greenText;
    public GameObject normalText;
    public GameObject smile100_80;
    public GameObject smile80_60;
    public GameObject smile60_40;
    public GameObject smile40_20;
    public GameObject smile20_0;
    public GameObject looseComponent;
    public GameObject happy;
    public GameObject greenGlass;
    public GameObject redGlass;
    public GameObject pain;
    /// <summary>
    /// Set in Start, on each idle frame and when the damage state ends, so hits landing during the
    /// damage state don't restart it.
    /// </summary>
    float lastHealth;

    float animationTimeCurrent;
    public float animationTimeMax;
    bool damageAnim;
    bool looseAnim;

    public bool activated;

    private void Start()
    {
        health = GetComponent<Health>();
        lastHealth = health.health;
        redText.SetActive(false);
        greenText.SetActive(false);
        normalText.SetActive(false);
        smile100_80.SetActive(false);
        smile80_60.SetActive(false);
        smile60_40.SetActive(false);
        smile40_20.SetActive(false);
        smile20_0.SetActive(false);
        looseComponent.SetActive(false);
        happy.SetActive(false);
        greenGlass.SetActive(false);
        redGlass.SetActive(false);
        pain.SetActive(false);

    }

    public void LooseAnyComponent()
    {
        SetNormSmilesOff();
        // If this is called during the damage state, damageAnim stays true. Because
        // animationTimeCurrent isn't reset when the lose state ends, the damage branch then
        // finishes on the very next frame.
        looseAnim = true;
        animationTimeCurrent = 0;
        RedGlassOn();
        pain.SetActive(false);
        looseComponent.SetActive(true);

    }

    /// <summary>
    /// Converts a percentage into an absolute health value; for example, healthMax 200 and 40 give
    /// 80.
    /// </summary>
    float HealthInPercent(float _amount)
    {
        return health.healthMax * _amount / 100;
    }

    void GreenGlassOn()
    {
        greenGlass.SetActive(true);
        redGlass.SetActive(false);
    }

    void RedGlassOn()
    {
        greenGlass.SetActive(false);
        redGlass.SetActive(true);
        redText.SetActive(true);
        normalText.SetActive(false);
    }

    /// <summary>
    /// Red glass stays on at or below 40% of healthMax; for example, with healthMax 100 and health
    /// 40 it is kept on.
    /// </summary>
    void RedGlassOff()
    {
        if(health.health > HealthInPercent(40))
        {
            redGlass.SetActive(false);
        }
    }

    void Damage()
    {
        SetNormSmilesOff();
        animationTimeCurrent = 0;
        damageAnim = true;
        RedGlassOn();
        pain.SetActive(true);
        normalText.SetActive(false);
    }

    void SetNormSmilesOff()
    {
        smile100_80.SetActive(false);
        smile80_60.SetActive(false);
        smile60_40.SetActive(false);
        smile40_20.SetActive(false);
        smile20_0.SetActive(false);
    }

    /// <summary>
    /// The checks are not chained with else, so the last band that matches wins. With healthMax 100
    /// and health 30, the 80, 60 and 40 checks all pass, which leaves smile40_20 and red text on.
    /// Health at or below zero ends on smile20_0.
    /// </summary>
    void SelectNormalSmile()
    {
        if(health.health > HealthInPercent(80))
        {
            SetNormSmilesOff();
            smile100_80.SetActive(true);
            redText.SetActive(false);
            normalText.SetActive(true);
        }
        if (health.health <= HealthInPercent(80))
        {
            SetNormSmilesOff();
            smile80_60.SetActive(true);
            redText.SetActive(false);
            normalText.SetActive(true);
        }
        if (health.health <= HealthInPercent(60))
        {
            SetNormSmilesOff();
            smile60_40.SetActive(true);
            redText.SetActive(false);
            normalText.SetActive(true);
        }
        if (health.health <= HealthInPercent(40))
        {
            SetNormSmilesOff();
            smile40_20.SetActive(true);
            redText.SetActive(true);
            normalText.SetActive(false);
        }
        if (health.health <= HealthInPercent(20))
        {
            SetNormSmilesOff();
            smile20_0.SetActive(true);
            redText.SetActive(true);
            normalText.SetActive(false);
        }
    }

    private void Update()
    {
        if(looseAnim == true)
        {
            // lastHealth isn't refreshed in this branch, so a health change during the lose state
            // starts the damage state on the next idle frame.
            animationTimeCurrent = animationTimeCurrent + Time.deltaTime;
            if(animationTimeCurrent > animationTimeMax)
            {
                looseComponent.SetActive(false);
                looseAnim = false;
                RedGlassOff();
                SelectNormalSmile();
            }
        }
        else if (damageAnim == true)
        {
            animationTimeCurrent = animationTimeCurrent + Time.deltaTime;
            if (animationTimeCurrent > animationTimeMax)
            {
                SelectNormalSmile();
                lastHealth = health.health;
                pain.SetActive(false);
                damageAnim = false;
                animationTimeCurrent = 0;
                RedGlassOff();
            }
        }
        else
        {
            
            // Any change counts as damage, including a rise in health, and the float values are
            // compared exactly.
            if (lastHealth != health.health)
            {
                Damage();
            }
            lastHealth = health.health;
        }

    }
}
