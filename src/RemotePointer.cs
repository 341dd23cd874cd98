/*
 * Drives a VRTK laser pointer that picks menu buttons, leaderboard controls and containers. A
 * coroutine started in OnEnable raycasts each frame and remembers the hit object in
 * beforeSelected; it sets isOnSelected only when the same object is hit in two consecutive passes.
 * The trigger-press handler then acts on that selection. In the game scene during GAMEPLAY or
 * ITEMTIME, a press selects or clears a container or uses the leaderboard toggle and item slot;
 * otherwise it forwards to MenuManager buttons.
 */
using UnityEngine;
using System.Collections;
using VRTK;
using Quadavik.Achievement;

[RequireComponent(typeof(VRTK_ControllerEvents))]
public class RemotePointer : VRTK_SimplePointer
{
    GameData GD;
    MenuManager MM;
    GameController GC;
    UnityEngine.EventSystems.BaseEventData baseEvent;
    /// <summary>
    /// Object the beam was on in the last check; this pointer's own object stands for nothing
    /// selected.
    /// </summary>
    GameObject beforeSelected;
    /// <summary>
    /// Cleared at the start of each loop pass and set by OnCheckPointer, so it stays true only
    /// while the beam remains on one object.
    /// </summary>
    bool isOnSelected = false;

    VRTK_ControllerEvents receiver;
    TYPE buttonType = TYPE.NONE;
    bool isInit = false;
    bool isOnGame = false;
    /// <summary>
    /// True while a leaderboard up or down overlay is shown, so the overlay is hidden once when the
    /// beam moves off.
    /// </summary>
    bool isShowLeaderOverlay = false;

    protected override void Awake()
    {
        base.Awake();
        GD = GameData.GetInstance;
        MM = FindObjectOfType<MenuManager>();
        receiver = GetComponent<VRTK_ControllerEvents>();
        // The pointer is always on in the main scene; elsewhere it stays off until OnCheckInGame
        // turns it on.
        pointerVisibility = GD.IsOnScene(SCENENAME.CS_Main) ? pointerVisibilityStates.Always_On : pointerVisibilityStates.Always_Off;

        isOnGame = GD.IsOnScene(SCENENAME.CS_Game);
        // GC is only looked up in the game scene, and a null GC sends trigger presses to the menu
        // branch.
        if (isOnGame)
            GC = FindObjectOfType<GameController>();

        // This event data is passed to UI_ContainerButton.OnSubmit when a submit button is
        // pressed.
        baseEvent = new UnityEngine.EventSystems.BaseEventData(FindObjectOfType<UnityEngine.EventSystems.EventSystem>());
        beforeSelected = this.gameObject;
    }

