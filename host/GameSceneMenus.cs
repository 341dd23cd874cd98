// The CS_Game scene's pages (game HUD, pause, single and two-player results) and the tutorial's seagull.
using System.Collections.Generic;
using SWS;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Make;

public static partial class GameScene
{
    static MenuController GameMenu(GameObject gc)
    {
        // The HUD page is given no buttons, so Page stores an empty button list for it.
        MenuComponent_Game menu = Page<MenuComponent_Game>(gc, "Menu_Game");
        GameObject go = menu.gameObject;

        GameObject box = Model("ContainerBox", go, "ContainerRed");
        box.AddComponent<ParticleSystem>();
        // A red container model with particles and a Light that starts disabled.
        box.AddComponent<Light>().enabled = false;
        Set(menu, "containerBox", box);
        // Display returns the GameObject; containerCount takes that object as it is, while the
        // arrays below take the component from it.
        Set(menu, "containerCount", Display<UI_StringDisplay>(go, "ContainerCount", "ContainerScoreChange"));
        // Each player's slot hears its item through its own event, GetItemP1 or GetItemP2.
        Set(menu, "ui_ItemSlotsP1", ItemSlot(go, "ItemSlot_P1", "GetItemP1"));
        Set(menu, "ui_ItemSlotsP2", ItemSlot(go, "ItemSlot_P2", "GetItemP2"));
        Set(menu, "activeItem", Obj("ActiveItem", go).AddComponent<Image>());
        Set(menu, "GO_MarkerP1", Marker(go, "Marker_P1"));
        Set(menu, "GO_MarkerP2", Marker(go, "Marker_P2"));

        // One object per game mode plus one for two players: score and turn-count displays.
        GameObject arcade = Obj("Mode_Arcade", go);
        GameObject survival = Obj("Mode_Survival", go);
        GameObject together = Obj("Mode_Together", go);
        GameObject remaining = Obj("Remaining", together);
        // obj_Modes runs arcade, survival, two-player, while ui_Scores holds only the arcade and
        // survival scores, both listening to ScoreChange.
        Set(menu, "obj_Modes", new[] { arcade, survival, together });
        Set(menu, "GO_Remaining", remaining);
        Set(menu, "ui_Scores", new[] { Display<UI_IntDisplay>(arcade, "Score", "ScoreChange").GetComponent<UI_IntDisplay>(),
                                       Display<UI_IntDisplay>(survival, "Score", "ScoreChange").GetComponent<UI_IntDisplay>() });
        // Turn counts come from survival and from the two-player Remaining child, both listening
        // to the event named None.
        Set(menu, "ui_ConCounts", new[] { Display<UI_StringDisplay>(survival, "TurnCount", "None").GetComponent<UI_StringDisplay>(),
                                          Display<UI_StringDisplay>(remaining, "TurnCount", "None").GetComponent<UI_StringDisplay>() });

        FlowText flow = Obj("FlowText", go).AddComponent<FlowText>();
        // The flow text's texSwitchHeadset is a plain UI_Text label under it.
        flow.texSwitchHeadset = Label(flow.gameObject);
        Set(menu, "flowText", flow);
        return menu;
    }

    static MenuController PauseMenu(GameObject gc)
    {
        // Buttons run Resume, Retry, Quit from top to bottom; Quit, being last, is the back
        // button, and Retry's -2 leaves its label to the page.
        Menu_Game_Pause_Single menu = Page<Menu_Game_Pause_Single>(gc, "Menu_Pause", ("Button_Resume", 7), ("Button_Retry", -2), ("Button_Quit", 5));
        menu.UIText_Tip = Label(menu.gameObject, "UIText_Tip");
        return menu;
    }

