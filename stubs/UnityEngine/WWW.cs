// Stand-in for the Unity engine: WWW reads a local file ("file://..." or a plain path) at once;
// GetAudioClip decodes Ogg Vorbis with NVorbis (a file that does not decode sets error).
using System;
using System.IO;
using NVorbis;

namespace UnityEngine
{
    public class WWW
    {
        readonly string clipName;
        AudioClip clip;

        public WWW(string url)
        {
            string path = url.StartsWith("file://", StringComparison.Ordinal) ? url.Substring(7) : url;
            try
            {
                bytes = File.ReadAllBytes(path);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                error = "Cannot read file: " + path;
                return;
            }
            clipName = Path.GetFileNameWithoutExtension(path);
            // An .ogg file is decoded now, so that one that does not decode has its error set by the
            // time the caller checks it, before asking for the clip.
            if (path.EndsWith(".ogg", StringComparison.OrdinalIgnoreCase))
                Decode();
        }

        public byte[] bytes { get; }
        public string error { get; private set; }

        public bool isDone
        {
            get { return true; }
        }

        // Null when the file could not be read or does not decode as Ogg Vorbis (then error is set).
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            if (clip == null && error == null)
                Decode();
            return clip;
        }

        void Decode()
        {
            try
            {
                using (VorbisReader reader = new VorbisReader(new MemoryStream(bytes), true))
                {
                    float[] first = new float[reader.Channels * 256];
                    reader.ReadSamples(first, 0, first.Length);
                    clip = AudioClip.Create(clipName, (int)reader.TotalSamples, reader.Channels, reader.SampleRate, false);
                }
            }
            catch (Exception e)
            {
                // NVorbis throws several kinds of exception on data it cannot decode.
                clip = null;
                error = "Cannot decode Ogg Vorbis " + clipName + ": " + e.Message;
            }
        }
    }
}
