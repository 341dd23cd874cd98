// Stand-in for the Unity engine (UnityEngine.GUI, GUILayout, Gizmos): draws nothing, keeps the labels.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class StandIn
    {
        // Texts drawn by GUI/GUILayout in the last OnGUI pass.
        public static List<string> GuiLabels = new List<string>();
        static int guiFrame = -1;

        internal static void GuiRecord(string text)
        {
            if (Time.frameCount != guiFrame)
            {
                GuiLabels.Clear();
                guiFrame = Time.frameCount;
            }
            GuiLabels.Add(text ?? "");
        }

        static partial void ResetState()
        {
            GuiLabels.Clear();
            guiFrame = -1;
            Random.Reseed();
            Shader.ResetFound();
            AudioListener.ResetStatics();
            UnityEngine.VR.VRSettings.ResetStatics();
            UnityEngine.VR.InputTracking.recenterCount = 0;
        }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void Label(string text) { StandIn.GuiRecord(text); }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
