// Stand-in for the Unity engine (UnityEngine.Application): quit, screenshots, paths, platform, log callbacks.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static string m_persistentDataPath = Path.Combine(Path.GetTempPath(), "StandInData");
        static LogCallback registered;

        public static event LogCallback logMessageReceived;

        public static void RegisterLogCallback(LogCallback handler) { registered = handler; }

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            if (registered != null) registered(condition, stackTrace, type);
            if (logMessageReceived != null) logMessageReceived(condition, stackTrace, type);
        }

        /// <summary>
        /// Always true here; Unity gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Fixed at the local-network value, unlike Unity, which reports the device's actual
        /// connection.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string persistentDataPath { get { return m_persistentDataPath; } }

        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit", null, false, c => c.awoken && c.gameObject.activeInHierarchy);
            StandIn.quitRequested = true;
        }

        // Writes a tiny blank PNG (1x1 transparent) at the path, relative to the working directory.
        public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }

        public static void CaptureScreenshot(string filename, int superSize)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(filename));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllBytes(filename, Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
        }

        internal static void Reset() { registered = null; logMessageReceived = null; }
    }
}
