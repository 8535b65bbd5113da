// Stand-in for Unity's LayerMask (UnityEngine): a layer bit mask and the layer-name table (host-settable).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        /// <summary>Unity's built-in layers; the host names the project's own (EngineHost.SetLayerName).</summary>
        internal static readonly string[] s_DefaultNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        internal static string[] s_Names = NewTable();

        [SerializeField]
        private int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_Names, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }

        internal static string[] NewTable()
        {
            string[] names = new string[32];
            for (int i = 0; i < 32; i++)
            {
                names[i] = i < s_DefaultNames.Length ? s_DefaultNames[i] : "";
            }
            return names;
        }
    }
}
