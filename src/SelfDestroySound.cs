/*
 * Plays a clip and destroys its object when the clip is done. In global mode the clip goes to
 * Manager.globalAudio, and the object is removed once the clip's length has elapsed. Otherwise the
 * clip plays on this object's AudioSource, and the object is removed when that source stops.
 */
using UnityEngine;

public class SelfDestroySound : MonoBehaviour
{
    AudioSource source;
    float lifetime;
    float lifetimeMax;
    /// <summary>
    /// This stays false in the local overloads, so Update polls source.isPlaying instead. A setup
    /// method must run before the first Update, because source is only assigned inside the local
    /// setups.
    /// </summary>
    bool bylifetime;

    #region main

    public void SetUpGlobalSound(AudioClip _audio)
    {
        bylifetime = true;
        lifetimeMax = _audio.length;
        Manager.globalAudio.PlaySound(_audio);
    }
    public void SetUpSound(AudioClip _audio, bool _global)
    {
        if (_global)
        {
            bylifetime = true;
            lifetimeMax = _audio.length;
            Manager.globalAudio.PlaySound(_audio);
        }
        else
        {
            source = GetComponent<AudioSource>();
            lifetimeMax = _audio.length;
            source.clip = _audio;
            source.Play();
        }
    }
    public void SetUpSound(AudioClip _audio)
    {
        source = GetComponent<AudioSource>();
        lifetimeMax = _audio.length;
        source.clip = _audio;
        source.Play();
    }
    public void SetUpSound(AudioClip _audio, float _volume)
    {
        source = GetComponent<AudioSource>();
        lifetimeMax = _audio.length;
        source.volume = _volume;
        source.clip = _audio;
        source.Play();
    }
    #endregion
    // Update is called once per frame
    void Update()
    {
        if (bylifetime)
        {
            lifetime += Time.deltaTime;
            if (lifetime > lifetimeMax)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            if (!source.isPlaying)
            {
                Destroy(gameObject);
            }
        }
    }
}
