/*
 * Main menu: when it opens, button 1 is locked. The description text is chosen from the name of
 * the selected button.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu_Main : MenuController {

    [SerializeField] private Text UI_ModeDescription;

    protected override void FOpenMenu()
    {
        base.FOpenMenu();
        LockMenu(1, true);

    }

    public void ShowDescriptionText()
    {
        // Matches against the GameObject name of MM.selectedButton; any other name leaves the
        // previous description in place.
        switch (this.MM.selectedButton.name)
        {
            case "Button_Single":
                UI_ModeDescription.text = GD.regionText.GetText(Quadavik.XmlData.TextType.Sentence, 15);
                break;
            case "Button_Multi":
                UI_ModeDescription.text = GD.regionText.GetText(Quadavik.XmlData.TextType.Other, 51);
                break;
            case "Button_Trophies":
                UI_ModeDescription.text = GD.regionText.GetText(Quadavik.XmlData.TextType.Sentence, 8);
                break;
            case "Button_Options":
                UI_ModeDescription.text = GD.regionText.GetText(Quadavik.XmlData.TextType.Sentence, 3);
                break;
            case "Button_Quit":
                UI_ModeDescription.text = GD.regionText.GetText(Quadavik.XmlData.TextType.Sentence, 4);
                break;
            default:
                break;
        }
    }
}
