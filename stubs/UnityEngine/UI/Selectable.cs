// Stand-in for Unity's UI Selectable, Button and Slider (UnityEngine.UI): controls the host presses or sets, firing their events as Unity does.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        /// <summary>
        /// The target graphic: the Image on this object, as Unity picks it.
        /// </summary>
        public Image image
        {
            get { return GetComponent<Image>(); }
        }
    }

    public class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } }

        /// <summary>
        /// A click by the pointer: invokes onClick if the button is active, enabled and
        /// interactable. Returns whether it clicked.
        /// </summary>
        public bool Press()
        {
            if (!isActiveAndEnabled || !interactable)
            {
                return false;
            }
            m_OnClick.Invoke();
            return true;
        }
    }

    public class Slider : Selectable
    {
        [System.Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } }

        /// <summary>
        /// Kept between 0 and 1 (the default range); a change fires onValueChanged.
        /// </summary>
        public float value { get { return m_Value; } set { Set(value); } }

        private void Set(float input)
        {
            float clamped = Mathf.Clamp01(input);
            if (clamped == m_Value)
            {
                return;
            }
            m_Value = clamped;
            m_OnValueChanged.Invoke(clamped);
        }
    }
}
