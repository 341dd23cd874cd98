// Stand-in host controls for the plug-ins (part of UnityEngine.StandIn): the gamepad (InControl),
// the Oculus controllers, touchpad and remote (OVRInput), the SteamVR controllers (VRTK), and the
// per-frame pump of plug-in input, tweens and platform callbacks.
using System;
using InControl;

namespace UnityEngine
{
    public static partial class StandIn
    {
        // ---- Gamepad (InControl.InputManager.ActiveDevice) ----

        /// <summary>Pad button down for the next frame only (released the frame after).</summary>
        public static void PadPress(InputControlType control) { InputManager.ActiveDevice.Press(control); }

        /// <summary>Pad button held from the next frame until PadRelease.</summary>
        public static void PadHold(InputControlType control) { InputManager.ActiveDevice.Hold(control); }

        public static void PadRelease(InputControlType control) { InputManager.ActiveDevice.Release(control); }

        /// <summary>Left stick position (-1..1 each way) from the next frame on; it stays until changed.</summary>
        public static void Stick(float x, float y) { InputManager.ActiveDevice.SetStick(x, y); }

        // ---- Oculus (OVRInput) ----
        // A controller of Active means the active controller at the time of the call.

        public static void OvrPress(OVRInput.Button button, OVRInput.Controller controller = OVRInput.Controller.Active) { OVRInput.Press(0, (int)button, controller); }

        /// <summary>Finger on (true) or off (false) the active controller's touchpad
        /// (OVRInput.Touch.PrimaryTouchpad), from the next frame.</summary>
        public static void Touch(bool down)
        {
            if (down) OVRInput.Hold(2, (int)OVRInput.Touch.PrimaryTouchpad, OVRInput.Controller.Active);
            else OVRInput.Release(2, (int)OVRInput.Touch.PrimaryTouchpad, OVRInput.Controller.Active);
        }

        /// <summary>Finger position on the touchpad (OVRInput.Axis2D.PrimaryTouchpad), from the next frame.</summary>
        public static void Touchpad(float x, float y) { OVRInput.SetTouchpad(new Vector2(x, y)); }

        /// <summary>Connects or disconnects the (right) tracked remote.</summary>
        public static void RemoteConnected(bool on)
        {
            if (on) OVRInput.Connected |= OVRInput.Controller.RTrackedRemote;
            else OVRInput.Connected &= ~(OVRInput.Controller.RTrackedRemote | OVRInput.Controller.LTrackedRemote);
        }

        // ---- SteamVR controllers (VRTK.VRTK_ControllerEvents on the controller object) ----

        /// <summary>Presses and releases the controller's trigger (or menu button): down the next
        /// frame, up the frame after.</summary>
        public static void ViveClick(GameObject controller, bool trigger)
        {
            VRTK.VRTK_ControllerEvents.Click(controller.GetComponent<VRTK.VRTK_ControllerEvents>(), trigger);
        }

        // ---- Platform servers ----

        /// <summary>Empties the Oculus and Steam servers' leaderboards and achievements (they
        /// otherwise live for the whole process, across Reset, as a server's data does).</summary>
        public static void ResetPlatformServers()
        {
            Oculus.Platform.Server.Clear();
            Steamworks.SteamServer.ClearData();
        }

        static partial void PluginsFrame()
        {
            InputManager.ActiveDevice.Update();
            OVRInput.Update();
            VRTK.VRTK_ControllerEvents.Deliver();
            DG.Tweening.DOTween.Update(Time.deltaTime);
            Oculus.Platform.Request.RunCallbacks();
            Steamworks.SteamAPI.RunCallbacks();
        }

        static partial void ResetPlugins()
        {
            InputManager.Reset();
            OVRInput.Reset();
            OVRHaptics.Reset();
            VRTK.VRTK_ControllerEvents.ClearPending();
            DG.Tweening.DOTween.Clear();
            Oculus.Platform.Request.ClearPending();
            Oculus.Platform.Core.Reset();
            Steamworks.SteamServer.ResetCalls();
            Steamworks.SteamAPI.Reset();
        }
    }
}
