// Stand-in for the Oculus Utilities for Unity (OVRInput, OVRManager, OVRHaptics, OVRGazePointer,
// OVRPlayerController, OVRDiscomfortWarning, UnityEngine.EventSystems.OVRInputModule): devices
// are fed by the host (StandIn.OvrPress/OvrHold/OvrRelease/Touch/Touchpad/RemoteConnected).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class OVRInput
{
    [Flags]
    public enum Button
    {
        None = 0,
        One = 1 << 0,
        Two = 1 << 1,
        Three = 1 << 2,
        Four = 1 << 3,
        Start = 1 << 4,
        Back = 1 << 5,
        PrimaryIndexTrigger = 1 << 6,
        PrimaryHandTrigger = 1 << 7,
        PrimaryThumbstick = 1 << 8,
        PrimaryTouchpad = 1 << 9,
        Any = ~None
    }

    [Flags]
    public enum RawButton
    {
        None = 0,
        A = 1 << 0,
        B = 1 << 1,
        X = 1 << 2,
        Y = 1 << 3,
        Start = 1 << 4,
        Back = 1 << 5,
        Any = ~None
    }

    [Flags]
    public enum Touch
    {
        None = 0,
        One = 1 << 0,
        Two = 1 << 1,
        PrimaryIndexTrigger = 1 << 2,
        PrimaryThumbstick = 1 << 3,
        PrimaryTouchpad = 1 << 4,
        Any = ~None
    }

    public enum Axis2D { None, PrimaryThumbstick, PrimaryTouchpad }

    [Flags]
    public enum Controller
    {
        None = 0,
        LTouch = 1 << 0,
        RTouch = 1 << 1,
        Touch = LTouch | RTouch,
        Remote = 1 << 2,
        Gamepad = 1 << 4,
        Touchpad = 1 << 5,
        LTrackedRemote = 1 << 6,
        RTrackedRemote = 1 << 7,
        Active = 1 << 30,
        All = ~None
    }

    // Per controller and per kind of input (0 Button, 1 RawButton, 2 Touch): held and one-frame
    // presses from the host, and this and last frame's masks.
    class State { public int held, pulse, cur, prev; }

    static readonly Dictionary<long, State> states = new Dictionary<long, State>();
    static Controller connected = Controller.Touchpad;
    static Vector2 touchpadNext;
    static Vector2 touchpadPos;

    internal static Controller Connected
    {
        get { return connected; }
        set { connected = value & ~Controller.Active; }
    }

    public static Controller GetConnectedControllers() { return connected; }

    public static bool IsControllerConnected(Controller controller)
    {
        if (controller == Controller.Active) return GetActiveController() != Controller.None;
        return (connected & controller) != 0;
    }

    /// <summary>A tracked remote when one is connected, else Touch, the headset touchpad, a
    /// gamepad, or None.</summary>
    public static Controller GetActiveController()
    {
        Controller[] order = { Controller.RTrackedRemote, Controller.LTrackedRemote, Controller.RTouch, Controller.LTouch, Controller.Touchpad, Controller.Gamepad, Controller.Remote };
        foreach (Controller c in order)
        {
            if ((connected & c) != 0)
            {
                if ((c == Controller.RTouch || c == Controller.LTouch) && (connected & Controller.Touch) == Controller.Touch)
                    return Controller.Touch;
                return c;
            }
        }
        return Controller.None;
    }

    public static bool Get(Button b, Controller c = Controller.Active) { return Query(0, (int)b, c, 0); }
    public static bool GetDown(Button b, Controller c = Controller.Active) { return Query(0, (int)b, c, 1); }
    public static bool GetUp(Button b, Controller c = Controller.Active) { return Query(0, (int)b, c, 2); }
    public static bool GetDown(RawButton b, Controller c = Controller.Active) { return Query(1, (int)b, c, 1); }
    public static bool GetDown(Touch t, Controller c = Controller.Active) { return Query(2, (int)t, c, 1); }
    public static bool GetUp(Touch t, Controller c = Controller.Active) { return Query(2, (int)t, c, 2); }

    /// <summary>The touchpad position (-1..1 each way) of the active controller.</summary>
    public static Vector2 Get(Axis2D axis, Controller c = Controller.Active)
    {
        // Every controller reads the same touchpad position, and PrimaryThumbstick always reads
        // zero, unlike OVRInput, which reports each controller's own thumbstick.
        return axis == Axis2D.PrimaryTouchpad ? touchpadPos : Vector2.zero;
    }

    static Controller Resolve(Controller c)
    {
        return c == Controller.Active ? GetActiveController() : c & ~Controller.Active;
    }

    static bool Query(int kind, int mask, Controller c, int how)
    {
        Controller want = Resolve(c);
        foreach (KeyValuePair<long, State> kv in states)
        {
            if ((int)(kv.Key >> 32) != kind) continue;
            Controller k = (Controller)(int)(kv.Key & 0xffffffff);
            bool match = want == Controller.None ? k == Controller.None : (k & want) != 0;
            if (!match) continue;
            State s = kv.Value;
            int bits = how == 0 ? s.cur : how == 1 ? s.cur & ~s.prev : s.prev & ~s.cur;
            if ((bits & mask) != 0) return true;
        }
        return false;
    }

    static State StateOf(int kind, Controller c)
    {
        long key = ((long)kind << 32) | (uint)(int)Resolve(c);
        State s;
        if (!states.TryGetValue(key, out s)) states[key] = s = new State();
        return s;
    }

    // Host side: presses last one frame, holds until released (see StandIn).
    internal static void Press(int kind, int mask, Controller c) { StateOf(kind, c).pulse |= mask; }
    internal static void Hold(int kind, int mask, Controller c) { State s = StateOf(kind, c); s.held |= mask; s.pulse |= mask; }
    internal static void Release(int kind, int mask, Controller c) { StateOf(kind, c).held &= ~mask; }
    internal static void SetTouchpad(Vector2 pos) { touchpadNext = pos; }

    internal static void Update()
    {
        foreach (State s in states.Values)
        {
            s.prev = s.cur;
            s.cur = s.held | s.pulse;
            s.pulse = 0;
        }
        touchpadPos = touchpadNext;
    }

    internal static void Reset()
    {
        states.Clear();
        connected = Controller.Touchpad;
        touchpadNext = touchpadPos = Vector2.zero;
    }
}

