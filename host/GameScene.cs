// The CS_Game scene: what the game scene holds, built in code, with the serialized fields wired.
using UnityEngine;
using UnityEngine.UI;
using static Make;

public static partial class GameScene
{
    /// <summary>
    /// Built once through StandIn.Prefab with Crane as the builder, then kept across Build calls,
    /// so later builds reuse the same prefab.
    /// </summary>
    static GameObject cranePrefab;

    public static void Build()
    {
        // The EventSystem returned by Rig.Scene is handed to the MenuManager below.
        UnityEngine.EventSystems.EventSystem eventSystem = Rig.Scene();
        Obj("SceneStarter").AddComponent<SceneStarter>();
        Obj("DayNightChanger").AddComponent<DayNightChanger>();
        Obj("Directional Light", Obj("Background")).AddComponent<Light>().type = LightType.Directional;
        // Obj's third and fourth arguments are tag and layer: Ground gets tag Ground on layer
        // GroundFixed, Water gets tag and layer Water, and the Water and Sky colliders are
        // triggers.
        Obj("Ground", null, "Ground", "GroundFixed").AddComponent<BoxCollider>();
        Obj("Water", null, "Water", "Water").AddComponent<BoxCollider>().isTrigger = true;
        Obj("Sky", null, "Sky").AddComponent<BoxCollider>().isTrigger = true;

        GameObject mm = Obj("MenuManager");
        MenuManager menuManager = mm.AddComponent<MenuManager>();
        Set(menuManager, "UIEventSystem", eventSystem);
        Set(menuManager, "parentOfLeader", Obj("LeaderPosition", mm).transform);

        GameObject zones = Obj("Zones");
        // Four zones, each placed by Zone at its own x offset.
        for (int i = 0; i < 4; i++)
            Zone(zones, i);

        UI_ContainerSelector selected = Selector("ContainerSelector_Selected");
        UI_ContainerSelector hover = Selector("ContainerSelector_Hover");

        if (cranePrefab == null)
            cranePrefab = StandIn.Prefab("OBJ_Crane", Crane);

        GameObject gc = Obj("GameController");
        gc.AddComponent<AudioSource>();
        GameController controller = gc.AddComponent<GameController>();
        controller.ContainerSelector_selected = selected;
        controller.ContainerSelector_hover = hover;
        Set(controller, "OBJ_Crane", cranePrefab);
        // hitColor is opaque orange-yellow; missColor is white at half alpha.
        Set(controller, "hitColor", new Color(1f, 0.8f, 0f, 1f));
        Set(controller, "missColor", new Color(1f, 1f, 1f, 0.5f));
        Set(controller, "Menu_Game", GameMenu(gc));
        Set(controller, "Menu_Pause", PauseMenu(gc));
        Set(controller, "Menu_Result", ResultMenu(gc));
        Set(controller, "Menu_Result_Multi", ResultMultiMenu(gc));

        GameObject guide = Obj("CraneGuide");
        CraneGuide craneGuide = guide.AddComponent<CraneGuide>();
        LineRenderer circle = Obj("Circle", guide).AddComponent<LineRenderer>();
        // The guide circle has 100 line points, while the second line renderer keeps its default
        // count.
        circle.positionCount = 100;
        Set(craneGuide, "lineRenderer", circle);
        Set(craneGuide, "lineRenderer2", Obj("Line", guide).AddComponent<LineRenderer>());
        GameObject trigger = Obj("GuideTrigger");
        trigger.AddComponent<SphereCollider>().isTrigger = true;
        trigger.AddComponent<GuideTrigger>();

        UI_ReorientArrows arrows = Obj("ReorientArrows").AddComponent<UI_ReorientArrows>();
        // The arrows listen for ReadyToRotate, and four children fill Arrows in index order.
        arrows.EventToListen = "ReadyToRotate";
        arrows.Arrows = new GameObject[4];
        for (int i = 0; i < 4; i++)
            arrows.Arrows[i] = Obj("Arrow" + i, arrows.gameObject);

        Tutorial(controller);
    }

