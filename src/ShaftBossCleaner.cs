/*
 * Drops the object straight down at speed until it reaches yImpactPos and snaps it to exactly that
 * height. From then on, every frame, it sets started on both ShaftBossCleanerGun instances so they
 * begin shooting.
 */
using UnityEngine;

public class ShaftBossCleaner : MonoBehaviour
{

    Vector2 pos;
    public float speed;
    public float yImpactPos;
    public float firingChangeDelayMax;
    public float firingTimeMax;
    public ShaftBossCleanerGun laserLeft;
    public ShaftBossCleanerGun laserRight;
    bool moving = false;

    bool fireLeft = false;
    bool firing = false;

    float firingChangeDelayCurrent = 0f;
    float firingTimeCurrent = 0f;

    int firingCounterMax = 0;
    int firingCounterCurrent = 0;


    void Start()
    {
        moving = true;
    }

    void Update()
    {
        if (moving)
        {
            pos = transform.position;
            pos.y -= speed * Time.deltaTime;
            transform.position = pos;
            // Clamping to yImpactPos removes the overshoot that a long frame step can cause.
            if (transform.position.y <= yImpactPos)
            {
                pos.y = yImpactPos;
                moving = false;
                transform.position = pos;
            }
        }
        else
        {
            laserLeft.started = true;
            laserRight.started = true;
        }
    }
}
