/*
 * Boots the game through the test harness and drives its menus by gaze, pad, key and controller
 * commands. The tests check the current menu's name, on-screen texts, saved options and scene
 * changes. Each test starts with Boot, then reads state through MenuManager, GD, SaveDataManager
 * and the StandIn recorder. Do also returns the output of "screen" commands, which some tests
 * search for object and material names.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Quadavik.SaveSystem;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Escape makes the part match literally, so this counts non-overlapping plain occurrences.
    /// </summary>
    static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }

    string Menu() { return Find<MenuManager>().GetCurrentMenu().name; }

    // Job 1: the licence check is refused and logged; texts, tower data, fonts and sounds are loaded.
    [Fact]
    public void BootLogsTheRefusedLicenceAndLoadsTheData()
    {
        // Console output is captured so the boot log can be searched afterwards.
        TextWriter stdout = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // The finally restores the real console even if Boot throws, so later tests still write to
        // it.
        try { Boot(); } finally { Console.SetOut(stdout); }
        Assert.Contains("[Oculus] Oculus Leaderboards Init Error1", log.ToString());
        Assert.False(GD.isEntitlementChecked);
        Assert.Equal("Single Play", TextOf("Menu_Main/Button_Single/UI_Text"));
        // This is the same font the Korean language switches titles to in the options test.
        Assert.Equal("BusanFont", GD.font[1].name);
        Do("look Button_Options", "ovr One", "wait 1");   // pressing plays Push_000/Push_001: throws if sounds were not loaded
        Assert.Equal("Menu_Option", Menu());
    }

    // Job 2: every main-menu button opens its page or acts; Back returns; the description follows the selection.
    [Fact]
    public void MainMenuButtonsOpenTheirPagesAndBackReturns()
    {
        Boot();
        // Gaze alone, without a press, is enough to change the mode description.
        Do("look Button_Single", "wait 0.2");
        string single = TextOf("Menu_Main/UI_ModeDescription");
        Do("look Button_Options", "wait 0.2");
        Assert.NotEqual(single, TextOf("Menu_Main/UI_ModeDescription"));
        Assert.Equal("Change music, sound and language.", TextOf("Menu_Main/UI_ModeDescription"));

        // Each row gives the button, the page it must open and the command that goes back, so both
        // the Escape key and pad Action2 are exercised.
        string[,] pages = { { "Button_Single", "Menu_SinglePlay", "key Escape" }, { "Button_Multi", "Menu_Multiplayer", "pad Action2" },
                            { "Button_Trophies", "Menu_Achievement", "key Escape" }, { "Button_Options", "Menu_Option", "pad Action2" } };
        for (int i = 0; i < pages.GetLength(0); i++)
        {
            Do("look " + pages[i, 0], "ovr One", "wait 3");   // the single page plays its unlock effects first
            Assert.Equal(pages[i, 1], Menu());
            // Gaze is cleared before the back command, then one second passes before the menu is
            // checked.
            Do("look none", pages[i, 2], "wait 1");
            Assert.Equal("Menu_Main", Menu());
        }
        Do("look Button_Survival", "ovr One", "wait 1");   // kept locked
        Assert.Equal("Menu_Main", Menu());
        Do("look Button_Quit", "ovr One", "wait 1");
        // Quitting goes through the StandIn recorder and writes the save file.
        Assert.True(StandIn.QuitRequested);
        Assert.True(File.Exists(Path.Combine(Data, "SaveData.txt")));
    }

    // Job 3: labels, best score, tower preview, day/night, leaderboard per mode, left/right, Select starts.
    [Fact]
    public void ModeSelectShowsTheSelectedModeAndStartsIt()
    {
        Boot();
        // Pre-sets the arcade, explosive, three-colour best score that the page must show for 2-1.
        SaveDataManager.GetInstance.SetData(UserData.DATATYPE.BestScore,
            new GameData.KindOfGame(GAMEMODE.ARCADE, CONTAINERMODE.EXPLOSIVE, COLORMODE.COLOR3), true, 4321);
        Do("look Button_Single", "ovr One", "wait 4");
        // The first number is the container mode. The second is 1 and 2 for arcade with three and
        // five colours, and 3 and 4 for survival; T marks the tutorials.
        string[] labels = { "1-1", "2-1", "3-1", "4-1", "1-2", "2-2", "3-2", "4-2", "1-3", "2-3", "3-3", "4-3", "1-4", "2-4", "3-4", "4-4", "T-1", "T-2" };
        foreach (string label in labels)
            Assert.Equal(label, TextOf("Button_Select_" + label + "/UI_Level"));

        Do("look Button_Select_1-1", "wait 0.5");
        string tower = Do("screen UI_ContainerTower_Mini");
        // The basic three-colour preview has neither gas containers nor purple boxes.
        Assert.Equal(0, Count(tower, "/GasContainer:"));
        Assert.Equal(0, Count(tower, "ContainerPurple"));
        Do("look none", "key RightArrow", "wait 0.5");   // along the row to 2-1
        Assert.Equal("Button_Select_2-1", Find<MenuManager>().selectedButton.name);
        Assert.Equal("Explosive", TextOf("Menu_SinglePlay/ModeName"));
        // The value set before the page opened is what the explosive button shows.
        Assert.Equal("4321", TextOf("Menu_SinglePlay/BestScore/Value"));
        Assert.Equal("Mode 2-1", TextOf("Leaderboard/Board/Title"));
        // The explosive preview includes gas containers.
        Assert.True(Count(Do("screen UI_ContainerTower_Mini"), "/GasContainer:") > 0);
        Do("look Button_Select_1-2", "wait 0.5");
        // 1-2 uses five colours, so purple boxes appear in its preview.
        Assert.True(Count(Do("screen UI_ContainerTower_Mini"), "ContainerPurple") > 0);
        Assert.False(Find<DayNightChanger>().isNight);

        Do("look Button_Select_3-3", "wait 0.5");   // survival: night
        Assert.True(Find<DayNightChanger>().isNight);
        Assert.Equal("Survival", TextOf("Menu_SinglePlay/GameModeTitle"));
        Assert.Equal("MainImage_Night_2", GameObject.Find("Menu_SinglePlay/MainImage").GetComponent<Image>().sprite.name);
        Assert.Equal("Mode 3-3", TextOf("Leaderboard/Board/Title"));
        Do("look Button_Select_T-1", "wait 0.5");   // back to day; no board for the tutorial
        Assert.False(Find<DayNightChanger>().isNight);
        Assert.Equal("Tutorial", TextOf("Menu_SinglePlay/ModeName"));
        // GameObject.Find returns only active objects, so null here means the board title is
        // hidden.
        Assert.Null(GameObject.Find("Leaderboard/Board/Title"));

        // Pressing a mode button loads the game scene with that mode's settings already in GD.
        Do("look Button_Select_2-1", "ovr One", "wait 2");
        Assert.Equal("CS_Game", SceneManager.GetActiveScene().name);
        Assert.Equal(GAMEMODE.ARCADE, GD.gameMode);
        Assert.Equal(CONTAINERMODE.EXPLOSIVE, GD.containerMode);
        // Nothing on the way raised an exception recorded by StandIn.
        Assert.Empty(StandIn.Exceptions);
    }

    // Job 12: volumes step by 0.1 (clamped) and are saved; the language cycles, texts and the Korean font change.
    [Fact]
    public void OptionsChangeVolumesAndLanguageAndSaveThem()
    {
        Boot();
        SaveDataManager save = SaveDataManager.GetInstance;
        Do("look Button_Options", "ovr One", "wait 1");
        Assert.Equal("English", TextOf("Button_Language/UI_Text"));
        // One step left lowers the music from full to 0.9.
        Do("look Button_BGMVolume/Collider_Left", "ovr One", "wait 1");
        Do("look Button_SEVolume/Collider_Right", "ovr One", "wait 1");   // already full
        Assert.Equal(0.9f, GD.audio.volumeBGM, 3);
        // The new volume is saved immediately, not only applied.
        Assert.Equal(0.9f, save.GetDataToValue<float>(SystemData.DATATYPE.Option, SystemData.OPTION.BGM), 3);
        Assert.Equal(1f, save.GetDataToValue<float>(SystemData.DATATYPE.Option, SystemData.OPTION.SE), 3);

        // One step right moves from English to German, and page titles follow at once.
        Do("look Button_Language/Collider_Right", "ovr One", "wait 1");
        Assert.Equal("Deutsch", TextOf("Button_Language/UI_Text"));
        Assert.Equal("Optionen", TextOf("Menu_Option/Panel/Title"));
        for (int i = 0; i < 5; i++) Do("ovr One", "wait 1");   // to Korean, the last; one more press stays
        Assert.Equal(LANGUAGE.Korean, GD.regionText.language);
        // Korean is stored as language index 5.
        Assert.Equal(5, save.GetDataToValue<int>(SystemData.DATATYPE.Option, SystemData.OPTION.Languages));
        Text title = GameObject.Find("Menu_Option/Panel/Title").GetComponent<Text>();
        Assert.Equal("BusanFont", title.font.name);
        // The title changes away from the German text when the language becomes Korean.
        Assert.NotEqual("Optionen", title.text);
    }

    // Job 13: credits fade in and out in turn, horn and fireworks, then the main menu; two presses skip.
    [Fact]
    public void CreditsPlayThroughAndCanBeSkipped()
    {
        Boot();
        // Four seconds cover loading the credits scene; gaze is cleared so no button is under it.
        Do("look Button_Credits", "ovr One", "wait 4", "look none");
        Assert.Equal("CS_Credit", SceneManager.GetActiveScene().name);
        CanvasGroup first = GameObject.Find("CreditBoard/Credit_0").GetComponent<CanvasGroup>();
        CanvasGroup second = GameObject.Find("CreditBoard/Credit_1").GetComponent<CanvasGroup>();
        Assert.True(first.alpha > 0.9f);
        Assert.Equal(0f, second.alpha);
        // After twenty seconds the first card has faded out and the second has faded in.
        Do("wait 20");
        Assert.Equal(0f, first.alpha);
        Assert.True(second.alpha > 0.9f);
        Do("wait 70");
        // Fireworks appear after the cards.
        Assert.True(GameObject.Find("Firework_0") != null);
        Do("wait 40");
        // The full run ends back in the main scene on the main menu.
        Assert.Equal("CS_Main", SceneManager.GetActiveScene().name);
        Assert.Equal("Menu_Main", Menu());

        // This time two presses, one second apart, follow the load; five seconds later the main
        // scene is back, well before a full run.
        Do("look Button_Credits", "ovr One", "wait 4", "look none", "ovr One", "wait 1", "ovr One", "wait 5");
        Assert.Equal("CS_Main", SceneManager.GetActiveScene().name);
        Assert.Empty(StandIn.Exceptions);
    }
}
