/*
 * Shows an integer in a child Text named UI_Text, either from each message published under
 * EventToListen or from SetText. Every change emits 50 particles from a particle system on this
 * object or a child, if one exists.
 */
using UnityEngine;


public class UI_IntDisplay : MessageBehaviour {

    public UnityEngine.UI.Text UI_Text;

    public string EventToListen;

	protected override void OnStart () {
        UI_Text = transform.FindChild("UI_Text").GetComponent<UnityEngine.UI.Text>();
        
        // The handler is given by name as a string, so the name must match HandleIntChangeMessage
        // exactly.
        Messenger.RegisterListener(new Listener(EventToListen, this.gameObject, "HandleIntChangeMessage"));
	}

	void HandleIntChangeMessage(IntChangeMessage e) {
        UI_Text.text = e.ChangedInt.ToString();
        ChangeEffect();
	}

    public void SetText(string _text) {
        UI_Text.text = _text;
        ChangeEffect();
    }

    public void ChangeEffect()
    {
        UnityEngine.ParticleSystem particleSys = GetComponentInChildren<UnityEngine.ParticleSystem>();
        // Objects without a particle system just update the text with no effect.
        if (particleSys != null) {
            particleSys.Emit(50);
        }
    }

    
	// Update is called once per frame
	void Update () {
	
	}
}