public class OVRManager : MonoBehaviour
{
    public static OVRManager instance { get; private set; }

    void Awake()
    {
        instance = this;
    }

    /// <summary>Asks the platform to show its quit confirmation (logged only).</summary>
    public static void PlatformUIConfirmQuit()
    {
        Debug.Log("[OVRManager] PlatformUIConfirmQuit: the platform's quit confirmation is shown");
    }
}

public class OVRHapticsClip
{
    public int Capacity { get; private set; }
    public int Count { get; private set; }
    public byte[] Samples { get; private set; }

    public OVRHapticsClip() : this(320) { }

    public OVRHapticsClip(int capacity)
    {
        Capacity = capacity >= 0 ? capacity : 0;
        Samples = new byte[Capacity];
    }

    public void WriteSample(byte sample)
    {
        if (Count >= Capacity) return;
        Samples[Count] = sample;
        Count++;
    }

    public void Reset()
    {
        Count = 0;
    }
}

public static class OVRHaptics
{
    /// <summary>One controller's vibration channel: records the samples mixed into it.</summary>
    public class OVRHapticsChannel
    {
        public readonly List<byte> Played = new List<byte>();
        public int MixCount { get; private set; }

        /// <summary>
        /// No controller vibrates here. Mix only counts the call and copies the clip's written
        /// samples into Played, a record that OVRHaptics lacks, whereas the real channel queues the
        /// samples to drive the controller's motor.
        /// </summary>
        public void Mix(OVRHapticsClip clip)
        {
            MixCount++;
            if (clip == null) return;
            for (int i = 0; i < clip.Count; i++) Played.Add(clip.Samples[i]);
        }

        public void Clear()
        {
            // This empties the record only. On OVRHaptics, Clear cancels the clips still queued,
            // so the vibration stops.
            Played.Clear();
        }
    }

    public static readonly OVRHapticsChannel LeftChannel = new OVRHapticsChannel();
    public static readonly OVRHapticsChannel RightChannel = new OVRHapticsChannel();

