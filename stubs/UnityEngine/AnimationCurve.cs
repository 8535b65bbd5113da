// Stand-in for Unity's AnimationCurve and Keyframe (UnityEngine): a Hermite curve through keys with flat tangents.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        /// <summary>Value at time: clamped to the end keys outside them, Hermite between two keys.</summary>
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0)
            {
                return 0f;
            }
            int last = keys.Length - 1;
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            if (time >= keys[last].time)
            {
                return keys[last].value;
            }
            int i = 0;
            while (time > keys[i + 1].time)
            {
                i++;
            }
            Keyframe k0 = keys[i];
            Keyframe k1 = keys[i + 1];
            float t = (time - k0.time) / (k1.time - k0.time);
            float h01 = t * t * (3f - 2f * t);
            return k0.value + (k1.value - k0.value) * h01;
        }
    }
}
