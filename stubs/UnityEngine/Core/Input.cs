// Stand-in for the Unity engine's input (keys, axes, mouse position, gyroscope); not the engine.
// Nothing is pressed unless the host program sets it; the device has no gyroscope.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly Dictionary<KeyCode, int> keyDownFrame = new Dictionary<KeyCode, int>();
        public static Gyroscope gyro { get; private set; } = new Gyroscope();
        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) { return keyDownFrame.TryGetValue(key, out var f) && f == Time.frameCount; }
        /// <summary>The keyboard axes (Vertical, Horizontal): no keyboard here, so always 0.</summary>
        public static float GetAxis(string name) { return 0f; }

        /// <summary>The host presses a key for the next frame.</summary>
        public static void PressKeyStandIn(KeyCode key) { keyDownFrame[key] = Time.frameCount + 1; }
        public static void SetMousePositionStandIn(Vector3 p) { mousePosition = p; }
        internal static void ResetStandIn()
        {
            keyDownFrame.Clear(); gyro = new Gyroscope(); mousePosition = Vector3.zero;
        }
    }
}
