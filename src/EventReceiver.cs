/*
 * Runs a guided tutorial in which a seagull flies along a spline, stops at each point, shows
 * dialog and waits for the player before flying on. Each OnPointEnter call pauses the path, raises
 * pointNum and opens that point's first step. Every later step comes through Next, which raises
 * eventNum and picks the step by game mode, hand mode, pointNum and eventNum. A step either waits
 * for a confirm press (read in Update or from a Steam trigger) or starts a coroutine that watches
 * queued input, box drops or a timer and calls Next itself. A step that hides the dialog and calls
 * Fly resumes the path and resets eventNum, and the last step of the final point unfreezes the
 * boxes and sends the game to CLEAR; dialogIndex runs across all of this so each sequential
 * ShowDialog takes the next text.
 */
using DG.Tweening;
using SWS;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Quadavik.Controller;
using Quadavik.XmlData;
using Quadavik.Game;
using Quadavik.Tutorial;

public class EventReceiver : MonoBehaviour
{
    /// <summary>
    /// Describes one box for ShowContainerToTime to spawn; its color, floor and line are passed
    /// unchanged to GC.zone.AppearBox.
    /// </summary>
    struct Tuto_Container
    {
        public ColorType color;
        public int floor;
        public int line;

        public Tuto_Container(ColorType color, int floor, int line)
        {
            this.color = color;
            this.floor = floor;
            this.line = line;
        }
    }

    /// <summary>
    /// PlayAni passes the member name as the animator state name, so each member must match a state
    /// in SeagullAnimator.
    /// </summary>
    enum ANI
    {
        Glide,
        Fly,
        Idle_Bounce,
        Idle_Dance,
        Talk
    }

    private splineMove SeagullSplineMove;
    private CustomController customControl;
    /// <summary>
    /// Directions reported through MoveHand; CheckLStick and CheckRButton clear it before they
    /// start reading and again when they finish.
    /// </summary>
    private Queue<VECTOR> vecMove = new Queue<VECTOR>();
    /// <summary>
    /// Keys reported through InputKey, queued whatever the state; CheckItemKey clears it first so
    /// only keys pressed after it starts count.
    /// </summary>
    private Queue<KeyCode> keyCode = new Queue<KeyCode>();

    [SerializeField]
    private Animator SeagullAnimator;

    [SerializeField]
    private SpeechBubble speechBubble;

    [SerializeField]
    private UI_XboxController controller_gamepad;

    [SerializeField]
    private UI_RemoteController controller_remote;

    [SerializeField]
    private splineMove SplineMove_ARCADE;

    [SerializeField]
    private splineMove SplineMove_SURVIVAL;

    [SerializeField]
    private GameController GC;

    [SerializeField]
    private Transform parentArrows;

    private GameData GD;
    /// <summary>
    /// Starts true so confirm presses are ignored until the first dialog opens; each ShowDialog
    /// sets it false and HideDialog sets it back to true.
    /// </summary>
    private bool isMoving = true;
    /// <summary>
    /// True while the shown dialog has no button, meaning the step ends when a coroutine or timer
    /// calls Next rather than on a confirm press; MoveHand and DropBox only record input while it
    /// is set.
    /// </summary>
    private bool isAction;
    /// <summary>
    /// Turned on when CheckItemKey starts waiting for the item key; nothing in this class turns it
    /// off.
    /// </summary>
    [NonSerialized]
    public bool canUseItem;
    /// <summary>
    /// Starts at -1 so the first OnPointEnter makes it 0; it counts the points reached and selects
    /// the branch in both OnPointEnter and Next.
    /// </summary>
    private int pointNum = -1;
    /// <summary>
    /// Step within the current point; Next raises it before dispatching, so the first Next after a
    /// point runs step 0, and Fly puts it back to -1.
    /// </summary>
    private int eventNum = -1;
    /// <summary>
    /// Index of the last text shown; every ShowDialog raises it and the sequential overload shows
    /// the raised value, so starting at -1 makes the first text index 0.
    /// </summary>
    private int dialogIndex = -1;

    /// <summary>
    /// Boxes still awaited in the current step; DropBox lowers it, and CheckContainer or
    /// ShowContainerToTime call Next once it reaches zero.
    /// </summary>
    private int boxCount;
    /// <summary>
    /// Set from outside to end ShowContainerToTime early; that routine resets it to false when it
    /// starts.
    /// </summary>
    [NonSerialized]
    public bool isTimeOver;

