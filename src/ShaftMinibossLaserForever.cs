/*
 * Warms up for warmingTime seconds after Start, then turns on its hit zone and fires once. Unlike
 * ShaftMinibossLaser, it never switches off by itself.
 */
using UnityEngine;

public class ShaftMinibossLaserForever : MonoBehaviour
{
    public GameObject hitZone;
    public Animator anim;

    public float warmingTime;
    public float warmingTimeCurrent;

    bool warming;
    private void Start()
    {
        warming = true;
        warmingTimeCurrent = 0;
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
    }
}
