/*
 * Single-player pause panel that labels its second button and shows a tip. The tutorial uses fixed
 * text entries; otherwise a random tip is chosen each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Quadavik.XmlData;

public class Menu_Game_Pause_Single : MenuController
{
    public Text UIText_Tip;
    public GameObject Seagull_Tip;

    void Start()
    {
        if(GD.isTutorial)
        {
            Button(1).SetButtonText(GD.regionText.GetText(TextType.Other, 22));
            SetTip(0);
        }
        else
            Button(1).SetButtonText(GD.regionText.GetText(TextType.Other, 8));
    }

    void OnEnable()
    {
        if (!GD.isTutorial && GD.isInit)
            SetTip(UnityEngine.Random.Range(0, 8));
    }

    private void SetTip(int tipIndex)
    {
        UIText_Tip.text = GD.regionText.GetText(TextType.Tip, tipIndex);
    }

    protected override void FOpenMenu()
    {
        base.FOpenMenu();
        OnDeselectAll(true);
    }
}
