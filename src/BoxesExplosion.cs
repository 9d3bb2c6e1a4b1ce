/*
 * Spawns a sound object that plays audioClip as soon as the explosion appears, then removes the
 * explosion object five seconds later.
 */
using UnityEngine;

public class BoxesExplosion : MonoBehaviour
{

    public GameObject sound;
    public AudioClip audioClip;

    // Use this for initialization
    void Start()
    {
        GameObject soundGO = Instantiate(sound);
        soundGO.GetComponent<SelfDestroySound>().SetUpSound(audioClip, false);
        Destroy(this.gameObject, 5f);
    }
}