    // Use this for initialization
    private void Start()
    {
        GD = GameData.GetInstance;
        customControl = CustomController.GetInstance;

        // Hand mode always hides the gamepad guide, while outside hand mode only ARCADE shows it;
        // the spline follows the game mode either way.
        if (GD.isHandMode)
        {
            if (GD.gameMode == GAMEMODE.ARCADE)
            {
                SeagullSplineMove = SplineMove_ARCADE;
            }
            else if (GD.gameMode == GAMEMODE.SURVIVAL)
            {
                SeagullSplineMove = SplineMove_SURVIVAL;
            }

            controller_gamepad.gameObject.SetActive(false);
        }
        else
        {
            if (GD.gameMode == GAMEMODE.ARCADE)
            {
                SeagullSplineMove = SplineMove_ARCADE;
                controller_gamepad.gameObject.SetActive(true);
            }
            else if (GD.gameMode == GAMEMODE.SURVIVAL)
            {
                SeagullSplineMove = SplineMove_SURVIVAL;
                controller_gamepad.gameObject.SetActive(false);
            }
        }

        // Outside the tutorial container mode the whole tutorial parent is switched off, so the
        // path never starts and no step runs.
        if (GD.containerMode != CONTAINERMODE.TUTORIAL)
        {
            transform.parent.gameObject.SetActive(false);
        }
        else
        {
            SeagullSplineMove.StartMove();
        }


        // On Steam, releasing the trigger on either VR controller confirms like the A press in
        // Update, and CallNext applies the same gating.
        switch (GD.platform)
        {
            case PLATFORM.Steam:
                SteamVR_ControllerManager controller_manager = FindObjectOfType<SteamVR_ControllerManager>();
                VRTK.VRTK_ControllerEvents touch_left = controller_manager.left.GetComponent<VRTK.VRTK_ControllerEvents>();
                VRTK.VRTK_ControllerEvents touch_right = controller_manager.right.GetComponent<VRTK.VRTK_ControllerEvents>();

                touch_left.TriggerReleased += (sender, e) => CallNext();
                touch_right.TriggerReleased += (sender, e) => CallNext();
                break;
        }
    }

    private void Update()
    {
        // Confirm input only counts while a button dialog waits for it: not while the seagull is
        // marked as moving and not during an action step.
        if (!isMoving && !isAction)
        {
            // The custom controller A, keyboard A, the active Oculus controller's index trigger or
            // button One, or the Touch raw A button all confirm.
            bool next = customControl.WasPressed(CButton.A) || Input.GetKeyDown(KeyCode.A)
                         || OVRInput.GetDown(OVRInput.Button.PrimaryIndexTrigger, OVRInput.Controller.Active) || OVRInput.GetDown(OVRInput.Button.One, OVRInput.Controller.Active);

            next = next || OVRInput.GetDown(OVRInput.RawButton.A, OVRInput.Controller.Touch);

            if (next)
            {
                Next();
            }
        }
    }


    private void CallNext()
    {
        if (!isMoving && !isAction)
        {
            Next();
        }
    }

    /// <summary>
    /// Resetting eventNum here makes the first Next at the next point land on step 0.
    /// </summary>
    private void Fly()
    {
        SeagullSplineMove.Resume();
        eventNum = -1;
    }
    /// <summary>
    /// Holds the seagull in place on the path until Fly resumes it.
    /// </summary>
    private void Wait()
    {
        SeagullSplineMove.Pause(999);
    }
    private void PlayAni(ANI type)
    {
        SeagullAnimator.Play(type.ToString());
    }


