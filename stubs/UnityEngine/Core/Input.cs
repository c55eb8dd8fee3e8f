// Stand-in for the Unity engine's input (keys, axes, mouse position, gyroscope); not the engine.
// Nothing is pressed unless the host program sets it; the device has no gyroscope.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly Dictionary<KeyCode, int> keyDownFrame = new Dictionary<KeyCode, int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Gyroscope gyro { get; private set; } = new Gyroscope();
        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) { return keyDownFrame.TryGetValue(key, out var f) && f == Time.frameCount; }
        public static bool GetKey(KeyCode key) { return GetKeyDown(key); }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out var v) ? v : 0f; }
        public static float GetAxisRaw(string name) { return GetAxis(name); }

        /// <summary>The host presses a key for the next frame.</summary>
        public static void PressKeyStandIn(KeyCode key) { keyDownFrame[key] = Time.frameCount + 1; }
        public static void SetAxisStandIn(string name, float value) { axes[name] = value; }
        public static void SetMousePositionStandIn(Vector3 p) { mousePosition = p; }
        internal static void ResetStandIn()
        {
            keyDownFrame.Clear(); axes.Clear(); gyro = new Gyroscope(); mousePosition = Vector3.zero;
        }
    }
}
