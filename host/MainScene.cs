using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Quadavik.Achievement;
using static Make;

/// <summary>
/// CS_Main: camera rig, day/night, lamps and platform, and MenuManager whose children 0-4 are the
/// pages Menu_Main, Menu_SinglePlay, Menu_Multiplayer, Menu_Achievement, Menu_Option.
/// </summary>
public static class MainScene
{
    static readonly string[] Colors = { "Red", "Green", "Blue", "Yellow", "Purple" };

    public static void Build()
    {
        EventSystem es = Rig.Scene();
        Add<DayNightChanger>("DayNightChanger");
        Add<SceneStarter>("SceneStarter");
        Lamp("StreetLamp_0", new Vector3(-20, 0, 10));
        Lamp("StreetLamp_1", new Vector3(20, 0, 10));
        Platform("ContainerPlatform", null);
        Transform anchor = Go("LeaderAnchor", null, new Vector3(30, 10, 20)).transform;

        GameObject root = Go("MenuManager", null, new Vector3(0, 0, 30));
        MenuManager mm = root.AddComponent<MenuManager>();
        Set(mm, "UIEventSystem", es);
        Set(mm, "parentOfLeader", anchor);
        MainPage(root.transform);
        SinglePage(root.transform);
        MultiPage(root.transform);
        AchievementPage(root.transform);
        OptionPage(root.transform);
    }

    public static void Lamp(string name, Vector3 pos)
    {
        StreetLamp lamp = Go(name, null, pos).AddComponent<StreetLamp>();
        lamp.lampMat = new[] { Mat("Lamp_Off"), Mat("Lamp_On") };
        lamp.renderer_lamp = Mesh("Lamp", lamp.transform, "Lamp_Off");
        lamp.renderer_light1 = Mesh("Light1", lamp.transform, "LampLight");
        lamp.renderer_light2 = Mesh("Light2", lamp.transform, "LampLight");
    }

    public static ContainerPlatform Platform(string name, Transform parent)
    {
        ContainerPlatform platform = Add<ContainerPlatform>(name, parent);
        platform.searchLights = new[] { Add<Light>("SearchLight_0", platform.transform), Add<Light>("SearchLight_1", platform.transform) };
        return platform;
    }

    static GameObject Page<T>(Transform parent, string name, out T menu) where T : MenuController
    {
        GameObject page = Ui(name, parent);
        page.AddComponent<CanvasGroup>();
        menu = page.AddComponent<T>();
        return page;
    }

    /// <summary>
    /// A menu button with the children UI_ContainerButton finds (UI_Selection, UI_Lock, Container,
    /// UI_Text, UI_Arrows when it takes left/right), VIVE-tagged child colliders, a UI Button and an
    /// EventTrigger whose Select / Deselect / Submit run OnSelect / OnDeselect / OnSubmit.
    /// </summary>
    public static T Button<T>(Transform parent, string name, int label, string material, bool sides = false, string tag = null) where T : UI_ContainerButton
    {
        GameObject go = Go(name, parent, tag);
        Transform t = go.transform;
        Img("UI_Selection", t, "Selection");
        Img("UI_Lock", t, "Lock");
        if (material != null) Mesh("Container", t, material);
        // label: entry of the XML's "Other" texts, -2 a text the menu sets, -1 none.
        if (label >= 0) Tr("UI_Text", t, label);
        else if (label == -2) Txt("UI_Text", t);
        Col("Collider_Submit", t, "VIVE_SUBMIT");
        if (sides)
        {
            Txt("UI_Arrows", t);
            Col("Collider_Left", t, "VIVE_LEFT");
            Col("Collider_Right", t, "VIVE_RIGHT");
        }
        go.AddComponent<Button>();
        T b = go.AddComponent<T>();
        On(go, EventTriggerType.Select, e => b.OnSelect());
        On(go, EventTriggerType.Deselect, e => b.OnDeselect());
        On(go, EventTriggerType.Submit, e => b.OnSubmit(e));
        return b;
    }

    static UI_ContainerButton Plain(Transform parent, string name, int label, int color, bool sides = false, string tag = null)
    {
        return Button<UI_ContainerButton>(parent, name, label, "BGContainer_" + Colors[color], sides, tag);
    }

    static List<GameObject> Objects(IEnumerable<UI_ContainerButton> buttons)
    {
        List<GameObject> list = new List<GameObject>();
        foreach (UI_ContainerButton b in buttons) list.Add(b.gameObject);
        return list;
    }