    /// <summary>
    /// Shows the given text index but still advances dialogIndex. Later sequential dialogs
    /// therefore count on from the running index, not from textIndex.
    /// </summary>
    private void ShowDialog(bool isShowButton, int textIndex)
    {
        dialogIndex++; 

        if (GD.gameMode == GAMEMODE.ARCADE)
        {
            speechBubble.ShowDialog(GD.regionText.GetText(TextType.Tuto_Arcade, textIndex), isShowButton);
        }

        if (GD.gameMode == GAMEMODE.SURVIVAL)
        {
            speechBubble.ShowDialog(GD.regionText.GetText(TextType.Tuto_Survival, textIndex), isShowButton);
        }

        // A dialog without a button marks an action step, so confirm presses are ignored until a
        // coroutine or timer calls Next.
        isAction = !isShowButton;
        isMoving = false;

        if (isAction)
        {
            isAction = true;
        }
    }
    /// <summary>
    /// Shows the text right after the last one shown; passing isAction true makes it an action step
    /// even when the button is visible.
    /// </summary>
    private void ShowDialog(bool isShowButton, bool isAction = false)
    {
        dialogIndex++;

        if (GD.gameMode == GAMEMODE.ARCADE)
        {
            speechBubble.ShowDialog(GD.regionText.GetText(TextType.Tuto_Arcade, dialogIndex), isShowButton);
        }

        if (GD.gameMode == GAMEMODE.SURVIVAL)
        {
            speechBubble.ShowDialog(GD.regionText.GetText(TextType.Tuto_Survival, dialogIndex), isShowButton);
        }

        this.isAction = !isShowButton;
        isMoving = false;

        if (isAction)
        {
            this.isAction = true;
        }
    }
    /// <summary>
    /// Marking the seagull as moving blocks confirm input until the next dialog opens; the path
    /// itself only resumes through Fly.
    /// </summary>
    private void HideDialog()
    {
        speechBubble.HideDialog();
        isMoving = true;
    }

