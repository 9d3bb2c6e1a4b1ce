/*
 * Starts or stops the movement animation on six wheel Animators together by setting the same
 * Moving flag on each.
 */
using UnityEngine;

public class AI_Tiger_Wheel_Master : MonoBehaviour
{
    public Animator anim0;
    public Animator anim1;
    public Animator anim2;
    public Animator anim3;
    public Animator anim4;
    public Animator anim5;

    public void SetWheelMoving(bool _moving)
    {
        anim0.SetBool("Moving", _moving);
        anim1.SetBool("Moving", _moving);
        anim2.SetBool("Moving", _moving);
        anim3.SetBool("Moving", _moving);
        anim4.SetBool("Moving", _moving);
        anim5.SetBool("Moving", _moving);
    }
}
