// Stand-in for Unity's ScriptableObject (UnityEngine): data assets; the host creates and fills them as asset files would.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }
}