    /// <summary>
    /// Opens the first step at each point: the path is paused, then the branch for the mode and
    /// pointNum plays an animation, shows dialog and may spawn a box or start a watcher coroutine.
    /// A pointNum with no case only pauses the path.
    /// </summary>
    public void OnPointEnter()
    {
        pointNum++;
        Wait();

        if (GD.gameMode == GAMEMODE.ARCADE)
        {
            if (GD.isHandMode)
            {
                switch (pointNum)
                {
                    case 0:
                        PlayAni(ANI.Fly);
                        ShowDialog(true);
                        break;

                    case 1:
                        PlayAni(ANI.Fly);
                        ShowDialog(true);
                        break;

                    case 2:
                        // With DontRequireReceiver the message is simply dropped if no component
                        // on the remote controller object handles ShowRemoteGuideUITo.
                        controller_remote.SendMessage("ShowRemoteGuideUITo", UI_RemoteController.RemoteButton.Trigger, SendMessageOptions.DontRequireReceiver);
                        PlayAni(ANI.Fly);

                        if (GD.inputType == INPUTTYPE.Remote)
                        {
                            ShowDialog(false, 19);
                        }
                        else if (GD.inputType == INPUTTYPE.Oculus)
                        {
                            ShowDialog(false, 25);
                        }

                        // Two watchers start here: CheckContainerSelect calls Next once a green
                        // container is selected, and the ShowContainer call below makes
                        // CheckContainer call Next once the spawned box is dropped.
                        StartCoroutine(CheckContainerSelect());
                        ShowContainer(ColorType.Green, 8, 2, false);
                        GC.SetNextContainer(true);
                        break;

                    case 3:
                        PlayAni(ANI.Fly);
                        ShowDialog(false, 20);
                        controller_remote.SendMessage("ShowRemoteGuideUITo", UI_RemoteController.RemoteButton.Touchpad, SendMessageOptions.DontRequireReceiver);
                        break;

                    case 4:
                        PlayAni(ANI.Fly);
                        ShowDialog(true, 21);
                        break;

                    case 5:
                        PlayAni(ANI.Fly);
                        // The dialog has no button, so only the drop of this box, counted by
                        // CheckContainer, moves this point on.
                        ShowDialog(false);
                        ShowContainer(ColorType.Green, 3, 2, false);
                        break;

                    case 6:
                        ShowDialog(false);
                        ShowContainer(ColorType.Green, 7, 1, true);
                        break;

                    case 7:
                        PlayAni(ANI.Talk);
                        ShowDialog(true, 12);
                        // Step 0 normally comes from a confirm press on this dialog; if X is
                        // pressed first, CheckItemKey jumps straight to step 1.
                        StartCoroutine(CheckItemKey(KeyCode.X));
                        break;
                }
            }
            else
            {
                switch (pointNum)
                {
                    case 0:
                        PlayAni(ANI.Fly);
                        ShowDialog(true);
                        break;

                    case 1:
                        PlayAni(ANI.Fly);
                        ShowDialog(true);
                        break;

                    case 2:
                        PlayAni(ANI.Idle_Bounce);
                        controller_gamepad.ShowGuideUI(UI_XboxController.GamePadButton.LStick);
                        ShowDialog(false);
                        // CheckLStick calls Next once all four directions are done, and that step
                        // hides the dialog and flies on.
                        StartCoroutine(CheckLStick());
                        break;

                    case 3:
                        PlayAni(ANI.Idle_Dance);
                        ShowDialog(false);
                        controller_gamepad.ShowGuideUI(UI_XboxController.GamePadButton.RB);
                        controller_gamepad.ShowGuideUI(UI_XboxController.GamePadButton.RT);
                        StartCoroutine(CheckRButton());
                        break;

                    case 4:
                        PlayAni(ANI.Fly);
                        ShowDialog(false);
                        ShowContainer(ColorType.Green, 8, 2, false);
                        GC.SetNextContainer(true);
                        break;

                    case 5:
                        PlayAni(ANI.Fly);
                        ShowDialog(false);
                        ShowContainer(ColorType.Green, 3, 2, false);
                        break;

                    case 6:
                        ShowDialog(false);
                        ShowContainer(ColorType.Green, 7, 1, true);
                        break;

                    case 7:
                        PlayAni(ANI.Talk);
                        ShowDialog(true);
                        StartCoroutine(CheckItemKey(KeyCode.X));
                        break;
                }
            }
        }
        else if (GD.gameMode == GAMEMODE.SURVIVAL)
        {
            switch (pointNum)
            {
                case 0:
                    ShowDialog(true);
                    break;

                case 1:
                    PlayAni(ANI.Fly);
                    ShowDialog(true);
                    GD.factory.PlayGameEffect(3, GC.zone.timeBomb.transform.position, null);
                    break;

                case 2:
                    PlayAni(ANI.Fly);
                    ShowDialog(false);
                    // Three boxes are spawned and the step ends when all are dropped or time runs
                    // out; the outcome decides which of the next two texts step 0 shows.
                    StartCoroutine(ShowContainerToTime(ColorType.Green, new Tuto_Container(ColorType.Green, 8, 3), new Tuto_Container(ColorType.Green, 5, 3),
                                                       new Tuto_Container(ColorType.Green, 3, 1)));
                    GC.OnContainerTouchStart();
                    break;

                case 3:
                    PlayAni(ANI.Fly);
                    ShowDialog(false);
                    ShowContainer(ColorType.Green, 7, 1, true);
                    break;
            }
        }
    }
    /// <summary>
    /// Advances the current point by one step. front is added to dialogIndex before the step's
    /// dialog and next after it, so a caller can skip a text. Example from ShowContainerToTime with
    /// dialogIndex d: Next(1) makes it d+1, so step 0 shows d+2, while Next(0,1) shows d+1 and then
    /// moves to d+2, leaving both paths at d+2.
    /// </summary>
    public void Next(int front = 0, int next = 0)
    {
        eventNum++;
        dialogIndex += front;

        if (GD.gameMode == GAMEMODE.ARCADE)
        {
            if (GD.isHandMode)
            {
                switch (pointNum)
                {
                    case 0:
                        if (eventNum == 0)
                        {
                            ShowDialog(true);
                        }
                        else
                        {
                            HideDialog();
                            Fly();
                        }
                        break;

                    case 1:
                        if (eventNum == 0)
                        {
                            ShowDialog(true);
                        }
                        else
                        {
                            HideDialog();
                            PlayAni(ANI.Glide);
                            Fly();
                        }
                        break;

                    case 2:
                        HideDialog();
                        PlayAni(ANI.Fly);
                        Fly();
                        break;

                    case 3:
                        HideDialog();
                        PlayAni(ANI.Glide);
                        Fly();
                        break;

                    case 4:
                        if (eventNum == 0)
                        {
                            ShowDialog(false, 22);
                            // Step 0 ends itself after 5 s through WaitAndNext, which runs step 1:
                            // hide and fly.
                            StartCoroutine(WaitAndNext(5f));
                        }
                        else
                        {
                            HideDialog();
                            PlayAni(ANI.Glide);
                            Fly();
                        }
                        break;

                    case 5:
                        // Step 0 follows the drop of the box spawned in OnPointEnter; steps 0 and
                        // 1 each end on a timer, 4 s then 3 s, and step 2 flies on.
                        if (eventNum == 0)
                        {
                            ShowDialog(false);
                            StartCoroutine(WaitAndNext(4f));
                        }
                        else if (eventNum == 1)
                        {
                            ShowDialog(false);
                            StartCoroutine(WaitAndNext(3f));
                        }
                        else
                        {
                            HideDialog();
                            PlayAni(ANI.Fly);
                            Fly();
                        }
                        break;

                    case 6:
                        HideDialog();
                        Fly();
                        break;

                    case 7:
                        // Step 0 is reached either by a confirm on point 7's first dialog or
                        // directly from CheckItemKey; the texts shown depend on the input type.
                        if (eventNum == 0)
                        {
                            if (GD.inputType == INPUTTYPE.Remote)
                            {
                                ShowDialog(false, 23);
                            }
                            else if (GD.inputType == INPUTTYPE.Oculus)
                            {
                                ShowDialog(false, 26);
                            }

                            controller_remote.SendMessage("ShowRemoteGuideUITo", UI_RemoteController.RemoteButton.TouchpadPress, SendMessageOptions.DontRequireReceiver);
                        }
                        else if (eventNum == 1)
                        {
                            if (GD.inputType == INPUTTYPE.Remote)
                            {
                                ShowDialog(false, 24);
                            }
                            else if (GD.inputType == INPUTTYPE.Oculus)
                            {
                                ShowDialog(false, 27);
                            }

                            ShowContainer(ColorType.Green, 0, 0, false);
                        }
                        else if (eventNum == 2)
                        {
                            PlayAni(ANI.Idle_Bounce);
                            // A button dialog again, so the next confirm runs the final step.
                            ShowDialog(true, 15);

                        }
                        else
                        {
                            // Final step of the tutorial: boxes are unfrozen and the game
                            // controller is sent the CLEAR state.
                            HideDialog();
                            GC.zone.FreezeAllBox(false);
                            GC.SendMessage("ChangeState", GameSystem.GameState.CLEAR);
                        }
                        break;
                }
            }
            else
            {
                switch (pointNum)
                {
                    case 0:
                        if (eventNum == 0)
                        {
                            ShowDialog(true);
                        }
                        else
                        {
                            HideDialog();
                            Fly();
                        }
                        break;

                    case 1:
                        if (eventNum == 0)
                        {
                            ShowDialog(true);
                        }
                        else
                        {
                            HideDialog();
                            PlayAni(ANI.Glide);
                            Fly();
                        }
                        break;

                    case 2:
                        HideDialog();
                        PlayAni(ANI.Fly);
                        Fly();
                        break;

                    case 3:
                        HideDialog();
                        PlayAni(ANI.Glide);
                        Fly();
                        break;

                    case 4:
                        if (eventNum == 0)
                        {
                            ShowDialog(false);
                            StartCoroutine(WaitAndNext(3f));
                        }
                        else
                        {
                            HideDialog();
                            PlayAni(ANI.Glide);
                            Fly();
                        }
                        break;

                    case 5:
                        if (eventNum == 0)
                        {
                            ShowDialog(false);
                            StartCoroutine(WaitAndNext(4f));
                        }
                        else if (eventNum == 1)
                        {
                            ShowDialog(false);
                            StartCoroutine(WaitAndNext(3f));
                        }
                        else
                        {
                            HideDialog();
                            PlayAni(ANI.Fly);
                            Fly();
                        }
                        break;

                    case 6:
                        HideDialog();
                        Fly();
                        break;

                    case 7:
                        // Step 0 shows text 13 by index, but dialogIndex still rises by one,
                        // matching the Next(1) that CheckItemKey uses when this step is skipped.
                        if (eventNum == 0)
                        {
                            ShowDialog(false, 13);
                            controller_gamepad.ShowGuideUI(UI_XboxController.GamePadButton.ITEM);
                        }
                        else if (eventNum == 1)
                        {
                            ShowDialog(false);
                            ShowContainer(ColorType.Green, 0, 0, false);
                        }
                        else if (eventNum == 2)
                        {
                            PlayAni(ANI.Idle_Bounce);
                            ShowDialog(true);
                        }
                        else
                        {
                            HideDialog();
                            GC.zone.FreezeAllBox(false);
                            GC.SendMessage("ChangeState", GameSystem.GameState.CLEAR);
                        }
                        break;
                }
            }
        }
        else if (GD.gameMode == GAMEMODE.SURVIVAL)
        {
            switch (pointNum)
            {
                case 0:
                    if (eventNum == 0)
                    {
                        ShowDialog(true);
                    }
                    else
                    {
                        HideDialog();
                        Fly();
                    }
                    break;

                case 1:
                    if (eventNum == 0)
                    {
                        ShowDialog(true);
                    }
                    else
                    {
                        HideDialog();
                        PlayAni(ANI.Glide);
                        Fly();
                    }
                    break;

                case 2:
                    if (eventNum == 0)
                    {
                        ShowDialog(true);
                    }
                    else
                    {
                        HideDialog();
                        Fly();
                    }
                    break;

                case 3:
                    // Step 0 follows the drop of the box from OnPointEnter; steps 0 to 3 each show
                    // the next sequential text with a button, and the confirm on step 3 ends the
                    // tutorial.
                    if (eventNum == 0)
                    {
                        ShowDialog(true);
                    }
                    else if (eventNum == 1)
                    {
                        ShowDialog(true);
                    }
                    else if (eventNum == 2)
                    {
                        ShowDialog(true);
                    }
                    else if (eventNum == 3)
                    {
                        ShowDialog(true);
                    }
                    else
                    {
                        HideDialog();
                        GC.zone.FreezeAllBox(false);
                        GC.SendMessage("ChangeState", GameSystem.GameState.CLEAR);
                    }
                    break;
            }
        }
            // Applied after the step's dialog, so it shifts the next text rather than the one just
            // shown.
            dialogIndex += next;
    }

