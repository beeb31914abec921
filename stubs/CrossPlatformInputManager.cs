// Stand-in for the Standard Assets CrossPlatformInputManager: reads the engine's Input.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) { return Input.GetAxis(name); }
        public static bool GetButtonDown(string name) { return Input.GetButtonDown(name); }
    }
}
