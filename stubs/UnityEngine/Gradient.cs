// Stand-in for Unity's Gradient (UnityEngine): color and alpha keys, Evaluate blends between them.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        /// <summary>
        /// These arrays are the gradient's own storage, so editing an element changes it; Unity's
        /// colorKeys and alphaKeys getters return copies.
        /// </summary>
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public Color Evaluate(float time)
        {
            Color color = Color.white;
            int last = colorKeys.Length - 1;
            if (last >= 0)
            {
                color = colorKeys[last].color;
                if (time <= colorKeys[0].time)
                {
                    color = colorKeys[0].color;
                }
                for (int i = 0; i < last; i++)
                {
                    GradientColorKey k0 = colorKeys[i];
                    GradientColorKey k1 = colorKeys[i + 1];
                    if (time >= k0.time && time <= k1.time)
                    {
                        color = Color.Lerp(k0.color, k1.color, k1.time > k0.time ? (time - k0.time) / (k1.time - k0.time) : 0f);
                        break;
                    }
                }
            }
            color.a = EvaluateAlpha(time);
            return color;
        }

        private float EvaluateAlpha(float time)
        {
            int last = alphaKeys.Length - 1;
            if (last < 0)
            {
                return 1f;
            }
            if (time <= alphaKeys[0].time)
            {
                return alphaKeys[0].alpha;
            }
            for (int i = 0; i < last; i++)
            {
                GradientAlphaKey k0 = alphaKeys[i];
                GradientAlphaKey k1 = alphaKeys[i + 1];
                if (time >= k0.time && time <= k1.time)
                {
                    return Mathf.Lerp(k0.alpha, k1.alpha, k1.time > k0.time ? (time - k0.time) / (k1.time - k0.time) : 0f);
                }
            }
            return alphaKeys[last].alpha;
        }
    }
}
