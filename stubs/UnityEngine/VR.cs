// Stand-in for the Unity engine (UnityEngine.VR: VRSettings, VRDevice, InputTracking, VRNode): state only, no headset.
namespace UnityEngine.VR
{
    public static class VRSettings
    {
        public static bool enabled = true;
        public static float renderScale = 1f;
        public static float renderViewportScale = 1f;
        // The host may set the device name for its platform.
        public static string loadedDeviceName = "Oculus";

        internal static void ResetStatics()
        {
            enabled = true;
            renderScale = 1f;
            renderViewportScale = 1f;
            loadedDeviceName = "Oculus";
        }
    }

    public static class InputTracking
    {
        // Times Recenter was called since the last reset (for the host and tests).
        public static int recenterCount;

        public static void Recenter()
        {
            recenterCount++;
            Debug.Log("[InputTracking] Recenter");
        }
    }
}
