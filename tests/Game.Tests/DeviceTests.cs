/*
 * Boots with the remote connected and, in one run, checks switching between remote and touch
 * input, then recentering, then screenshots. Each step relies on the state the step before it
 * left.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.VR;
using INPUTTYPE = Quadavik.Game.INPUTTYPE;
using Xunit;

public class DeviceTests : GameTest
{
    // Job 15: the remote switches Remote/Touch with a popup; Back and both stick clicks recenter;
    // F12 writes numbered screenshots under Data/ScreenShot/ of the working directory.
    [Fact]
    public void RemoteRecenterAndScreenshotsWork()
    {
        Boot(PLATFORM.Oculus, "remote on");
        Assert.Equal(INPUTTYPE.Remote, GD.inputType);
        Assert.True(Find<KeyboardInputModule>().enabled);
        Assert.Null(GameObject.Find("GazePointer"));
        Assert.NotNull(GameObject.Find("RemotePointerR"));
        Do("look Button_Options", "key Return", "wait 1");   // the remote works the menu
        Assert.Equal("Menu_Option", Find<MenuManager>().GetCurrentMenu().name);

        Do("remote off", "wait 2");
        Assert.Equal(INPUTTYPE.Touch, GD.inputType);
        Assert.Contains("\"Remote disconnected. Touchpad mode is on.\"", Do("screen UI_MessagePopup(Clone)"));
        Assert.NotNull(GameObject.Find("GazePointer"));
        Do("pad Action1", "wait 1");

        // recenterCount is static and the reset of VRSettings leaves it alone, so the checks are
        // counted from this baseline.
        int recentered = InputTracking.recenterCount;
        Do("pad Back", "wait 0.2");
        Assert.Equal(recentered + 1, InputTracking.recenterCount);
        // Clicking the right stick while the left is held counts as one recenter, which gives +2
        // in total with the Back press.
        Do("padhold LeftStickButton", "pad RightStickButton", "padrelease LeftStickButton", "wait 0.2");
        Assert.Equal(recentered + 2, InputTracking.recenterCount);

        string cwd = Directory.GetCurrentDirectory();
        // Screenshots are written relative to the working directory, so it is moved into the
        // temporary Data folder and restored in finally.
        Directory.SetCurrentDirectory(Data);
        try
        {
            Do("key F12", "wait 0.2", "key F12", "wait 0.2");
            Assert.Equal(new[] { "QUADAVIK_Screenshot_1.png", "QUADAVIK_Screenshot_2.png" },
                Directory.GetFiles(Path.Combine(Data, "Data", "ScreenShot"), "*.png").Select(Path.GetFileName).OrderBy(n => n));
        }
        finally { Directory.SetCurrentDirectory(cwd); }
    }
}
