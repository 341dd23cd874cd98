/*
 * Sets the fill of the Image on this object to the float carried by each ItemTimerChange message.
 * Unity clamps fillAmount to the range 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ItemTimer : MessageBehaviour
{
    private Image 
        UI_TimerImage; 
    private string EventToListen = "ItemTimerChange";
    
    protected override void OnStart () {
        UI_TimerImage = GetComponent<Image>();
        Messenger.RegisterListener(new Listener(EventToListen, this.gameObject, "HandleItemTimerMessage"));
	}

	void HandleItemTimerMessage(FloatChangeMessage m) {
        UI_TimerImage.fillAmount = m.ChangedFloat;
	}
}
