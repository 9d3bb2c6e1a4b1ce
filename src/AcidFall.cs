/*
 * Emits acid drops in a repeating cycle. A waiting period ends with warning particles and a sound,
 * followed by a firing period that spawns a drop every delaySubFiringMax seconds. Each drop in a
 * burst gets a sorting order one higher than the last, and the order resets when the burst ends.
 */
using UnityEngine;

public class AcidFall : MonoBehaviour
{
    //references
    public AudioSource audioSource;
    public ParticleSystem particles;
    public GameObject acid; //acid prefab
    public float delayWaitingMax;
    public float delayFiringMax;
    public float delaySubFiringMax;
    public float timeParticlesMax;

    public float delayWaitingStart;
    float delayWaitingCurrent;
    float delayFiringCurrent;
    float delaySubFiringCurrent;
    bool waiting;
    bool firing;

    public Transform firePos;
    public int layerOfAcidSprite;
    int layerOfAcidSpriteCurrent;

    public bool destroyByCommand;
    public bool becomeVisibleByCommand;

    private void Start()
    {
        SetDifficulty();
        // Starting partway through the wait shortens only the first one; for example,
        // delayWaitingStart 1 with delayWaitingMax 3 gives a first wait of 2 seconds.
        delayWaitingCurrent = delayWaitingStart;
        layerOfAcidSpriteCurrent = layerOfAcidSprite;
        waiting = true;
        // With becomeVisibleByCommand set, the component stays enabled from the start and
        // OnBecameVisible leaves it alone.
        if(becomeVisibleByCommand == false)
        {
            enabled = false;
        }
    }

    /// <summary>
    /// Scales the Inspector wait once: difficulty 0 doubles it and 1 multiplies it by 1.5, so 2
    /// becomes 3. Other values leave it unchanged.
    /// </summary>
    void SetDifficulty()
    {
        switch (Manager.difficulty)
        {
            case 0:
                delayWaitingMax = delayWaitingMax * 2;
                break;
            case 1:
                delayWaitingMax = delayWaitingMax * 1.5f;
                break;
        }
    }

    private void OnBecameVisible()
    {
        if(becomeVisibleByCommand == false)
        {
            enabled = true;
        }

    }

    private void OnBecameInvisible()
    {
        
        if(destroyByCommand == false)
        {
            Destroy(gameObject);
        }
    }

    void Shoot()
    {
        GameObject newGo = null;
        newGo = Instantiate(acid, firePos.position, firePos.rotation);
        newGo.GetComponent<SpriteRenderer>().sortingOrder = layerOfAcidSpriteCurrent;
    }

    // Update is called once per frame
    void Update()
    {
        if(waiting == true)
        {
            delayWaitingCurrent = delayWaitingCurrent + Time.deltaTime;
            if (particles.isStopped == true)
            {
                // Particles start once the remaining wait is at most timeParticlesMax; for
                // example, a wait of 3 with timeParticlesMax 1 starts them after 2 seconds.
                if(delayWaitingMax - delayWaitingCurrent <= timeParticlesMax)
                {
                    particles.Play();
                }
                
            }
            if (delayWaitingCurrent >= delayWaitingMax)
            {
                delayWaitingCurrent = 0;
                waiting = false;
                firing = true;
                audioSource.Play();
            }
        }
        if (firing == true)
        {
            delayFiringCurrent = delayFiringCurrent + Time.deltaTime;
            if (delayFiringCurrent >= delayFiringMax)
            {
                particles.Stop();
                delaySubFiringCurrent = 0;
                delayFiringCurrent = 0;
                firing = false;
                waiting = true;
                layerOfAcidSpriteCurrent = layerOfAcidSprite;
            }

            delaySubFiringCurrent = delaySubFiringCurrent + Time.deltaTime;
            if(delaySubFiringCurrent >= delaySubFiringMax)
            {
                // Incremented before Shoot, so with layerOfAcidSprite 5 a burst's drops use 6, 7,
                // 8 and onward.
                layerOfAcidSpriteCurrent = layerOfAcidSpriteCurrent + 1;
                delaySubFiringCurrent = 0;
                Shoot();
            }
        }
    }
}
