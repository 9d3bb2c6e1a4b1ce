/*
 * Sends the inspector offset to the Animator's Offset float once at startup.
 */
using UnityEngine;

public class AnimationOffset : MonoBehaviour
{
    public float offset;
    Animator anim;
    void Start()
    {
        anim = GetComponent<Animator>();
        anim.SetFloat("Offset", offset);
    }
}
