using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Shared sound player registered on Manager by its number; only 1 and 2 register.
/// </summary>
public class GlobalAudio : MonoBehaviour
{
    public AudioSource source;

    public int number;

    float counter;

    // Start is called before the first frame update
    void Start()
    {
        if (number == 1)
        {
            Manager.globalAudio = this;
        }
        if (number == 2)
        {
            Manager.globalAudio2 = this;
        }

    }

    public void PlaySound(AudioClip _clip)
    {
        // Requests within 0.05 s of the last played one are dropped, so bursts of identical sounds
        // do not stack.
        if (counter > 0.05)
        {
            source.Stop();
            source.PlayOneShot(_clip);
            counter = 0;
        }
    }

    private void Update()
    {
        counter += Time.deltaTime;
        // Held at 5 s to keep the float small; a late request is never dropped.
        if (counter >= 5f)
        {
            counter = 5f;
        }
    }
}
