/*
 * Answers gamepad questions by the game's CButton names, mapping each one to an InControl control
 * type and reading it from whichever device InputManager currently reports as active. The single
 * instance comes from Singleton<CustomController>.GetInstance, and the constructor is private.
 * WasPressed is true only in the frame a button went down, and IsPressed in any frame it is held.
 * For Any, both recurse over the buttons declared before it and stop at the first hit.
 */
using InControl;

namespace Quadavik.Controller
{
    /// <summary>
    /// Gamepad buttons the game asks about; Any is any of the others.
    /// </summary>
    public enum CButton
    {
        A,
        B,
        X,
        Y,
        Start,
        Back,
        LeftBumper,
        LeftTrigger,
        LeftStick,
        RightStick,
        Any,
    }

    /// <summary>
    /// Gamepad buttons by game name, read from InControl's active device.
    /// </summary>
    public class CustomController
    {
        private CustomController() { }
        public static CustomController GetInstance
        {
            get { return Singleton<CustomController>.GetInstance; }
        }

        /// <summary>
        /// True only in the frame the button went down.
        /// </summary>
        public bool WasPressed(CButton button)
        {
            if (button == CButton.Any)
            {
                // This relies on Any staying last among the real buttons: a button declared after
                // Any would never be checked here.
                for (CButton b = CButton.A; b < CButton.Any; b++)
                {
                    if (WasPressed(b)) return true;
                }
                return false;
            }
            return InputManager.ActiveDevice.GetControl(ControlType(button)).WasPressed;
        }

        /// <summary>
        /// True while the button is held.
        /// </summary>
        public bool IsPressed(CButton button)
        {
            if (button == CButton.Any)
            {
                for (CButton b = CButton.A; b < CButton.Any; b++)
                {
                    if (IsPressed(b)) return true;
                }
                return false;
            }
            return InputManager.ActiveDevice.GetControl(ControlType(button)).IsPressed;
        }

        InputControlType ControlType(CButton button)
        {
            switch (button)
            {
                case CButton.A: return InputControlType.Action1;
                case CButton.B: return InputControlType.Action2;
                case CButton.X: return InputControlType.Action3;
                case CButton.Y: return InputControlType.Action4;
                case CButton.Start: return InputControlType.Start;
                case CButton.Back: return InputControlType.Back;
                case CButton.LeftBumper: return InputControlType.LeftBumper;
                case CButton.LeftTrigger: return InputControlType.LeftTrigger;
                case CButton.LeftStick: return InputControlType.LeftStickButton;
                // Catches RightStick and any value not listed above. Both callers handle Any
                // before calling, so Any does not arrive here from them.
                default: return InputControlType.RightStickButton;
            }
        }
    }
}
