/*
 * Floating weapon carrier that drifts in a straight line at speed, horizontally or vertically
 * according to vertical, while bobbing across its path on a sine wave. When its Health reaches
 * zero it spawns a random weapon from the list, an explosion and an explosion sound object, then
 * destroys itself. After lifeTimeMax it dies the same way if its sprite is visible, and is removed
 * without drops if not. Nothing advances while Manager reports pause.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlyingWeaponHolder : MonoBehaviour
{
    public SpriteRenderer spRenderer;
    public List<GameObject> randomWeaponList;
    public GameObject explosion;
    public GameObject soundOfExplosion;

    public Health health;
    public float speed;
    public float lifeTimeMax;


    public float amplitude;
    public float period;
    public float phase;

    /// <summary>
    /// Baselines for the wave axis; the travel axis accumulates instead.
    /// </summary>
    float startYPos;
    float startXPos;
    Vector2 pos;
    public bool vertical;



    float frequency;
    float angularFrequency;
    float elapsedTime;
    float lifeTimeCurrent;

    // Start is called before the first frame update
    void Start()
    {
        startYPos = transform.position.y;
        startXPos = transform.position.x;
    }

    GameObject GetRandomWeapon()
    {
        // The integer Range excludes its upper bound, so every list entry can be chosen.
        return randomWeaponList[Random.Range(0, randomWeaponList.Count)];
    }

    float SmoothSineWave()
    {
        if (1.0f / period != frequency)
        {
            frequency = 1.0f / period;
            angularFrequency = 2.0f * Mathf.PI * frequency;
        }

        // Advances only on unpaused frames, because Update returns early while paused.
        elapsedTime += Time.deltaTime;

        float t = angularFrequency * elapsedTime;
        return amplitude * Mathf.Sin(t + phase);
    }
    // Update is called once per frame
    void Update()
    {
        if(Manager.GetPauseState() == true)
        {
            return;
        }

        lifeTimeCurrent += Time.deltaTime;
        if(lifeTimeCurrent >= lifeTimeMax)
        {
            // Setting health to zero routes expiry through the death branch below in the same
            // frame, so a visible carrier still drops its weapon.
            if (spRenderer.isVisible)
            {
                health.health = 0;
            }
            else
            {
                Destroy(this.gameObject);
            }
        }

        if(health.health <= 0)
        {
            Instantiate(GetRandomWeapon(), transform.position, transform.rotation);
            Instantiate(explosion, transform.position, transform.rotation);
            Instantiate(soundOfExplosion, transform.position, transform.rotation);

            Destroy(this.gameObject);
        }else if (vertical == true)
        {


            // Vertical carriers travel along y at speed and sway on x around their spawn x.
            pos = transform.position;

            pos.y += Time.deltaTime * speed;
            
            pos.x = startXPos + SmoothSineWave();

            transform.position = pos;
        }
        else
        {
            // Horizontal carriers travel along x and sway on y around their spawn y.
            pos = transform.position;

            pos.x += Time.deltaTime * speed;

            pos.y = startYPos + SmoothSineWave();
            transform.position = pos;
        }





    }


}
