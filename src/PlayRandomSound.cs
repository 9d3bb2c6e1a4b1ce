using UnityEngine;

/// <summary>
/// Plays one randomly chosen clip when the object starts, for example on a spawned effect. The
/// array needs at least one clip.
/// </summary>
public class PlayRandomSound : MonoBehaviour
{
    public AudioClip[] soundsToPlay;
    public AudioSource source;

    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods is called the first time.
    /// </summary>
    void Start()
    {
        source.clip = GetRandomClip();
        source.Play();
    }


    AudioClip GetRandomClip()
    {
        return soundsToPlay[Random.Range(0, soundsToPlay.Length)];
    }
}
