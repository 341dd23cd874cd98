/*
 * PlayTest starts a round from the single-play page and adds helpers that read what the player
 * sees and act on it: the materials of shown models, the HUD's target colour and the box numbers
 * on the stack. RoundTests uses them to play whole rounds: arcade scoring and results, the remote
 * control scheme, survival turns, a local two-player match, items, pause and the tutorials. Boxes
 * are found by scanning the names ContainerBox_0 to ContainerBox_29 under the zone's stack. Most
 * checks read HUD texts under GameController and the state GameController reports.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using State = GameSystem.GameState;

/// <summary>Starts a round from the single-play page and plays it as the player sees it.</summary>
public abstract class PlayTest : GameTest
{
    /// <summary>
    /// Found again on each read, since the controller lives in the game scene that Play loads.
    /// </summary>
    protected GameController GC { get { return Find<GameController>(); } }

    /// <summary>Single → the mode button ("1-1", "T-1" ...) → the game scene.</summary>
    protected void Play(string mode)
    {
        Boot();
        // Three seconds go to the single page's effects, one to selecting the mode and four to
        // loading the game scene.
        Do("look Button_Single", "ovr One", "wait 3", "look Button_Select_" + mode, "wait 1", "ovr One", "wait 4");
        Assert.Equal("CS_Game", SceneManager.GetActiveScene().name);
    }

    /// <summary>The material of the model an object shows ("ContainerGreen_Item").</summary>
    protected static string Shown(GameObject go)
    {
        // The first active renderer decides, so an inactive model, such as a variant the box does
        // not show, is skipped.
        foreach (MeshRenderer r in go.GetComponentsInChildren<MeshRenderer>())
            if (r.gameObject.activeInHierarchy) return r.sharedMaterial.name;
        // An empty string means no active model was found.
        return "";
    }

    /// <summary>The target colour the HUD shows ("ContainerGreen").</summary>
    protected static string Target { get { return Shown(GameObject.Find("GameController/Menu_Game/ContainerBox")); } }

    /// <summary>The lowest box still on the stack that shows the colour, or -1.</summary>
    protected int BoxOf(string colour)
    {
        // Scans upward from 0, so the lowest numbered match wins; numbers whose box has gone are
        // skipped because Find returns null.
        for (int i = 0; i < 30; i++)
        {
            Transform box = GC.zone.CBC.transform.Find("ContainerBox_" + i);
            // StartsWith lets "ContainerGreen" also match "ContainerGreen_Item", and lets "" match
            // any remaining box.
            if (box != null && Shown(box.gameObject).StartsWith(colour)) return i;
        }
        return -1;
    }

    /// <summary>Drops a box of the target colour; returns its number.</summary>
    protected int DropTarget()
    {
        // The number is returned so callers can work out the floor the box fell from.
        int n = BoxOf(Target);
        Do("drop " + n, "wait 0.1");
        return n;
    }

    /// <summary>Gaze at a button and press it.</summary>
    protected void Press(string button, float wait = 1f)
    {
        Do("look " + button, "frames 2", "ovr One", "wait " + wait);
    }

    /// <summary>Achievement popups hold the controls until a pad button closes each.</summary>
    protected void CloseAchievementPopups()
    {
        // Presses at most ten times, one second apart, stopping as soon as the controls are free;
        // the assertion fails if a popup still holds them.
        for (int i = 0; i < 10 && GD.isControllerLocked; i++) Do("pad Action1", "wait 1");
        Assert.False(GD.isControllerLocked);
    }

    /// <summary>
    /// Reads a text under the game controller's UI.
    /// </summary>
    protected static string Shows(string path) { return TextOf("GameController/" + path); }
}

public class RoundTests : PlayTest
{
    [Fact]
    public void ArcadeRoundScoresByFloorClearsAndShowsTheResult()
    {
        Play("1-1");
        // Round 1-1 starts with green as the target.
        Assert.Equal("ContainerGreen", Target);
        int first = BoxOf(Target);
        Do("look " + first, "frames 2", "ovr One");
        // Gazing at a box and pressing selects it.
        Assert.Equal("ContainerBox_" + first, GC.selectedContainer.name);

        Do("drop " + first, "wait 0.1");
        Assert.Equal("1100", Shows("Menu_Game/Mode_Arcade/Score/UI_Text"));   // floor 1: 1000 + 100
        Assert.Equal("+1100", TextOf("UI_ScorePopup(Clone)/Score"));
        // The counter shows drops out of the thirty boxes.
        Assert.Equal("1 / 30", Shows("Menu_Game/ContainerCount/UI_Text"));
        // Each drop sets a new target colour.
        Assert.NotEqual("ContainerGreen", Target);

        while (GC.STATE == State.GAMEPLAY) DropTarget();
        Assert.Equal(State.CLEAR, GC.STATE);
        Do("wait 1.5");
        // The result page is not shown at once; it appears by five seconds after the clear.
        Assert.Equal("Menu_Game", Page());
        Do("wait 3.5");
        Assert.Equal("Menu_Result", Page());
        Assert.Equal("CLEAR!", Shows("Menu_Result/UIText_Result"));
        Assert.Equal("30/30", Shows("Menu_Result/UI_ContainerNum/UI_Text"));
        // Thirty drops at 1000 each give 30000; the clear bonus adds 3000, and the total is 33000
        // plus the risk bonus read from the screen.
        Assert.Equal("30000", Shows("Menu_Result/UI_ContainerScoreTotal/UI_Text"));
        Assert.Equal("3000", Shows("Menu_Result/UI_ClearBonusTotal/UI_Text"));
        int risk = int.Parse(Shows("Menu_Result/UI_RiskBonusTotal/UI_Text"));
        Assert.Equal((33000 + risk).ToString(), Shows("Menu_Result/UI_TotalScore/UI_Text"));
        // The new-record label shows because no best score existed before.
        Assert.True(GameObject.Find("GameController/Menu_Result/UIText_NewRecord").activeInHierarchy);
        Assert.Equal(30, GD.dropCount);
        Assert.Equal(30000 + risk, GD.bestScore);   // recorded before the clear bonus is added

        CloseAchievementPopups();
        Do("look none", "wait 4", "ovr One", "wait 1.5");   // the filled coin popup goes at a press
        Assert.Null(GameObject.Find("GameController/Menu_Result/UI_CoinUnlockPopup"));
        // Retry waits three seconds, then a fresh round is running.
        Press("Menu_Result/Button_Retry", 3);
        Assert.Equal(State.GAMEPLAY, GC.STATE);
        Assert.Equal(30, GC.zone.CBC.transform.childCount);   // a whole new stack
    }

    [Fact]
    public void RemoteSchemeRoundSelectsByTriggerAndScores()
    {
        Boot();
        // Switches to the remote scheme, where the trigger replaces the ovr One press for
        // selecting.
        Do("remote on", "wait 2", "pad Action1", "wait 1");
        Do("look Button_Single", "frames 3", "trigger", "wait 4", "look Button_Select_1-1", "frames 3", "trigger", "wait 4");
        Assert.Equal("CS_Game", SceneManager.GetActiveScene().name);
        int box = BoxOf(Target);
        // The trigger also selects boxes in the round.
        Do("look " + box, "frames 3", "trigger", "frames 2");
        Assert.Equal("ContainerBox_" + box, GC.selectedContainer.name);
        Do("drop " + box, "wait 0.1");
        // Scoring is the same as with gaze and press: 1000 + 100 for floor 1.
        Assert.Equal("1100", Shows("Menu_Game/Mode_Arcade/Score/UI_Text"));
    }

    [Fact]
    public void SurvivalTurnsWaitForATouchAllowThreeDropsAndEndOnAFourth()
    {
        // 1-3 is survival with three colours; the round waits on standby with the bomb at its full
        // 30 seconds.
        Play("1-3");
        Do("wait 2");
        Assert.Equal(State.STANDBY, GC.STATE);
        Assert.Equal("[ 30.00 ]", TextOf("Zones/Zone_0/TimeBomb/UIText_BombTime"));

        Do("hit 12 Hand", "wait 1");   // the crane's own hand, hidden in hand mode, touches nothing
        Assert.Equal(State.STANDBY, GC.STATE);
        Do("hit 12", "wait 1");        // the player's hand
        Assert.Equal(State.GAMEPLAY, GC.STATE);
        // A touch starts the turn with no drops counted.
        Assert.Equal("0/3", Shows("Menu_Game/Mode_Survival/TurnCount/UI_Text"));
        string ticking = TextOf("Zones/Zone_0/TimeBomb/UIText_BombTime");
        // The bomb starts counting down once the turn begins.
        Assert.NotEqual("[ 30.00 ]", ticking);

        for (int i = 0; i < 3; i++) DropTarget();
        // Three drops end the turn and return to standby.
        Assert.Equal(State.STANDBY, GC.STATE);
        Assert.Equal("3/3", Shows("Menu_Game/Mode_Survival/TurnCount/UI_Text"));
        string stopped = TextOf("Zones/Zone_0/TimeBomb/UIText_BombTime");
        Do("wait 1");
        // The bomb text does not change over a second on standby, so its timer is stopped between
        // turns.
        Assert.Equal(stopped, TextOf("Zones/Zone_0/TimeBomb/UIText_BombTime"));

        DropTarget();   // a fourth drop in the turn
        Assert.Equal(State.GAMEOVER, GC.STATE);
        Do("wait 4");
        Assert.Equal("GAME OVER", Shows("Menu_Result/UIText_Result"));

        CloseAchievementPopups();
        Press("Menu_Result/Button_Quit", 3);   // back to the page of the mode just played
        // The single-play page comes back with the survival mode still selected.
        Assert.Contains("menu: Menu_SinglePlay", Do("screen Menu_SinglePlay/GameModeTitle"));
        Assert.Equal(GAMEMODE.SURVIVAL, GD.gameMode);
    }

    [Fact]
    public void LocalTwoPlayerGameAlternatesTurnsAndShowsWinAndLose()
    {
        Boot();
        // Multiplayer, then Local, then Play.
        Press("Button_Multi", 2);
        Press("Button_Local", 2);
        Press("Button_Play", 4);
        Assert.True(GD.isTogether);
        // The first touch starts player 1's turn, shown by the pulsing P1 marker.
        Do("hit 5");
        Assert.True(Marker("Marker_P1"));
        // Three drops end player 1's turn.
        for (int i = 0; i < 3; i++) DropTarget();
        Assert.Equal(State.STANDBY, GC.STATE);
        Do("hit 5");
        // The next touch hands the turn to player 2 and moves the marker.
        Assert.True(Marker("Marker_P2"));
        Assert.False(Marker("Marker_P1"));
        Do("drop " + BoxOf(Target == "ContainerRed" ? "ContainerBlue" : "ContainerRed"), "wait 4");   // P2 drops a wrong colour
        // The wrong colour ends the match at once, showing the multiplayer result page.
        Assert.Equal("Menu_Result_Multi", Page());
        Assert.Equal("WIN!", Shows("Menu_Result_Multi/UIText_ResultP1"));
        Assert.Equal("LOSE", Shows("Menu_Result_Multi/UIText_ResultP2"));

        CloseAchievementPopups();
        Press("Button_Rematch", 3);
        Assert.Equal(State.STANDBY, GC.STATE);
        // Rematch starts a new round on standby, still in two-player mode.
        Assert.True(GD.isTogether);
    }

    [Fact]
    public void AGoodItemFillsTheSlotRunsWithItsTimerAndEnds()
    {
        Play("1-1");
        // Dropping the target colour's item box fills the single player's slot, which is the P2
        // slot.
        Do("drop " + BoxOf(Target + "_Item"), "wait 1.2");
        Assert.Equal("Remove", Shows("Menu_Game/ItemSlot_P2/UI_ItemName"));
        // An explanation is shown alongside the item name.
        Assert.NotEqual("", Shows("Menu_Game/ItemSlot_P2/UI_ItemExplanation"));

        // Pad Action2 uses the held item, which empties the slot and spawns its active model.
        Do("pad Action2", "wait 1");
        Assert.Equal(GameSystem.ItemType.REMOVE, GC.activeItem);
        Assert.Equal("", Shows("Menu_Game/ItemSlot_P2/UI_ItemName"));
        Assert.Contains("Item_08_REMOVE", Do("screen ActiveItem"));
        Assert.InRange(Timer(), 0.85f, 0.95f);   // 10 s item, 1 s gone

        // At 10.5 seconds after use, past the 10-second length, the item has ended and its timer
        // bar is empty.
        Do("wait 9.5");
        Assert.Equal(GameSystem.ItemType.NONE, GC.activeItem);
        Assert.Equal(0f, Timer());
    }

    [Fact]
    public void PauseStopsTimeShowsATipAndResumesRetriesOrQuits()
    {
        Play("1-1");
        // Back pauses the round and freezes time.
        Do("ovr Back", "wait 0.5");
        Assert.Equal(State.PAUSE, GC.STATE);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Menu_Pause", Page());
        // The pause page shows a non-empty tip.
        Assert.NotEqual("", Shows("Menu_Pause/UIText_Tip"));

        Press("Menu_Pause/Button_Resume");
        Assert.Equal(State.GAMEPLAY, GC.STATE);
        // Resume restores normal time.
        Assert.Equal(1f, Time.timeScale);

        // One drop happens before pausing, so Retry has a count to reset.
        Do("drop " + BoxOf(Target), "ovr Back", "wait 0.5");
        Press("Menu_Pause/Button_Retry", 3);
        // Retry resets the drop count to zero and leaves time running again.
        Assert.Equal(0, GC.ContainerCount);
        Assert.Equal(1f, Time.timeScale);

        // Pad Start pauses as well as Back.
        Do("pad Start", "wait 0.5");
        Press("Menu_Pause/Button_Quit", 3);
        // Quit from pause returns to the main scene.
        Assert.Equal("CS_Main", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData("T-1", Quadavik.XmlData.TextType.Tuto_Arcade, "0,1,2,3,25,20,21,22,8,9,10,11,12,26,14,15")]
    [InlineData("T-2", Quadavik.XmlData.TextType.Tuto_Survival, "0,1,2,3,4,6,7,8,9,10,11")]
    public void TutorialTalksInOrderEndsWithClearAndContinuesIntoBasic(string mode, Quadavik.XmlData.TextType texts, string lines)
    {
        Play(mode);
        string seen = "";
        int last = -1;
        // Steps half a second at a time, up to 120 steps, stopping early on a clear.
        for (int i = 0; i < 120 && GC.STATE != State.CLEAR; i++)
        {
            Do("look none", "wait 0.5");
            int line = 0;
            while (GD.regionText.GetText(texts, line) != TextOf("Tutorial/SpeechBubble/UI_Text")) line++;
            // A line is recorded only when it changes, so a line shown over several steps is
            // listed once.
            if (line != last) seen += (seen == "" ? "" : ",") + line;
            last = line;
            int box = BoxOf("ContainerGreen");
            // A green box, when one is on the stack, is always taken first, with two seconds
            // between selecting and dropping.
            if (box >= 0) Do("look " + box, "frames 2", "ovr One", "wait 2", "drop " + box);
            else if (mode == "T-1" && line == 26) Do("look Container_red_ItemSlot", "frames 2", "ovr One");   // use the item
            else if (mode == "T-1" && line == 14)   // the item is active (27 reads as its twin 14): a press doesn't end it, one more drop does
            {
                Do("ovr One", "wait 1");
                Assert.Equal(GD.regionText.GetText(texts, 14), TextOf("Tutorial/SpeechBubble/UI_Text"));
                Do("drop " + BoxOf(""));
            }
            else if (GameObject.Find("Tutorial/SpeechBubble").transform.localScale.x > 0.9f) Do("ovr One");   // next line, once the bubble is open
        }
        Assert.Equal(lines, seen);
        // The loop must have ended on a clear, not by running out of steps.
        Assert.Equal(State.CLEAR, GC.STATE);
        Do("wait 5");
        Press("Button_Continue", 3);
        // Continue moves into the basic container mode, and the tutorial bubble is gone.
        Assert.Equal(CONTAINERMODE.BASIC, GD.containerMode);
        Assert.False(GameObject.Find("Tutorial/SpeechBubble") != null);
    }

    /// <summary>
    /// The name MenuManager reports for its current menu.
    /// </summary>
    static string Page() { return Find<MenuManager>().GetCurrentMenu().name; }

    /// <summary>
    /// A player's marker is active while its sine-scale effect is enabled.
    /// </summary>
    static bool Marker(string name) { return GameObject.Find("GameController/Menu_Game/" + name).GetComponent<BGFX_sineScale>().enabled; }

    /// <summary>
    /// Fill amount of the item timer bar above the crane: 1 at the start of an item, 0 once it
    /// ends.
    /// </summary>
    static float Timer() { return GameObject.Find("OBJ_Crane(Clone)/ItemTimerCanvas/ItemTimer").GetComponent<UnityEngine.UI.Image>().fillAmount; }
}
