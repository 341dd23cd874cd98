/*
 * SetMessagePopup takes a title, content, a skippable flag and a sound name in that order. It
 * starts a coroutine that slides the popup to a height that depends on the scene, plays the sound,
 * and after 1.3 s starts accepting input. If the popup is skippable, any button then calls
 * HidePopup, which slides it down and destroys it half a second later. While it is shown it holds
 * GameData's controller lock, which is released on hide or in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Quadavik.Controller;

public class UI_MessagePopup : MonoBehaviour
{

    public Text UIText_Title;
    public Text UIText_Content;
    private bool isWaitingForInput;
    GameData GD;
    CustomController control;
    private bool isHiding;
    private bool isSkippable = true;
    private bool isLocking;

    public string SoundToPlay = string.Empty;
    
    public void SetMessagePopup(params object[] _parms)
    {        
        UIText_Title.text = _parms[0].ToString();
        UIText_Content.text = _parms[1].ToString();
        // Direct casts: a third item that is not a bool throws, as does an array with fewer than
        // four items.
        isSkippable = (bool)_parms[2];
        SoundToPlay = (string)_parms[3];
        // The coroutine is started by name because the string form of StopCoroutine in HidePopup
        // only stops coroutines started that way.
        StartCoroutine("_ShowPopup");
    }

    void Awake() {
        GD = GameData.GetInstance;
        control = CustomController.GetInstance;
    }

    void Update()
    {
        if (isSkippable && isWaitingForInput && control.WasPressed(CButton.Any))
        { HidePopup(); }
    }

    public void HidePopup()
    {
        // The isHiding guard makes repeated calls start only one hide coroutine.
        if (!isHiding)
        {
            StopCoroutine("_ShowPopup");
            StartCoroutine(_HidePopup());
            isWaitingForInput = false;
            isHiding = true;
        }
    }

    IEnumerator _ShowPopup()
    {
        // Controller input stays locked from show until the hide, or the popup's end with its
        // scene, releases it.
        GD.isControllerLocked = isLocking = true;

        float height = GD.IsOnScene(SCENENAME.CS_Main) ? SystemValues.heightPopupInMain : SystemValues.heightPopupInGame;
        iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(this.transform.position.x, height, this.transform.position.z), "time", 1.00f));
        yield return new WaitForSeconds(1.00f);
        
        if (SoundToPlay != string.Empty)
        {
            GameData.GetInstance.audio.PlaySE(SoundToPlay, this.transform.position);
        }
        
        yield return new WaitForSeconds(0.3f);

        isWaitingForInput = true;
    }

    IEnumerator _HidePopup()
    {
        isHiding = true;
        iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(this.transform.position.x, -10.0f, this.transform.position.z), "time", 1.00f));
        yield return new WaitForSeconds(0.5f);
        // The lock is cleared before Destroy, so OnDestroy finds isLocking false and does nothing
        // more.
        GD.isControllerLocked = isLocking = false;
        Destroy(this.gameObject);
    }

    void OnDestroy()
    {
        // This covers a popup destroyed some other way while still shown, so the controller does
        // not stay locked.
        if (isLocking) GD.isControllerLocked = false;
    }
}
