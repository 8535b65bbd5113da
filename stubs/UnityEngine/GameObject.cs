// Stand-in for Unity's GameObject (UnityEngine): name, tag, layer, activation, components and scene membership.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        /// <summary>The scene of a root object (children use their root's); null for a prefab.</summary>
        internal SceneData m_Scene;
        internal bool m_ActiveSelf = true;
        /// <summary>Cached activeInHierarchy, kept by PlayerLoop.RefreshActive.</summary>
        internal bool m_ActiveInHierarchy;
        internal bool m_Dying;
        private string m_Tag = "Untagged";
        private int m_Layer;

        public GameObject(string name)
            : this(name, true)
        {
        }

        /// <summary>A new root object in the scene new objects go to; inactive for the caller to fill when !active.</summary>
        internal GameObject(string name, bool active)
        {
            m_Name = name;
            m_ActiveSelf = active;
            m_Scene = SceneManager.SceneForNewObject();
            m_Transform = new Transform();
            Attach(m_Transform);
            PlayerLoop.Objects.Add(this);
            PlayerLoop.RefreshActive(this);
        }

        #region Properties
        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy { get { return m_ActiveInHierarchy; } }

        public string tag
        {
            get { return m_Tag; }
            // Any string is stored here, so every tag compares by plain text; Unity throws a
            // UnityException when the tag is not defined in the project's tag list.
            set { m_Tag = value; }
        }

        public int layer
        {
            get { return m_Layer; }
            // Any int is stored here; Unity accepts only layers 0 to 31 and logs an error for
            // others.
            set { m_Layer = value; }
        }

        internal GameObject Root { get { return m_Transform.root.m_GameObject; } }

        /// <summary>activeSelf of this object and all its parents, whatever its scene's state (prefabs, scenes being built).</summary>
        internal bool ActiveInTree
        {
            get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.ActiveInTree); }
        }
        #endregion

        public void SetActive(bool value)
        {
            if (m_ActiveSelf != value)
            {
                m_ActiveSelf = value;
                PlayerLoop.RefreshActive(this);
            }
        }

        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        #region Components
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                if (!require.m_Type.IsAbstract && GetComponent(require.m_Type) == null)
                {
                    AddComponent(require.m_Type);
                }
            }
            Component component = AddComponentSilently(componentType);
            PlayerLoop.SyncComponent(component);
            return component;
        }

        /// <summary>Creates and attaches the component without any message (Instantiate sends them later).</summary>
        internal Component AddComponentSilently(Type componentType)
        {
            if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
            {
                // Adding a RectTransform replaces the plain Transform, as in Unity.
                RectTransform rect = new RectTransform();
                m_Transform.MoveInto(rect);
                m_Components[0] = rect;
                rect.m_GameObject = this;
                m_Transform.m_Destroyed = true;
                m_Transform = rect;
                return rect;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return m_Transform;
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            return component;
        }

        private void Attach(Component component)
        {
            component.m_GameObject = this;
            m_Components.Add(component);
            PlayerLoop.Components.Add(component);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T && !c.m_Destroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        private void Collect<T>(List<T> found)
        {
            foreach (Component c in m_Components)
            {
                if (c is T && !c.m_Destroyed)
                {
                    found.Add((T)(object)c);
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        /// <summary>This object's and its descendants' components, depth first; inactive objects only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !ActiveInTree)
            {
                return;
            }
            Collect(found);
            foreach (Transform child in m_Transform.m_Children)
            {
                child.m_GameObject.CollectInChildren(found, includeInactive);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (t.m_GameObject.ActiveInTree)
                {
                    T found = t.m_GameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }
        #endregion

        #region Messages
        /// <summary>Calls the named method (any access level, with the value or without arguments) on every MonoBehaviour here.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (m_ActiveInHierarchy)
            {
                foreach (Component c in m_Components.ToArray())
                {
                    MonoBehaviour behaviour = c as MonoBehaviour;
                    if (behaviour == null)
                    {
                        continue;
                    }
                    MethodInfo method = ScriptType.FindMessage(c.GetType(), methodName, value);
                    if (method != null)
                    {
                        received = true;
                        PlayerLoop.Call(behaviour, method, method.GetParameters().Length == 1 ? new[] { value } : null);
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
        #endregion
    }
}
