// Stand-in for Unity's Standard Assets: the cross-platform input axes (the host sets them), and the
// camera blur and turntable components, which here only keep whether they are enabled.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
        /// <summary>The host holds an axis, as a stick or tilt would.</summary>
        public static void SetAxis(string name, float value) => axes[name] = value;
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class DepthOfFieldDeprecated : Behaviour { }
}

namespace UnityStandardAssets.Utility
{
    public class AutoMoveAndRotate : Behaviour { }
}
