/*
 * Drives the multiplayer menu, which has three panels (Select, Local, Network); only one is active
 * at a time. OpenMenus is the entry point: it switches panels and writes the matching game
 * settings into GD. For the Local panel it then refreshes each option button through UpdateUI,
 * which rebuilds the button's label and its arrow range from GD. InputLR changes GD in response to
 * left and right presses and then calls UpdateUI, so the screen always mirrors GD rather than
 * holding its own state. modeType records the panel currently open, and OpenMenus uses it to
 * detect a return from Local.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class Menu_Multiplayer : MenuController {

    /// <summary>
    /// One panel per MODE value below COUNT, indexed by the enum value; ActiveMenu reads every
    /// entry.
    /// </summary>
    [SerializeField] private GameObject[] customMenus = null;
    [SerializeField] private UI_Controller uiController = new UI_Controller();
    [SerializeField] private UI_SelectedMode uiSelected = new UI_SelectedMode();
    [SerializeField] private Text tex_Title = null;
    [SerializeField] private Text tex_Discription = null;
    /// <summary>
    /// The panel opened last. It is written at the end of OpenMenus, so during that call it still
    /// holds the previous panel.
    /// </summary>
    [NonSerialized] public MODE modeType = MODE.Select;

    protected override void FOpenMenu()
    {
        base.FOpenMenu();
        tex_Discription.text = GD.regionText.GetText(Quadavik.XmlData.TextType.Sentence, 2);

        // The Network button is locked every time the menu opens.
        Button((int)BUTTON.Network).SetButtonLock(true);

        OpenMenus(MODE.Select);
        // 1 is MODE.Local after the cast in ShowDescriptionText, so the Local title and
        // description show first.
        ShowDescriptionText(1);
    }
    protected override void FCloseMenu()
    {
        base.FCloseMenu();
    }
    private void CheckLock()
    {
        // When GD.unlockFlag is set, the three local option buttons are locked (LocalPlay with an
        // extra second argument); otherwise all three are unlocked.
        if (GD.unlockFlag)
        {
            Button((int)BUTTON.LocalPlay).SetButtonLock(true, true);
            Button((int)BUTTON.LocalMode).SetButtonLock(true);
            Button((int)BUTTON.LocalColor).SetButtonLock(true);
        }
        else
        {
            Button((int)BUTTON.LocalPlay).SetButtonLock(false);
            Button((int)BUTTON.LocalMode).SetButtonLock(false);
            Button((int)BUTTON.LocalColor).SetButtonLock(false);
        }
    }

    /// <summary>
    /// The values double as button indices passed to Button(), so their order has to match the
    /// button order used by the base class.
    /// </summary>
    private enum BUTTON
    {
        Local,
        Network,

        MenuBack,
        //
        LocalPlay,
        LocalMode,
        LocalColor,
        LocalController,
        LocalBack,
        //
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
            case BUTTON.LocalMode:
                min = 0;
                max = 3;
                index = (int)GD.containerMode;
                break;
            case BUTTON.LocalColor:
                min = 0;
                max = 1;
                index = (int)GD.colorMode;
                break;
            case BUTTON.LocalController:
                min = 0;
                // The controller range only reaches 1 when a remote is connected or the platform
                // is Steam; otherwise it stays 0..0 and hand mode cannot be chosen.
                max = (GD.isRemoteConnected || GD.platform == PLATFORM.Steam) ? 1 : 0;
                index = GD.isHandMode ? 1 : 0;
                break;

            default:
                break;
        }

        SetArrow((int)button, index, min, max);
    }
    private void UpdateUI(BUTTON type)
    {
        switch (type)
        {
            case BUTTON.LocalMode:
                Button((int)BUTTON.LocalMode).SetButtonText(GD.regionText.ModeTranslation(GD.containerMode));
                SetArrow(BUTTON.LocalMode);
                break;
            case BUTTON.LocalColor:
                Button((int)BUTTON.LocalColor).SetColorType();
                SetArrow(BUTTON.LocalColor);
                break;
            case BUTTON.LocalController:
                Button((int)BUTTON.LocalController).SetButtonText(GD.isHandMode ? GD.regionText.GetText(Quadavik.XmlData.TextType.Other, 60) : GD.regionText.GetText(Quadavik.XmlData.TextType.Other, 59));
                SetArrow(BUTTON.LocalController);
                break;
        }

        // The title image is refreshed on every call, whichever button changed, because it depends
        // on game mode, container mode and color mode together.
        SetTitleImage(GD.gameMode, GD.containerMode, GD.colorMode);
    }
    /// <summary>
    /// 指定されたパネルだけ開くメソッド
    /// </summary>
    /// <param name="type"></param>
    private void ActiveMenu(MODE type)
    {
        // Iterates MODE values from Select up to COUNT, so customMenus needs an entry for each.
        for (MODE i = 0; i < MODE.COUNT; i++)
        {
            customMenus[(int)i].SetActive(i.Equals(type));
        }

        uiController.title.SetActive(type.Equals(MODE.Select));
        uiSelected.title.SetActive(type.Equals(MODE.Local));
    }
    private void SetTitleImage(GAMEMODE mode, CONTAINERMODE con, COLORMODE color)
    {
        // Arcade uses one sprite array and any other game mode uses the survival array; both are
        // indexed by container mode.
        uiSelected.imgTitle.sprite = mode.Equals(GAMEMODE.ARCADE) ? uiSelected.arcades[(int)con] : uiSelected.survivals[(int)con];
        uiSelected.texTitle.text = GameData.GetInstance.regionText.ModeTranslation(con);
        // colors[0] is shown for COLOR3 and colors[1] for any other color mode.
        uiSelected.colors[0].SetActive(color.Equals(COLORMODE.COLOR3));
        uiSelected.colors[1].SetActive(!color.Equals(COLORMODE.COLOR3));
    }

    public enum MODE
    {
        Select,
        Local,
        Network,
        COUNT
    }
    public void OpenMenus(MODE type)
    {
        // The selection is cleared first, so the button chosen below is the only one selected
        // after the switch.
        OnDeselectAll(true);
        ActiveMenu(type);

        switch (type)
        {
            case MODE.Select:
                // Leaving the Local panel for Select turns hand mode off, so it does not carry
                // over outside local play.
                if (modeType == MODE.Local)
                {
                    GD.isHandMode = false;
                }
                GD.SetGameMode(GAMEMODE.MULTIPLAY);
                GD.isTogether = false;
                MM.selectedButton = Button((int)BUTTON.Local).gameObject;
                break;
            case MODE.Local:

                // Opening Local always resets to survival, basic containers and three colors
                // before the buttons are refreshed from those values.
                GD.isTogether = true;
                GD.SetGameMode(GAMEMODE.SURVIVAL);
                GD.SetContainerMode(CONTAINERMODE.BASIC);
                GD.SetColorMode(COLORMODE.COLOR3);

                //Mode
                UpdateUI(BUTTON.LocalMode);

                //Controller
                UpdateUI(BUTTON.LocalController);

                //Color
                UpdateUI(BUTTON.LocalColor);

                MM.selectedButton = Button((int)BUTTON.LocalPlay).gameObject;

                break;
            case MODE.Network:
                break;
        }

        // Recorded last, so the Select case above can still see the panel being left.
        modeType = type;
    }

    public override void InputLR(string buttonName, bool isLeft)
    {
        switch (buttonName)
        {
            case "Button_Mode":
                // A left press only steps down while the container mode is above 0; a right press
                // always calls SetContainerMode.
                if (isLeft && GD.containerMode > 0 || !isLeft) GD.SetContainerMode(isLeft);
                Button((int)BUTTON.LocalMode).OnPressSide(isLeft);
                UpdateUI(BUTTON.LocalMode);
                break;
            case "Button_Color":
                GD.SetColorMode(isLeft);
                Button((int)BUTTON.LocalColor).OnPressSide(isLeft);
                UpdateUI(BUTTON.LocalColor);
                break;
            // Hand mode changes only when a remote is connected or the platform is Steam; the
            // press animation and refresh run either way.
            case "Button_Controller":
                if (GD.isRemoteConnected || GD.platform == PLATFORM.Steam)
                {
                    // Left turns hand mode off and right turns it on; pressing toward the current
                    // value changes nothing.
                    if (isLeft && GD.isHandMode) GD.isHandMode = false;
                    else if (!isLeft && !GD.isHandMode) GD.isHandMode = true;
                }
                Button((int)BUTTON.LocalController).OnPressSide(isLeft);
                UpdateUI(BUTTON.LocalController);
                break;

            default:
                break;
        }
    }

    public void ShowDescriptionText(int type)
    {
        // Only Local and Network change the texts; Select and other values leave them as they are.
        switch ((MODE)type)
        {
            case MODE.Local:
                uiController.imgTitle.sprite = uiController.spr_Selected[0];
                tex_Title.text = GD.regionText.GetText(Quadavik.XmlData.TextType.Other, 33);
                uiController.texTitle.text = GD.regionText.GetText(Quadavik.XmlData.TextType.Other, 33);
                tex_Discription.text = GD.regionText.GetText(Quadavik.XmlData.TextType.Sentence, 12);

                break;
            case MODE.Network:
                uiController.imgTitle.sprite = uiController.spr_Selected[1];
                tex_Title.text = GD.regionText.GetText(Quadavik.XmlData.TextType.Other, 34);
                uiController.texTitle.text = GD.regionText.GetText(Quadavik.XmlData.TextType.Other, 34);
                tex_Discription.text = GD.regionText.GetText(Quadavik.XmlData.TextType.Sentence, 13);
                break;
            default:
                break;
        }
    }

    [Serializable]
    private struct UI_Controller
    {
        public GameObject title;
        public Image imgTitle;
        public Text texTitle;
        public Sprite[] spr_Selected;
    }
    [Serializable]
    private struct UI_SelectedMode
    {
        public GameObject title;
        public Image imgTitle;
        public Text texTitle;
        public Sprite[] arcades;
        public Sprite[] survivals;
        public GameObject[] colors;
    }
}
