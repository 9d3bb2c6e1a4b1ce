/*
 * Runs one lane-laser cycle. SetMeUp restarts it with a warm-up and a total time; Update shows the
 * hit zone and fires when warm-up ends. Once total time is exceeded, the laser deactivates its own
 * object until ShaftMiniboss activates it and sets it up again.
 */
using UnityEngine;

public class ShaftMinibossLaser : MonoBehaviour
{
    public GameObject hitZone;
    public Animator anim;

    float warmingTime;
    float warmingTimeCurrent;

    float allTime;
    float allTimeCurrent;

    bool warming;

    public void SetMeUp(float _warmingTime, float _allTime)
    {
        hitZone.SetActive(false);
        warmingTimeCurrent = 0;
        warmingTime = _warmingTime;
        allTimeCurrent = 0;
        allTime = _allTime;
        warming = true;
        anim.SetTrigger("Calm");
    }

    void Update()
    {
        if (warming)
        {
            warmingTimeCurrent += Time.deltaTime;
            if (warmingTimeCurrent >= warmingTime)
            {
                warming = false;
                hitZone.SetActive(true);
                anim.SetTrigger("Fire");
            }
        }
        // Total time counts from SetMeUp, so SetMeUp(2, 4) gives 2 s of warm-up, then about 2 s
        // live.
        allTimeCurrent += Time.deltaTime;
        if(allTimeCurrent > allTime)
        {
            anim.SetTrigger("Calm");
            gameObject.SetActive(false);
            hitZone.SetActive(false);
        }
    }
}
