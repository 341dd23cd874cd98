/*
 * Text label that shows each message value for the event named in EventToListen, or text passed in
 * through SetText.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_StringDisplay : MessageBehaviour
{

    public Text UI_Text;
    public string EventToListen;

    protected override void OnStart()
    {
        // The lookup replaces any Text assigned in the Inspector and needs a child named
        // "UI_Text".
        UI_Text = transform.FindChild("UI_Text").GetComponent<Text>();
        // HandleMessage is named here as a string.
        Messenger.RegisterListener(new Listener(EventToListen, gameObject, "HandleMessage"));
    }

    virtual protected void HandleMessage(StandardMessage e)
    {
        UI_Text.text = e.MessageValue.ToString();
    }

    public void SetText(string _text)
    {
        UI_Text.text = _text;
    }
}
