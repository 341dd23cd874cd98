// Stand-in for the InControl plug-in (namespace InControl): one gamepad, InputManager.ActiveDevice,
// whose controls the host presses and holds (StandIn.PadPress/PadHold/PadRelease/Stick).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public enum InputControlType
    {
        None,
        LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight, LeftStickX, LeftStickY,
        LeftStickButton, RightStickButton,
        DPadUp, DPadDown, DPadLeft, DPadRight,
        LeftTrigger, RightTrigger, LeftBumper, RightBumper,
        Action1, Action2, Action3, Action4,
        Back, Start
    }

    /// <summary>One control's value this frame and last frame.</summary>
    public class InputControl
    {
        public static readonly InputControl Null = new InputControl(InputControlType.None);

        public readonly InputControlType Target;
        float value;
        float lastValue;

        internal InputControl(InputControlType target) { Target = target; }

        public float Value { get { return value; } }
        public bool IsPressed { get { return value != 0f; } }
        public bool WasPressed { get { return value != 0f && lastValue == 0f; } }

        internal void Commit(float v)
        {
            lastValue = value;
            value = v;
        }
    }

    /// <summary>A stick: X and Y with a lower dead zone, and its four directions as controls.</summary>
    public class TwoAxisInputControl
    {
        float lowerDeadZone = 0.2f;
        float x;
        float y;

        public readonly InputControl Left = new InputControl(InputControlType.LeftStickLeft);
        public readonly InputControl Right = new InputControl(InputControlType.LeftStickRight);
        public readonly InputControl Up = new InputControl(InputControlType.LeftStickUp);
        public readonly InputControl Down = new InputControl(InputControlType.LeftStickDown);

        public float LowerDeadZone
        {
            get { return lowerDeadZone; }
            set { lowerDeadZone = Mathf.Clamp01(value); }
        }

        public float X { get { return x; } }
        public float Y { get { return y; } }

        internal void Commit(float rawX, float rawY)
        {
            // A value at or above the dead zone passes through unchanged, so a stick at 0.25 reads
            // 0.25 here. InControl instead rescales the range past the dead zone so that it starts
            // again from 0.
            x = Mathf.Abs(rawX) < lowerDeadZone ? 0f : rawX;
            y = Mathf.Abs(rawY) < lowerDeadZone ? 0f : rawY;
            Left.Commit(Mathf.Max(0f, -x));
            Right.Commit(Mathf.Max(0f, x));
            Up.Commit(Mathf.Max(0f, y));
            Down.Commit(Mathf.Max(0f, -y));
        }
    }

    public class InputDevice
    {
        readonly Dictionary<InputControlType, InputControl> buttons = new Dictionary<InputControlType, InputControl>();
        readonly Dictionary<InputControlType, bool> held = new Dictionary<InputControlType, bool>();
        readonly HashSet<InputControlType> pulses = new HashSet<InputControlType>();
        float stickX, stickY;

        public readonly TwoAxisInputControl LeftStick = new TwoAxisInputControl();
        public readonly InputControl LeftStickX = new InputControl(InputControlType.LeftStickX);
        public readonly InputControl LeftStickY = new InputControl(InputControlType.LeftStickY);
        public readonly InputControl AnyButton = new InputControl(InputControlType.None);

        static readonly InputControlType[] ButtonTypes =
        {
            InputControlType.Action1, InputControlType.Action2, InputControlType.Action3, InputControlType.Action4,
            InputControlType.DPadUp, InputControlType.DPadDown, InputControlType.DPadLeft, InputControlType.DPadRight,
            InputControlType.LeftStickButton, InputControlType.RightStickButton,
            InputControlType.LeftBumper, InputControlType.RightBumper,
            InputControlType.LeftTrigger, InputControlType.RightTrigger,
            InputControlType.Start, InputControlType.Back
        };

        internal InputDevice()
        {
            foreach (InputControlType t in ButtonTypes)
            {
                buttons[t] = new InputControl(t);
            }
        }

        /// <summary>
        /// Only these five buttons have named properties in this stub, and the other pad buttons
        /// are reached only through GetControl. InControl's device also names Action1, Action2,
        /// DPadUp and the rest.
        /// </summary>
        public InputControl Action3 { get { return buttons[InputControlType.Action3]; } }
        public InputControl DPadLeft { get { return buttons[InputControlType.DPadLeft]; } }
        public InputControl DPadRight { get { return buttons[InputControlType.DPadRight]; } }
        public InputControl LeftStickButton { get { return buttons[InputControlType.LeftStickButton]; } }
        public InputControl RightStickButton { get { return buttons[InputControlType.RightStickButton]; } }
        public InputControl LeftStickLeft { get { return LeftStick.Left; } }
        public InputControl LeftStickRight { get { return LeftStick.Right; } }

        public InputControl GetControl(InputControlType type)
        {
            InputControl c;
            if (buttons.TryGetValue(type, out c)) return c;
            switch (type)
            {
                case InputControlType.LeftStickLeft: return LeftStick.Left;
                case InputControlType.LeftStickRight: return LeftStick.Right;
                case InputControlType.LeftStickUp: return LeftStick.Up;
                case InputControlType.LeftStickDown: return LeftStick.Down;
                case InputControlType.LeftStickX: return LeftStickX;
                case InputControlType.LeftStickY: return LeftStickY;
            }
            return InputControl.Null;
        }

        // Host side: a press shows for one frame, a hold until released.
        internal void Press(InputControlType type) { CheckButton(type); pulses.Add(type); }
        internal void Hold(InputControlType type) { CheckButton(type); held[type] = true; pulses.Add(type); }
        internal void Release(InputControlType type) { CheckButton(type); held[type] = false; }
        internal void SetStick(float x, float y) { stickX = Mathf.Clamp(x, -1f, 1f); stickY = Mathf.Clamp(y, -1f, 1f); }

        void CheckButton(InputControlType type)
        {
            if (!buttons.ContainsKey(type))
                throw new ArgumentException("not a pad button: " + type + " (use StandIn.Stick for the stick)");
        }

        /// <summary>Makes the host's input of the last gap this frame's state.</summary>
        internal void Update()
        {
            bool any = false;
            foreach (KeyValuePair<InputControlType, InputControl> kv in buttons)
            {
                bool h;
                bool down = pulses.Contains(kv.Key) || (held.TryGetValue(kv.Key, out h) && h);
                kv.Value.Commit(down ? 1f : 0f);
                any |= down;
            }
            pulses.Clear();
            LeftStick.Commit(stickX, stickY);
            LeftStickX.Commit(LeftStick.X);
            LeftStickY.Commit(LeftStick.Y);
            AnyButton.Commit(any ? 1f : 0f);
        }
    }

    public static class InputManager
    {
        static InputDevice activeDevice = new InputDevice();

        /// <summary>
        /// The one pad always exists, so callers never get the InputDevice.Null that InControl
        /// hands out when no device is attached.
        /// </summary>
        public static InputDevice ActiveDevice { get { return activeDevice; } }

        internal static void Reset() { activeDevice = new InputDevice(); }
    }
}
