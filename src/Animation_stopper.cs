/*
 * Switches off the assigned Animator on any frame the watched health is zero or below.
 */
using UnityEngine;

public class Animation_stopper : MonoBehaviour
{
    public Health health;
    public Animator anim;
    void Start()
    {
        
    }
    void Update()
    {
        if(health.health <= 0)
        {
            anim.enabled = false;
        }
    }
}
