// Stand-in for the Unity engine: AudioSource keeps playback state only (no sound output); a clip
// plays until its length has passed in unscaled time, as Unity's audio goes on while timeScale is 0.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        // Time summed frame by frame in floats drifts a little: a clip ends within this margin of
        // its length.
        const float Margin = 1e-4f;

        public bool loop;
        public bool playOnAwake = true;
        public AudioClip lastOneShot;

        AudioClip currentClip;
        float currentVolume = 1f;
        bool playing;
        float playStart;
        List<float> oneShotEnds = new List<float>();

        public AudioClip clip
        {
            get { return currentClip; }
            set
            {
                // Unity stops the source when it gets another clip.
                if (currentClip != value)
                    playing = false;
                currentClip = value;
            }
        }

        public float volume
        {
            get { return currentVolume; }
            set { currentVolume = Mathf.Clamp(value, 0f, 1f); }
        }

        public bool isPlaying
        {
            get
            {
                float now = Time.unscaledTime;
                oneShotEnds.RemoveAll(end => now >= end - Margin);
                if (oneShotEnds.Count > 0)
                    return true;
                if (!playing || currentClip == null)
                    return false;
                return loop || now - playStart < currentClip.length - Margin;
            }
        }

        public void Play()
        {
            if (!CanPlay())
                return;
            playing = currentClip != null;
            playStart = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
            oneShotEnds.Clear();
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            if (!CanPlay())
                return;
            lastOneShot = clip;
            oneShotEnds.Add(Time.unscaledTime + clip.length);
        }

        bool CanPlay()
        {
            if (isActiveAndEnabled)
                return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }

        void OnEnable()
        {
            if (playOnAwake && currentClip != null)
                Play();
        }

        void OnDisable()
        {
            Stop();
        }

        // A clone made by Instantiate does not carry on the original's playback.
        internal override void ResetState(GameObject owner)
        {
            base.ResetState(owner);
            playing = false;
            lastOneShot = null;
            oneShotEnds = new List<float>();
        }
    }
}
