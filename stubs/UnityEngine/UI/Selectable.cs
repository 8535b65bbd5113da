// Stand-in for Unity's UI Selectable, Button and Slider (UnityEngine.UI): controls the host presses or sets, firing their events as Unity does.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        [SerializeField] private Graphic m_TargetGraphic;

        /// <summary>
        /// The target graphic as an Image; without one set, the Image on this object, as Unity picks it.
        /// </summary>
        public Image image
        {
            get { return m_TargetGraphic != null ? m_TargetGraphic as Image : GetComponent<Image>(); }
            set { m_TargetGraphic = value; }
        }

        /// <summary>
        /// Interactable, and no enabled CanvasGroup on this object or above turns interaction off.
        /// </summary>
        public bool IsInteractable()
        {
            return interactable && GroupsAllow(false);
        }

        /// <summary>
        /// Whether every enabled CanvasGroup here and above allows interaction (or, with
        /// raycasts, also lets the pointer reach the control).
        /// </summary>
        internal bool GroupsAllow(bool raycasts)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && (!group.interactable || (raycasts && !group.blocksRaycasts)))
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        /// <summary>
        /// A click by the pointer: invokes onClick if the button is active, enabled, interactable
        /// and reachable (no CanvasGroup above blocks raycasts). Returns whether it clicked.
        /// </summary>
        public bool Press()
        {
            if (!isActiveAndEnabled || !IsInteractable() || !GroupsAllow(true))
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

        public float minValue;
        public float maxValue = 1f;

        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        /// <summary>
        /// Kept between minValue and maxValue; a change fires onValueChanged.
        /// </summary>
        public float value { get { return m_Value; } set { Set(value); } }

        private void Set(float input)
        {
            float clamped = Mathf.Clamp(input, minValue, maxValue);
            if (clamped == m_Value)
            {
                return;
            }
            m_Value = clamped;
            m_OnValueChanged.Invoke(clamped);
        }
    }
}
