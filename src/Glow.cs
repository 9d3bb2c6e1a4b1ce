/*
 * Pulses the sprite's alpha between 0 and 1 at glowSpeed per second, reversing at each end, and
 * keeps the sprite's starting RGB color.
 */
using UnityEngine;

public class Glow : MonoBehaviour
{

    SpriteRenderer spriteRendererGlow;
    Color colorGlow;

    public float glowSpeed;
    public float currentGlow;


    // Start is called before the first frame update
    void Start()
    {
        spriteRendererGlow = GetComponent<SpriteRenderer>();
        colorGlow = spriteRendererGlow.color;
    }


    // Update is called once per frame
    void Update()
    {

        currentGlow += glowSpeed * Time.deltaTime;
        // Example: glowSpeed 0.5 takes 2 s to go from transparent to opaque and 2 s to go back.
        // The sign is forced at each limit, so a negative starting speed simply begins by fading
        // out.
        if (currentGlow >= 1f)
        {
            currentGlow = 1f;
            glowSpeed = -Mathf.Abs(glowSpeed);
        }
        if (currentGlow <= 0f)
        {
            currentGlow = 0;
            glowSpeed = Mathf.Abs(glowSpeed);
        }

        spriteRendererGlow.color = new Color(colorGlow.r, colorGlow.g, colorGlow.b, currentGlow);
    }
}
