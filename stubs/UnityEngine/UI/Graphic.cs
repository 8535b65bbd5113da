// Stand-in for Unity's UI Graphic, Text and Image (UnityEngine.UI): what a UI element shows, kept as values; nothing is drawn.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        private static Material s_DefaultMaterial;

        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Material m_Material;

        public Color color { get { return m_Color; } set { m_Color = value; } }

        /// <summary>
        /// The element's material, or the UI default one shared by every element without its own.
        /// </summary>
        public Material material
        {
            get
            {
                if (m_Material != null)
                {
                    return m_Material;
                }
                if (s_DefaultMaterial == null)
                {
                    s_DefaultMaterial = new Material(Shader.Find("UI/Default"));
                }
                return s_DefaultMaterial;
            }
            set { m_Material = value; }
        }

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = string.Empty;

        public Font font;

        public string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
    }

    public class Image : Graphic
    {
        public enum Type
        {
            Simple,
            Filled
        }

        public Sprite sprite;
        public Type type;

        [SerializeField] private float m_FillAmount = 1f;

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }
}
