// Stand-in for Unity's AudioSource and AudioClip (UnityEngine): a source plays its clip for the clip's length in real time; no sound is made.
namespace UnityEngine
{
    /// <summary>
    /// Sounds are art; the host gives each clip its length in seconds.
    /// </summary>
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;

        // Seconds of the clip left (a start delay included) and of one-shots left.
        private float m_Remaining;
        private float m_OneShotRemaining;

        /// <summary>
        /// True while the clip (waiting out a delay included) or a one-shot is playing.
        /// </summary>
        public bool isPlaying { get { return m_Remaining > 0f || m_OneShotRemaining > 0f; } }

        public void Play()
        {
            PlayDelayed(0f);
        }

        /// <summary>
        /// The old form: the delay is counted in samples at 44.1 kHz.
        /// </summary>
        public void Play(ulong delay)
        {
            PlayDelayed(delay / 44100f);
        }

        public void PlayDelayed(float delay)
        {
            if (clip == null)
            {
                return;
            }
            m_Remaining = loop ? float.PositiveInfinity : clip.length + delay;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
            {
                m_OneShotRemaining = Mathf.Max(m_OneShotRemaining, clip.length);
            }
        }

        public void Stop()
        {
            m_Remaining = 0f;
        }

        /// <summary>
        /// Plays the clip once from a new object at the position, removed when the clip ends.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Object.Destroy(go, clip != null ? clip.length : 0f);
        }

        internal override void EngineOnEnable()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        internal override void EngineOnDisable()
        {
            Stop();
            m_OneShotRemaining = 0f;
        }

        /// <summary>
        /// Audio runs on the real clock, whatever the time scale.
        /// </summary>
        internal override void EngineUpdate(float deltaTime)
        {
            m_Remaining -= Time.unscaledDeltaTime;
            m_OneShotRemaining -= Time.unscaledDeltaTime;
        }
    }
}
