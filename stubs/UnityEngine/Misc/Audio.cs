// Stand-in for the Unity engine: audio sources, clips, listener and mixer (state kept, no sound made).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        private bool playing;
        private bool paused;
        private float playStart;
        private float oneShotEnd;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public float minDistance { get; set; } = 1f;

        public bool isPlaying
        {
            get
            {
                if (paused)
                {
                    return false;
                }
                if (Time.unscaledTime < oneShotEnd)
                {
                    return true;
                }
                if (!playing)
                {
                    return false;
                }
                if (loop || clip == null || clip.length <= 0f)
                {
                    return true;
                }
                // The clip ends clip.length unscaled seconds after Play. Pitch and time spent
                // paused are ignored, though in Unity they would stretch or shift playback.
                return Time.unscaledTime < playStart + clip.length;
            }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            playStart = Time.unscaledTime;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            paused = false;
            if (clip != null)
            {
                oneShotEnd = Mathf.Max(oneShotEnd, Time.unscaledTime + clip.length);
            }
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            oneShotEnd = 0f;
        }

        public void Pause()
        {
            paused = true;
        }

        public void UnPause()
        {
            paused = false;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            // Unity returns false for a name the mixer does not expose; here any name is stored
            // and true returned.
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }
    }
}
