// Stand-in for Unity's Component and Behaviour (UnityEngine): parts attached to a GameObject, with the engine-side lifecycle hooks.
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;
        /// <summary>True between the OnEnable and OnDisable core has delivered.</summary>
        internal bool m_EnableSent;
        internal bool m_Dying;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        internal override string GetName()
        {
            return m_GameObject != null ? m_GameObject.m_Name : m_Name;
        }

        internal override void SetName(string value)
        {
            m_GameObject.m_Name = value;
        }

        /// <summary>Behaviour.enabled; always true for plain components.</summary>
        internal virtual bool IsEnabledSelf { get { return true; } }

        #region Engine hooks (for the engine's own components; no-ops by default)
        internal virtual void EngineOnEnable()
        {
        }

        internal virtual void EngineOnDisable()
        {
        }

        /// <summary>Once per frame before MonoBehaviour.Update, while active (and enabled, for a Behaviour).</summary>
        internal virtual void EngineUpdate(float deltaTime)
        {
        }
        #endregion

        #region GameObject shortcuts
        public bool CompareTag(string tag)
        {
            return m_GameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_GameObject.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            m_GameObject.SendMessage(methodName, value);
        }
        #endregion
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    PlayerLoop.SyncComponent(this);
                }
            }
        }

        public bool isActiveAndEnabled { get { return m_EnableSent; } }

        internal override bool IsEnabledSelf { get { return m_Enabled; } }
    }
}