    //===========================================================
    // Zones: 0 basic/tutorial, 1 explosive, 2 rubbery, 3 mixed
    //===========================================================
    static void Zone(GameObject zones, int index)
    {
        GameObject zone = Obj("Zone_" + index, zones);
        // Zone i sits at x = 300 * i, so zone 2 is at x 600.
        zone.transform.position = new Vector3(index * 300f, 0, 0);
        ZoneController zc = zone.AddComponent<ZoneController>();

        zc.CBC = Obj("ContainerBoxContainer", zone);
        BoxCollider area = zc.CBC.AddComponent<BoxCollider>();
        area.isTrigger = true;
        // The trigger spans 20 by 44 by 8 around y 20, locally from y -2 to 42 and x -10 to 10,
        // which covers the box columns at x -6, 0 and 6.
        area.size = new Vector3(20, 44, 8);
        area.center = new Vector3(0, 20, 0);
        // Three boxes a floor, bottom first; box i sits at the middle of floor i/3+1 (floor = ceil(y/4)).
        for (int i = 0; i < SystemValues.MAX_CONTAINER_FLOOR * SystemValues.MAX_CONTAINER_LINE; i++)
            Box(zc.CBC, i);

        zc.craneBack = Obj("CraneBack", zone);
        zc.ContainerPlatform = Obj("ContainerPlatform", zone);
        ContainerPlatform platform = zc.ContainerPlatform.AddComponent<ContainerPlatform>();
        // Two search lights, in this order.
        platform.searchLights = new[] { Obj("SearchLight1", zc.ContainerPlatform).AddComponent<Light>(),
                                        Obj("SearchLight2", zc.ContainerPlatform).AddComponent<Light>() };

        GameObject bomb = Obj("TimeBomb", zone);
        // The bomb sits at local z -12, and its countdown text is its UIText_BombTime label.
        bomb.transform.localPosition = new Vector3(0, 0, -12);
        zc.timeBomb = bomb.AddComponent<TimeBomb>();
        Set(zc.timeBomb, "UIText_BombTime", Label(bomb, "UIText_BombTime"));

        zc.GCTransform = Obj("GCTransform", zone).transform;
        zc.GCTransform.localPosition = new Vector3(0, 15, 0);
        zc.LightTransform = Obj("LightTransform", zone).transform;
        // GCTransform is 15 units up; the light rotation is 50 degrees about x and -30 about y.
        zc.LightTransform.localRotation = Quaternion.Euler(50, -30, 0);
        Transform cranePos = Obj("CranePosition", zone).transform;
        cranePos.localPosition = new Vector3(40, 0, 0);
        // positions holds just this one transform, 40 units along local x.
        zc.positions = new[] { cranePos };
    }

    static void Box(GameObject cbc, int i)
    {
        GameObject box = Obj("ContainerBox_" + i, cbc, "Container");
        // The column comes from i % 3 at x -6, 0 or 6 and the row from i / 3 at y 2, 6, 10 and so
        // on; box 4 lands at (0, 6), the middle of the second row.
        box.transform.localPosition = new Vector3((i % 3 - 1) * 6f, (i / 3) * 4f + 2f, 0);
        box.AddComponent<BoxCollider>();
        box.AddComponent<BoxCollider>();
        box.AddComponent<Rigidbody>();
        ContainerBox cb = box.AddComponent<ContainerBox>();
        Set(cb, "containerPS", box.AddComponent<ParticleSystem>());
        string[] models = { "Normal", "GasTank", "Rubber", "Background", "Item" };
        GameObject[] containers = new GameObject[models.Length];
        // Five child meshes, one per model name and all in ContainerRed, fill Containers in this
        // index order.
        for (int m = 0; m < models.Length; m++)
            containers[m] = Model(models[m], box, "ContainerRed");
        Set(cb, "Containers", containers);
        // Index 0 is the plain material and index 1 the rubber one with bounciness 1.
        Set(cb, "physicsMaterials", new[] { new PhysicMaterial("Container"), new PhysicMaterial("Container_Rubber") { bounciness = 1f } });
        GameObject smoke = Obj("Smoke", box);
        smoke.AddComponent<ParticleSystem>();
        // The smoke child starts inactive.
        smoke.SetActive(false);
        Set(cb, "GO_Smoke", smoke);
    }