    /// <summary>
    /// Only recorded while isAction is set; the direction watchers clear the queue before and after
    /// reading it.
    /// </summary>
    public void MoveHand(VECTOR vec)
    {
        if (isAction)
        {
            vecMove.Enqueue(vec);
        }
    }
    /// <summary>
    /// Counts a drop toward boxCount only while isAction is set, so a drop during a button dialog
    /// is not counted.
    /// </summary>
    public void DropBox()
    {
        if (isAction)
        {
            boxCount--;
        }
    }

    public void InputKey(KeyCode code)
    {
        keyCode.Enqueue(code);
    }

    /// <summary>
    /// Lets a dialog with no button end itself by calling Next after the given seconds, with no
    /// input needed.
    /// </summary>
    IEnumerator WaitAndNext(float time)
    {
        yield return new WaitForSeconds(time);
        Next();
    }
    /// <summary>
    /// Polls every frame until the game controller's selected container is green, then advances one
    /// step.
    /// </summary>
    IEnumerator CheckContainerSelect()
    {
        while (true)
        {
            if (GC.selectedContainer != null && GC.selectedContainer.colorType == ColorType.Green)
            {
                break;
            }

            yield return null;
        }

        Next();
    }
    /// <summary>
    /// Waits until the player has moved in each of the four directions at least once, in any order;
    /// each new direction plays a sound and animates its arrow, and repeats and other directions
    /// are ignored.
    /// </summary>
    IEnumerator CheckLStick()
    {
        vecMove.Clear();
        FindObjectOfType<CraneGuide>().TurnGuide(true, true);

        int count = 4;
        bool[] pressed = new bool[count];

        parentArrows.gameObject.SetActive(true);
        // Arrow children 4 and 5 belong to CheckRButton, so they are hidden during this check.
        parentArrows.GetChild(4).gameObject.SetActive(false);
        parentArrows.GetChild(5).gameObject.SetActive(false);

        while (count > 0)
        {
            if (vecMove.Count > 0)
            {
                int slot = 0;
                bool isCheck = false;
                
                // The direction picks the arrow child and pressed slot: Left 0, Front 1, Back 2,
                // Right 3.
                switch (vecMove.Dequeue())
                {
                    case VECTOR.Front:
                        slot = 1;
                        isCheck = true;
                        break;
                    case VECTOR.Back:
                        slot = 2;
                        isCheck = true;
                        break;
                    case VECTOR.Left:
                        slot = 0;
                        isCheck = true;
                        break;
                    case VECTOR.Right:
                        slot = 3;
                        isCheck = true;
                        break;
                }

                // pressed stops a second move in the same direction from counting again, so count
                // reaches 0 only after four distinct directions.
                if(isCheck && !pressed[slot])
                {
                    count--;
                    pressed[slot] = true;
                    GD.audio.PlaySE("snd_Tuto_Keypressed", parentArrows.GetChild(slot).position);
                    parentArrows.GetChild(slot).GetComponent<BGFX_Button>().Play();
                }
            }

            yield return null;
        }

        // After 0.2 s the arrows are hidden and any leftover moves are cleared, so they cannot
        // count in a later check.
        yield return new WaitForSeconds(0.2f);
        parentArrows.gameObject.SetActive(false);

        vecMove.Clear();
        Next();
    }
    /// <summary>
    /// Same pattern as CheckLStick for two inputs, one Up and one Down move, each counted once,
    /// with only arrow children 4 and 5 shown.
    /// </summary>
    IEnumerator CheckRButton()
    {
        vecMove.Clear();

        int count = 2;
        bool[] pressed = new bool[count];

        parentArrows.gameObject.SetActive(true);
        parentArrows.GetChild(0).gameObject.SetActive(false);
        parentArrows.GetChild(1).gameObject.SetActive(false);
        parentArrows.GetChild(2).gameObject.SetActive(false);
        parentArrows.GetChild(3).gameObject.SetActive(false);
        parentArrows.GetChild(4).gameObject.SetActive(true);
        parentArrows.GetChild(5).gameObject.SetActive(true);

        while (count > 0)
        {
            if (vecMove.Count > 0)
            {
                int slot = 0;
                bool isCheck = false;

                // Up lights arrow child 4 and Down child 5, four above the pressed index.
                switch (vecMove.Dequeue())
                {
                    case VECTOR.Up:
                        slot = 0;
                        isCheck = true;
                        break;
                    case VECTOR.Down:
                        slot = 1;
                        isCheck = true;
                        break;
                }

                if (isCheck && !pressed[slot])
                {
                    count--;
                    pressed[slot] = true;
                    GD.audio.PlaySE("snd_Tuto_Keypressed", parentArrows.GetChild(slot+4).position);
                    parentArrows.GetChild(slot+4).GetComponent<BGFX_Button>().Play();
                }
            }

            yield return null;
        }

        yield return new WaitForSeconds(0.2f);       
        parentArrows.gameObject.SetActive(false);

        vecMove.Clear();
        Next();
    }
    /// <summary>
    /// Waits for the given key, discarding any other keys queued in the meantime, then advances;
    /// canUseItem is switched on before the wait begins.
    /// </summary>
    IEnumerator CheckItemKey(KeyCode code)
    {
        canUseItem = true;

        keyCode.Clear();

        while (true)
        {
            if (keyCode.Count > 0)
            {
                if (keyCode.Dequeue() == code)
                {
                    break;
                }
            }

            yield return null;
        }

        // eventNum is still -1 only if the key came before any confirm on point 7's first dialog;
        // step 0 is then skipped by setting it to 0, and Next(1) runs step 1 while adding the one
        // text step 0 would have used. Trace with dialogIndex k after that dialog: the skip path
        // gives k+1 and step 1 shows k+2, and the confirm-first path shows step 0 at k+1 and step
        // 1 at k+2.
        if (pointNum == 7 && eventNum == -1)
        {
            eventNum++;
            Next(1);
        }
        else
        {
            Next();
        }

    }
    /// <summary>
    /// Advances once every awaited box has been dropped; the callers set boxCount before starting
    /// it.
    /// </summary>
    IEnumerator CheckContainer()
    {
        while(boxCount > 0)
        {
            yield return null;
        }

        Next();
    }

