/*
 * Keeps music going: with looping turned off, each frame that finds the AudioSource silent starts
 * a randomly picked clip from the array.
 */
using UnityEngine;

public class PlayList : MonoBehaviour
{
    public AudioClip[] clips;
    public AudioSource source;
    void Start()
    {
        source = transform.GetComponent<AudioSource>();
        source.loop = false;
    }

    AudioClip GetRandomClip()
    {
        return clips[Random.Range(0, clips.Length)];
    }
    void Update()
    {
        if (!source.isPlaying)
        {
            source.clip = GetRandomClip();
            source.Play();

        }
    }
}
