// Stand-in for UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager (Unity Standard Assets):
// axes and buttons shared by on-screen controls and the game. It keeps no store of its own: it reads and
// writes UnityEngine.Input's axes and buttons, so the host's `input` command reaches both.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualAxis> virtualAxes = new Dictionary<string, VirtualAxis>();

        public static float GetAxis(string name) { return Input.GetAxis(name); }
        public static float GetAxisRaw(string name) { return Input.GetAxisRaw(name); }
        public static bool GetButton(string name) { return Input.GetButton(name); }
        public static bool GetButtonDown(string name) { return Input.GetButtonDown(name); }
        public static bool GetButtonUp(string name) { return Input.GetButtonUp(name); }

        public static void SetAxis(string name, float value) { Input.SetAxisValue(name, value); }
        public static void SetButtonDown(string name) { Input.SetButton(name, true); }
        public static void SetButtonUp(string name) { Input.SetButton(name, false); }

        /// <summary>The registered virtual axis of that name, or null.</summary>
        public static VirtualAxis VirtualAxisReference(string name)
        {
            VirtualAxis axis;
            return virtualAxes.TryGetValue(name, out axis) ? axis : null;
        }

        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            if (virtualAxes.ContainsKey(axis.name))
            {
                Debug.LogError("There is already a virtual axis named " + axis.name + " registered.");
                return;
            }
            virtualAxes[axis.name] = axis;
        }

        public static void UnRegisterVirtualAxis(string name)
        {
            if (virtualAxes.Remove(name))
                Input.SetAxisValue(name, 0f);
        }

        /// <summary>An axis driven by an on-screen control (a joystick): its value is the Input axis of its name.</summary>
        public class VirtualAxis
        {
            public string name { get; private set; }

            public VirtualAxis(string name)
            {
                this.name = name;
            }

            public float GetValue { get { return Input.GetAxis(name); } }

            public void Update(float value)
            {
                Input.SetAxisValue(name, value);
            }

            /// <summary>Unregisters the axis; its value goes back to 0.</summary>
            public void Remove()
            {
                UnRegisterVirtualAxis(name);
            }
        }
    }
}
