// Stand-in for the Unity engine: AudioMixer, a set of exposed float parameters (no sound).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        // Host side: a mixer exposing these parameters, each starting at 0 (dB).
        public AudioMixer(params string[] exposedParameters)
        {
            name = "AudioMixer";
            foreach (string parameter in exposedParameters)
                exposed[parameter] = 0f;
        }

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name))
                return false;
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return exposed.TryGetValue(name, out value);
        }
    }
}