    static MenuController ResultMenu(GameObject gc)
    {
        // Retry above Quit, with Quit as the back button.
        Menu_Game_Result_Single menu = Page<Menu_Game_Result_Single>(gc, "Menu_Result", ("Button_Retry", -2), ("Button_Quit", 5));
        GameObject go = menu.gameObject;
        Set(menu, "parentOfLeader", Obj("LeaderPosition", go).transform);
        Set(menu, "UIText_Result", Label(go, "UIText_Result"));
        Set(menu, "UIText_RiskBonus", Tr("UIText_RiskBonus", go.transform, 17));
        Set(menu, "UIText_ClearBonus", Tr("UIText_ClearBonus", go.transform, 18));
        Set(menu, "UIText_NewRecord", Tr("UIText_NewRecord", go.transform, 19));
        // Each display's object name is also the result page field it fills, so all five names
        // double as field names.
        foreach (string display in new[] { "UI_ContainerNum", "UI_ContainerScoreTotal", "UI_RiskBonusTotal", "UI_ClearBonusTotal", "UI_Mode" })
            Set(menu, display, Display<UI_StringDisplay>(go, display, "None").GetComponent<UI_StringDisplay>());
        Set(menu, "GO_ColorMode3", Obj("ColorMode3", go));
        Set(menu, "GO_ColorMode5", Obj("ColorMode5", go));
        Set(menu, "UI_TotalScore", Display<UI_IntDisplay>(go, "UI_TotalScore", "None").GetComponent<UI_IntDisplay>());
        // Fills light1 to light3 with Lights on the objects Light1 to Light3.
        for (int i = 1; i <= 3; i++)
            Set(menu, "light" + i, Obj("Light" + i, go).AddComponent<Light>());

        GameObject popup = Obj("UI_CoinUnlockPopup", go);
        UI_CoinUnlockPopup coin = popup.AddComponent<UI_CoinUnlockPopup>();
        Set(coin, "fireworksParticle", Obj("Fireworks", popup).AddComponent<ParticleSystem>());
        Image bar = Obj("UI_ScoreIndicator", popup).AddComponent<Image>();
        bar.type = Image.Type.Filled;
        bar.fillAmount = 0;
        Set(coin, "UI_ScoreIndicator", bar);
        Set(coin, "coins", new[] { Obj("Coin1", popup), Obj("Coin2", popup), Obj("Coin3", popup) });
        // The score bar is a filled Image starting at 0 next to three coin objects, and the whole
        // popup starts inactive.
        popup.SetActive(false);
        Set(menu, "UI_CoinUnlockPopup", coin);
        return menu;
    }

    static MenuController ResultMultiMenu(GameObject gc)
    {
        // Rematch above Quit, with Quit as the back button.
        Menu_Game_Result_Multi menu = Page<Menu_Game_Result_Multi>(gc, "Menu_Result_Multi", ("Button_Rematch", 20), ("Button_Quit", 5));
        menu.UIText_ResultP1 = Label(menu.gameObject, "UIText_ResultP1");
        menu.UIText_ResultP2 = Label(menu.gameObject, "UIText_ResultP2");
        // These fields are assigned directly rather than through Set.
        menu.light1 = Obj("Light1", menu.gameObject).AddComponent<Light>();
        menu.light2 = Obj("Light2", menu.gameObject).AddComponent<Light>();
        return menu;
    }

    /// <summary>A page: CanvasGroup, the page's MenuController and its buttons top to bottom (the
    /// last is the back button), each labelled by an "Other" text, or -2 when the page sets it.</summary>
    static T Page<T>(GameObject parent, string name, params (string name, int label)[] buttons) where T : MenuController
    {
        GameObject go = Obj(name, parent);
        // The CanvasGroup is added before the MenuController component.
        go.AddComponent<CanvasGroup>();
        T menu = go.AddComponent<T>();
        UI_ContainerButton[] list = new UI_ContainerButton[buttons.Length];
        for (int i = 0; i < buttons.Length; i++)
        {
            // Each button comes from MainScene.Button with the BGContainer_Red background and the
            // given label number.
            list[i] = MainScene.Button<UI_ContainerButton>(go.transform, buttons[i].name, buttons[i].label, "BGContainer_Red");
            // Buttons step 12 units down, so the third, i = 2, sits at y -24.
            list[i].transform.localPosition = new Vector3(0, -12f * i, 0);
        }
        // Chain gets the buttons' GameObjects in top-to-bottom order, the same order stored in
        // m_ContainerButtons.
        Chain(System.Array.ConvertAll(list, b => b.gameObject));
        Set(menu, "m_ContainerButtons", list);
        return menu;
    }

    /// <summary>A display (UI_IntDisplay, UI_StringDisplay, UI_NextTarget) with its "UI_Text" child, listening to an event.</summary>
    static GameObject Display<T>(GameObject parent, string name, string eventToListen) where T : MessageBehaviour
    {
        GameObject go = Obj(name, parent);
        T display = go.AddComponent<T>();
        // UI_Text and EventToListen are set by name on the new T.
        Set(display, "UI_Text", Label(go));
        Set(display, "EventToListen", eventToListen);
        return go;
    }

    static UI_ItemSlot ItemSlot(GameObject parent, string name, string itemEvent)
    {
        GameObject go = Obj(name, parent);
        // The slot's own ParticleSystem is added but wired to no field here.
        go.AddComponent<ParticleSystem>();
        UI_ItemSlot slot = go.AddComponent<UI_ItemSlot>();
        Set(slot, "UI_Image", Obj("UI_Image", go).AddComponent<Image>());
        Set(slot, "UI_Text", Label(go, "UI_ItemName"));
        Set(slot, "UI_Text2", Label(go, "UI_ItemExplanation"));
        Light alarm = Obj("AlarmLight", go).AddComponent<Light>();
        // The alarm light starts disabled.
        alarm.enabled = false;
        Set(slot, "AlarmLight", alarm);
        Set(slot, "rotateEffect", Obj("Rotator", go).AddComponent<BGFX_sineRotate>());
        // What the gaze or remote points at to use the held item.
        Obj("Container_red_ItemSlot", go, "VIVE_OTHER").AddComponent<BoxCollider>();
        // An ItemState display on the slot listens to the slot's item event.
        Display<UI_NextTarget>(go, "ItemState", itemEvent);
        return slot;
    }

