// Stand-in for Unity's Instantiate cloning (UnityEngine): copies a hierarchy's serialized fields and points references inside it at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Each component is made with its parameterless constructor (field initializers run), then its
    /// public and [SerializeField] fields (not [NonSerialized], static or readonly) of every class in
    /// its hierarchy are copied: arrays, List&lt;T&gt; and [Serializable] plain classes deeply, Object
    /// references into the cloned hierarchy remapped to the clone, others kept. Delegates and other
    /// types Unity does not serialize keep the new instance's value (a UnityEvent's listeners are copied).
    /// </summary>
    internal static class Cloner
    {
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, FieldInfo[]> s_StructReferenceFields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : original as GameObject;
            if (source == null)
            {
                Object asset = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = asset;
                CopyFields(original, asset, map);
                asset.m_Name = original.m_Name + "(Clone)";
                return asset;
            }
            GameObject root = CreateTree(source, map);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            root.m_Name = source.m_Name + "(Clone)";
            if (parent != null)
            {
                root.m_Transform.SetParent(parent, false);
            }
            root.m_ActiveSelf = source.m_ActiveSelf;
            PlayerLoop.RefreshActive(root);
            return (Object)map[original];
        }

        /// <summary>The copy of the objects and components, without messages (the root is inactive until done).</summary>
        private static GameObject CreateTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.m_Name, false);
            map[source] = copy;
            copy.tag = source.tag;
            copy.layer = source.layer;
            foreach (Component c in source.m_Components)
            {
                if (!c.m_Destroyed)
                {
                    map[c] = copy.AddComponentSilently(c.GetType());
                }
            }
            foreach (Transform child in source.m_Transform.m_Children)
            {
                GameObject childCopy = CreateTree(child.m_GameObject, map);
                childCopy.m_Transform.m_Parent = copy.m_Transform;
                copy.m_Transform.m_Children.Add(childCopy.m_Transform);
                childCopy.m_ActiveSelf = child.m_GameObject.m_ActiveSelf;
            }
            return copy;
        }

        private static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (!s_Fields.TryGetValue(type, out fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(FieldFlags))
                    {
                        bool serialized = (field.IsPublic && (field.Attributes & FieldAttributes.NotSerialized) == 0) || field.IsDefined(typeof(SerializeField), false);
                        if (serialized && !field.IsInitOnly && !typeof(Delegate).IsAssignableFrom(field.FieldType))
                        {
                            list.Add(field);
                        }
                    }
                }
                fields = list.ToArray();
                s_Fields[type] = fields;
            }
            return fields;
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo field in SerializedFields(source.GetType()))
            {
                object value;
                if (TryCopy(field.GetValue(source), field.FieldType, map, out value))
                {
                    field.SetValue(target, value);
                }
            }
        }

        /// <summary>The value the clone gets; false when Unity would not serialize it (the clone keeps its own).</summary>
        private static bool TryCopy(object value, Type type, Dictionary<object, object> map, out object copy)
        {
            copy = value;
            // A null [Serializable] class field stays null in the clone here, while Unity's
            // serializer gives the clone a new default instance.
            if (value == null || type.IsPrimitive || type.IsEnum || value is string)
            {
                return !type.IsInterface;
            }
            Object unityObject = value as Object;
            if (unityObject != null)
            {
                object mapped;
                if (map.TryGetValue(unityObject, out mapped))
                {
                    copy = mapped;
                }
                return true;
            }
            Delegate call = value as Delegate;
            if (call != null)
            {
                object target;
                if (call.Target != null && map.TryGetValue(call.Target, out target))
                {
                    copy = Delegate.CreateDelegate(call.GetType(), target, call.Method);
                }
                return true;
            }
            Type valueType = value.GetType();
            if (valueType.IsValueType)
            {
                // The boxed value is already a copy; only reference fields inside need copying.
                FieldInfo[] fields;
                if (!s_StructReferenceFields.TryGetValue(valueType, out fields))
                {
                    fields = Array.FindAll(valueType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), f => !f.FieldType.IsValueType);
                    s_StructReferenceFields[valueType] = fields;
                }
                foreach (FieldInfo field in fields)
                {
                    object inner;
                    if (TryCopy(field.GetValue(value), field.FieldType, map, out inner))
                    {
                        field.SetValue(value, inner);
                    }
                }
                return true;
            }
            Array array = value as Array;
            if (array != null)
            {
                Type elementType = valueType.GetElementType();
                Array arrayCopy = Array.CreateInstance(elementType, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object element;
                    if (TryCopy(array.GetValue(i), elementType, map, out element))
                    {
                        arrayCopy.SetValue(element, i);
                    }
                }
                copy = arrayCopy;
                return true;
            }
            if (valueType.IsGenericType && valueType.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type elementType = valueType.GetGenericArguments()[0];
                IList listCopy = (IList)Activator.CreateInstance(valueType);
                foreach (object item in (IList)value)
                {
                    object element;
                    listCopy.Add(TryCopy(item, elementType, map, out element) ? element : null);
                }
                copy = listCopy;
                return true;
            }
            if ((valueType.Attributes & TypeAttributes.Serializable) != 0 && !type.IsInterface)
            {
                object instance = valueType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(valueType, true)
                    : RuntimeHelpers.GetUninitializedObject(valueType);
                // Nested [Serializable] classes are copied at any depth here, so a reference cycle
                // never ends; Unity stops serializing past ten levels.
                CopyFields(value, instance, map);
                copy = instance;
                return true;
            }
            return false;
        }
    }
}
