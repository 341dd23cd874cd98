/*
 * Checks the achievement flow from end to end. Each test boots a fresh game through GameTest and
 * seeds counters in SaveDataManager. It then either plays through typed commands or calls
 * GD.achievement directly, and inspects the save, the Oculus platform data and UI text. Play holds
 * the command sequences the tests share. Its methods are static, so they take the test's Do as a
 * delegate. LoseArcade is StartArcade followed by DropWrong, so it leaves the game after a game
 * over.
 */
using System;
using System.Linq;
using Quadavik.Achievement;
using Quadavik.SaveSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Rounds and views the achievement and leaderboard tests share.</summary>
static class Play
{
    public static string Text(string path) { return Commands.Find(path).GetComponent<Text>().text; }

    /// <summary>Main menu → arcade 1-1, drops a box of a colour other than the target: GAME OVER,
    /// then the result screen has run (score recorded, popups free to show).</summary>
    public static ContainerBox LoseArcade(Func<string[], string> run)
    {
        StartArcade(run);
        return DropWrong(run);
    }

    public static void StartArcade(Func<string[], string> run)
    {
        // Each look-and-"ovr One" pair points at a menu button and activates it. The 4-second
        // waits run the game before the next command, first for the mode menu and then for stage
        // 1-1.
        run(new[] { "look Button_Single", "ovr One", "wait 4", "look Button_Select_1-1", "ovr One", "wait 4" });
    }

    public static ContainerBox DropWrong(Func<string[], string> run)
    {
        // The target colour is read from the material name of the menu's ContainerBox. A box
        // counts as wrong when "Container" plus its colorType differs from that name.
        string target = Commands.Find("Menu_Game/ContainerBox").GetComponent<Renderer>().sharedMaterial.name;
        // Only boxes 0 to 8 of Zone_0 are searched, and First throws if all nine match the target.
        ContainerBox box = Enumerable.Range(0, 9).Select(i => Commands.Find("Zone_0/ContainerBoxContainer/ContainerBox_" + i).GetComponent<ContainerBox>())
            .First(b => "Container" + b.colorType != target);
        // Substring(13) strips the 13-character "ContainerBox_" prefix, so ContainerBox_4 becomes
        // "drop 4". The 6-second wait covers the game over and the result screen.
        run(new[] { "drop " + box.name.Substring(13), "wait 6" });
        return box;
    }

    public static bool UnlockedOnOculus(KEY_ACHIEVEMENT key)
    {
        bool found = false;
        // OnComplete only registers the callback. It runs when RunCallbacks pumps the request
        // queue, so found is read after that call.
        Oculus.Platform.Achievements.GetAllProgress().OnComplete(m => found = m.Data.Any(p => p.Name == key.ToString() && p.IsUnlocked));
        Oculus.Platform.Request.RunCallbacks();
        return found;
    }
}

public class AchievementTests : GameTest
{
    SaveDataManager Save { get { return SaveDataManager.GetInstance; } }

    [Fact]
    public void AGameOverCommitsProgressUnlocksSavesSendsAndShowsThePopup()
    {
        Boot();
        Save.SetData(UserData.PROGRESS.GameOver, 29); // 29 game overs in earlier sessions
        Play.LoseArcade(Do);

        // The 29 seeded game overs plus this loss give 30, and doItAgain unlocks at that count in
        // the save and in the Oculus data.
        Assert.Equal(30, Save.GetDataToValue<int>(UserData.PROGRESS.GameOver));
        Assert.True(Save.GetUnlockAchieve(KEY_ACHIEVEMENT.doItAgain));
        Assert.True(Play.UnlockedOnOculus(KEY_ACHIEVEMENT.doItAgain));
        Assert.Equal("Do It Again", Play.Text("UI_AchievementPopup(Clone)/Content"));
        // Action1 dismisses the popup, and the test then expects the popup destroyed and the
        // controller no longer locked.
        Do("pad Action1", "wait 2");
        Assert.Null(Commands.Find("UI_AchievementPopup(Clone)"));
        Assert.False(GD.isControllerLocked);
    }