    /// <summary>
    /// Spawns the listed boxes, marks nextColor as the next container and waits until all are
    /// dropped or isTimeOver is set. Any spawned box still inside the trigger area at that moment
    /// turns red, and the outcome picks how Next shifts dialogIndex.
    /// </summary>
    IEnumerator ShowContainerToTime(ColorType nextColor, params Tuto_Container[] boxs)
    {
        ContainerBox[] targets = new ContainerBox[boxs.Length];
        for (int i = 0; i < boxs.Length; i++)
        {
            targets[i] = GC.zone.AppearBox(boxs[i].color, boxs[i].floor, boxs[i].line);
        }

        GC.SetNextContainer(nextColor);

        boxCount = boxs.Length;
        isTimeOver = false;
        while (boxCount > 0 && !isTimeOver)
        {
            yield return null;
        }

        for (int i = 0; i < targets.Length; i++)
        {
            if(targets[i].isInsideTriggerArea)
            {
                targets[i].SetTutorialColor(ColorType.Red, false, true);
            }
        }

        if (isTimeOver)
        {
            Next(0, 1);
        }
        else
        {
            Next(1);
        }
    }
    /// <summary>
    /// Spawns a box only when floor and line are both non-zero, but always sets one awaited drop
    /// and starts CheckContainer; with either value 0 nothing appears and the step still waits for
    /// one DropBox call.
    /// </summary>
    private void ShowContainer(ColorType color, int floor, int line, bool hasItem)
    {
        if (floor != 0 && line != 0)
        {
            GC.zone.AppearBox(color, floor, line, hasItem);
            GC.SetNextContainer(color);
        }

        boxCount = 1;
        StartCoroutine(CheckContainer());
    }

