// Stand-in for the Unity engine (host control, UI part): per-frame and reset hooks of the UI stand-in.
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class StandIn
    {
        // Event systems run their input module in their own Update; nothing else per frame.
        static partial void UIFrame() { }

        static partial void ResetUI()
        {
            EventSystem.s_Systems.Clear();
            Selectable.s_List.Clear();
        }
    }
}
