/*
 * Flashes the sprite whenever the watched health value changes, driving the material's
 * _FlashAmount from 1 down to 0 and then switching it off.
 */
using UnityEngine;

public class ColorDamageDetector : MonoBehaviour
{

    public Health health;
    public float lerpSpeed;


    SpriteRenderer sprite;
    public float lastHealth;

    bool lerpIsActive;

    public float lerpProgress;
    // Start is called before the first frame update
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        lerpIsActive = false;
        lastHealth = health.health;
    }

    void SetRedColor() {
        lerpIsActive = true;
        lerpProgress = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        // Any change, gain or loss, restarts the flash from full, even in the middle of a flash.
        if(lastHealth != health.health) {
            SetRedColor();
        }

        if (lerpIsActive) {

            lerpProgress += Time.deltaTime * lerpSpeed;

            sprite.material.SetFloat("_FlashAmount", 1 - lerpProgress);

            // The flash lasts 1/lerpSpeed seconds: at lerpSpeed 4, progress passes 1 after about
            // 0.25 s.
            if(lerpProgress > 1) {
                sprite.material.SetFloat("_FlashAmount", 0);
                lerpProgress = 0;
                lerpIsActive = false;
            }
            
        }

        lastHealth = health.health;

    }
}
