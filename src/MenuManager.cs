/*
 * Drives the menu scenes: places the VR camera rig for the current platform, routes button
 * selections and left/right/back input to the active MenuController, and switches which menu panel
 * is visible. On the main scene, Start gets the five menu panels from the first five children,
 * hides them, and starts two coroutines: Updates for input polling and CheatKey for debug keys. It
 * then opens either the main menu or the menu of the last played game mode. Selections arrive
 * through OnSelectMenu, which dispatches by button name to SelectOnMain or SelectOnGame depending
 * on the scene. currentMenu is the navigation state, and ChangeMenu hides the old panel before
 * showing the new one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Quadavik.SaveSystem;

public class MenuManager : MonoBehaviour
{
    [SerializeField]
    private EventSystem UIEventSystem;
    [SerializeField]
    private Transform parentOfLeader;

    public GameObject selectedButton
    {
        get { return UIEventSystem.currentSelectedGameObject; }
        set
        {
            // Uses the BaseEventData created in Awake, so setting a selection depends on Awake
            // having passed the GameData initialisation check.
            UIEventSystem.SetSelectedGameObject(value, eventData);
        }
    }

    private MenuController menu_Main;
    private Menu_SinglePlay menu_Singleplay;
    private Menu_Multiplayer menu_Multiplay;
    private Menu_Achievement menu_Achievement;
    private Menu_Option menu_Option;

    [System.NonSerialized]
    public GameObject CameraHolder;
    /// <summary>
    /// The one panel currently shown; ChangeMenu and BackMenu read and replace it.
    /// </summary>
    private MenuController currentMenu;
    private GameController _GControl;
    private DayNightChanger _dayNight;
    private GameData GD;
    private BaseEventData eventData;

    /// <summary>
    /// Set in Awake. It decides whether Start builds the main menu, whether CheatKey reacts, and
    /// whether selections use main-menu or in-game handling.
    /// </summary>
    private bool isOnMain = false;
    private bool isMovedTouch = false;
    private bool isHand = false;

    public GameController GControl
    {
        // Write-only. SelectOnGame calls through this controller, so it has to be set before any
        // in-game button is selected.
        set
        {
            _GControl = value;
        }
    }

    public DayNightChanger dayNight
    {
        get { return _dayNight;}
    }

    void Awake()
    {
        #region
        GD = GameData.GetInstance;
        // Without initialised GameData nothing is set up here, and Start also returns early.
        if (!GD.isInit)
            return;
        eventData = new BaseEventData(UIEventSystem);
        // PS4 replaces the main camera with a rig loaded from Resources. Oculus and Steam look up
        // a rig already in the scene by name.
        switch (GD.platform)
        {
            case PLATFORM.PS4:
                Destroy(Camera.main.gameObject);
                this.CameraHolder = (GameObject)Instantiate(Resources.Load("CameraHolder/CameraHolder_PSVR"));
                break;
            case PLATFORM.Oculus:
                this.CameraHolder = GameObject.Find("CameraHolder_Oculus");
                break;
            case PLATFORM.Steam:
                this.CameraHolder = GameObject.Find("CameraHolder_Steam");
                float camY = 0f;
                // The Steam rig height depends on the scene: 210 on the main scene, 115 in the
                // game scene, and 0 elsewhere. Only Y changes; X and Z are kept.
                if (GD.IsOnScene(SCENENAME.CS_Main))
                    camY = 210f;
                else if (GD.IsOnScene(SCENENAME.CS_Game))
                    camY = 115f;
                Transform cameraT = this.CameraHolder.transform;
                cameraT.position = new Vector3(cameraT.position.x, camY, cameraT.position.z);
                break;
        }

        isOnMain = GD.IsOnScene(SCENENAME.CS_Main);
        _dayNight = FindObjectOfType<DayNightChanger>();
        #endregion
    }

    void Start()
    {
        // Start does nothing outside the main scene or without initialised GameData.
        if (!isOnMain || !GD.isInit)
            return;
        SetMainMenu();
        StartCoroutine(CheatKey());
    }

    private void SetMainMenu()
    {
        print("[MM] OnStart Main");
        // Restores scaled time, which the Updates coroutine's WaitForSeconds and the debug
        // coroutines depend on.
        Time.timeScale = 1f;
        GD.leaderboard.SetPosition(parentOfLeader);
        GD.audio.PlayBGM(AudioManager.BGM.Main_Day, true);
        GD.leaderboard.UpdateLeaderboard(false, false);
        #region
        Transform parent = transform;
        // Relies on the child order: 0 main, 1 single play, 2 multiplayer, 3 achievements, 4
        // options. A different order makes these GetComponent lookups return null.
        menu_Main = parent.GetChild(0).GetComponent<MenuController>();
        menu_Singleplay = parent.GetChild(1).GetComponent<Menu_SinglePlay>();
        menu_Multiplay = parent.GetChild(2).GetComponent<Menu_Multiplayer>();
        menu_Achievement = parent.GetChild(3).GetComponent<Menu_Achievement>();
        menu_Option = parent.GetChild(4).GetComponent<Menu_Option>();
        // All five panels start hidden, so the ChangeMenu call in OpenGameMenu leaves exactly one
        // panel visible.
        menu_Main.TurnMenuVisible(false);
        menu_Option.TurnMenuVisible(false);
        menu_Singleplay.TurnMenuVisible(false);
        menu_Multiplay.TurnMenuVisible(false);
        menu_Achievement.TurnMenuVisible(false);
        StartCoroutine("Updates");

        // On Steam, releasing the menu button on either controller goes back one menu, like Escape
        // or the B button.
        if (GD.platform == PLATFORM.Steam)
        {
            SteamVR_ControllerManager cManager = this.CameraHolder.GetComponent<SteamVR_ControllerManager>();
            VRTK.VRTK_ControllerEvents leftevent
                = cManager.left.GetComponent<VRTK.VRTK_ControllerEvents>();
            VRTK.VRTK_ControllerEvents rightevent
                = cManager.right.GetComponent<VRTK.VRTK_ControllerEvents>();

            leftevent.AliasMenuOff += delegate
            {
                BackMenu();
            };
            rightevent.AliasMenuOff += delegate
            {
                BackMenu();
            };
        }

        // Seeding currentMenu with the main panel lets the first ChangeMenu hide it before showing
        // the target.
        currentMenu = menu_Main;
        // ShowMainWhenBack forces the main menu; otherwise the player lands on the menu for their
        // last played mode. The flag is cleared right after, so it applies to one return only.
        if (GD.ShowMainWhenBack)
            OpenGameMenu(GAMEMODE.NONE, true);
        else
            OpenGameMenu(GD.lastPlayedGameMode.gameMode, true);
        GD.ShowMainWhenBack = false;
        GD.sceneManager.FadeIn(0.5f);
        #endregion
    }

    //NONE opens the main menu
    private void OpenGameMenu(GAMEMODE mode,bool isInit = false)
    {
        // Sets the game mode and shows its menu. On the initial call the container and colour
        // modes come from the last played mode; when a button calls it, they reset to BASIC and
        // COLOR3. SURVIVAL selects night and MULTIPLAY keeps the current day/night state. The time
        // of day is applied only on the initial call.
        bool night = false;
        GD.SetGameMode(mode);
        GD.SetContainerMode(isInit ? GD.lastPlayedGameMode.containerMode : CONTAINERMODE.BASIC);
        GD.SetColorMode(isInit ? GD.lastPlayedGameMode.colorMode : COLORMODE.COLOR3);
        switch (mode)
        {
            case GAMEMODE.ARCADE:
                ChangeMenu(menu_Singleplay);
                SaveDataManager.GetInstance.SetChecker(GAMEMODE.ARCADE, true);
                break;
            case GAMEMODE.SURVIVAL:
                ChangeMenu(menu_Singleplay);
                night = true;
                SaveDataManager.GetInstance.SetChecker(GAMEMODE.SURVIVAL, true);
                break;
            case GAMEMODE.MULTIPLAY:
                ChangeMenu(menu_Multiplay);
                night = dayNight.isNight;
                // Only on the initial call does the multiplayer panel open straight into its Local
                // sub-menu.
                if (isInit)
                    menu_Multiplay.OpenMenus(Menu_Multiplayer.MODE.Local);
                break;
            default:
                ChangeMenu(menu_Main);
                // When nothing has been played yet, the last played mode is set to ARCADE, BASIC
                // and COLOR3.
                if (GD.lastPlayedGameMode.gameMode == GAMEMODE.NONE)
                    GD.lastPlayedGameMode.Set(GAMEMODE.ARCADE, CONTAINERMODE.BASIC, COLORMODE.COLOR3);

                break;
        }

        if (isInit)
            dayNight.SetTime(night);
    }

    #region Inputs

    private void CheckInputLR()
    {
        bool pressedLeft = false;
        bool pressedRight = false;
        if (GD.isControllerLocked)
            return;

        {
            // A lower dead zone of 0.6 keeps small stick movements from counting as a left or
            // right press.
            InControl.InputManager.ActiveDevice.LeftStick.LowerDeadZone = 0.6f;
            // The arrow keys, the left stick and the D-pad all count. GetKeyDown and WasPressed
            // are true only on the frame of the press, so holding a direction does not repeat.
            pressedLeft = Input.GetKeyDown(KeyCode.LeftArrow)
                || InControl.InputManager.ActiveDevice.LeftStickLeft.WasPressed
                || InControl.InputManager.ActiveDevice.DPadLeft.WasPressed;
            pressedRight = Input.GetKeyDown(KeyCode.RightArrow)
                || InControl.InputManager.ActiveDevice.LeftStickRight.WasPressed
                || InControl.InputManager.ActiveDevice.DPadRight.WasPressed;
        }

        // If left and right both fire in the same frame, both moves are applied, left first.
        if (pressedLeft)
            OnMoveLR(true);
        if (pressedRight)
            OnMoveLR(false);

    }

    //For input Update
    IEnumerator Updates()
    {
        // Input is ignored for the first 0.2 scaled seconds after the coroutine starts.
        yield return new WaitForSeconds(0.2f);
        while (true)
        {
            // Runs once per frame. Input is handled only while something is selected and the
            // controller is not locked; Escape uses GetKeyUp, so back fires on release.
            if (selectedButton != null && !GD.isControllerLocked)
            {
                CheckInputLR();
                if (Input.GetKeyUp(KeyCode.Escape) ||
                    Quadavik.Controller.CustomController.GetInstance.WasPressed(Quadavik.Controller.CButton.B))
                {
                    BackMenu();
                }
            }
            yield return null;
        }
    }

    #endregion

    #region ButtonSelector
    private void SelectOnMain(string buttonName)
    {
        // Shared buttons are matched by exact name first. Any name not listed falls through to the
        // multiplayer or single-play handling, chosen by which panel is current.
        switch (buttonName)
        {
            case "Button_Single":
                OpenGameMenu(GAMEMODE.ARCADE);
                break;
            case "Button_Survival":
                OpenGameMenu(GAMEMODE.SURVIVAL);
                break;
            case "Button_Multi":
                OpenGameMenu(GAMEMODE.MULTIPLAY);
                break;
            case "Button_Trophies":
                ChangeMenu(menu_Achievement);
                break;
            case "Button_Options":
                ChangeMenu(menu_Option);
                break;
            case "Button_Play":
                GD.sceneManager.NextScene(SCENENAME.CS_Game, 0.5f);
                break;
            case "Button_Credits":
                // Clearing the last played mode and setting ShowMainWhenBack makes the return from
                // the credits land on the main menu.
                GD.lastPlayedGameMode.Clear();
                GD.ShowMainWhenBack = true;
                GD.sceneManager.NextScene(SCENENAME.CS_Credit, 0.5f);
                break;
            case "Button_Back":
                ChangeMenu(menu_Main);
                GD.leaderboard.Close();
                break;
            case "Button_Quit":
                Application.Quit();
                break;
            default:
                if (currentMenu == menu_Multiplay)
                {
                    switch (buttonName)
                    {
                        case "Button_Local":
                            menu_Multiplay.OpenMenus(Menu_Multiplayer.MODE.Local);
                            break;
                        case "Button_Network":
                            break;
                        case "Button_LocalBack":
                            // Steps back one level in the multiplayer panel: from Local to Select,
                            // and from Select to the main menu.
                            switch (menu_Multiplay.modeType)
                            {
                                case Menu_Multiplayer.MODE.Select:
                                    ChangeMenu(menu_Main);
                                    break;
                                case Menu_Multiplayer.MODE.Local:
                                    menu_Multiplay.OpenMenus(Menu_Multiplayer.MODE.Select);
                                    break;
                            }
                            break;
                    }
                }
                else if (currentMenu == menu_Singleplay)
                {
                    // These names are matched by prefix, so one branch serves every stage, back or
                    // select button of that family.
                    if (buttonName.StartsWith("Button_Stage"))
                    {
                        menu_Singleplay.OpenMenu(Menu_SinglePlay.MODE.GameMode);
                    }
                    else if (buttonName.StartsWith("Button_LocalBack"))
                    {
                        ChangeMenu(menu_Main);
                    }
                    else if (buttonName.StartsWith("Button_Select"))
                    {
                        GD.sceneManager.NextScene(SCENENAME.CS_Game, 0.5f);
                    }
                }
                break;
        }
    }

    private void SelectOnGame(string buttonName)
    {
        // Each scene-changing choice first calls ActiveControl(false) on the game controller's CC.
        switch (buttonName)
        {
            case "Button_Resume":
                _GControl.ChangeStateBefore();
                break;
            case "Button_Retry":
                _GControl.CC.ActiveControl(false);
                // A retry from the tutorial switches to BASIC containers and COLOR3 first, so the
                // reloaded game scene is not the tutorial again.
                if (GD.containerMode == CONTAINERMODE.TUTORIAL)
                {
                    GD.SetContainerMode(CONTAINERMODE.BASIC);
                    GD.SetColorMode(COLORMODE.COLOR3);
                }
                GD.sceneManager.NextScene(SCENENAME.CS_Game, 0.5f);
                break;
            case "Button_Rematch":
                _GControl.CC.ActiveControl(false);
                GD.sceneManager.NextScene(SCENENAME.CS_Game, 0.5f);
                break;
            case "Button_Quit":
                _GControl.CC.ActiveControl(false);
                GD.sceneManager.NextScene(SCENENAME.CS_Main, 0.5f);
                break;
            case "Button_Continue":
                // Continue always resets to BASIC and COLOR3 before reloading the game scene.
                GD.SetContainerMode(CONTAINERMODE.BASIC);
                GD.SetColorMode(COLORMODE.COLOR3);
                _GControl.CC.ActiveControl(false);
                GD.sceneManager.NextScene(SCENENAME.CS_Game, 0.5f);
                break;
        }
    }
    IEnumerator CheatKey()
    {
        while (true)
        {
            #region
            // Debug keys work only on the main scene, while Left Ctrl is held, the controller is
            // not locked, and the single-play panel is current.
            if (!GD.isControllerLocked && isOnMain && Input.GetKey(KeyCode.LeftControl))
            {
                if(currentMenu != null && currentMenu.Equals(menu_Singleplay))
                {
                    int unlockValue = -1;
                    bool isChanged = false;
                    if (Input.GetKeyDown(KeyCode.U))
                        unlockValue = 0;
                    if (Input.GetKeyDown(KeyCode.R))
                        unlockValue = 1;
                    if (unlockValue >= 0)
                    {
                        var save = SaveDataManager.GetInstance;
                        var kind = new GameData.KindOfGame();
                        // U writes the Unlock value 0 and R writes 1 for every combination of
                        // ARCADE..SURVIVAL, BASIC..SPECIAL and COLOR3..BOX10. These loops rely on
                        // the enum members in each range having consecutive values.
                        for (GAMEMODE mode = GAMEMODE.ARCADE; mode <= GAMEMODE.SURVIVAL; mode++)
                        {
                            for (CONTAINERMODE con = CONTAINERMODE.BASIC; con <= CONTAINERMODE.SPECIAL; con++)
                            {
                                for (COLORMODE color = COLORMODE.COLOR3; color <= COLORMODE.BOX10; color++)
                                {
                                    kind.Set(mode,con,color);
                                    save.SetData(UserData.DATATYPE.Unlock,kind,GD.isHandMode,unlockValue);
                                }
                            }
                        }
                        // After the loop, ARCADE/BASIC/COLOR3 is always set to 0, and the SURVIVAL
                        // tutorial entry gets the same value as the rest.
                        kind.Set(GAMEMODE.ARCADE, CONTAINERMODE.BASIC, COLORMODE.COLOR3);
                        save.SetData(UserData.DATATYPE.Unlock,kind, GD.isHandMode, 0);
                        kind.Set(GAMEMODE.SURVIVAL, CONTAINERMODE.TUTORIAL, COLORMODE.TUTORIAL);
                        save.SetData(UserData.DATATYPE.Unlock,kind, GD.isHandMode, unlockValue);
                        isChanged = true;
                    }
                    UI_ModeButton modeButton = null;
                    if (Input.GetKeyDown(KeyCode.Q))
                    {
                        // Q and W call SetCoin(true) or SetCoin(false) on the selected mode
                        // button, if it has one. A change is recorded only when SetCoin returns
                        // true.
                        if (selectedButton != null && selectedButton.GetComponent<UI_ModeButton>() != null)
                        {
                            modeButton = selectedButton.GetComponent<UI_ModeButton>();
                            if(modeButton.SetCoin(true))
                                isChanged = true;
                        }
                    }
                    else if (Input.GetKeyDown(KeyCode.W))
                    {
                        if (selectedButton != null && selectedButton.GetComponent<UI_ModeButton>() != null)
                        {
                            modeButton = selectedButton.GetComponent<UI_ModeButton>();
                            if(modeButton.SetCoin(false))
                                isChanged = true;
                        }
                    }

                    if (isChanged)
                    {
                        // After a change, the panel is hidden for one frame, reopened in its
                        // GameMode view, and the selection is restored to the same mode button.
                        menu_Singleplay.TurnMenuVisible(false);

                        yield return null;
                        menu_Singleplay.TurnMenuVisible(true);
                        menu_Singleplay.OpenMenu(Menu_SinglePlay.MODE.GameMode);
                        if (modeButton != null)
                            selectedButton = modeButton.gameObject;
                    }
                }
            }
            #endregion
            yield return null;
        }
    }
    #endregion

    #region CalledMethods
    /// <summary>
    /// Left 또는 Right 버튼을 입력 받았을 때 대응해서 처리를 분기하는 함수
    /// </summary>
    public void OnMoveLR(bool isLeft)
    {
        print("OnMoveLR : " + isLeft);
        // Buttons tagged with a MENU_BUTTON prefix send their own name to the current menu's
        // InputLR. Otherwise, Button_Select names go to the single-play panel and
        // Button_Achievement names go to the achievement grid. A selection must exist; Updates
        // calls this only when selectedButton is not null.
        if (selectedButton.tag.StartsWith("MENU_BUTTON"))
        {
            currentMenu.InputLR(selectedButton.name, isLeft);
        }
        else if (selectedButton.name.StartsWith("Button_Select"))
        {
            menu_Singleplay.MoveLR(isLeft);
        }
        else if (selectedButton.name.StartsWith("Button_Achievement"))
        {
            menu_Achievement.MoveLR(isLeft);
        }
    }

    public void OnSelectMenu(string menuName)
    {
        // Main-scene and in-game button names overlap (Button_Quit), so the scene decides which
        // meaning applies.
        if (isOnMain)
        {
            SelectOnMain(menuName);
        }
        else
        {
            SelectOnGame(menuName);
        }
    }

    public void ChangeMenu(MenuController menu)
    {
        // currentMenu is null only before SetMainMenu seeds it. Passing the menu that is already
        // current hides it and then shows it again, which reruns its FOpenMenu.
        if (currentMenu != null)
        {
            currentMenu.TurnMenuVisible(false);
        }

        currentMenu = menu;
        currentMenu.TurnMenuVisible(true);
    }

    public void BackMenu()
    {
        // Any panel not named Menu_Main goes back by selecting its last button's name and then
        // closes the leaderboard. On the main menu, the Oculus platform quit confirmation is shown
        // instead.
        if (currentMenu.name != "Menu_Main")
        {
            OnSelectMenu(currentMenu.BackMenuName);
            GD.leaderboard.Close();
        }
        else if (currentMenu.name == "Menu_Main")
        {
            OVRManager.PlatformUIConfirmQuit();
        }
    }
    #endregion

    public MenuController GetCurrentMenu()
    {
        return currentMenu;
    }
}