    [Fact]
    public void TrophiesPageShowsProgressOrClearAndMovesWithinARow()
    {
        Boot();
        Save.SetData(UserData.PROGRESS.CountNor, 3);
        Save.SetData(KEY_ACHIEVEMENT.doItAgain);
        Do("look Button_Trophies", "ovr One", "wait 2", "look Button_Achievement_poker", "frames 2");
        Assert.Equal(new[] { "Poker", "Drop 200 normal containers.", "3/200", "5000" },
            new[] { "Title", "Description", "ProgressText", "Reward" }.Select(t => Play.Text("Menu_Achievement/" + t)));
        // 3 of 200 drops gives a fill of 3 / 200 = 0.015, compared to three decimal places.
        Assert.Equal(0.015f, Commands.Find("Menu_Achievement/Progress").GetComponent<Image>().fillAmount, 3);

        Do("look Button_Achievement_doItAgain", "frames 2");
        Assert.Equal("Clear", Play.Text("Menu_Achievement/ProgressText"));

        // CraneExpert (7) ends the first row, CargoMaster (8) starts the second
        Do("look Button_Achievement_CraneExpert", "frames 2", "look none", "key RightArrow");
        Assert.Equal("Button_Achievement_CraneExpert", Find<MenuManager>().selectedButton.name);
        Do("key LeftArrow");
        Assert.Equal("Button_Achievement_RubberExpert", Find<MenuManager>().selectedButton.name);
        Do("look Button_Achievement_CargoMaster", "frames 2", "look none", "key LeftArrow");
        Assert.Equal("Button_Achievement_CargoMaster", Find<MenuManager>().selectedButton.name);
    }

    [Fact]
    public void ConditionsUnlockAtTheirThresholdsAndPayTheirRewards()
    {
        Boot();
        Save.SetData(UserData.DATATYPE.DropCount, new GameData.KindOfGame(GAMEMODE.ARCADE, CONTAINERMODE.BASIC, COLORMODE.COLOR3), true, 30);
        // progress recorded in play; AddAchievementScore commits it to the save first
        GD.achievement.RecordProgress(UserData.PROGRESS.NoItem, 1);
        GD.achievement.RecordProgress(UserData.PROGRESS.GameOver, 29);
        GD.achievement.RecordProgress(UserData.PROGRESS.MinTime, 10);

        // The return value is the sum of the rewards of the three achievements that unlock here.
        // GameOver at 29 stays one short of the 30 that unlocked doItAgain in the first test.
        Assert.Equal(5000 + 10000 + 5000, GD.achievement.AddAchievementScore());
        // TOTAL and anything after it are filtered out. GetValues yields keys in ascending order,
        // so the expected array is in enum order.
        var unlocked = Enum.GetValues(typeof(KEY_ACHIEVEMENT)).Cast<KEY_ACHIEVEMENT>().Where(k => k < KEY_ACHIEVEMENT.TOTAL && Save.GetUnlockAchieve(k));
        Assert.Equal(new[] { KEY_ACHIEVEMENT.CargoOperator, KEY_ACHIEVEMENT.purist, KEY_ACHIEVEMENT.Thatwasclose }, unlocked);

        GD.achievement.RecordProgress(UserData.PROGRESS.GameOver, 1);   // recorded after the commit: added to the saved 29
        GD.achievement.AddAchievementScore();
        // The second AddAchievementScore commits the pending 1 onto the saved 29, giving 30.
        Assert.Equal(30, Save.GetDataToValue<int>(UserData.PROGRESS.GameOver));
    }

    /// <summary>cRANGOD: best scores of all modes plus the other trophies' rewards reach 420000.</summary>
    [Theory]
    [InlineData(380000, true, 50000)]
    [InlineData(379999, false, 40000)]
    public void CrangodCountsBestScoresPlusTheOtherRewards(int bestScores, bool unlocks, int total)
    {
        Boot();
        // The best scores are split across two modes so the sum over modes is tested. For 380000
        // this is 379000 + 1000, and with the 8 x 5000 rewards the total is 420000, which unlocks.
        // For 379999 the total is 419999, which does not.
        Save.SetData(UserData.DATATYPE.BestScore, new GameData.KindOfGame(GAMEMODE.SURVIVAL, CONTAINERMODE.MIXED, COLORMODE.COLOR5), true, bestScores - 1000);
        Save.SetData(UserData.DATATYPE.BestScore, new GameData.KindOfGame(GAMEMODE.ARCADE, CONTAINERMODE.BASIC, COLORMODE.COLOR3), true, 1000);
        // The 8 preset achievements count toward cRANGOD's threshold and also toward the returned
        // total. That total is 40000 without cRANGOD and 50000 with it.
        for (KEY_ACHIEVEMENT k = KEY_ACHIEVEMENT.CargoOperator; k <= KEY_ACHIEVEMENT.CraneExpert; k++)
            Save.SetData(k); // 8 x 5000

        Assert.Equal(total, GD.achievement.AddAchievementScore());
        Assert.Equal(unlocks, Save.GetUnlockAchieve(KEY_ACHIEVEMENT.cRANGOD));
    }
}