    static GameObject Marker(GameObject parent, string name)
    {
        GameObject go = Obj(name, parent);
        // The marker carries a sine-scale effect and particles.
        go.AddComponent<BGFX_sineScale>();
        go.AddComponent<ParticleSystem>();
        return go;
    }

    //===========================================================
    // Tutorial: the seagull's EventReceiver under its parent
    //===========================================================
    static void Tutorial(GameController gc)
    {
        GameObject parent = Obj("Tutorial");
        GameObject seagull = Obj("Seagull", parent);
        // The seagull starts at (0, 30, -40), the same y and z that Spline gives its waypoints.
        seagull.transform.position = new Vector3(0, 30, -40);

        EventReceiver er = Obj("EventReceiver", parent).AddComponent<EventReceiver>();
        Set(er, "GC", gc);
        Set(er, "SeagullAnimator", seagull.AddComponent<Animator>());
        // Each Spline call adds a splineMove to the same seagull, so it carries two: 8 points for
        // arcade and 4 for survival.
        Set(er, "SplineMove_ARCADE", Spline(seagull, parent, "Path_Arcade", 8, er));
        Set(er, "SplineMove_SURVIVAL", Spline(seagull, parent, "Path_Survival", 4, er));

        GameObject bubble = Obj("SpeechBubble", parent);
        SpeechBubble speech = bubble.AddComponent<SpeechBubble>();
        // The bubble gets a label, the seagull's transform and a ButtonA object.
        speech.UI_Text = Label(bubble);
        speech.Seagull = seagull.transform;
        speech.buttonA = Obj("ButtonA", bubble);
        Set(er, "speechBubble", speech);

        GameObject pad = Obj("UI_XboxController", parent);
        UI_XboxController xbox = pad.AddComponent<UI_XboxController>();
        xbox.Guide_X = Obj("Guide_X", pad);
        xbox.Guide_LS = Obj("Guide_LS", pad);
        xbox.Guide_RT = Obj("Guide_RT", pad);
        xbox.Guide_RB = Obj("Guide_RB", pad);
        // Guides for the gamepad's X, left stick, RT and RB, plus a guide particle.
        xbox.GuideParticle = Obj("GuideParticle", pad).AddComponent<ParticleSystem>();
        Set(er, "controller_gamepad", xbox);

        GameObject remote = Obj("UI_RemoteController", parent);
        UI_RemoteController rc = remote.AddComponent<UI_RemoteController>();
        rc.Guide_Trigger = Obj("Guide_Trigger", remote);
        rc.Guide_Touchpad = Obj("Guide_Touchpad", remote);
        rc.Guide_TouchpadPress = Obj("Guide_TouchpadPress", remote);
        // Trigger, touchpad and touchpad-press guides for the remote, plus a guide particle.
        rc.GuideParticle = Obj("GuideParticle", remote).AddComponent<ParticleSystem>();
        Set(er, "controller_remote", rc);

        // Children 0-3: stick arrows (left, front, back, right); 4-5: RB/RT arrows.
        GameObject arrows = Obj("Arrows", parent);
        foreach (string arrow in new[] { "Arrow_Left", "Arrow_Front", "Arrow_Back", "Arrow_Right", "Arrow_Up", "Arrow_Down" })
        {
            GameObject go = Obj(arrow, arrows);
            go.AddComponent<Image>();
            // Each arrow carries an Image and a BGFX_Button.
            go.AddComponent<BGFX_Button>();
        }
        // The arrow group starts hidden.
        arrows.SetActive(false);
        Set(er, "parentArrows", arrows.transform);
    }

    /// <summary>A spline for the seagull whose every waypoint event calls EventReceiver.OnPointEnter.</summary>
    static splineMove Spline(GameObject mover, GameObject parent, string name, int points, EventReceiver er)
    {
        GameObject pathGo = Obj(name, parent);
        PathManager path = pathGo.AddComponent<PathManager>();
        // The waypoint array and the event list both end up with one entry per point, in the same
        // order.
        path.waypoints = new Transform[points];
        splineMove move = mover.AddComponent<splineMove>();
        move.pathContainer = path;
        move.events = new List<UnityEvent>();
        for (int i = 0; i < points; i++)
        {
            path.waypoints[i] = Obj("Waypoint" + i, pathGo).transform;
            // World positions step 8 units along x from -20 at y 30, z -40, so an 8-point path
            // spans x -20 to 36 and a 4-point one -20 to 4.
            path.waypoints[i].position = new Vector3(-20f + 8f * i, 30f, -40f);
            UnityEvent reached = new UnityEvent();
            reached.AddListener(er.OnPointEnter);
            move.events.Add(reached);
        }
        return move;
    }
}
