// Stand-in for Unity's player loop (UnityEngine): object registry, MonoBehaviour messages, activation, Invoke, Destroy and the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The messages a script type answers, found by reflection at any access level (most derived first).</summary>
    internal sealed class ScriptType
    {
        private static readonly Dictionary<Type, ScriptType> s_Types = new Dictionary<Type, ScriptType>();
        private static readonly Dictionary<Tuple<Type, string, Type>, MethodInfo> s_Messages = new Dictionary<Tuple<Type, string, Type>, MethodInfo>();

        public MethodInfo Awake;
        public MethodInfo OnEnable;
        public MethodInfo Start;
        public MethodInfo Update;
        public MethodInfo FixedUpdate;
        public MethodInfo LateUpdate;
        public MethodInfo OnDisable;
        public MethodInfo OnDestroy;

        public static ScriptType Of(Type type)
        {
            ScriptType script;
            if (!s_Types.TryGetValue(type, out script))
            {
                script = new ScriptType
                {
                    Awake = FindMessage(type, "Awake", null),
                    OnEnable = FindMessage(type, "OnEnable", null),
                    Start = FindMessage(type, "Start", null),
                    Update = FindMessage(type, "Update", null),
                    FixedUpdate = FindMessage(type, "FixedUpdate", null),
                    LateUpdate = FindMessage(type, "LateUpdate", null),
                    OnDisable = FindMessage(type, "OnDisable", null),
                    OnDestroy = FindMessage(type, "OnDestroy", null)
                };
                s_Types[type] = script;
            }
            return script;
        }

        /// <summary>The method named name taking no parameter, or (given an argument) one parameter it fits.</summary>
        public static MethodInfo FindMessage(Type type, string name, object argument)
        {
            Tuple<Type, string, Type> key = Tuple.Create(type, name, argument != null ? argument.GetType() : null);
            MethodInfo found;
            if (!s_Messages.TryGetValue(key, out found))
            {
                found = Search(type, name, argument);
                s_Messages[key] = found;
            }
            return found;
        }

        private static MethodInfo Search(Type type, string name, object argument)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            MethodInfo withoutArgument = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(flags))
                {
                    if (method.Name != name || method.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length == 1 && argument != null && parameters[0].ParameterType.IsInstanceOfType(argument))
                    {
                        return method;
                    }
                    if (parameters.Length == 0 && withoutArgument == null)
                    {
                        withoutArgument = method;
                    }
                }
                if (withoutArgument != null && argument == null)
                {
                    return withoutArgument;
                }
            }
            return withoutArgument;
        }
    }

    internal static class PlayerLoop
    {
        private sealed class InvokeCall
        {
            public MonoBehaviour Target;
            public string Method;
            public float Time;
            public float RepeatRate;
            public bool Cancelled;
        }

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> Components = new List<Component>();
        private static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        private static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
        private static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();

        internal static void Reset()
        {
            Objects.Clear();
            Components.Clear();
            s_StartQueue.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            Coroutines.Reset();
        }

        #region Messages
        /// <summary>Calls a script method; an exception is logged and the loop goes on, as in Unity.</summary>
        internal static object Call(MonoBehaviour target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        private static void Send(MonoBehaviour target, MethodInfo method)
        {
            if (method != null)
            {
                Call(target, method, null);
            }
        }
        #endregion

        #region Activation
        /// <summary>Recomputes activeInHierarchy below go, then brings each changed object's components in line.</summary>
        internal static void RefreshActive(GameObject go)
        {
            RefreshActive(new[] { go });
        }

        /// <summary>All the flags first (so during a loaded scene's Awake every object of it is already active), then the messages.</summary>
        internal static void RefreshActive(IEnumerable<GameObject> roots)
        {
            List<GameObject> changed = new List<GameObject>();
            foreach (GameObject go in roots)
            {
                UpdateActiveFlags(go, changed);
            }
            foreach (GameObject g in changed)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    SyncComponent(c);
                }
            }
        }

        private static void UpdateActiveFlags(GameObject go, List<GameObject> changed)
        {
            Transform parent = go.m_Transform.m_Parent;
            bool active = !go.m_Dying && go.m_ActiveSelf
                && (parent != null ? parent.m_GameObject.m_ActiveInHierarchy : go.m_Scene != null && go.m_Scene.m_Loaded);
            if (active == go.m_ActiveInHierarchy)
            {
                return;
            }
            go.m_ActiveInHierarchy = active;
            changed.Add(go);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                UpdateActiveFlags(child.m_GameObject, changed);
            }
        }

        /// <summary>Delivers whatever Awake/OnEnable/OnDisable the component is owed by its object's and its own state.</summary>
        internal static void SyncComponent(Component c)
        {
            if (c.m_Destroyed)
            {
                return;
            }
            MonoBehaviour script = c as MonoBehaviour;
            ScriptType type = script != null ? ScriptType.Of(c.GetType()) : null;
            bool active = c.m_GameObject.m_ActiveInHierarchy && !c.m_Dying;
            if (active && !c.m_Awoken)
            {
                c.m_Awoken = true;
                if (script != null)
                {
                    Send(script, type.Awake);
                }
                if (c.m_Destroyed)
                {
                    return;
                }
                active = c.m_GameObject.m_ActiveInHierarchy && !c.m_Dying;
            }
            bool enable = active && c.IsEnabledSelf;
            if (enable && !c.m_EnableSent)
            {
                c.m_EnableSent = true;
                if (script != null)
                {
                    if (!script.m_Started)
                    {
                        s_StartQueue.Add(script);
                    }
                    Send(script, type.OnEnable);
                }
                else
                {
                    c.EngineOnEnable();
                }
            }
            else if (!enable && c.m_EnableSent)
            {
                c.m_EnableSent = false;
                if (script != null)
                {
                    Send(script, type.OnDisable);
                }
                else
                {
                    c.EngineOnDisable();
                }
            }
            if (!active && script != null)
            {
                Coroutines.Stop(script, null);
            }
        }
        #endregion

        #region Invoke
        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeatRate)
        {
            s_Invokes.Add(new InvokeCall { Target = target, Method = method, Time = UnityEngine.Time.time + time, RepeatRate = repeatRate });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            foreach (InvokeCall call in s_Invokes)
            {
                if (call.Target == target && call.Method == method)
                {
                    call.Cancelled = true;
                }
            }
        }

        /// <summary>Calls the invokes that are due (they keep going on a deactivated object, as in Unity).</summary>
        private static void RunInvokes()
        {
            foreach (InvokeCall call in s_Invokes.ToArray())
            {
                if (call.Cancelled || call.Target.m_Destroyed)
                {
                    call.Cancelled = true;
                    continue;
                }
                if (UnityEngine.Time.time < call.Time)
                {
                    continue;
                }
                if (call.RepeatRate > 0f)
                {
                    call.Time += call.RepeatRate;
                }
                else
                {
                    call.Cancelled = true;
                }
                MethodInfo method = ScriptType.FindMessage(call.Target.GetType(), call.Method, null);
                if (method == null)
                {
                    Debug.LogError("Trying to Invoke method: " + call.Target.GetType().Name + "." + call.Method + " couldn't be called.");
                    continue;
                }
                Call(call.Target, method, null);
            }
            s_Invokes.RemoveAll(call => call.Cancelled);
        }
        #endregion

        #region Destroy
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, UnityEngine.Time.time + delay));
        }

        private static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> entry in s_Destroys.ToArray())
            {
                if (entry.Value <= UnityEngine.Time.time)
                {
                    s_Destroys.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }
        }

        /// <summary>OnDisable then OnDestroy for everything under it, then it is gone (== null).</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                List<GameObject> tree = new List<GameObject>();
                CollectTree(go, tree);
                go.m_Dying = true;
                RefreshActive(go);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        SendDestroy(c);
                    }
                }
                if (go.m_Transform.m_Parent != null)
                {
                    go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
                }
                foreach (GameObject g in tree)
                {
                    g.m_Destroyed = true;
                    foreach (Component c in g.m_Components)
                    {
                        c.m_Destroyed = true;
                    }
                }
                Objects.RemoveAll(g => g.m_Destroyed);
                Components.RemoveAll(c => c.m_Destroyed);
            }
            else if (component != null)
            {
                if (component is Transform)
                {
                    Debug.LogError("Destroying the transform component is not allowed.");
                    return;
                }
                component.m_Dying = true;
                SyncComponent(component);
                SendDestroy(component);
                component.m_Destroyed = true;
                component.m_GameObject.m_Components.Remove(component);
                Components.Remove(component);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        /// <summary>OnApplicationQuit to every awoken script, then each root destroyed at once.</summary>
        internal static void Quit()
        {
            foreach (Component c in Components.ToArray())
            {
                MonoBehaviour script = c as MonoBehaviour;
                if (script != null && script.m_Awoken && !script.m_Destroyed)
                {
                    Send(script, ScriptType.FindMessage(script.GetType(), "OnApplicationQuit", null));
                }
            }
            foreach (GameObject go in Objects.ToArray())
            {
                if (go.m_Transform.m_Parent == null)
                {
                    DestroyNow(go);
                }
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                CollectTree(child.m_GameObject, tree);
            }
        }

        private static void SendDestroy(Component c)
        {
            if (!c.m_Awoken || c.m_Destroyed)
            {
                return;
            }
            c.m_Awoken = false;
            MonoBehaviour script = c as MonoBehaviour;
            if (script != null)
            {
                Coroutines.Stop(script, null);
                Send(script, ScriptType.Of(c.GetType()).OnDestroy);
            }
        }
        #endregion

        #region The frame
        private static void RunStarts()
        {
            while (s_StartQueue.Count > 0)
            {
                MonoBehaviour[] batch = s_StartQueue.ToArray();
                s_StartQueue.Clear();
                foreach (MonoBehaviour script in batch)
                {
                    if (script.m_Destroyed || script.m_Started || !script.m_EnableSent)
                    {
                        continue;
                    }
                    script.m_Started = true;
                    MethodInfo start = ScriptType.Of(script.GetType()).Start;
                    if (start != null)
                    {
                        IEnumerator routine = Call(script, start, null) as IEnumerator;
                        if (routine != null)
                        {
                            script.StartCoroutine(routine);
                        }
                    }
                }
            }
        }

        /// <summary>Calls the message on every started, enabled script of an active object.</summary>
        private static void Broadcast(Func<ScriptType, MethodInfo> message)
        {
            foreach (Component c in Components.ToArray())
            {
                MonoBehaviour script = c as MonoBehaviour;
                if (script != null && script.m_EnableSent && script.m_Started && !script.m_Destroyed)
                {
                    Send(script, message(ScriptType.Of(script.GetType())));
                }
            }
        }

        private static void EngineUpdate(bool animators)
        {
            foreach (Component c in Components.ToArray())
            {
                if (c.m_EnableSent && !c.m_Destroyed && c is Animator == animators)
                {
                    c.EngineUpdate(Time.deltaTime);
                }
            }
        }

        /// <summary>One frame that took unscaledDelta seconds: loads, fixed steps, Update, coroutines, animators, LateUpdate, end of frame.</summary>
        internal static void RunFrame(float unscaledDelta)
        {
            Time.BeginFrame(unscaledDelta);
            Input.BeginFrame();
            SceneManager.UpdateLoading();
            RunStarts();
            float step = Time.fixedDeltaTime;
            while (Time.s_FixedTime + step <= Time.s_Time)
            {
                Time.s_FixedTime += step;
                Time.s_InFixedStep = true;
                try
                {
                    RunStarts();
                    Broadcast(type => type.FixedUpdate);
                    Physics.Simulate(step);
                    Coroutines.Resume(Coroutine.Wait.FixedUpdate);
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
                step = Time.fixedDeltaTime;
            }
            RunStarts();
            EngineUpdate(false);
            Broadcast(type => type.Update);
            RunInvokes();
            Coroutines.Resume(Coroutine.Wait.Frame);
            // As in Unity, animators update after the scripts' Update and coroutines.
            EngineUpdate(true);
            RunStarts();
            Broadcast(type => type.LateUpdate);
            Coroutines.Resume(Coroutine.Wait.EndOfFrame);
            // Scheduled destroys are carried out here, after the end-of-frame coroutines, so those
            // coroutines still see the objects. Unity does delayed destruction after the Update
            // loop but before rendering, which is ahead of WaitForEndOfFrame.
            RunDestroys();
        }
        #endregion
    }
}
