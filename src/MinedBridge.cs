/*
 * When the player enters this trigger, all five platforms are armed, each with its own delay, and
 * the trigger then destroys itself so the sequence only runs once.
 */
using UnityEngine;

public class MinedBridge : MonoBehaviour
{
    public MinedPlatform plate0;
    public MinedPlatform plate1;
    public MinedPlatform plate2;
    public MinedPlatform plate3;
    public MinedPlatform plate4;

    public float timer0, timer1, timer2, timer3, timer4;

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            plate0.ActivateMe(timer0);
            plate1.ActivateMe(timer1);
            plate2.ActivateMe(timer2);
            plate3.ActivateMe(timer3);
            plate4.ActivateMe(timer4);
            Destroy(gameObject);
        }
    }
}
