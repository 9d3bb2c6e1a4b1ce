using UnityEngine;

/// <summary>
/// Plays the impact sound on the grenade's AudioSource whenever the grenade hits something.
/// </summary>
public class GrenadeContact : MonoBehaviour
{
    public AudioClip sound;

    private AudioSource source;

    void Start()
    {
        source = GetComponent<AudioSource>();
    }

    private void OnCollisionEnter2D()
    {
        // Setting the clip stops whatever the source was playing, e.g. the falling whistle.
        source.clip = sound;
        source.Play();
    }
}
