using UnityEngine;
using UnityEngine.EventSystems;
using static Make;

/// <summary>
/// The player's camera rig as the scenes and the PSVR prefab hold it: CameraHolder with the main
/// camera (and its fade sprite), vignette and blind meshes, gaze pointer, remote pointers L/R (on
/// Steam on the controllers), the player's hands HandL/HandR and the EventSystem with the gaze and
/// keyboard input modules.
/// </summary>
public static class Rig
{
    /// <summary>
    /// The rig of the current platform in the scene being built: `CameraHolder_Oculus`,
    /// `CameraHolder_Steam` (with SteamVR_ControllerManager), or on PS4 a plain camera and the
    /// scene's gaze EventSystem (MenuManager swaps in the `CameraHolder/CameraHolder_PSVR` prefab). Returns the
    /// EventSystem a MenuManager uses.
    /// </summary>
    public static EventSystem Scene()
    {
        switch (GameData.GetInstance.platform)
        {
            case PLATFORM.Steam: return Fill(Go("CameraHolder_Steam"), true);
            case PLATFORM.PS4:
                Camera("Main Camera", null);
                EventSystem es = Add<EventSystem>("EventSystem");
                es.gameObject.AddComponent<GazeInteractionInputModule>();
                return es;
            default: return Fill(Go("CameraHolder_Oculus"), false);
        }
    }

    /// <summary>A camera tagged MainCamera with the black fade sprite FullScreenFadeAnimation finds.</summary>
    public static Camera Camera(string name, Transform parent)
    {
        GameObject go = Go(name, parent, "MainCamera");
        go.AddComponent<AudioListener>();
        Camera cam = go.AddComponent<Camera>();
        SpriteRenderer fade = Add<SpriteRenderer>("FadeSprite", go.transform);
        fade.sprite = Spr("Black");
        fade.color = new Color(0f, 0f, 0f, 1f);
        return cam;
    }

    public static EventSystem Fill(GameObject root, bool steam)
    {
        Transform t = root.transform;
        CameraHolder holder = root.AddComponent<CameraHolder>();
        Camera cam = Camera("Camera", t);
        holder.vignetteMesh = Mesh("Vignette", cam.transform, "Vignette");
        holder.blindMesh = Mesh("Blind", cam.transform, "Blind");
        holder.blindMesh.enabled = false;

        GameObject gaze = Go("GazePointer", t);
        holder.gazePointer = gaze.AddComponent<OVRGazePointer>();
        OVRProgressIndicator progress = Add<OVRProgressIndicator>("Progress", gaze.transform);
        progress.progressImage = Mesh("ProgressImage", progress.transform, "GazeRing");

        Transform left = t, right = t;
        if (steam)
        {
            SteamVR_ControllerManager manager = root.AddComponent<SteamVR_ControllerManager>();
            manager.left = Controller("Controller (left)", t);
            manager.right = Controller("Controller (right)", t);
            left = manager.left.transform;
            right = manager.right.transform;
        }
        holder.remotePointerL = Pointer("RemotePointerL", left);
        holder.remotePointerR = Pointer("RemotePointerR", right);
        Go("HandL", t).AddComponent<SphereCollider>();
        Go("HandR", t).AddComponent<SphereCollider>();

        GameObject es = Go("EventSystem", t);
        holder.eventSystem = es.AddComponent<EventSystem>();
        holder.ovrInputModule = es.AddComponent<GazeInteractionInputModule>();
        holder.keyboardInputModule = es.AddComponent<KeyboardInputModule>();
        return holder.eventSystem;
    }

    static RemotePointer Pointer(string name, Transform parent)
    {
        return Controller(name, parent).AddComponent<RemotePointer>();
    }

    /// <summary>A tracked controller: its buttons raise VRTK events (`trigger`, `menu`).</summary>
    static GameObject Controller(string name, Transform parent)
    {
        GameObject go = Go(name, parent);
        go.AddComponent<VRTK.VRTK_ControllerEvents>();
        return go;
    }

    /// <summary>Prefab `CameraHolder/CameraHolder_PSVR`.</summary>
    public static GameObject PSVR()
    {
        return StandIn.Prefab("CameraHolder_PSVR", root => Fill(root, false));
    }
}
