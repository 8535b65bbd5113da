// Stand-in for Behavior Designer's shared variables (BehaviorDesigner.Runtime): a named value a tree and its tasks share.
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// A task's variable with a Name is bound to the tree's variable of that name when the tree starts.
    /// </summary>
    [Serializable]
    public abstract class SharedVariable
    {
        [SerializeField]
        private string m_Name;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public abstract void SetValue(object value);
    }

    [Serializable]
    public abstract class SharedVariable<T> : SharedVariable
    {
        [SerializeField]
        protected T m_Value;

        public T Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        public override void SetValue(object value)
        {
            m_Value = (T)value;
        }
    }

    [Serializable]
    public class SharedBool : SharedVariable<bool>
    {
        public static implicit operator SharedBool(bool value) { return new SharedBool { m_Value = value }; }
    }

    [Serializable]
    public class SharedFloat : SharedVariable<float>
    {
        public static implicit operator SharedFloat(float value) { return new SharedFloat { m_Value = value }; }
    }

    [Serializable]
    public class SharedInt : SharedVariable<int>
    {
        public static implicit operator SharedInt(int value) { return new SharedInt { m_Value = value }; }
    }

    [Serializable]
    public class SharedString : SharedVariable<string>
    {
        public static implicit operator SharedString(string value) { return new SharedString { m_Value = value }; }
    }

    [Serializable]
    public class SharedGameObject : SharedVariable<GameObject>
    {
        public static implicit operator SharedGameObject(GameObject value) { return new SharedGameObject { m_Value = value }; }
    }

    [Serializable]
    public class SharedTransform : SharedVariable<Transform>
    {
        public static implicit operator SharedTransform(Transform value) { return new SharedTransform { m_Value = value }; }
    }
}
