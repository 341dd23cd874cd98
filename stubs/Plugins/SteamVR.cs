// Stand-in for the SteamVR plug-in (SteamVR_ControllerManager) and its OpenVR API (namespace
// Valve.VR): the controller objects of the rig, and the calls that reset the seated pose (logged).
using UnityEngine;

public class SteamVR_ControllerManager : MonoBehaviour
{
    public GameObject left;
    public GameObject right;
}

namespace Valve.VR
{
    public enum ETrackingUniverseOrigin
    {
        TrackingUniverseSeated = 0,
        TrackingUniverseStanding = 1,
        TrackingUniverseRawAndUncalibrated = 2
    }

    public class CVRSystem
    {
        internal CVRSystem() { }

        public void ResetSeatedZeroPose()
        {
            Debug.Log("[OpenVR] ResetSeatedZeroPose");
        }
    }

    public class CVRCompositor
    {
        internal ETrackingUniverseOrigin trackingSpace = ETrackingUniverseOrigin.TrackingUniverseStanding;

        internal CVRCompositor() { }

        public void SetTrackingSpace(ETrackingUniverseOrigin eOrigin)
        {
            trackingSpace = eOrigin;
            Debug.Log("[OpenVR] SetTrackingSpace " + eOrigin);
        }
    }

    public static class OpenVR
    {
        static readonly CVRSystem system = new CVRSystem();
        static readonly CVRCompositor compositor = new CVRCompositor();

        public static CVRSystem System { get { return system; } }
        public static CVRCompositor Compositor { get { return compositor; } }
    }
}
