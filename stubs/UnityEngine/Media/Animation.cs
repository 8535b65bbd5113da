// Stand-in for Unity's legacy Animation and AnimationClip (UnityEngine): a clip is a name and a length; playing lasts that long.
namespace UnityEngine
{
    /// <summary>
    /// Clips are art; the host gives each one its length in seconds.
    /// </summary>
    public class AnimationClip : Object
    {
        public float length;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;

        private float m_Remaining;

        public bool isPlaying { get { return m_Remaining > 0f; } }

        /// <summary>
        /// Plays the default clip from its start for its length (game time).
        /// </summary>
        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            m_Remaining = clip.length;
            return true;
        }

        internal override void EngineOnEnable()
        {
            if (playAutomatically)
            {
                Play();
            }
        }

        internal override void EngineOnDisable()
        {
            m_Remaining = 0f;
        }

        internal override void EngineUpdate(float deltaTime)
        {
            m_Remaining -= deltaTime;
        }
    }
}
