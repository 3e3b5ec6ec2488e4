// Stand-in for the engine's audio: AudioSource, AudioClip and AudioListener. Nothing sounds; the
// source holds the clip and loop flag it is given.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public AudioClip() { }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_audioClip;
        [SerializeField] private bool m_Loop;

        public AudioClip clip { get { return m_audioClip; } set { m_audioClip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }

        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public sealed class AudioListener : Behaviour
    {
        private static float s_Volume = 1;

        /// <summary>The master volume, 0..1.</summary>
        public static float volume { get { return s_Volume; } set { s_Volume = value; } }
    }
}
