// Stand-in for Unity's Input, Touch, TouchPhase and KeyCode (UnityEngine): what the host feeds, seen frame by frame; the mouse follows the first touch as on mobile.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        Escape = 27,
        T = 116
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        /// <summary>Unity's default Input Manager buttons; nothing here presses them.</summary>
        private static readonly HashSet<string> s_Buttons = new HashSet<string> { "Fire1", "Fire2", "Fire3", "Jump", "Submit", "Cancel" };

        /// <summary>A fed event: kind 'b'egin/'m'ove/'e'nd/'c'ancel for a touch, 'd'own/'u'p for a key.</summary>
        private struct Event
        {
            public char Kind;
            public Vector2 Position;
            public bool OverUi;
            public KeyCode Key;
        }

        private static readonly List<Event> s_Pending = new List<Event>();
        private static readonly List<Touch> s_Touches = new List<Touch>();
        private static readonly HashSet<int> s_TouchesOverUi = new HashSet<int>();
        private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
        private static Vector3 s_MousePosition;

        #region Touches and mouse
        public static int touchCount { get { return s_Touches.Count; } }

        public static Touch GetTouch(int index)
        {
            return s_Touches[index];
        }

        public static Vector3 mousePosition { get { return s_MousePosition; } }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_Touches.Count > 0 && s_Touches[0].phase != TouchPhase.Ended && s_Touches[0].phase != TouchPhase.Canceled;
        }

        /// <summary>Whether the host aimed the touch with that finger id (-1: the mouse, i.e. the first touch) at a UI element.</summary>
        internal static bool IsOverUi(int fingerId)
        {
            if (fingerId < 0)
            {
                return s_Touches.Count > 0 && s_TouchesOverUi.Contains(s_Touches[0].fingerId);
            }
            return s_TouchesOverUi.Contains(fingerId);
        }
        #endregion

        #region Keys and buttons
        public static bool GetKeyDown(KeyCode key)
        {
            return s_KeysDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_KeysUp.Contains(key);
        }

        public static bool GetButtonDown(string buttonName)
        {
            CheckButton(buttonName);
            return false;
        }

        public static bool GetButtonUp(string buttonName)
        {
            CheckButton(buttonName);
            return false;
        }

        private static void CheckButton(string buttonName)
        {
            if (buttonName == null || !s_Buttons.Contains(buttonName))
            {
                throw new ArgumentException("Input Button " + buttonName + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
            }
        }
        #endregion

        #region Feeding (EngineHost)
        internal static void Feed(char kind, Vector2 position, bool overUi)
        {
            s_Pending.Add(new Event { Kind = kind, Position = position, OverUi = overUi });
        }

        internal static void FeedKey(char kind, KeyCode key)
        {
            s_Pending.Add(new Event { Kind = kind, Key = key });
        }

        internal static void Reset()
        {
            s_Pending.Clear();
            s_Touches.Clear();
            s_TouchesOverUi.Clear();
            s_KeysDown.Clear();
            s_KeysUp.Clear();
            s_MousePosition = Vector3.zero;
        }

        /// <summary>
        /// Ends last frame's edges, then applies the fed events in order; an event for a finger or key
        /// that already changed this frame waits for the next frame, so every phase is seen once.
        /// </summary>
        internal static void BeginFrame()
        {
            s_Touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < s_Touches.Count; i++)
            {
                Touch touch = s_Touches[i];
                touch.phase = TouchPhase.Stationary;
                touch.deltaPosition = Vector2.zero;
                s_Touches[i] = touch;
            }
            s_TouchesOverUi.RemoveWhere(id => !s_Touches.Exists(t => t.fingerId == id));
            s_KeysDown.Clear();
            s_KeysUp.Clear();
            bool touched = false;
            int applied = 0;
            foreach (Event e in s_Pending)
            {
                bool isTouch = e.Kind == 'b' || e.Kind == 'm' || e.Kind == 'e' || e.Kind == 'c';
                if (isTouch ? touched : s_KeysDown.Contains(e.Key) || s_KeysUp.Contains(e.Key))
                {
                    break;
                }
                applied++;
                if (isTouch)
                {
                    touched = true;
                    ApplyTouch(e);
                }
                else
                {
                    (e.Kind == 'd' ? s_KeysDown : s_KeysUp).Add(e.Key);
                }
            }
            s_Pending.RemoveRange(0, applied);
            if (s_Touches.Count > 0)
            {
                s_MousePosition = s_Touches[0].position;
            }
        }

        private static void ApplyTouch(Event e)
        {
            // Every fed touch uses finger 0, so at most one touch exists at a time; Unity reports
            // a separate touch for each finger.
            int index = s_Touches.FindIndex(t => t.fingerId == 0);
            if (e.Kind == 'b')
            {
                if (index >= 0)
                {
                    s_Touches.RemoveAt(index);
                }
                s_Touches.Add(new Touch { fingerId = 0, position = e.Position, phase = TouchPhase.Began });
                if (e.OverUi)
                {
                    s_TouchesOverUi.Add(0);
                }
                else
                {
                    s_TouchesOverUi.Remove(0);
                }
                return;
            }
            if (index < 0)
            {
                return;
            }
            Touch touch = s_Touches[index];
            if (e.Kind == 'm')
            {
                touch.deltaPosition = e.Position - touch.position;
                touch.position = e.Position;
                touch.phase = TouchPhase.Moved;
            }
            else
            {
                touch.phase = e.Kind == 'c' ? TouchPhase.Canceled : TouchPhase.Ended;
            }
            s_Touches[index] = touch;
        }
        #endregion
    }
}
