// Stand-in for Unity Standard Assets' CrossPlatformInputManager (UnityStandardAssets.CrossPlatformInput): the mobile virtual axes and buttons.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>
    /// Virtual axes and buttons as the mobile input mode keeps them: an unknown name is registered on
    /// first use, and a button's down or up edge is seen during the one frame after it was set.
    /// </summary>
    public static class CrossPlatformInputManager
    {
        private static readonly Dictionary<string, VirtualAxis> s_VirtualAxes = new Dictionary<string, VirtualAxis>();
        private static readonly Dictionary<string, VirtualButton> s_VirtualButtons = new Dictionary<string, VirtualButton>();

        /// <summary>
        /// Unlike the real manager, which chooses mobile or standalone input here by platform, this
        /// stub always keeps virtual axes and buttons, and it empties them on each engine reset.
        /// </summary>
        static CrossPlatformInputManager()
        {
            EngineHost.ResetHooks += Reset;
        }

        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            if (s_VirtualAxes.ContainsKey(axis.name))
            {
                Debug.LogError("There is already a virtual axis named " + axis.name + " registered.");
                return;
            }
            s_VirtualAxes.Add(axis.name, axis);
        }

        public static bool AxisExists(string name)
        {
            return s_VirtualAxes.ContainsKey(name);
        }

        public static VirtualAxis VirtualAxisReference(string name)
        {
            VirtualAxis axis;
            s_VirtualAxes.TryGetValue(name, out axis);
            return axis;
        }

        public static float GetAxisRaw(string name)
        {
            return Axis(name).GetValue;
        }

        public static void SetAxis(string name, float value)
        {
            Axis(name).Update(value);
        }

        public static bool GetButton(string name)
        {
            return Button(name).pressed;
        }

        public static bool GetButtonDown(string name)
        {
            return Button(name).lastPressedFrame == Time.frameCount - 1;
        }

        public static bool GetButtonUp(string name)
        {
            return Button(name).releasedFrame == Time.frameCount - 1;
        }

        public static void SetButtonDown(string name)
        {
            VirtualButton button = Button(name);
            // Already held: the press is not counted again.
            if (button.pressed)
                return;
            button.pressed = true;
            button.lastPressedFrame = Time.frameCount;
        }

        public static void SetButtonUp(string name)
        {
            VirtualButton button = Button(name);
            button.pressed = false;
            button.releasedFrame = Time.frameCount;
        }

        /// <summary>
        /// A fresh engine forgets every axis and button.
        /// </summary>
        private static void Reset()
        {
            s_VirtualAxes.Clear();
            s_VirtualButtons.Clear();
        }

        private static VirtualAxis Axis(string name)
        {
            if (!s_VirtualAxes.ContainsKey(name))
                RegisterVirtualAxis(new VirtualAxis(name));
            return s_VirtualAxes[name];
        }

        private static VirtualButton Button(string name)
        {
            VirtualButton button;
            if (!s_VirtualButtons.TryGetValue(name, out button))
            {
                button = new VirtualButton();
                s_VirtualButtons.Add(name, button);
            }
            return button;
        }

        public class VirtualAxis
        {
            private float m_Value;

            public VirtualAxis(string name)
            {
                this.name = name;
            }

            public string name { get; private set; }

            public float GetValue
            {
                get { return m_Value; }
            }

            public void Update(float value)
            {
                m_Value = value;
            }
        }

        private class VirtualButton
        {
            public bool pressed;
            public int lastPressedFrame = -5;
            public int releasedFrame = -5;
        }
    }
}
