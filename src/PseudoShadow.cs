/*
 * Each frame, reads the turret's angle to its target and sets the top sprite's material alpha from
 * it, fading across two angle ranges.
 */
using UnityEngine;

public class PseudoShadow : MonoBehaviour 
{
    public SpriteRenderer spriteTop;
    public SpriteRenderer spriteBottom;

    Color currentColorSpriteTop;
    Color defaultColorSpriteTop;

    //Turret script
    AI_Turret_Round ai_turret;

    //angle from turret to player
    public float angle;

    //Which "fade" to use depending on angle
    public float lerpedFloat;

    void Start () 
    {
        ai_turret = GetComponent<AI_Turret_Round> ();
    }

    void Update () 
    {
        angle = ai_turret.angleToTarget;

        // Angles below -45 are wrapped up by 360, so the second range from 135 to 270 is
        // continuous.
        if(angle < -45f)
        {
            angle += 360f;
        }

        // For example, 22.5 maps to InverseLerp(-45, 90, 22.5) = 0.5, while -135 becomes 225 and
        // maps to InverseLerp(270, 135, 225) = 1/3.
        if(ai_turret.angleToTarget < 90f && ai_turret.angleToTarget > -45f)
        {
            lerpedFloat = Mathf.InverseLerp (-45f, 90f, angle);
        }
        else
        {
            lerpedFloat = Mathf.InverseLerp (270f, 135f, angle);
        }

        spriteTop.material.color = new Color(1,1,1,lerpedFloat);
    }
}
