/*
 * Drives the game through harness commands and checks the leaderboard panel. It covers the scores
 * sent to the Oculus Platform boards after a round, each mode's board key and index, the rows
 * built from downloaded entries with the player's own block after them, and gaze scrolling. The
 * helpers read the panel's Content children by position, so the assertions depend on the order in
 * which rows are created. OnOculus queries a board and pumps the platform callbacks before it
 * returns.
 */
using System.Collections.Generic;
using System.Linq;
using Quadavik.LeaderboardSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LeaderboardTests : GameTest
{
    /// <summary>
    /// Looked up again on every read, so each assertion sees the board object that currently exists
    /// rather than one kept from an earlier scene or menu.
    /// </summary>
    static Transform Content { get { return Commands.Find("Leaderboard/Board/Content").transform; } }

    /// <summary>
    /// Reads the Text of one named part ("Rank", "Score") of row i, counted in child order.
    /// </summary>
    static string Row(int i, string part) { return Content.GetChild(i).Find(part).GetComponent<Text>().text; }

    /// <summary>
    /// Blank spacer rows show up as empty entries, so eight rows, a spacer and three own rows give
    /// "1,2,3,4,5,6,7,8,,1,2,3".
    /// </summary>
    static string Ranks() { return string.Join(",", Enumerable.Range(0, Content.childCount).Select(i => Row(i, "Rank"))); }

    static long[] OnOculus(string board)
    {
        // Stays null unless the completion callback has run by the time RunCallbacks returns.
        long[] scores = null;
        // Asks for the top ten entries with no filter, so a board holding one score yields a
        // one-element array.
        Oculus.Platform.Leaderboards.GetEntries(board, 10, Oculus.Platform.LeaderboardFilterType.None, Oculus.Platform.LeaderboardStartAt.Top)
            .OnComplete(m => scores = m.Data.Select(e => e.Score).ToArray());
        // Completed requests deliver their results only when callbacks are pumped, so the array is
        // filled here and not at the request.
        Oculus.Platform.Request.RunCallbacks();
        return scores;
    }

    [Fact]
    public void TheResultScoreGoesToTheBoardsAndIsShownAsOwnRow()
    {
        Boot();
        Play.LoseArcade(Do);
        string score = Play.Text("Menu_Result/UI_TotalScore/UI_Text");

        // The shown total must reach both the mode's own board and the total board.
        Assert.Equal(new[] { long.Parse(score) }, OnOculus("Hand_1-1"));
        Assert.Equal(new[] { long.Parse(score) }, OnOculus("Hand_Total")); // best scores + no trophy yet
        Assert.Equal("Mode 1-1", Play.Text("Leaderboard/Board/Title"));
        // With a single score on the board, the player's row is rank 1 and carries that score.
        Assert.Equal(new[] { "1", score }, new[] { Row(0, "Rank"), Row(0, "Score") });
        Assert.Equal(Color.green, Content.GetChild(0).Find("NameMark").GetComponent<Image>().color);

        Do("look Menu_Result/Button_Quit", "frames 2", "ovr One", "wait 4"); // back to single play
        // Gazing at another mode's button is enough to switch the board's title to that mode.
        Do("look Button_Select_4-4", "frames 3", "wait 1");
        Assert.Equal("Mode 4-4", Play.Text("Leaderboard/Board/Title"));
        Do("look LeaderToggle", "frames 3", "ovr One", "wait 1"); // global → local (no local rows)
        Assert.Equal(Color.white, Commands.Find("Text_Local").GetComponent<Text>().color);
        Assert.Equal(0, Content.childCount);
        Do("look LeaderToggle", "frames 3", "ovr One", "wait 1");
        // A second press of the toggle returns to the global view.
        Assert.Equal(Color.white, Commands.Find("Text_Global").GetComponent<Text>().color);
    }

    [Fact]
    public void EachModeHasItsOwnKeyAndBoard()
    {
        Boot();
        // The loops step the enums with ++, so each range must be contiguous from its first to its
        // last value.
        for (GAMEMODE g = GAMEMODE.ARCADE; g <= GAMEMODE.SURVIVAL; g++)
            for (CONTAINERMODE c = CONTAINERMODE.BASIC; c <= CONTAINERMODE.MIXED; c++)
                for (COLORMODE o = COLORMODE.COLOR3; o <= COLORMODE.COLOR5; o++)
                {
                    GD.SetGameMode(g);
                    GD.SetContainerMode(c);
                    GD.SetColorMode(o);
                    // The suffix adds 2 for survival, so survival boards come after the arcade
                    // ones for the same colour mode.
                    int m = (int)o + 1 + (g == GAMEMODE.SURVIVAL ? 2 : 0);
                    Assert.Equal("Hand_" + ((int)c + 1) + "-" + m, GD.leaderboard.GetKey(GD.isHandMode));
                    // The index is the container number times four plus the suffix: container 1
                    // with suffix 3 gives 7.
                    Assert.Equal((int)c * 4 + m, GD.GetModeIndexForLeaderboard(false));
                }
        Assert.Equal("Hand_Total", GD.leaderboard.GetKey(GD.isHandMode, true));
        // Index 0 is kept for the total board.
        Assert.Equal(0, GD.GetModeIndexForLeaderboard(true));
    }

    /// <summary>Shows 8 downloaded rows of board 1-1, the player's at index mine (-1: none).</summary>
    void ShowBoard(int mine)
    {
        // Arcade, basic, three colours selects board 1-1, whose index is 0 × 4 + 1 = 1, the
        // worldData slot filled below.
        GD.SetGameMode(GAMEMODE.ARCADE);
        GD.SetContainerMode(CONTAINERMODE.BASIC);
        GD.SetColorMode(COLORMODE.COLOR3);
        // Eight rows score 9000, 8900, … 8300; only the entry at index mine is flagged as the
        // player's.
        GD.leaderboard.worldData[1] = Enumerable.Range(0, 8)
            .Select(i => new LeaderData("p" + i, 9000 - i * 100, CONTAINERMODE.BASIC, COLORMODE.COLOR3, i == mine)).ToList();
        GD.leaderboard.Refresh(false);
    }

    /// <summary>After the list, a blank row and up to two rows either side of the player's.</summary>
    [Theory]
    [InlineData(0, "1,2,3,4,5,6,7,8,,1,2,3")]
    [InlineData(4, "1,2,3,4,5,6,7,8,,3,4,5,6,7")]
    [InlineData(-1, "1,2,3,4,5,6,7,8")]
    public void OwnRowViewFollowsTheList(int mine, string ranks)
    {
        Boot();
        ShowBoard(mine);
        // With the player at index 4 (rank 5), the own block shows ranks 3 to 7; at index 0 no
        // rows exist above, so it shows 1 to 3.
        Assert.Equal(ranks, Ranks());
        int green = Enumerable.Range(0, Content.childCount).Count(i => Content.GetChild(i).Find("NameMark").GetComponent<Image>().color == Color.green);
        // The player's row is marked green twice, once in the list and once in the own block.
        Assert.Equal(mine < 0 ? 0 : 2, green);
    }

    [Fact]
    public void LookingAtUpOrDownAndPressingScrollsWithinTheRows()
    {
        Boot();
        ShowBoard(4); // 14 rows of 10 in a view of 6: room to scroll 80
        // Gazing at the down arrow alone lights its overlay; the up overlay stays off.
        Do("look LeaderDown", "frames 2");
        Assert.True(Commands.Find("Overlay_Down").GetComponent<Image>().enabled);
        Assert.False(Commands.Find("Overlay_Up").GetComponent<Image>().enabled);
        // Twelve presses would pass the limit, so the content is clamped at the scroll room of 80:
        // 14 × 10 − 6 × 10.
        for (int i = 0; i < 12; i++) Do("ovr One", "wait 0.3");
        Assert.Equal(80f, Content.localPosition.y, 3);
        Do("look LeaderUp", "frames 2", "ovr One", "wait 0.3");
        float y = Content.localPosition.y;
        // One press up moves the content back but not all the way to the top.
        Assert.InRange(y, 1f, 79f);
        Do("look none", "frames 2");
        // Looking away clears the overlay.
        Assert.False(Commands.Find("Overlay_Down").GetComponent<Image>().enabled);
    }
}
