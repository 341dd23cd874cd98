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
        Assert.Equal(GD.regionText.GetText(Quadavik.XmlData.TextType.Sentence, 15), TextOf("Menu_Main/UI_ModeDescription"));
        Assert.Empty(StandIn.Exceptions);
    }
}
