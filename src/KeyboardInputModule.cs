using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using InControl;

/// <summary>
/// Input module of the remote scheme: Up/Down arrows or the pad's D-pad move the selection along
/// the buttons' navigation, and Return or pad A submits the selected button.
/// </summary>
public class KeyboardInputModule : BaseInputModule
{
    public override void Process()
    {
        GameObject selected = eventSystem.currentSelectedGameObject;
        if (selected == null) return;

        InputDevice device = InputManager.ActiveDevice;
        bool up = Input.GetKeyDown(KeyCode.UpArrow) || device.GetControl(InputControlType.DPadUp).WasPressed;
        bool down = Input.GetKeyDown(KeyCode.DownArrow) || device.GetControl(InputControlType.DPadDown).WasPressed;

        if (up || down)
        {
            Selectable current = selected.GetComponent<Selectable>();
            if (current != null)
            {
                Selectable next = up ? current.navigation.selectOnUp : current.navigation.selectOnDown;
                if (next != null)
                {
                    eventSystem.SetSelectedGameObject(next.gameObject, GetBaseEventData());
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.Return) || device.GetControl(InputControlType.Action1).WasPressed)
        {
            ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, GetBaseEventData(), ExecuteEvents.submitHandler);
        }
    }
}
