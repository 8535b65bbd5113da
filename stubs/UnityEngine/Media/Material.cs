// Stand-in for Unity's Material, Shader, Texture, Sprite and Font (UnityEngine): named assets holding the values set on them; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    /// <summary>
    /// Images are art; the host makes blank ones (new Sprite { name = ... }).
    /// </summary>
    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public class Shader : Object
    {
        // The shaders that ship with the game's build, found by name.
        private static readonly string[] s_Included = { "Particles/Additive", "Spine/Skeleton", "Sprites/Default", "UI/Default" };
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        /// <summary>
        /// The included shader of that name (the same object each time), or null if none.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if (!s_Shaders.TryGetValue(name, out shader) && System.Array.IndexOf(s_Included, name) >= 0)
            {
                shader = new Shader();
                shader.name = name;
                s_Shaders[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;

        private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : string.Empty;
        }

        /// <summary>
        /// A copy of another material with its shader and values.
        /// </summary>
        public Material(Material source)
        {
            shader = source.shader;
            mainTexture = source.mainTexture;
            name = source.name;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Floats = new Dictionary<string, float>(source.m_Floats);
        }

        public void SetColor(string name, Color value) { m_Colors[name] = value; }
        public void SetFloat(string name, float value) { m_Floats[name] = value; }
    }
}
