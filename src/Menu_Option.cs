/*
 * Options menu for BGM and SE volume, language and credits. Each row's left/right arrow range and
 * its display come from GD. InputLR changes a setting and then calls UpdateUI, which reads the
 * value back from GD and resets the arrow. A language change also runs the OnOff coroutine, which
 * toggles the whole panel off and on and refreshes every row.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using Quadavik.XmlData;

public class Menu_Option : MenuController {

    [SerializeField] private Slider volumeBGM = null;
    [SerializeField] private Slider volumeSE = null;
    [SerializeField] private GameObject Panel_Credit;

    /// <summary>
    /// The first child of this object, treated as the container of every row; OnOff hides and shows
    /// it.
    /// </summary>
    private GameObject parentMenu;

    protected override void OnAwake()
    {
        base.OnAwake();
        parentMenu = transform.GetChild(0).gameObject;
    }

    protected override void FOpenMenu()
    {
        base.FOpenMenu();
        OnDeselectAll(true);
        // Every row gets its arrow; Credits and Back fall through to the default case and get a
        // 0..0 range.
        for (BUTTON i = BUTTON.BGM; i < BUTTON.Count; i++)
        {
            SetArrow(i);
        }
        for (BUTTON i = BUTTON.BGM; i < BUTTON.Count; i++)
        {
            UpdateUI(i);
        }
    }
    private enum BUTTON
    {
        BGM,
        SE,
        Language,
        Credits,
        Back,
        Count
    }
    /// <summary>
    /// 矢印のオブジェクトを生成して表示するメソッド
    /// </summary>
    private void SetArrow(BUTTON button)
    {
        int min = 0;
        int max = 0;
        int index = 0;

        switch (button)
        {
            case BUTTON.BGM:
                min = 0;
                max = 10;
                // Volume is converted to a 0–10 step, e.g. 0.5 becomes index 5.
                index = (int)(GD.audio.volumeBGM * 10);
                break;
            case BUTTON.SE:
                min = 0;
                max = 10;
                index = (int)(GD.audio.volumeSE * 10);
                break;
            case BUTTON.Language:
                min = 0;
                max = GD.regionText.maxIndex;
                index = GD.regionText.currentIndex;
                break;

            default:
                break;
        }

        SetArrow((int)button, index, min, max);
    }
    //それぞれのボタンのUIを更新する
    private void UpdateUI(BUTTON button)
    {
        switch (button)
        {
            case BUTTON.BGM:
                volumeBGM.value = GD.audio.volumeBGM;
                SetArrow(button);
                break;
            case BUTTON.SE:
                volumeSE.value = GD.audio.volumeSE;
                SetArrow(button);
                break;
            case BUTTON.Language:
                Button((int)button).SetButtonText(GD.regionText.ModeTranslation(GD.regionText.language));
                SetArrow(button);
                break;

            default:
                break;
        }
    }

    public override void InputLR(string buttonName, bool isLeft)
    {
        switch (buttonName)
        {
            case "Button_Language":
                // If NextLanguage reports a change, the panel is rebuilt through OnOff, which
                // plays the press animation afterwards. Otherwise only the press animation runs
                // here.
                if (GD.regionText.NextLanguage(isLeft))
                {
                    SetArrow(BUTTON.Language);
                    StartCoroutine(OnOff(isLeft));
                }
                else Button((int)BUTTON.Language).OnPressSide(isLeft);

                break;
            case "Button_BGMVolume":
                // The BGM case passes true as the first argument and the SE case false; the second
                // argument is true for a right press.
                GD.audio.ChangeVolume(true, !isLeft);
                Button((int)BUTTON.BGM).OnPressSide(isLeft);
                UpdateUI(BUTTON.BGM);
                break;
            case "Button_SEVolume":
                GD.audio.ChangeVolume(false, !isLeft);
                Button((int)BUTTON.SE).OnPressSide(isLeft);
                UpdateUI(BUTTON.SE);
                break;
            default:
                break;
        }
    }

    private IEnumerator OnOff(bool isLeft)
    {
        // The panel stays off until the end of the frame before it is shown again, then every row
        // is refreshed with the text of the new language.
        parentMenu.SetActive(false);

        yield return new WaitForEndOfFrame();

        parentMenu.SetActive(true);

        BUTTON step = BUTTON.BGM;
        while (step < BUTTON.Count)
        {
            UpdateUI(step);
            step++;
        }
        Button((int)BUTTON.Language).OnPressSide(isLeft);
        yield return null;
    }
}