    static void MainPage(Transform parent)
    {
        Menu_Main menu;
        Transform p = Page(parent, "Menu_Main", out menu).transform;
        Txt("Title", p, "QUADAVIK");
        Set(menu, "UI_ModeDescription", Txt("UI_ModeDescription", p));
        string[] buttons = { "Button_Single", "Button_Survival", "Button_Multi", "Button_Trophies", "Button_Options", "Button_Credits", "Button_Quit" };
        int[] labels = { 10, 1, 2, 3, 4, 11, 5 };
        UI_ContainerButton[] all = new UI_ContainerButton[buttons.Length];
        for (int i = 0; i < all.Length; i++)
        {
            all[i] = Plain(p, buttons[i], labels[i], i % 5);
            On(all[i].gameObject, EventTriggerType.Select, e => menu.ShowDescriptionText());
        }
        Set(menu, "m_ContainerButtons", all);
        Chain(Objects(all));
    }

    static void SinglePage(Transform parent)
    {
        Menu_SinglePlay menu;
        Transform p = Page(parent, "Menu_SinglePlay", out menu).transform;
        Set(menu, "GO_Title", new[] { Tr("Title_GameMode", p, 44).gameObject, Tr("Title_Controller", p, 45).gameObject });
        Set(menu, "GO_Color", new[] { Img("ColorMark_3", p, "Color3").gameObject, Img("ColorMark_5", p, "Color5").gameObject });
        Set(menu, "ui.img_MainTitle", Img("MainImage", p));
        Set(menu, "ui.img_Controller", Img("ControllerImage", p));
        Set(menu, "ui.UI_ContainerNum", Txt("CoinCount", p));
        Set(menu, "ui.UI_BestScore", Txt("Value", Ui("BestScore", p).transform));
        Set(menu, "ui.tex_Title", Txt("GameModeTitle", p));
        Set(menu, "ui.tex_Description", Txt("Description", p));
        Set(menu, "ui.tex_ModeName", Txt("ModeName", p));
        Set(menu, "ui.tex_Controller", Txt("ControllerName", p));
        Set(menu, "sprites.spr_Coins", new[] { Spr("Coin_On"), Spr("Coin_Off") });
        Set(menu, "sprites.spr_MainImageMorning", Sprs("MainImage_Day_", 5));
        Set(menu, "sprites.spr_MainImageNight", Sprs("MainImage_Night_", 5));
        Set(menu, "toggle", Ui("Toggle", p).AddComponent<Toggle>());
        Set(menu, "controllerButtons", new UI_ContainerButton[0]);
        Set(menu, "towerMini", Tower(p));

        GameObject select = Go("SelectMode", p);
        Set(menu, "selectMode", select);
        Transform grid = Go("ModeButtons", select.transform).transform;
        Set(menu, "modeButtons", grid);
        // Buttons 0-15: game mode x 8 + colour x 4 + container, labelled as UI_ModeButton labels them.
        List<UI_ContainerButton> all = new List<UI_ContainerButton>();
        for (int mode = 0; mode < 2; mode++)
            for (int color = 0; color < 2; color++)
                for (int con = 0; con < 4; con++)
                    all.Add(Mode(grid, string.Format("Button_Select_{0}-{1}", con + 1, mode * 2 + color + 1), con, new Vector3(con * 12 - 18, 30 - (mode * 2 + color) * 10, 0)));
        all.Add(Mode(grid, "Button_Select_T-1", 0, new Vector3(-30, 10, 0)));
        all.Add(Mode(grid, "Button_Select_T-2", 0, new Vector3(-30, -10, 0)));
        all.Add(Plain(p, "Button_LocalBack", 6, 0));
        Set(menu, "m_ContainerButtons", all);

        List<GameObject> go = Objects(all);
        for (int i = 0; i < 16; i++)
        {
            int row = i / 4, col = i % 4;
            Nav(go[i], col > 0 ? go[i - 1] : go[16 + row / 2], col < 3 ? go[i + 1] : null,
                row > 0 ? go[i - 4] : null, row < 3 ? go[i + 4] : go[16]);
        }
        Nav(go[16], null, go[0], go[12], go[17]);
        Nav(go[17], null, go[8], go[16], go[18]);
        Nav(go[18], null, null, go[17], null);
    }

