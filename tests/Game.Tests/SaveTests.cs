/*
 * Checks what the game keeps in SaveData.txt under the harness's Data folder. The tests cover
 * options and progress across a quit and a second boot, the defaults when no file exists, the
 * fallback for unreadable entries, and mode buttons' coins and locks built from saved drop counts.
 * Values are written through SaveDataManager or the Options page, then "quit" and a second Boot
 * read them back. The last test also waits for the single-play page to open modes and save them.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Quadavik.SaveSystem;
using Quadavik.Achievement;
using Xunit;

public class SaveTests : GameTest
{
    static SaveDataManager Save { get { return SaveDataManager.GetInstance; } }

    /// <summary>
    /// Arcade kind of game for a given container and colour mode.
    /// </summary>
    static GameData.KindOfGame Arcade(CONTAINERMODE con, COLORMODE color) { return new GameData.KindOfGame(GAMEMODE.ARCADE, con, color); }

    static Image Img(string path) { return GameObject.Find(path).GetComponent<Image>(); }

    /// <summary>
    /// Gazing at a trophy button is enough to show its progress text.
    /// </summary>
    string ShowTrophy(string name)
    {
        Do("look Button_Achievement_" + name, "wait 0.5");
        return TextOf("Menu_Achievement/ProgressText");
    }

    // Job 14: options changed on the Options page and recorded progress survive quitting and starting again.
    [Fact]
    public void ProgressAndOptionsSurviveARestart()
    {
        Boot();
        // Lowers the sound effects to 0.9 and switches the language to German through the page
        // itself.
        Do("look Button_Options", "ovr One", "wait 1",
           "look Button_SEVolume/Collider_Left", "ovr One", "wait 1",
           "look Button_Language/Collider_Right", "ovr One", "wait 1");
        GameData.KindOfGame explosive = Arcade(CONTAINERMODE.EXPLOSIVE, COLORMODE.COLOR3);
        Save.SetData(UserData.DATATYPE.BestScore, explosive, true, 4321);
        Save.SetData(UserData.DATATYPE.DropCount, explosive, true, 21);
        Save.SetData(UserData.DATATYPE.Unlock, explosive, true, 0);
        Save.SetData(UserData.PROGRESS.MaxHeight, 700);
        Save.SetData(KEY_ACHIEVEMENT.CargoOperator);
        // Quitting writes the save file that the second Boot reads.
        Do("quit");

        Boot();
        Assert.Equal(0.9f, GD.audio.volumeSE, 3);
        // Music was never changed, so it stays at full.
        Assert.Equal(1f, GD.audio.volumeBGM, 3);
        // German labels show that the language setting was saved.
        Assert.Equal("Einzelspieler", TextOf("Menu_Main/Button_Single/UI_Text"));
        Do("look Button_Trophies", "ovr One", "wait 1");
        // The achievement set through the save shows as cleared.
        Assert.Equal("Clear", ShowTrophy("CargoOperator"));
        // Max height 700 shows as progress toward the 2000 goal.
        Assert.Equal("700/2000", ShowTrophy("TotheMoon"));
        Do("look none", "key Escape", "wait 1", "look Button_Single", "ovr One", "wait 3", "look Button_Select_2-1", "wait 0.5");
        Assert.Equal("4321", TextOf("Menu_SinglePlay/BestScore/Value"));
        Assert.False(Img("Button_Select_2-1/UI_Lock").enabled);
        // Coins are numbered from 0: 21 drops earn two coins, so Coin_0 and Coin_1 are on and
        // Coin_2 is off.
        Assert.Equal("Coin_On", Img("Button_Select_2-1/Coin_1").sprite.name);
        Assert.Equal("Coin_Off", Img("Button_Select_2-1/Coin_2").sprite.name);
    }

    // Defaults with no save file: only arcade basic 3-colour and the arcade tutorial are open; full volumes; English.
    [Fact]
    public void FirstStartUsesTheDefaults()
    {
        Boot();
        // Booting alone does not create the save file.
        Assert.False(File.Exists(Path.Combine(Data, "SaveData.txt")));
        // Of every mode, only arcade, basic, three colours starts unlocked.
        foreach (GAMEMODE mode in new[] { GAMEMODE.ARCADE, GAMEMODE.SURVIVAL })
        {
            foreach (CONTAINERMODE con in new[] { CONTAINERMODE.BASIC, CONTAINERMODE.EXPLOSIVE, CONTAINERMODE.RUBBERY, CONTAINERMODE.MIXED })
                foreach (COLORMODE color in new[] { COLORMODE.COLOR3, COLORMODE.COLOR5 })
                    Assert.Equal(mode == GAMEMODE.ARCADE && con == CONTAINERMODE.BASIC && color == COLORMODE.COLOR3,
                        Save.GetUnlockMode(new GameData.KindOfGame(mode, con, color), true));
            // Among the tutorials, only the arcade one starts open.
            Assert.Equal(mode == GAMEMODE.ARCADE, Save.GetUnlockMode(new GameData.KindOfGame(mode, CONTAINERMODE.TUTORIAL, COLORMODE.TUTORIAL), true));
        }
        Assert.Equal(1f, GD.audio.volumeBGM);
        Assert.Equal(1f, GD.audio.volumeSE);
        Assert.Equal(LANGUAGE.English, GD.regionText.language);
        Assert.Equal(0, GD.bestScore);
    }

    // A damaged save file: an unreadable number and a language index past the list fall back to the defaults.
    [Fact]
    public void DamagedSaveValuesFallBackToDefaults()
    {
        Directory.CreateDirectory(Data);
        // Entries are key=value lines: "loud" and "x" cannot be read and 9 is past the language
        // list, while 0.3 is a valid volume and is kept.
        File.WriteAllLines(Path.Combine(Data, "SaveData.txt"), new[] {
            "System.Option_BGM=loud", "System.Option_SE=0.3", "System.Option_Languages=9", "garbage line",
            "User.BestScore_Hand_ARCADE_BASIC_COLOR3=x" });
        Boot();
        Assert.Equal(1f, GD.audio.volumeBGM);
        Assert.Equal(0.3f, GD.audio.volumeSE, 3);
        Assert.Equal(LANGUAGE.English, GD.regionText.language);
        Do("look Button_Single", "ovr One", "wait 1");
        // An unreadable best score shows as 0.
        Assert.Equal("0", TextOf("Menu_SinglePlay/BestScore/Value"));
        // The damaged lines cause no recorded exceptions.
        Assert.Empty(StandIn.Exceptions);
    }

    // Coins: one per 10 drops, at most 3, shown only on open modes, summed on the page; locked modes
    // show the padlock from the save, then the page unlocks them with the unlock effect.
    [Fact]
    public void ModeButtonsShowCoinsFromDropCountsAndLocksFromTheSave()
    {
        Boot();
        int[] drops = { 9, 10, 25, 40 };   // 1-1, 2-1, 3-1, 4-1: 0, 1, 2, 3 coins
        CONTAINERMODE[] cons = { CONTAINERMODE.BASIC, CONTAINERMODE.EXPLOSIVE, CONTAINERMODE.RUBBERY, CONTAINERMODE.MIXED };
        for (int i = 0; i < 4; i++)
        {
            // Drop counts are saved for the four arcade three-colour modes, and each is marked
            // open.
            Save.SetData(UserData.DATATYPE.DropCount, Arcade(cons[i], COLORMODE.COLOR3), true, drops[i]);
            Save.SetData(UserData.DATATYPE.Unlock, Arcade(cons[i], COLORMODE.COLOR3), true, 0);
        }
        Save.SetData(UserData.DATATYPE.DropCount, Arcade(CONTAINERMODE.BASIC, COLORMODE.COLOR5), true, 30);   // 1-2 stays locked
        Do("quit");

        Boot();
        Do("look Button_Single", "ovr One", "wait 1");
        for (int i = 0; i < 4; i++)
        {
            string button = "Button_Select_" + (i + 1) + "-1/";
            Assert.False(Img(button + "UI_Lock").enabled);
            for (int c = 0; c < 3; c++)
                Assert.Equal(c < i ? "Coin_On" : "Coin_Off", Img(button + "Coin_" + c).sprite.name);
        }
        Assert.True(Img("Button_Select_1-2/UI_Lock").enabled);
        // A locked mode hides its coins.
        Assert.False(Img("Button_Select_1-2/Coin_0").enabled);
        // 0 + 1 + 2 + 3 coins from the open modes plus 3 from the locked 1-2 make 9, out of 16
        // modes × 3 = 48.
        Assert.Equal("9/48", TextOf("Menu_SinglePlay/CoinCount"));

        Do("wait 3");   // the unlock effect opens the locked modes and saves them open
        Assert.False(Img("Button_Select_1-2/UI_Lock").enabled);
        // Once opened, 1-2 shows the three coins its 30 drops earned.
        Assert.Equal("Coin_On", Img("Button_Select_1-2/Coin_2").sprite.name);
        // The unlock is also written to the save.
        Assert.True(Save.GetUnlockMode(Arcade(CONTAINERMODE.BASIC, COLORMODE.COLOR5), true));
    }
}
