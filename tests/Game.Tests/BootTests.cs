using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
    [Theory]
    [InlineData(PLATFORM.Oculus)]
    [InlineData(PLATFORM.Steam)]
    [InlineData(PLATFORM.PS4)]
    public void BootsToTheMainMenuOnEachPlatform(PLATFORM platform)
    {
        Boot(platform);
        Assert.Contains("menu: Menu_Main", Do("screen"));
        Do("look Button_Single", "wait 0.3");
        // Gazing at Button_Single for 0.3 s fills the mode description with sentence 15 of the
        // region text.
        Assert.Equal(GD.regionText.GetText(Quadavik.XmlData.TextType.Sentence, 15), TextOf("Menu_Main/UI_ModeDescription"));
        // Single play and Trophies open with or without a logged-in leaderboard (PS4 has none).
        Do("ovr One", "wait 3", "look Button_Select_2-1", "wait 1", "key Escape", "wait 1", "look Button_Trophies", "ovr One", "wait 1");
        Assert.Contains("menu: Menu_Achievement", Do("screen Menu_Achievement/Title"));
        Assert.Empty(StandIn.Exceptions);
    }
}
