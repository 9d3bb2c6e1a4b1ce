/*
 * Plays a timed chain of explosions. Every delayMax seconds it spawns a random goExplosionsHalfed
 * prefab at a random offset and counts numberOfExplosions down; at zero it spawns one random
 * goExplosions prefab at its centre, one sorting order higher. It then destroys itself and
 * objectToDestroy, which SetUpExplosion supplies, and leaves a corpse scaled like itself if
 * corpses is set. Sound is throttled by a soundDelayMin cooldown after each clip.
 */
using UnityEngine;

public class ComplexExplosion : MonoBehaviour, IDeathExplosion {
    public GameObject corpses;

    public GameObject[] goExplosionsHalfed;
    public GameObject[] goExplosions;

    public GameObject soundObject;

    public GameObject objectToDestroy;

    public AudioClip sound;

    public int numberOfExplosions;
    public int sortingLayer;

    public int audioChannel;

    public float delayMax;
    private float delayCurrent;

    public float xRandomPosMin;
    public float xRandomPosMax;

    public float yRandomPosMin;
    public float yRandomPosMax;

    public float soundDelayMin;

    float soundDelayMinCurrent;

    private bool stopped;

    private bool canDoSound;

    private bool globalExplosion;

    void Start() {
        canDoSound = true;
    }

    public void SetUpExplosion(GameObject _go) {
        objectToDestroy = _go;
    }

    GameObject GetRandomExplosion() {
        return goExplosions[Random.Range(0, goExplosions.Length)];
    }

    GameObject GetRandomExplosionHalfed() {
        return goExplosionsHalfed[Random.Range(0, goExplosionsHalfed.Length)];
    }

    Vector3 GetRandomPosition() {
        Vector3 pos = transform.position;
        pos.x += Random.Range(xRandomPosMin, xRandomPosMax);
        pos.y += Random.Range(yRandomPosMin, yRandomPosMax);

        return pos;
    }

    void Update() {
        if (!canDoSound) {
            soundDelayMinCurrent += Time.deltaTime;
            if (soundDelayMinCurrent >= soundDelayMin) {
                soundDelayMinCurrent = 0;
                canDoSound = true;
            }
        }
        if (delayCurrent >= delayMax && !stopped) {
            delayCurrent = 0;
            // The count drops before the check, so a starting value of 1 or less still gives one
            // offset burst before the final one.
            numberOfExplosions--;

            if (canDoSound && sound != null) {
                // Only channels 0 and 2 play; any other value plays nothing yet still starts the
                // cooldown.
                if(audioChannel == 0) {
                    Manager.globalAudio.PlaySound(sound);
                }

                if (audioChannel == 2)
                {
                    Manager.globalAudio2.PlaySound(sound);
                }

                canDoSound = false;
            }

            GameObject burst = Instantiate(GetRandomExplosionHalfed(), GetRandomPosition(), transform.rotation);
            if(burst.GetComponent<ParticleSystemRenderer>() != null) {
                burst.GetComponent<ParticleSystemRenderer>().sortingOrder = sortingLayer;
            }
            // Set without a null check, so every prefab in both arrays needs a SpriteRenderer; the
            // particle renderer is optional.
            burst.GetComponent<SpriteRenderer>().sortingOrder = sortingLayer;

            if (numberOfExplosions <= 0) {
                stopped = true;
                GameObject finalExplosion = Instantiate(GetRandomExplosion(), transform.position, transform.rotation);
                if (finalExplosion.GetComponent<ParticleSystemRenderer>() != null) {
                    finalExplosion.GetComponent<ParticleSystemRenderer>().sortingOrder = sortingLayer+1;
                }
                finalExplosion.GetComponent<SpriteRenderer>().sortingOrder = sortingLayer+1;

                // Destroy takes effect at the end of the frame, so the corpse below is still
                // spawned.
                if (objectToDestroy != null) {
                    Destroy(objectToDestroy);
                    Destroy(this.gameObject);
                } else {
                    Destroy(this.gameObject);
                }

                if (corpses != null) {
                    GameObject corpse = Instantiate(corpses, transform.position, transform.rotation);
                    corpse.transform.localScale = transform.localScale;
                }


            }
        }

        // Time is added after the check, so nothing fires on the first frame unless delayMax is
        // zero or less.
        delayCurrent += Time.deltaTime;
    }
}