    internal static void Reset()
    {
        LeftChannel.Clear();
        RightChannel.Clear();
    }
}

public class OVRGazePointer : MonoBehaviour
{
    static OVRGazePointer _instance;

    public static OVRGazePointer instance
    {
        get
        {
            if (_instance == null) _instance = FindObjectOfType<OVRGazePointer>();
            return _instance;
        }
    }

    /// <summary>Fill of the selection ring, 0..1.</summary>
    public float SelectionProgress { get; set; }

    void Awake()
    {
        _instance = this;
    }
}

public class OVRPlayerController : MonoBehaviour
{
    [NonSerialized]
    public bool skipMouseRotation;

    public void SetSkipMouseRotation(bool skip)
    {
        // The flag is only stored, because this stub has no movement or mouse look for it to
        // affect. OVRPlayerController skips mouse rotation while the flag is set.
        skipMouseRotation = skip;
    }
}

/// <summary>Shows (logs) the comfort warnings of every warning source in the scene at start.</summary>
public class OVRDiscomfortWarning : MonoBehaviour
{
    public enum DiscomfortWarningType { Generic, Locomotion, Acceleration, Heights, FlashingLights }

    public class DiscomfortWarning
    {
        public readonly DiscomfortWarningType type;
        public readonly string customText;

        public DiscomfortWarning(DiscomfortWarningType type, string customText)
        {
            this.type = type;
            this.customText = customText;
        }
    }

    void Start()
    {
        foreach (OVRDiscomfortWarningSource source in FindObjectsOfType<OVRDiscomfortWarningSource>())
        {
            foreach (DiscomfortWarning w in source.GetWarnings())
            {
                Debug.Log("[OVRDiscomfortWarning] " + w.type + (string.IsNullOrEmpty(w.customText) ? "" : ": " + w.customText));
            }
        }
    }
}

public abstract class OVRDiscomfortWarningSource : MonoBehaviour
{
    public abstract IEnumerable<OVRDiscomfortWarning.DiscomfortWarning> GetWarnings();
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Gaze pointer input: the Left button's raycast is what the player points at
    /// (StandIn.PointedAt); gazeClickKey / joyPadClickButton press and release it. Process gives
    /// pointer enter/exit, down/up/click, and the selection a pointer down makes.
    /// </summary>
    public class OVRInputModule : PointerInputModule
    {
        public KeyCode gazeClickKey = KeyCode.Space;
        public OVRInput.Button joyPadClickButton = OVRInput.Button.One;

        [NonSerialized]
        MouseState gazeState;

        public override void Process()
        {
            MouseState state = GetGazePointerData();
            MouseButtonEventData left = state.GetButtonState(PointerEventData.InputButton.Left).eventData;
            // Only press and move are handled here, so no drag events are sent, unlike
            // OVRInputModule, which also processes drags.
            ProcessPress(left.buttonData, left.PressedThisFrame(), left.ReleasedThisFrame());
            ProcessMove(left.buttonData);
        }

        /// <summary>The gaze pointer's state: Left button over the pointed-at object, pressed by
        /// gazeClickKey or joyPadClickButton.</summary>
        protected virtual MouseState GetGazePointerData()
        {
            PointerEventData data;
            GetPointerData(kMouseLeftId, out data, true);

            GameObject target = StandIn.PointedAt;
            if (target != null && !target.activeInHierarchy) target = null;
            RaycastResult hit = new RaycastResult();
            hit.gameObject = target;
            data.pointerCurrentRaycast = hit;
            data.button = PointerEventData.InputButton.Left;

            bool down = Input.GetKeyDown(gazeClickKey) || OVRInput.GetDown(joyPadClickButton);
            bool up = Input.GetKeyUp(gazeClickKey) || OVRInput.GetUp(joyPadClickButton);
            PointerEventData.FramePressState press =
                down && up ? PointerEventData.FramePressState.PressedAndReleased :
                down ? PointerEventData.FramePressState.Pressed :
                up ? PointerEventData.FramePressState.Released :
                PointerEventData.FramePressState.NotChanged;

            if (gazeState == null) gazeState = new MouseState();
            gazeState.SetButtonState(PointerEventData.InputButton.Left, press, data);
            return gazeState;
        }
    }
}
