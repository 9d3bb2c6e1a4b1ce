/*
 * Runs a boss intro as a chain of timed stages. After timeFireOffMax the fire stops, after
 * timeAfterFireMax more a help phrase appears, and after timeAfterPhraseMax more the phrase hides,
 * the boss logic, boss music and hit box switch on, and the trigger removes itself. Meanwhile a
 * smoke sprite fades from full opacity at smokeDissaperSpeed per second. Start disables both
 * walls, swaps to the solid floor, and calls RollOff on the music if one is set.
 */
using UnityEngine;

public class Shaft_boss_trigger : MonoBehaviour
{
    public float smokeDissaperSpeed;
    public SpriteRenderer somkeSR;
    public BossShaftStartEffect particles;
    public GameObject bossLogic;
    public GameObject jumpableFloor;
    public GameObject solidFloor;
    public GameObject helpPhrase;

    public GameObject leftWall;
    public GameObject rightWall;
    public GameObject hitBox;
    public GameObject tempHitBox;
    

    public float timeFireOffMax;
    public float timeAfterFireMax;
    public float timeAfterPhraseMax;

    bool fireActive;
    bool afterFireActive;
    bool afterPhraseActive;
    bool lerpingSmokeOff;

    float timeFireOffCurrent;
    float timeAfterFireCurrent;
    float timeAfterPhraseCurrent;

    Color smokeColor;

    public MusicController music;

    // Start is called before the first frame update
    void Start()
    {
        smokeColor = new Color(1, 1, 1, 1);
        lerpingSmokeOff = true;
        leftWall.SetActive(false);
        rightWall.SetActive(false);
        fireActive = true;
        jumpableFloor.SetActive(false);
        solidFloor.SetActive(true);
        if (music != null)
        {
            music.RollOff();
        }
    }

    void SwitchOffFire()
    {
        particles.StopFire();
    }
    void SaySomeWords()
    {
        helpPhrase.SetActive(true);
    }
    void EnableBoss()
    {
        helpPhrase.SetActive(false);
        bossLogic.SetActive(true);
        if (music != null)
        {
            music.ChangeMusicToBoss();
        }
        hitBox.SetActive(true);
        tempHitBox.SetActive(false);
        // Removing this object also stops the fade, so smoke that has not reached zero alpha keeps
        // its partial value.
        Destroy(gameObject);
    }

    void LerpSmokeOff()
    {
        // With a speed of 0.5, alpha falls from 1 to 0 in about two seconds. The clamp to 0 keeps
        // the final colour from going negative.
        smokeColor.a -= smokeDissaperSpeed * Time.deltaTime;
        if(smokeColor.a <= 0)
        {
            smokeColor.a = 0;
            lerpingSmokeOff = false;
        }
        somkeSR.color = smokeColor;
    }

    // Update is called once per frame
    void Update()
    {
        // Each stage sets the next flag in the same frame it finishes, so the next stage's timer
        // starts counting in that same frame.
        if (fireActive)
        {
            timeFireOffCurrent += Time.deltaTime;
            if(timeFireOffCurrent >= timeFireOffMax)
            {
                SwitchOffFire();
                fireActive = false;
                afterFireActive = true;
            }
        }
        if (afterFireActive)
        {
            timeAfterFireCurrent += Time.deltaTime;
            if(timeAfterFireCurrent >= timeAfterFireMax)
            {
                SaySomeWords();
                afterFireActive = false;
                afterPhraseActive = true;
            }
        }
        if (afterPhraseActive)
        {
            timeAfterPhraseCurrent += Time.deltaTime;
            if(timeAfterPhraseCurrent >= timeAfterPhraseMax)
            {
                EnableBoss();
            }
        }
        if (lerpingSmokeOff)
        {
            LerpSmokeOff();
        }
    }
}
