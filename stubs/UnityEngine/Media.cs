// Stand-in for the Unity engine's audio, animation, lighting and camera components. There is no
// sound device and no renderer: they hold the state that the scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        // The engine's part: a blank placeholder clip with only a name and a length in seconds.
        public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
    }

    public class AudioSource : Behaviour
    {
        bool playing;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public float spatialBlend = 1f;
        public float minDistance = 1f;
        public bool loop;

        public bool isPlaying => playing && isActiveAndEnabled;

        public void Play() => playing = true;

        // No sound device: a one-shot leaves nothing behind.
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal string state;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public void Play(string stateName) => state = stateName;
    }

    public class Flare : Object
    {
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Flare flare;
    }

    public class Camera : Behaviour
    {
    }

    public class FlareLayer : Behaviour
    {
    }

    public class TrailRenderer : Behaviour
    {
    }

    public class Sprite : Object
    {
    }
}
