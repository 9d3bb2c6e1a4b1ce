// Stand-in for the Unity engine: AudioClip (sample count, channels and rate; no sample data) and
// AudioType.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip()
        {
        }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public float length
        {
            get { return (float)samples / frequency; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (lengthSamples <= 0 || channels <= 0 || frequency <= 0)
                throw new ArgumentException("Length, channels and frequency of a created clip must be larger than 0.");
            // The stream flag is ignored and no sample data is held, unlike Unity's clip.
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public enum AudioType
    {
        OGGVORBIS = 14
    }
}
