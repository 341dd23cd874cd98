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
        string screen = Do("screen");
        Assert.Contains("Menu_Main", screen);
        Assert.Empty(StandIn.Exceptions);
    }
}
