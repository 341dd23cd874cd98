using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Quadavik.Achievement;
using static Make;

/// <summary>
/// The Start scene (the kept managers, the factory's prefabs, the leaderboard) and the Loading scene.
/// </summary>
public static class StartScene
{
    public static void Build()
    {
        Rig.Camera("Main Camera", null);
        Add<GameDataWorker>("GameDataWorker");
        Add<MessageManager>("MessageManager");
        GameObject scenes = Go("ScenesManager");
        scenes.AddComponent<FullScreenFadeAnimation>();
        scenes.AddComponent<ScenesManager>();

        ObjectFactory factory = Add<ObjectFactory>("ObjectFactory");
        factory.UIEffects = new GameObject[] { ScorePopup(), MessagePopup(), Effect("UI_Empty"), AchievementPopup() };
        factory.InGameObjects = new GameObject[] { ItemBox("ItemBox_Good", "ItemBoxGood"), ItemBox("ItemBox_Bad", "ItemBoxBad") };
        string[] effects = { "Effect_Explosion", "Effect_Clear", "Effect_2", "Effect_Landing", "Effect_Spark", "Effect_BigSpark",
            "Effect_Remove", "Effect_Splash", "Effect_8", "Effect_ItemFly", "Effect_10", "Effect_ModeUnlock" };
        factory.GameEffects = new GameObject[effects.Length];
        factory.GameEffects[0] = Explosion();
        for (int i = 1; i < effects.Length; i++) factory.GameEffects[i] = Effect(effects[i]);

        GameObject audio = Go("AudioManager");
        AudioManager manager = audio.AddComponent<AudioManager>();
        Set(manager, "myAudio", audio.AddComponent<AudioSource>());
        GameObject storage = Go("Storage", audio.transform);
        storage.SetActive(false);
        Set(manager, "storage", storage.transform);
        List<AudioClip> bgm = new List<AudioClip>();
        foreach (string n in new[] { "Main_Day", "Main_Night", "Game_Day", "Game_Night" }) bgm.Add(Clip("BGM_" + n, 120f));
        Set(manager, "BGMs", bgm);

        Leaderboard();
    }

    public static void Loading()
    {
        if (GameData.GetInstance.platform == PLATFORM.PS4) Rig.Camera("Main Camera", null);
        else Rig.Scene();
        SceneLoading loading = Add<SceneLoading>("SceneLoading");
        loading.loadingText = Tr("LoadingText", loading.transform, 46);
    }

    /// <summary>Prefab `ONSP_AudioSource`: one pooled sound effect.</summary>
    public static GameObject AudioSourcePrefab()
    {
        return StandIn.Prefab("ONSP_AudioSource", g => { g.AddComponent<AudioSource>(); g.AddComponent<SoundEffect>(); });
    }

    static void Leaderboard()
    {
        GameObject root = Go("Leaderboard");
        Leaderboard board = root.AddComponent<Leaderboard>();
        Transform t = root.transform;
        GameObject panel = Ui("Board", t);
        Set(board, "obj_Board", panel);
        Transform p = panel.transform;
        Set(board, "tex_Title2", Txt("Title", p));
        Set(board, "tex_Local", Txt("Text_Local", p, "Local"));
        Set(board, "tex_Global", Txt("Text_Global", p, "Global"));
        Set(board, "trn_Local", Go("Pos_Local", p, new Vector3(-5, 0, 0)).transform);
        Set(board, "trn_Global", Go("Pos_Global", p, new Vector3(5, 0, 0)).transform);
        Set(board, "trn_SwitchBox", Img("SwitchBox", p, "SwitchBox").transform);
        Set(board, "parentContent", Ui("Content", p).transform);
        Set(board, "imgUpDown", new[] { Img("Overlay_Up", p, "Arrow_Up"), Img("Overlay_Down", p, "Arrow_Down") });
        Col("LeaderToggle", p, "VIVE_OTHER");
        Col("LeaderUp", p, "VIVE_OTHER");
        Col("LeaderDown", p, "VIVE_OTHER");
        GameObject error = Txt("Error", t, "Offline").gameObject;
        Set(board, "obj_Error", error);
        GameObject storage = Go("Storage", t);
        storage.SetActive(false);
        Set(board, "parentStorage", storage.transform);
        Set(board, "prefebContent", StandIn.Prefab("LeaderContent", g =>
        {
            LeaderContent row = g.AddComponent<LeaderContent>();
            Set(row, "txt_Rank", Txt("Rank", g.transform));
            Set(row, "txt_name", Txt("Name", g.transform));
            Set(row, "txt_Score", Txt("Score", g.transform));
            Set(row, "img_Name", Img("NameMark", g.transform, "NameMark"));
            g.AddComponent<LayoutElement>().preferredHeight = 10f;
        }));
        panel.SetActive(false);
    }

    static GameObject ScorePopup()
    {
        return StandIn.Prefab("UI_ScorePopup", g => g.AddComponent<UI_ScorePopup>().UI_Text = Txt("Score", g.transform));
    }

    static GameObject MessagePopup()
    {
        return StandIn.Prefab("UI_MessagePopup", g =>
        {
            UI_MessagePopup popup = g.AddComponent<UI_MessagePopup>();
            popup.UIText_Title = Txt("Title", g.transform);
            popup.UIText_Content = Txt("Content", g.transform);
        });
    }

    static GameObject AchievementPopup()
    {
        return StandIn.Prefab("UI_AchievementPopup", g =>
        {
            UI_AchievementPopup popup = g.AddComponent<UI_AchievementPopup>();
            Set(popup, "UIText_Content", Txt("Content", g.transform));
            Set(popup, "UIText_anyKey", Tr("AnyKey", g.transform, 48));
            Set(popup, "UI_AchievementImage", Img("Icon", g.transform));
            Set(popup, "fireworksParticle", Particles("Fireworks", g.transform));
            Sprite[] icons = new Sprite[(int)KEY_ACHIEVEMENT.TOTAL];
            for (KEY_ACHIEVEMENT k = KEY_ACHIEVEMENT.CargoOperator; k < KEY_ACHIEVEMENT.TOTAL; k++) icons[(int)k] = Spr("Achievement_" + k);
            Set(popup, "Sprite_Achievements", icons);
        });
    }

    static GameObject ItemBox(string name, string material)
    {
        return StandIn.Prefab(name, g =>
        {
            g.AddComponent<ItemBox>();
            g.AddComponent<MeshRenderer>().sharedMaterial = Mat(material);
        });
    }

    static GameObject Effect(string name)
    {
        return StandIn.Prefab(name, g => g.AddComponent<ParticleSystem>());
    }

    static GameObject Explosion()
    {
        return StandIn.Prefab("explosionEffect", g =>
        {
            g.AddComponent<ParticleSystem>();
            g.AddComponent<Light>();
            explosionEffect e = g.AddComponent<explosionEffect>();
            e._from = 8f;
            e._to = 0f;
            e._time = 1f;
        });
    }
}