    /// <summary>
    /// Sets only the world Y angle and keeps the current X and Z.
    /// </summary>
    public void RotateSprite(float newRot)
    {
        var eulerRotation = transform.eulerAngles;
        eulerRotation.y = newRot;
        transform.eulerAngles = eulerRotation;

    }

    /// <summary>
    /// The target arrives as UnityEngine.Object, and the routine casts it to GameObject.
    /// </summary>
    public void SetDestination(UnityEngine.Object target)
    {
        StartCoroutine(SetDestinationRoutine(target));
    }

    /// <summary>
    /// Sends the nav agent to the target at speed 4, waits until it has arrived, then after a pause
    /// puts navMove back on its path at speed 1.5.
    /// </summary>
    IEnumerator SetDestinationRoutine(UnityEngine.Object target)
    {
        UnityEngine.NavMeshAgent agent = GetComponent<UnityEngine.NavMeshAgent>();
        navMove myMove = GetComponent<navMove>();
        GameObject targetObject = target as GameObject;

        myMove.ChangeSpeed(4f);
        // targetObject is null unless target is a GameObject.
        agent.SetDestination(targetObject.transform.position);

        // remainingDistance is only meaningful once the path has been computed, so pathPending is
        // waited out first.
        while (agent.pathPending)
        {
            yield return null;
        }

        float distanceRemainingToTarget = agent.remainingDistance;

        // Arrival needs a finite remaining distance no greater than stoppingDistance on a complete
        // path; an infinite distance, one still above stoppingDistance, or a partial or invalid
        // path keeps the loop waiting.
        while (distanceRemainingToTarget == float.PositiveInfinity ||
                distanceRemainingToTarget - agent.stoppingDistance > float.Epsilon ||
                agent.pathStatus != UnityEngine.NavMeshPathStatus.PathComplete)
        {
            distanceRemainingToTarget = agent.remainingDistance;
            yield return null;
        }

        // 목적지 도착시 4초 후 다시 path로 돌아오기
        yield return new WaitForSeconds(4f);
        myMove.ChangeSpeed(1.5f);
        myMove.moveToPath = true;
        myMove.StartMove();
    }

    public void ActivateForTime(UnityEngine.Object target)
    {
        StartCoroutine(ActivateForTimeRoutine(target));
    }

    /// <summary>
    /// Shows the target for 6 s; overlapping calls each run their own timer, so whichever finishes
    /// first hides it.
    /// </summary>
    IEnumerator ActivateForTimeRoutine(UnityEngine.Object target)
    {
        GameObject targetObject = target as GameObject;
        targetObject.SetActive(true);

        yield return new WaitForSeconds(6f);
        targetObject.SetActive(false);
    }
}
