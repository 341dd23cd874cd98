/*
 * Runs the end-credit scene. Start shows an intro: it switches the DayNightChanger to night, hides
 * every credit text and the skip prompt, fades the scene in and forces the night BGM. On Steam it
 * also routes menu and trigger releases to SkipButton. Each OnPointEnter call moves the sequence
 * one stage further, ending by loading the main scene. Skipping takes two presses: the first shows
 * the prompt, and the second leaves the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using InControl;

using VRTK;
using Quadavik.Controller;

public class CreditController : MonoBehaviour
{
    [SerializeField]
    SWS.splineMove SplineMove_CreditShip;

    [SerializeField]
    Animator SeagullAnimator;

    [SerializeField]
    Transform cameraPivot;

    [SerializeField]
    CanvasGroup[] Credit_Texts;

    [SerializeField]
    GameObject[] fireworks;

    [SerializeField]
    Transform ShipHornSoundPos;

    [SerializeField]
    CanvasRenderer Renderer_Skip;

    GameData GD;

    /// <summary>
    /// Animator.Play receives these names as state names through ToString, so each name must match
    /// a state in SeagullAnimator.
    /// </summary>
    private enum ANI
    {
        Glide, Fly, Idle_Bounce, Idle_Dance, Talk
    }

    int creditIndex = 0;

    /// <summary>
    /// This starts at -1, so the first OnPointEnter call raises it to 0.
    /// </summary>
    int pointNum = -1;

    CustomController control;
    bool readyToSkip = false;

    void Awake()
    {
        control = CustomController.GetInstance;
        GD = GameData.GetInstance;
    }

    void Start()
    {
        FindObjectOfType<DayNightChanger>().SendMessage("SetTime", true);

        {
            print("CreditController started");
            PlayAni(ANI.Idle_Dance);

            foreach (CanvasGroup creditText in Credit_Texts)
            {
                creditText.alpha = 0;
            }

            Renderer_Skip.SetAlpha(0);

            GD.sceneManager.FadeIn(3f); //크레딧 페이드인
            GD.audio.PlayBGMCompulsion(AudioManager.BGM.Main_Night);

            if (GD.platform == PLATFORM.Steam)
            {
                SteamVR_ControllerManager scm = FindObjectOfType<SteamVR_ControllerManager>();
                var leftController = scm.left.GetComponent<VRTK_ControllerEvents>();
                var rightController = scm.right.GetComponent<VRTK_ControllerEvents>();

                leftController.AliasMenuOff += (sender, e) => { SkipButton(); };
                rightController.AliasMenuOff += (sender, e) => { SkipButton(); };
                leftController.TriggerReleased += (sender, e) => { SkipButton(); };
                rightController.TriggerReleased += (sender, e) => { SkipButton(); };
            }
        }
    }


    void Update()
    {
        // A Start or A press on the CustomController, or a press of the Oculus index trigger or
        // button One, counts as a skip request.
        if (control.WasPressed(CButton.Start) || control.WasPressed(CButton.A) || OVRInput.GetDown(OVRInput.Button.PrimaryIndexTrigger, OVRInput.Controller.Active) || OVRInput.GetDown(OVRInput.Button.One, OVRInput.Controller.Active))
        {
            SkipButton();
        }
    }

    void SkipButton()
    {
        if (readyToSkip) SkipCredit();
        else StartCoroutine(PrepareToSkipProcess());
    }

    void PlayAni(ANI type)
    {
        SeagullAnimator.Play(type.ToString());
    }

    #region ====== 빌보드 ======
    /// <summary>
    /// Calls 0 to 5 each show a credit, call 6 sounds the horn and lights the fireworks, call 7
    /// shows a credit that stays, and call 8 fades the music and loads the main scene. Any later
    /// call only prints.
    /// </summary>
    public void OnPointEnter()
    {
        pointNum++;

        switch (pointNum)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
                ShowCredit();
                break;

            case 6:
                GD.audio.PlaySE("snd_ShipHorn", ShipHornSoundPos.position);
                foreach (GameObject firework in fireworks)
                    firework.SetActive(true);

                break;

            case 7:
                ShowCredit(false);
                break;

            case 8:
                GD.audio.FadeOutBGM();


                GD.sceneManager.NextScene(SCENENAME.CS_Main, 3f);
                break;
        }

        print("OnPointEnter called : " + pointNum);
    }

    /// <summary>
    /// Credit_Texts[creditIndex] fades in over 2 seconds through iTween, which calls SetAlpha by
    /// name. Unless _hideLater is false, HideCredit runs 12 seconds later.
    /// </summary>
    void ShowCredit(bool _hideLater = true)
    {
        if(Credit_Texts[creditIndex] != null)
        {
            iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 2.0f, "onupdate", "SetAlpha"));
        }
        
        if(_hideLater)
        {
            Invoke("HideCredit", 12.0f);
        }
    }

    void HideCredit()
    {
        if (Credit_Texts[creditIndex] != null)
        {
            // creditIndex moves forward only when the 2-second fade-out completes, about 14
            // seconds after ShowCredit started.
            iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 2.0f, "onupdate", "SetAlpha", "oncomplete", "PlusCreditIndex"));
        }
    }

    void SetAlpha(float _value)
    {
        Credit_Texts[creditIndex].alpha = _value;
    }

    void PlusCreditIndex()
    {
        creditIndex++;
    }
    #endregion

    /// <summary>
    /// The prompt fades in while readyToSkip is already true. The window stays open for 4 seconds
    /// plus a 1-second fade-out, so a second press within about 5 seconds calls SkipCredit.
    /// </summary>
    IEnumerator PrepareToSkipProcess()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 1.0f, "onupdate", "SetAlphaSkip"));
        readyToSkip = true;
        yield return new WaitForSeconds(4f);
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 1.0f, "onupdate", "SetAlphaSkip"));
        yield return new WaitForSeconds(1f);
        readyToSkip = false;
    }

    void SetAlphaSkip(float _value)
    {
        Renderer_Skip.SetAlpha(_value);
    }

    void SkipCredit()
    {
        GD.audio.FadeOutBGM();

        GD.sceneManager.NextScene(SCENENAME.CS_Main, 3f);
    }
}
