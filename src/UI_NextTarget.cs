/*
 * Shows the value of each StandardMessage published under EventToListen in a child Text named
 * UI_Text. The listener is registered, and the Text looked up, in OnStart.
 */
using UnityEngine;


public class UI_NextTarget : MessageBehaviour
{
    UnityEngine.UI.Text UI_Text;
    public string EventToListen;

    protected override void OnStart()
    {
        print("[UI_StringDisplay] OnStart");

        UI_Text = transform.FindChild("UI_Text").GetComponent<UnityEngine.UI.Text>();
        
        // The handler is given by name, so it must stay HandleMessage and take a StandardMessage.
        Messenger.RegisterListener(new Listener(EventToListen, this.gameObject, "HandleMessage"));
    }

    void HandleMessage(StandardMessage e)
    {
        UI_Text.text = e.MessageValue.ToString();
    }


    // Update is called once per frame
    void Update()
    {

    }
}
