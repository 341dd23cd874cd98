/*
 * These tests call Boot, then drive the game with Do text commands (look, ovr, wait, frames, key)
 * and check visible state. They cover lamp materials and light flags per mode, smoke and a broken
 * lamp after a wrong drop, effects on hand-built objects, a mode-unlock popup's fill and
 * self-close, and what Resume frees. Make helpers build objects and set fields by name. StandIn
 * fakes trigger contacts and records a quit request.
 */
using Quadavik.SaveSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Small components doing what their code says, in the scenes or placed on fresh objects
/// after Boot as a scene would hold them.</summary>
public class SceneBehaviourTests : GameTest
{
    /// <summary>
    /// Lamp state is read from which shared material the renderer at a scene path holds, Lamp_On or
    /// Lamp_Off, not from a flag.
    /// </summary>
    static string Mat(string path) { return Commands.Find(path).GetComponent<Renderer>().sharedMaterial.name; }

    [Fact]
    public void NightLightsLampsSearchLightsAndTheCraneHandLight()
    {
        Boot();
        // Marks survival with basic containers and three colours as unlocked in save data before
        // the menu is walked.
        SaveDataManager.GetInstance.SetData(UserData.DATATYPE.Unlock, new GameData.KindOfGame(GAMEMODE.SURVIVAL, CONTAINERMODE.BASIC, COLORMODE.COLOR3), true, 0);
        Do("look Button_Single", "ovr One", "wait 4", "look Button_Select_1-3", "frames 2");
        Assert.Equal("Lamp_On", Mat("StreetLamp_0/Lamp"));
        Assert.True(Commands.Find("StreetLamp_1/Light2").GetComponent<Renderer>().enabled);
        Assert.True(Commands.Find("SearchLight_0").GetComponent<Light>().enabled);

        // Switching to 1-1 must turn both the lamp and the search light off again, so the lighting
        // follows each mode choice rather than being set once.
        Do("look Button_Select_1-1", "frames 2");
        Assert.Equal("Lamp_Off", Mat("StreetLamp_0/Lamp"));
        Assert.False(Commands.Find("SearchLight_0").GetComponent<Light>().enabled);

        Do("look Button_Select_1-3", "frames 2", "ovr One", "wait 4"); // survival round: night
        Light hand = Commands.Find("Hand/HandLight").GetComponent<Light>();
        // Range and shadows are compared as one array so a failure shows both values; the hand
        // light is expected at range 80 with soft shadows.
        Assert.Equal(new object[] { 80f, LightShadows.Soft }, new object[] { hand.range, hand.shadows });
        Assert.True(Commands.Find("Zone_0/ContainerPlatform/SearchLight1").GetComponent<Light>().enabled);
    }

    [Fact]
    public void AnExplosionSmokesTheBoxAndBreaksALampNearby()
    {
        Boot();
        Play.StartArcade(Do);
        // The lamp is placed 10 units along x from the container box, and the collider added next
        // gives the blast something to hit.
        MainScene.Lamp("NearLamp", Commands.Find("Zone_0/ContainerBoxContainer").transform.position + new Vector3(10, 0, 0));
        StreetLamp lamp = Commands.Find("NearLamp").GetComponent<StreetLamp>();
        lamp.gameObject.AddComponent<BoxCollider>();
        lamp.TurnLight(true);

        ContainerBox box = Play.DropWrong(Do);
        Assert.True(box.transform.Find("Smoke").gameObject.activeSelf);      // Exploded
        Assert.False(lamp.renderer_light1.gameObject.activeSelf);            // EnableDynamicDestruction
        // Turning the light on after the blast is the check that the break lasts.
        lamp.TurnLight(true);
        Assert.Equal("Lamp_Off", lamp.renderer_lamp.sharedMaterial.name);    // broken for good
    }

