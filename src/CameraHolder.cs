/*
 * Switches a VR camera rig between touchpad and tracked-remote input by toggling pointer objects
 * and UI input modules. Start applies the input type stored in GameData, except in the credit
 * scene. In remote mode, Update then shows each remote pointer only while its controller is
 * connected.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Quadavik;

using INPUTTYPE = Quadavik.Game.INPUTTYPE;

public class CameraHolder : MonoBehaviour
{
    public MeshRenderer blindMesh;
    public MeshRenderer vignetteMesh;

    public RemotePointer remotePointerL;
    public RemotePointer remotePointerR;
    public OVRGazePointer gazePointer;

    public KeyboardInputModule keyboardInputModule;
    public OVRInputModule ovrInputModule;

    public EventSystem eventSystem;

    /// <summary>
    /// Touch shows the gaze pointer, hides both remote pointers and uses the OVR module. Remote
    /// hides the gaze pointer and uses the keyboard module, leaving the remote pointers to Update.
    /// Any other value changes no objects. The argument is returned unchanged.
    /// </summary>
    public INPUTTYPE SetInputScheme(INPUTTYPE inputType)
    {
        switch (inputType)
        {
            case INPUTTYPE.Touch:
                print("Touchpad Mode");
                remotePointerL.gameObject.SetActive(false);
                remotePointerR.gameObject.SetActive(false);
                gazePointer.gameObject.SetActive(true);
                keyboardInputModule.enabled = false;
                ovrInputModule.enabled = true;
                break;

            case INPUTTYPE.Remote:
                print("Remote Mode");
                gazePointer.gameObject.SetActive(false);
                keyboardInputModule.enabled = true;
                ovrInputModule.enabled = false;
                break;
        }

        // The EventSystem is switched off and on again after the module change.
        eventSystem.enabled = false;
        eventSystem.enabled = true;

        return inputType;
    }

    private bool m_prevControllerLConnected = false;
    private bool m_prevControllerLConnectedCached = false;

    private bool m_prevControllerRConnected = false;
    private bool m_prevControllerRConnectedCached = false;

    GameData GD;

    void Awake()
	{
        GD = GameData.GetInstance;
    }


    // Use this for initialization
    void Start()
    {
        if (GameData.GetInstance.IsOnScene(SCENENAME.CS_Credit)) return;

        SetInputScheme(GameData.GetInstance.inputType);
    }


    // Update is called once per frame
    void Update ()
    {
        // The connection check runs every frame, so a pointer appears or disappears one frame
        // after its remote connects or disconnects.
        if (GD.inputType == Quadavik.Game.INPUTTYPE.Remote)
        {
            bool LConnected = OVRInput.IsControllerConnected(OVRInput.Controller.LTrackedRemote);
            bool RConnected = OVRInput.IsControllerConnected(OVRInput.Controller.RTrackedRemote);

            remotePointerL.gameObject.SetActive(LConnected);
            remotePointerR.gameObject.SetActive(RConnected);
        }
	}
}
