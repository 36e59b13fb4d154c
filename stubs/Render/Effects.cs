// Stand-in for the Unity engine: particles, animation and sound (ParticleSystem, Animator, Animation, AudioSource, AudioClip,
// AudioMixer); keeps state, plays nothing.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float startSize = 1f, startLifetime = 5f;
        public Color startColor = Color.white;
        public int maxParticles = 1000;
        [SerializeField] MinMaxCurve m_Rate = 10f;
        public bool playOnAwake = true;
        [System.NonSerialized] bool playing, wasOn;
        public bool isPlaying => playing;
        /// Play on Awake: the system starts as its object becomes active in the scene.
        internal void Activate(bool on) { if (on && !wasOn && playOnAwake) playing = true; wasOn = on; }
        public bool isStopped => !playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        /// As in Unity, the module is a handle: setting its members sets the system's.
        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxCurve rate { get => ps.m_Rate; set => ps.m_Rate = value; }
        }

        public struct MinMaxCurve
        {
            public float constantMin, constantMax;
            public float constant { get => constantMax; set => constantMax = value; }
            public MinMaxCurve(float constant) { constantMin = 0; constantMax = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
    }

    public class ParticleSystemRenderer : Renderer { }

    /// Records the last trigger set, for the host to see.
    public class Animator : Behaviour
    {
        public string lastTrigger;
        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() => isPlaying = true;
    }

    /// Playing lasts clip.length seconds of scaled time, or until Stop while loop is set.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        [System.NonSerialized] float start = -1f;
        public bool isPlaying => start >= 0 && clip != null && isActiveAndEnabled && (loop || Time.time - start < clip.length);
        public void Play() { if (clip != null) start = Time.time; }
        public void Stop() => start = -1f;
        public AudioMixerGroup outputAudioMixerGroup;
        /// What the speakers would play it at: its volume times its mixer group's.
        public float heardVolume => volume * (outputAudioMixerGroup != null ? outputAudioMixerGroup.volume : 1f);
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }
}

namespace UnityEngine.Audio
{
    /// A mixer asset: its exposed parameters by name (a group's volume in dB).
    public class AudioMixer : Object
    {
        internal readonly Dictionary<string, float> Dictionary_Parameter = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { Dictionary_Parameter[name] = value; return true; }
    }

    /// A group of a mixer; volumeParameter is the name its mixer exposes the group's volume under.
    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
        public string volumeParameter;
        internal float volume => audioMixer.Dictionary_Parameter.TryGetValue(volumeParameter, out float dB) ? Mathf.Pow(10f, dB / 20f) : 1f;
    }
}
