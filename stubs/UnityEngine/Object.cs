// Stand-in for Unity's Object (UnityEngine): names and identity; Destroy (end of frame), Instantiate, Find; a destroyed object == null.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextInstanceId;

        private readonly int m_InstanceId;
        internal string m_Name = "";
        internal bool m_Destroyed;

        public Object()
        {
            m_InstanceId = ++s_NextInstanceId;
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        /// <summary>
        /// Reads m_Name without checking m_Destroyed, so a destroyed object still gives its last
        /// name here, whereas Unity throws a MissingReferenceException when a script reads the name
        /// of a destroyed object.
        /// </summary>
        internal virtual string GetName()
        {
            return m_Name;
        }

        internal virtual void SetName(string value)
        {
            m_Name = value;
        }

        #region Null semantics
        private static bool IsNull(Object o)
        {
            return (object)o == null || o.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            return (other == null || o != null) && this == o;
        }

        public override int GetHashCode()
        {
            return m_InstanceId;
        }

        public override string ToString()
        {
            return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }
        #endregion

        #region Destroy
        /// <summary>Destroys the object at the end of the frame (after t seconds of game time).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj))
            {
                PlayerLoop.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                PlayerLoop.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (IsNull(go))
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_Scene = SceneManager.DontDestroyOnLoadScene();
            PlayerLoop.RefreshActive(go);
        }
        #endregion

        #region Instantiate
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent);
        }
        #endregion

        #region Find
        /// <summary>The first T on an active GameObject of a loaded scene, or null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>Every T (component of an active GameObject in a loaded scene, or the active GameObjects themselves).</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in PlayerLoop.Objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                T asT = go as T;
                if (asT != null)
                {
                    found.Add(asT);
                }
                foreach (Component c in go.m_Components)
                {
                    asT = c as T;
                    if (asT != null && !c.m_Destroyed)
                    {
                        found.Add(asT);
                    }
                }
            }
            return found.ToArray();
        }
        #endregion
    }
}