    void Start()
    {
        receiver.TriggerPressed += new ControllerInteractionEventHandler(HandleTriggerPressed);
        // The loop begun in OnEnable, which runs before Start, does no work until this flag is
        // set.
        isInit = true;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Each enable starts the Updates loop again; a loop still running from before (the
        // component was disabled, not its object) is stopped first, so only one runs at a time.
        StopCoroutine("Updates");
        StartCoroutine("Updates");
    }

    void HandleTriggerPressed(object sender, ControllerInteractionEventArgs e)
    {
        // Acts on the selection left by the last loop pass, so a press on the first frame over a
        // new object does nothing.
        if(GC != null)
        {
            if (GC.STATE == GameSystem.GameState.GAMEPLAY || GC.STATE == GameSystem.GameState.ITEMTIME)
            {
                if (isOnSelected)
                {
                    // A hovered container is selected; objects without a ContainerBox fall through
                    // to the buttonType switch.
                    ContainerBox box = beforeSelected.GetComponent<ContainerBox>();
                    if (box != null)
                    {
                        GC.SelectContainer(box);
                    }

                    switch (buttonType)
                    {
                        case TYPE.OTHER:
                            if (beforeSelected.name.Equals("LeaderToggle"))
                            {
                                GD.leaderboard.Switch();
                            }
                            else if (beforeSelected.name.Equals("Container_red_ItemSlot"))
                            {
                                GC.OnBPressed();
                            }
                            break;
                    }
                }
                else
                {
                    print("isTouchpadDown to Null: ");
                    // Pressing while nothing is held under the beam clears the current container
                    // selection.
                    GC.SelectContainer(null);
                }
            }
            else
            {
                if (isOnSelected)
                {
                    switch (buttonType)
                    {
                        case TYPE.SUBMIT: MM.selectedButton.GetComponent<UI_ContainerButton>().OnSubmit(baseEvent); break;
                        case TYPE.LEFT: MM.OnMoveLR(true); break;
                        case TYPE.RIGHT: MM.OnMoveLR(false); break;
                        case TYPE.OTHER:
                            {
                                if (beforeSelected.name.Equals("LeaderToggle"))
                                {
                                    GD.leaderboard.Switch();
                                }
                                break;
                            }
                    }
                    // Resetting to the sentinel makes the next pass treat the same button as new,
                    // so another press needs the beam held one more frame.
                    beforeSelected = this.gameObject;
                }
            }
        }
        else
        {
            if (isOnSelected)
            {
                switch (buttonType)
                {
                    case TYPE.SUBMIT: MM.selectedButton.GetComponent<UI_ContainerButton>().OnSubmit(baseEvent); break;
                    case TYPE.LEFT: MM.OnMoveLR(true); break;
                    case TYPE.RIGHT: MM.OnMoveLR(false); break;
                    case TYPE.OTHER:
                        {
                            if (beforeSelected.name.Equals("LeaderToggle"))
                            {
                                GD.leaderboard.Switch();
                            }
                            break;
                        }
                }
                beforeSelected = this.gameObject;
            }
        }
    }
    
    IEnumerator Updates()
    {
            while(true)
            {
            if(isInit)
            {
                this.isOnSelected = false;
                // While the controller is locked or the pointer is hidden, nothing is selected, so
                // presses do nothing in menus and clear the selection in game.
                if(!GD.isControllerLocked && this.pointer.gameObject.activeSelf)
                {
                    OnCheckPointer();
                }

                if (isOnGame)
                    OnCheckInGame();
            }
                    yield return null;
                }
    }

    void OnCheckPointer()
    {
        Ray pointerRaycast = new Ray(this.GetOriginPosition(), this.GetOriginForward());

        RaycastHit pointerCollidedWith;

        // ~layersToIgnore inverts the ignore mask into the set of layers the ray may hit.
        bool rayHit = Physics.Raycast(pointerRaycast, out pointerCollidedWith, pointerLength, ~layersToIgnore);

        float beamLength = GetPointerBeamLength(rayHit, pointerCollidedWith);

        this.SetPointerTransform(beamLength, pointerThickness);

        if (rayHit)
        {
            if (pointerCursorMatchTargetNormal)
            {
                pointerTip.transform.forward = -pointerCollidedWith.normal;
            }
            if (pointerCursorRescaledAlongDistance)
            {
                var rescale = Vector3.Distance(pointerCollidedWith.point, this.GetOriginPosition());
                pointerTip.transform.localScale = pointerCursorOriginalScale * rescale;
            }
            
            GameObject tempGO = pointerCollidedWith.collider.gameObject;

            // A hit whose tag is not VIVE, Container or Tutorial leaves beforeSelected unchanged
            // and isOnSelected false.
            if (!this.beforeSelected.Equals(tempGO))
            {
                if (GC)
                    GC.HoverContainer(tempGO);

                // A leaderboard overlay is hidden when the beam leaves its button for another one.
                if (isShowLeaderOverlay)
                {
                    GD.leaderboard.board.ShowUpDownOverlay(-1);
                    isShowLeaderOverlay = false;
                }
            }
                

            // On the first frame over a VIVE button, the tag suffix sets buttonType. Tags other
            // than VIVE_OTHER also make the button's parent MenuManager's selected button.
            if (tempGO.tag.StartsWith("VIVE"))
            {
                if (!this.beforeSelected.Equals(tempGO))
                {
                    switch (tempGO.tag)
                    {
                        case "VIVE_SUBMIT": buttonType = TYPE.SUBMIT; break;
                        case "VIVE_LEFT": buttonType = TYPE.LEFT; break;
                        case "VIVE_RIGHT": buttonType = TYPE.RIGHT; break;
                        case "VIVE_OTHER": buttonType = TYPE.OTHER; break;
                    }
                    if (!tempGO.tag.EndsWith("OTHER"))
                        MM.selectedButton = tempGO.transform.parent.gameObject;
                    else
                    {
                        // A leaderboard control whose name ends in Up or Down shows overlay 0 or
                        // 1; -1 hides the overlay.
                        if(tempGO.name.StartsWith("Leader"))
                        {
                            if (tempGO.name.EndsWith("Up"))
                            {
                                GD.leaderboard.board.ShowUpDownOverlay(0);
                                isShowLeaderOverlay = true;
                            }
                            else if (tempGO.name.EndsWith("Down"))
                            {
                                GD.leaderboard.board.ShowUpDownOverlay(1);
                                isShowLeaderOverlay = true;
                            }
                        }
                    }

                    this.beforeSelected = tempGO;
                }
                else
                {
                    this.isOnSelected = true;
                }
            }
            else if (tempGO.tag.StartsWith("Container") || tempGO.tag.StartsWith("Tutorial"))
            {
                // Containers and tutorial targets clear buttonType, so a press on them only
                // selects the box.
                if (!this.beforeSelected.Equals(tempGO))
                {
                    this.beforeSelected = tempGO;
                    buttonType = TYPE.NONE;
                }
                else
                {
                    this.isOnSelected = true;
                }
            }
        }
        else
        {
            if (pointerCursorMatchTargetNormal)
            {
                pointerTip.transform.forward = this.GetOriginForward();
            }
            if (pointerCursorRescaledAlongDistance)
            {
                pointerTip.transform.localScale = pointerCursorOriginalScale * beamLength;
            }

            if (isShowLeaderOverlay)
            {
                GD.leaderboard.board.ShowUpDownOverlay(-1);
                isShowLeaderOverlay = false;
            }

            // A miss resets the selection, hides any overlay and clears the container hover.
            buttonType = TYPE.NONE;
            this.beforeSelected = this.gameObject;

            if(GC)
                GC.HoverContainer(null);
        }
    }
    private void OnCheckInGame()
    {
        // Turns the pointer on once the game reaches a play, pause or end state; after that, the
        // Always_On check keeps this block from running again.
        if (this.pointerVisibility != pointerVisibilityStates.Always_On &&
            (GC.STATE == GameSystem.GameState.GAMEPLAY || 
            GC.STATE == GameSystem.GameState.GAMEOVER || 
            GC.STATE == GameSystem.GameState.CLEAR ||
            GC.STATE == GameSystem.GameState.PAUSE ||
            GC.STATE == GameSystem.GameState.ITEMTIME) )
        {
            this.pointerVisibility = pointerVisibilityStates.Always_On;
            GD.gdWorker.OnOffScript(this);
        }
    }

    /// <summary>
    /// NONE is used for containers and when nothing is hit.
    /// </summary>
    private enum TYPE { NONE, SUBMIT, LEFT, RIGHT, OTHER }
}