    static UI_ContainerSelector Selector(string name)
    {
        GameObject go = Obj(name);
        UI_ContainerSelector selector = go.AddComponent<UI_ContainerSelector>();
        // The selector gets its own Canvas, plus four bracket Images as children.
        Set(selector, "canvas", go.AddComponent<Canvas>());
        for (int i = 0; i < 4; i++)
            Obj("Bracket" + i, go).AddComponent<Image>();
        return selector;
    }

    //===========================================================
    // The crane prefab (instantiated by GameController at the zone's positions[0])
    //===========================================================
    static void Crane(GameObject root)
    {
        // The root and the tower and arm carry kinematic Rigidbodies, so physics does not drive
        // them.
        root.AddComponent<Rigidbody>().isKinematic = true;
        CraneController cc = root.AddComponent<CraneController>();

        GameObject tower = Obj("Tower", root);
        tower.AddComponent<BoxCollider>();
        tower.AddComponent<Rigidbody>().isKinematic = true;
        GameObject pivot = Obj("ArmPivot", tower);
        // The arm pivot is 60 units up the tower, and both the arm and the hand hang from it.
        pivot.transform.localPosition = new Vector3(0, 60, 0);
        GameObject arm = Obj("Arm", pivot);
        arm.AddComponent<BoxCollider>();
        arm.AddComponent<Rigidbody>().isKinematic = true;
        GameObject trolley = Obj("Trolley", arm);
        // The hand is a child of the pivot, not of the arm or the trolley, so only the pivot's
        // transform carries it.
        GameObject hand = Model("Hand", pivot, "Hand_P1");
        hand.transform.localPosition = new Vector3(0, -1.622f, -15f);
        hand.transform.localScale = new Vector3(2, 2, 2);
        // With the hand scaled by 2, the 0.5 radius gives a sphere of radius 1 in the pivot's
        // space.
        hand.AddComponent<SphereCollider>().radius = 0.5f;
        Light handLight = Obj("HandLight", hand).AddComponent<Light>();
        ParticleSystem handPS = Obj("HandParticles", hand).AddComponent<ParticleSystem>();

        AudioSource[] engines = new AudioSource[3];
        // Three engine AudioSources on the root, paired with an empty clip array.
        for (int i = 0; i < 3; i++)
            engines[i] = Obj("Engine" + i, root).AddComponent<AudioSource>();

        GameObject timer = Obj("ItemTimerCanvas", root);
        Canvas canvas = timer.AddComponent<Canvas>();
        Image fill = Obj("ItemTimer", timer).AddComponent<Image>();
        fill.type = Image.Type.Filled;
        // The item timer is a filled Image that starts empty.
        fill.fillAmount = 0;
        fill.gameObject.AddComponent<UI_ItemTimer>();

        Set(cc, "AS_Engines", engines);
        Set(cc, "AC_Engines", new AudioClip[0]);
        // destroyChilds holds only the tower.
        Set(cc, "destroyChilds", new[] { tower.transform });
        cc.Trn_ArmPivot = pivot.transform;
        cc.Trn_Hand = hand.transform;
        Set(cc, "GO_Arm", arm);
        Set(cc, "Trn_Trolley", trolley.transform);
        Set(cc, "PS_Hand", handPS);
        Set(cc, "HandLight", handLight);
        Set(cc, "itemTimerCanvas", canvas);
    }

    //===========================================================
    // Small building helpers (over Make's)
    //===========================================================
    static GameObject Obj(string name, GameObject parent = null, string tag = null, string layer = null)
    {
        GameObject go = Go(name, parent != null ? parent.transform : null, tag);
        if (layer != null)
            go.layer = LayerMask.NameToLayer(layer);
        return go;
    }

    static GameObject Model(string name, GameObject parent, string material)
    {
        // Make.Mesh wrapped to take and return GameObjects.
        return Make.Mesh(name, parent.transform, material).gameObject;
    }

    static Text Label(GameObject parent, string name = "UI_Text")
    {
        // Labels are named UI_Text unless a name is given.
        return Txt(name, parent.transform);
    }

}
