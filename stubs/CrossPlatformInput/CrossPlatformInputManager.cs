// Stand-in for Unity Standard Assets' CrossPlatformInput (UnityStandardAssets.CrossPlatformInput);
// virtual buttons and axes, set by the host in place of on-screen touch controls.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        class Button { public bool pressed; public int downFrame = -1, upFrame = -1; }
        static readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        static Button Get(string name)
        {
            if (!buttons.TryGetValue(name, out var b)) buttons[name] = b = new Button();
            return b;
        }

        // Host side: a change made between frames shows as down/up during frame Time.frameCount + 1.
        public static void SetButtonDown(string name)
        {
            var b = Get(name);
            if (b.pressed) return;
            b.pressed = true; b.downFrame = Time.frameCount + 1;
        }

        public static void SetButtonUp(string name)
        {
            var b = Get(name);
            if (!b.pressed) return;
            b.pressed = false; b.upFrame = Time.frameCount + 1;
        }

        public static void SetAxis(string name, float value) => axes[name] = value;

        public static bool GetButton(string name) => buttons.TryGetValue(name, out var b) && b.pressed;
        public static bool GetButtonDown(string name) => buttons.TryGetValue(name, out var b) && b.downFrame == Time.frameCount;
        public static bool GetButtonUp(string name) => buttons.TryGetValue(name, out var b) && b.upFrame == Time.frameCount;
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;

        /// <summary>
        /// Clears every button and axis so that later reads see nothing pressed; the library has no
        /// such call.
        /// </summary>
        public static void ResetStandIn() { buttons.Clear(); axes.Clear(); }
    }
}