    [Fact]
    public void PlacedEffectsRotateFadeBlinkSwingAndQuit()
    {
        Boot();
        Rotate rotate = new GameObject("Rotor").AddComponent<Rotate>();
        // 3 degrees around y per frame; after the 10 frames below y reads 30, checked to two
        // decimals.
        rotate.RotationVector3 = new Vector3(0, 3, 0);
        TextMesh teaser = new GameObject("Teaser").AddComponent<TextMesh>();
        teaser.gameObject.AddComponent<TeaserBlink>().textMesh = teaser;
        HideWhenNearCamera hider = new GameObject("Hider").AddComponent<HideWhenNearCamera>();
        hider.hideTogether = new Renderer[] { hider.gameObject.AddComponent<MeshRenderer>() };
        hider.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        hider.hideTogether[0].sharedMaterial = Make.Mat("Crane");
        // Entering the hider's trigger with this object should fade its material alpha to 0 within
        // a second, and leaving should bring it back to 1.
        GameObject near = new GameObject("NearCollider_Head");
        near.AddComponent<BoxCollider>();
        leverSystem lever = new GameObject("Lever").AddComponent<leverSystem>();
        // With speed 100 a swing ends inside one second, and the first click leaves the lever at
        // 40 degrees on x.
        lever.speed = 100;
        var states = new System.Collections.Generic.List<bool>();
        ((leverSystem.LeverClickedEvent)Make.Get(lever, "onClick")).AddListener(states.Add);

        Do("frames 10");
        Assert.Equal(30f, rotate.transform.eulerAngles.y, 2);               // degrees per frame
        Do("wait 0.4");
        Assert.Equal(1f, teaser.color.a);                                   // first flip after 0.5 s

        StandIn.TriggerEnter(hider.gameObject, near);
        lever.OnPointerClick();
        Do("wait 1");
        Assert.Equal(0f, hider.hideTogether[0].material.color.a);
        Assert.Equal(new[] { true }, states);                               // one event mid-swing
        Assert.Equal(40f, lever.transform.localEulerAngles.x, 0);
        StandIn.TriggerExit(hider.gameObject, near);
        lever.OnPointerClick();
        Do("wait 1");
        Assert.True(hider.hideTogether[0].material.color.a >= 0.999f);
        Assert.Equal(new[] { true, false }, states);

        // A fresh QuitScript should react to the Escape key by asking to quit, which StandIn
        // records.
        new GameObject("Quit").AddComponent<QuitScript>();
        Do("key Escape");
        Assert.True(StandIn.QuitRequested);
    }

    [Fact]
    public void AModeUnlockPopupFillsToTheScoreAndAPressThenClosesIt()
    {
        Boot();
        UI_ModeUnlockPopup popup = new GameObject("ModeUnlock").AddComponent<UI_ModeUnlockPopup>();
        Image bar = Make.Img("Bar", popup.transform);
        bar.fillAmount = 0;
        foreach (string text in new[] { "UIText_ContainerMode", "Mask2_ContainerMode" })
            Make.Set(popup, text, Make.Txt(text, popup.transform));
        foreach (string mask in new[] { "Mask1", "Mask2", "Mask2_Container", "Mask2_ColorContainers", "Mask1_ContainerMode" })
            Make.Set(popup, mask, Make.Go(mask, popup.transform));
        Make.Set(popup, "LockImages", new[] { Make.Go("Lock1"), Make.Go("Lock2"), Make.Go("Lock3") });
        Make.Set(popup, "fireworksParticle", Make.Particles("Fireworks", popup.transform));
        Make.Set(popup, "UI_ScoreIndicator", bar);
        Do("frames 1");

        // A score of 20000 should fill the bar to about half; the popup should then destroy
        // itself, so popup == null relies on Unity's null test for destroyed objects.
        popup.SetModeUnlockPopup(20000, "Explosive");
        Do("wait 4", "ovr One", "wait 0.1");
        Assert.InRange(bar.fillAmount, 0.5f, 0.511f);   // may overshoot by a step
        Do("wait 1.5");
        Assert.True(popup == null);
    }

    [Fact]
    public void ResumeEverythingFreesPausedParticlesBodiesAndCaptions()
    {
        Boot();
        ParticleSystem ps = new GameObject("Sparks").AddComponent<ParticleSystem>();
        ps.Play(); // plays on awake
        // Added after Play, ParticlePause should leave the system paused two frames later.
        ps.gameObject.AddComponent<ParticlePause>();
        Rigidbody loose = new GameObject("Crate").AddComponent<Rigidbody>();
        // The Finish tag marks a body that Resume must leave kinematic, while the toExplode body
        // is freed.
        Rigidbody fixedOne = new GameObject("Pillar") { tag = "Finish" }.AddComponent<Rigidbody>();
        loose.isKinematic = fixedOne.isKinematic = true;
        ResumeEverything resume = new GameObject("Teaser").AddComponent<ResumeEverything>();
        resume.toExplode = loose.gameObject;
        resume.text1 = Make.Txt("T1", null);
        resume.text2 = Make.Txt("T2", null);
        resume.image1 = Make.Img("I1", null);
        resume.text1.enabled = resume.text2.enabled = resume.image1.enabled = false;
        // text1 shows at 1 s, text2 and image1 at 2 s, so at the 1.5 s check only text1 is on.
        resume.text1ShowTime = 1; resume.text2ShowTime = 2; resume.image1ShowTime = 2;
        Do("frames 2");
        Assert.True(ps.isPaused);

        resume.Resume();
        Do("wait 1.5");
        Assert.True(ps.isPlaying);
        Assert.Equal(new[] { false, true }, new[] { loose.isKinematic, fixedOne.isKinematic });
        Assert.Equal(new[] { true, false }, new[] { resume.text1.enabled, resume.text2.enabled });
    }
}
