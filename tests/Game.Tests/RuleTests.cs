using System.Collections;
using Quadavik.Game;
using UnityEngine;
using Xunit;
using State = GameSystem.GameState;

public class RuleTests : PlayTest
{
    /// <summary>A drop from floor f pays 1000 + 100 × (1 − 0.1 × (f − 1 + shifts)), never below 0
    /// (the list has no 0.1 step: from floor 9 up it pays 0); one shift at turns 4, 7, 10, ...</summary>
    [Fact]
    public void RiskBonusFollowsTheFloorAndShiftsDownEveryThirdTurn()
    {
        Play("1-1");
        int score = 0;
        for (int turn = 1; turn <= 12; turn++)
        {
            int box = DropTarget();
            int now = int.Parse(Shows("Menu_Game/Mode_Arcade/Score/UI_Text"));
            int shifts = turn >= 4 ? (turn - 4) / 3 + 1 : 0;
            int step = box / 3 + shifts;   // floor - 1 + shifts
            int bonus = step < 9 ? 100 - 10 * step : 0;
            Assert.Equal(1000 + bonus, now - score);
            score = now;
        }
    }

    [Theory]
    [InlineData("1-1", 10, 10, 10, 0, 0, 30, 0, 0, 25, 5, 0)]   // basic arcade
    [InlineData("2-2", 6, 6, 6, 6, 6, 25, 5, 0, 20, 5, 0)]      // explosive arcade, 5 colours
    [InlineData("3-3", 10, 10, 10, 0, 0, 25, 0, 5, 18, 4, 3)]   // rubbery survival
    [InlineData("4-4", 6, 6, 6, 6, 6, 22, 4, 4, 15, 4, 3)]      // mixed survival (hand), 5 colours
    public void EachModeDrawsItsColourContainerAndItemBudgets(string mode, params int[] budget)
    {
        Play(mode);
        int[] count = new int[11];
        foreach (ContainerBox cb in (IList)Make.Get(GC.zone, "containers"))
        {
            count[(int)cb.colorType]++;
            count[5 + (int)cb.containerType]++;
            if (cb.containerType == ContainerType.Normal) count[8 + (int)cb.itemType]++;
        }
        Assert.Equal(budget, count);
    }

    [Theory]
    [InlineData("1-1", "drop")]   // a box of another colour lands
    [InlineData("2-1", "hit")]    // the hand touches a gas tank
    public void AWrongColourOrATouchedGasTankEndsTheRound(string mode, string action)
    {
        Play(mode);
        int box = action == "drop" ? BoxOf(Target == "ContainerRed" ? "ContainerBlue" : "ContainerRed") : GasTank();
        Do(action + " " + box, "wait 5");
        Assert.Equal(State.GAMEOVER, GC.STATE);
        Assert.Equal("GAME OVER", Shows("Menu_Result/UIText_Result"));
        Assert.Equal("0", Shows("Menu_Result/UI_ClearBonusTotal/UI_Text"));
    }

    [Fact]
    public void ABoxThrownAboveItsStartRecordsItsHeight()
    {
        Play("1-1");
        Transform box = GC.zone.CBC.transform.Find("ContainerBox_28");
        box.position += new Vector3(0f, 40f, 0f);   // bounced up by the physics
        Do("wait 0.5");
        Do("drop " + BoxOf("ContainerRed"), "wait 4");   // a wrong colour ends the round
        Assert.True(SaveDataManager.GetInstance.GetDataToValue<int>(Quadavik.SaveSystem.UserData.PROGRESS.MaxHeight) >= 40);
    }

    [Fact]
    public void TheTimeBombEndsASurvivalTurnThatRunsOver()
    {
        Play("1-3");
        Do("hit 12", "wait 29");
        Assert.Equal(State.GAMEPLAY, GC.STATE);
        Do("wait 1.5");
        Assert.Equal(State.GAMEOVER, GC.STATE);
        Assert.Null(GameObject.Find("Zones/Zone_0/TimeBomb/UIText_BombTime"));
    }

    /// <summary>Besides pad B, the held item is used by gazing at the slot, or by the remote's touchpad press.</summary>
    [Theory]
    [InlineData("look ItemSlot_P2/Container_red_ItemSlot", "frames 2", "ovr One")]
    [InlineData("remote on", "pad Action1", "wait 2", "ovr PrimaryTouchpad")]
    public void AHeldItemIsUsedByGazeOrRemote(params string[] use)
    {
        Play("1-1");
        Do("drop " + BoxOf(Target + "_Item"), "wait 1.2");
        Assert.Equal(GameSystem.ItemType.REMOVE, GC.currentItem);
        Do(use);
        Do("wait 0.1");
        Assert.Equal(GameSystem.ItemType.REMOVE, GC.activeItem);
        Assert.Equal(GameSystem.ItemType.NONE, GC.currentItem);
    }

    [Fact]
    public void ABadItemFiresByItselfAfterThreeSecondsAndWearsOff()
    {
        Play("1-3");
        Do("hit 12", "drop " + BoxOf(Target + "_Item_Bad"), "wait 1.1");
        Assert.Equal("Inverse", Shows("Menu_Game/ItemSlot_P2/UI_ItemName"));   // every bad draw is INVERSE with seed 7
        Do("wait 2.7");
        Assert.Equal(GameSystem.ItemType.NONE, GC.activeItem);
        Do("wait 0.4");
        Assert.Equal(GameSystem.ItemType.INVERSE, GC.activeItem);
        Assert.Equal(-1f, GC.invertDirection);
        Do("wait 15");
        Assert.Equal(GameSystem.ItemType.NONE, GC.activeItem);
        Assert.Equal(1f, GC.invertDirection);
    }

    int GasTank()
    {
        for (int i = 0; i < 30; i++)
            if (GC.zone.CBC.transform.Find("ContainerBox_" + i + "/GasTank").gameObject.activeSelf) return i;
        return -1;
    }
}
