using UnityEngine;

public class GlobalAudioSource : MonoBehaviour
{
    public AudioClip _audio;

    // Start is called before the first frame update
    void Start()
    {
        // Plays once when spawned; needs Manager.globalAudio set by a GlobalAudio Start that has
        // already run.
        Manager.globalAudio.PlaySound(_audio);
    }
}
