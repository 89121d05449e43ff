// Stand-in for the CN Controls touch-input plug-in (virtual stick and buttons). There is no touch
// screen: the host sets the axes and presses the buttons.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static readonly Dictionary<string, int> s_downFrame = new Dictionary<string, int>();

        public static float GetAxis(string axisName) { return s_axes.TryGetValue(axisName, out float v) ? v : 0f; }

        /// <summary>True only during the frame after the host's PressButton.</summary>
        public static bool GetButtonDown(string buttonName) { return s_downFrame.TryGetValue(buttonName, out int f) && f == Time.frameCount; }

        /// <summary>Host: the stick's value on an axis ("Horizontal", "Vertical"), kept until set again.</summary>
        public static void SetAxis(string axisName, float value) { s_axes[axisName] = value; }

        /// <summary>Host: a tap on the button; GetButtonDown answers true during the next frame only.</summary>
        public static void PressButton(string buttonName) { s_downFrame[buttonName] = Time.frameCount + 1; }

        internal static void HostReset() { s_axes.Clear(); s_downFrame.Clear(); }
    }
}
