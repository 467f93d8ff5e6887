// Part of the plain stand-in for the Unity engine: AudioSource, AudioClip, AudioMixer and AudioMixerGroup (no sound is made).
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A clip of lengthSamples / frequency seconds.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    /// <summary>
    /// Plays for the clip's length in real time (for ever when looping). Like the engine's, it
    /// plays its clip when it is enabled or its object activated, and stops when disabled.
    /// </summary>
    public class AudioSource : Behaviour
    {
        AudioClip clipField;
        bool loopField;
        [NotCloned] bool playing;
        [NotCloned] float playEnd;

        public AudioClip clip { get => clipField; set => clipField = value; }
        public bool loop { get => loopField; set => loopField = value; }
        public float spatialBlend { get; set; }
        public float minDistance { get; set; }
        public float maxDistance { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        public bool isPlaying => playing && isActiveAndEnabled && (loopField || Engine.unscaledTime < playEnd);

        /// <summary>Does nothing without a clip or while disabled.</summary>
        public void Play()
        {
            if (clipField == null || !isActiveAndEnabled) return;
            playing = true;
            playEnd = Engine.unscaledTime + clipField.length;
        }

        public void Stop() { playing = false; }

        internal override void EngineOnEnable() => Play();
        internal override void EngineOnDisable() => Stop();
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Exposed parameters kept in a dictionary.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object { }
}
