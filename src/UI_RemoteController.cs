/*
 * Shows on-screen guides for three remote-controller buttons. All three guides are hidden at
 * Start. A call to ShowRemoteGuideUITo turns on the chosen guide, plays a bell sound and emits 50
 * particles. HideGuideUI turns all three off again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_RemoteController : MonoBehaviour
{
    public GameObject Guide_Trigger;
    public GameObject Guide_Touchpad;
    public GameObject Guide_TouchpadPress;

    public ParticleSystem GuideParticle;

    private GameData GD;

    private void Awake()
    {
        // Cached here rather than in Start, so the audio handle is already set if another object's
        // Start asks for a guide.
        GD = GameData.GetInstance;
    }

    // Use this for initialization
    void Start()
    {
        // Each guide stays hidden until ShowRemoteGuideUITo names it.
        HideGuideUI();
    }

    public enum RemoteButton
    {
        Trigger,
        Touchpad,
        TouchpadPress,
    }

    public void ShowRemoteGuideUITo(RemoteButton _button)
    {
        print("ShowRemoteGuideUITo : " + _button.ToString());
        // Guides shown earlier stay active, so several can be visible at once until HideGuideUI
        // runs. Only the Trigger case plays its sound at its own guide's position; the two
        // touchpad cases play it at the particle system.
        switch (_button)
        {
            case RemoteButton.Trigger:
                Guide_Trigger.SetActive(true);
                GD.audio.PlaySE("bell_pause", Guide_Trigger.transform.position, 1f);
                GuideParticle.Emit(50);
                break;
            case RemoteButton.Touchpad:
                Guide_Touchpad.SetActive(true);
                GD.audio.PlaySE("bell_pause", GuideParticle.transform.position, 1f);
                GuideParticle.Emit(50);
                break;
            case RemoteButton.TouchpadPress:
                Guide_TouchpadPress.SetActive(true);
                GD.audio.PlaySE("bell_pause", GuideParticle.transform.position, 1f);
                GuideParticle.Emit(50);
                break;
        }
    }

    public void HideGuideUI()
    {
        Guide_Trigger.SetActive(false);
        Guide_Touchpad.SetActive(false);
        Guide_TouchpadPress.SetActive(false);
    }
}
