// Stand-in for Unity's legacy Animation, AnimationClip and AnimationEvent (UnityEngine): a clip is a name, a length, curves on component fields and events; the legacy Animation plays for the clip's length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A clip is content the host gives: its length in seconds, the curves it puts on fields of
    /// components under the animated object, and the events it sends it (see Animator).
    /// </summary>
    public class AnimationClip : Object
    {
        internal sealed class Curve
        {
            public string RelativePath;
            public Type Type;
            public string PropertyName;
            public AnimationCurve Values;
        }

        public float length;

        internal readonly List<Curve> m_Curves = new List<Curve>();
        internal readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            m_Curves.Add(new Curve { RelativePath = relativePath, Type = type, PropertyName = propertyName, Values = curve });
        }

        public void AddEvent(AnimationEvent evt)
        {
            m_Events.Add(evt);
        }
    }

    /// <summary>
    /// At time seconds into its clip, functionName is sent to the animated object.
    /// </summary>
    public class AnimationEvent
    {
        public float time;
        public string functionName;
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
