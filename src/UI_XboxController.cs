/*
 * Holds four guide objects for gamepad controls. Start hides all four. ShowGuideUI turns on the
 * one matching the given button, plays a bell sound at its position and emits 50 particles.
 * HideGuideUI turns all four off again.
 */
using UnityEngine;

public class UI_XboxController : MonoBehaviour
{
    public GameObject Guide_X;
    public GameObject Guide_LS;
    public GameObject Guide_RT;
    public GameObject Guide_RB;
    public ParticleSystem GuideParticle;
    
    public enum GamePadButton
    {
        ITEM, LStick, RT, RB
    }

    GameData GD;
    // Use this for initialization
    void Start ()
    {
        GD = GameData.GetInstance;
        // ShowGuideUI uses GD, which is set only here, so it must not be called before Start.
        HideGuideUI();
    }

    /// <summary>
    /// Showing one guide does not hide the others, so several can be visible until HideGuideUI
    /// runs.
    /// </summary>
    public void ShowGuideUI(GamePadButton _button)
    {
        switch (_button)
        {
            case GamePadButton.ITEM:
                Guide_X.SetActive(true);
                GD.audio.PlaySE("bell_pause", Guide_X.transform.position);
                break;
            case GamePadButton.LStick:
                Guide_LS.SetActive(true);
                GD.audio.PlaySE("bell_pause", Guide_LS.transform.position);
                break;
            case GamePadButton.RT:
                Guide_RT.SetActive(true);
                GD.audio.PlaySE("bell_pause", Guide_RT.transform.position);
                break;
            case GamePadButton.RB:
                Guide_RB.SetActive(true);
                GD.audio.PlaySE("bell_pause", Guide_RB.transform.position);
                break;
        }
        GuideParticle.Emit(50);
    }

    public void HideGuideUI()
    {
        Guide_X.SetActive(false);
        Guide_LS.SetActive(false);
        Guide_RT.SetActive(false);
        Guide_RB.SetActive(false);
    }
}