    static UI_ModeButton Mode(Transform parent, string name, int container, Vector3 pos)
    {
        UI_ModeButton b = Button<UI_ModeButton>(parent, name, -1, null);
        Transform t = b.transform;
        t.localPosition = pos;
        Set(b, "UI_Lock", t.Find("UI_Lock").GetComponent<Image>());
        Set(b, "tex_Level", Txt("UI_Level", t));
        Set(b, "Coins", new[] { Img("Coin_0", t), Img("Coin_1", t), Img("Coin_2", t) });
        string[] kinds = { "Basic", "Explosive", "Rubbery", "Mixed" };
        GameObject[] containers = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            containers[i] = Mesh("Container_" + kinds[i], t, "BGContainer_Red").gameObject;
            containers[i].SetActive(i == container);
        }
        Set(b, "menuContainers", containers);
        BGFX_sineRotate wobble = b.gameObject.AddComponent<BGFX_sineRotate>();
        wobble.waveSpeed = 4f;
        wobble.waveAmplitude = 5f;
        wobble.enabled = false;
        Set(b, "sineRotate", wobble);
        return b;
    }

    static UI_ContainerTower_Mini Tower(Transform parent)
    {
        GameObject go = Go("UI_ContainerTower_Mini", parent, new Vector3(40, 0, 0));
        UI_ContainerTower_Mini tower = go.AddComponent<UI_ContainerTower_Mini>();
        tower.GO_ZoneProps = new GameObject[0];
        tower.GO_Searchlight = Add<Light>("Searchlight", go.transform).gameObject;
        tower.UI_ContainerTower = Go("Tower", go.transform);
        tower.UI_UnlockMode = Ui("UnlockMode", go.transform);
        Tr("Text1", tower.UI_UnlockMode.transform, 36);
        tower.UI_UnlockMode_Text2 = Txt("Text2", tower.UI_UnlockMode.transform);
        tower.CBC = Go("CBC", tower.UI_ContainerTower.transform);
        for (int i = 0; i < 30; i++)
        {
            ContainerBox_Mini box = Go("ContainerBox_Mini_" + i, tower.CBC.transform, new Vector3(i % 3 - 1, i / 3, 0)).AddComponent<ContainerBox_Mini>();
            box.GO_Container = Mesh("Container", box.transform, "ContainerRed", "ItemContainerTextGood").gameObject;
            box.GO_GasContainer = Mesh("GasContainer", box.transform, "ContainerRed").gameObject;
            box.GO_RubberContainer = Mesh("RubberContainer", box.transform, "ContainerRed_Rubber").gameObject;
        }
        return tower;
    }

    static void MultiPage(Transform parent)
    {
        Menu_Multiplayer menu;
        Transform p = Page(parent, "Menu_Multiplayer", out menu).transform;
        Set(menu, "tex_Title", Txt("Title", p));
        Set(menu, "tex_Discription", Txt("Description", p));
        GameObject select = Go("Panel_Select", p), local = Go("Panel_Local", p), network = Go("Panel_Network", p);
        Set(menu, "customMenus", new[] { select, local, network });
        GameObject selectTitle = Go("Title_Select", p);
        Set(menu, "uiController.title", selectTitle);
        Set(menu, "uiController.imgTitle", Img("Image", selectTitle.transform));
        Set(menu, "uiController.texTitle", Txt("Text", selectTitle.transform));
        Set(menu, "uiController.spr_Selected", new[] { Spr("Multi_Local"), Spr("Multi_Network") });
        GameObject localTitle = Go("Title_Local", p);
        Set(menu, "uiSelected.title", localTitle);
        Set(menu, "uiSelected.imgTitle", Img("Image", localTitle.transform));
        Set(menu, "uiSelected.texTitle", Txt("Text", localTitle.transform));
        Set(menu, "uiSelected.arcades", Sprs("MainImage_Day_", 5));
        Set(menu, "uiSelected.survivals", Sprs("MainImage_Night_", 5));
        Set(menu, "uiSelected.colors", new[] { Img("ColorMark_3", localTitle.transform, "Color3").gameObject, Img("ColorMark_5", localTitle.transform, "Color5").gameObject });

        Transform s = select.transform, l = local.transform;
        UI_ContainerButton[] all = {
            Plain(s, "Button_Local", 33, 0), Plain(s, "Button_Network", 34, 1), Plain(s, "Button_Back", 6, 2),
            Plain(l, "Button_Play", 9, 0), Plain(l, "Button_Mode", -2, 1, true, "MENU_BUTTON"),
            Plain(l, "Button_Color", -1, 2, true, "MENU_BUTTON"), Plain(l, "Button_Controller", -2, 3, true, "MENU_BUTTON"),
            Plain(l, "Button_LocalBack", 6, 4) };
        On(all[0].gameObject, EventTriggerType.Select, e => menu.ShowDescriptionText(1));
        On(all[1].gameObject, EventTriggerType.Select, e => menu.ShowDescriptionText(2));
        Transform color = all[5].transform;
        foreach (var kind in new[] { new { name = "3ColorMode", n = 3 }, new { name = "5ColorMode", n = 5 }, new { name = "TutorialMode", n = 1 } })
        {
            Transform group = Go(kind.name, color).transform;
            for (int i = 0; i < kind.n; i++) Mesh("Box_" + i, group, "BGContainer_" + Colors[i]);
        }
        Set(menu, "m_ContainerButtons", all);
        List<GameObject> go = Objects(all);
        Chain(go.GetRange(0, 3));
        Chain(go.GetRange(3, 5));
    }

    static void AchievementPage(Transform parent)
    {
        Menu_Achievement menu;
        Transform p = Page(parent, "Menu_Achievement", out menu).transform;
        Set(menu, "imgIcon", Img("Icon", p));
        Image fill = Img("Progress", p, "ProgressBar");
        fill.type = Image.Type.Filled;
        Set(menu, "imgProgress", fill);
        Set(menu, "textTitle", Txt("Title", p));
        Set(menu, "textDescription", Txt("Description", p));
        Set(menu, "texReward", Txt("Reward", p));
        Set(menu, "texFillbar", Txt("ProgressText", p));
        List<UI_ContainerButton> all = new List<UI_ContainerButton>();
        for (KEY_ACHIEVEMENT k = KEY_ACHIEVEMENT.CargoOperator; k < KEY_ACHIEVEMENT.END; k++)
        {
            int i = (int)k;
            UI_ModeAchievement b = Button<UI_ModeAchievement>(p, "Button_Achievement_" + k, -1, null);
            b.transform.Find("UI_Lock").GetComponent<Image>().enabled = false;   // its empty OnAwake leaves the lock as built
            b.transform.localPosition = new Vector3(i % 8 * 10 - 35, 20 - i / 8 * 10, 0);
            Set(b, "imageAchieve", Img("Icon", b.transform));
            BGFX_sineRotate wobble = b.gameObject.AddComponent<BGFX_sineRotate>();
            wobble.waveSpeed = 4f;
            wobble.waveAmplitude = 5f;
            wobble.enabled = false;
            Set(b, "sineRotate", wobble);
            all.Add(b);
        }
        all.Add(Plain(p, "Button_Back", 6, 0));
        Set(menu, "m_ContainerButtons", all);
        List<GameObject> go = Objects(all);
        int n = all.Count - 1;
        for (int i = 0; i < n; i++)
            Nav(go[i], i % 8 > 0 ? go[i - 1] : null, i % 8 < 7 && i + 1 < n ? go[i + 1] : null, i >= 8 ? go[i - 8] : null, i + 8 < n ? go[i + 8] : go[n]);
        Nav(go[n], null, null, go[n - 1], null);
    }

    static void OptionPage(Transform parent)
    {
        Menu_Option menu;
        Transform page = Page(parent, "Menu_Option", out menu).transform;
        // Child 0: the panel of texts the page hides and shows again to re-translate them; the
        // buttons stay outside it (a hidden button would stop its own submit and keep the lock).
        Transform p = Go("Panel", page).transform;
        Tr("Title", p, 4);
        string[] labels = { "Label_Music", "Label_Sound", "Label_Language", "Label_Credits", "Label_Back" };
        int[] texts = { 23, 24, 25, 11, 6 };
        for (int i = 0; i < labels.Length; i++) Tr(labels[i], p, texts[i]);
        Set(menu, "volumeBGM", Ui("Slider_BGM", p).AddComponent<Slider>());
        Set(menu, "volumeSE", Ui("Slider_SE", p).AddComponent<Slider>());
        Set(menu, "Panel_Credit", Go("Panel_Credit", page));
        UI_ContainerButton[] all = {
            Plain(page, "Button_BGMVolume", -1, 0, true, "MENU_BUTTON"), Plain(page, "Button_SEVolume", -1, 1, true, "MENU_BUTTON"),
            Plain(page, "Button_Language", -2, 2, true, "MENU_BUTTON"), Plain(page, "Button_Credits", -1, 3),
            Plain(page, "Button_Back", -1, 4) };
        Set(menu, "m_ContainerButtons", all);
        Chain(Objects(all));
    }
}
