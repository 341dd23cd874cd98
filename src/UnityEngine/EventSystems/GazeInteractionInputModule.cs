/*
 * Extends the OVR input module so that gaze drives uGUI and the game's own menu and container
 * targets. GetGazePointerData maps the raycast hit to a Slider, Button, Toggle or
 * GazeInteractionReceiver ancestor and turns it into a synthetic left-button press state, keeping
 * the raw hit in currentlyGazedObjectRaw. Process hands that raw object to OnCheckPointer. The
 * first frame on a tagged target stores it in beforeSelected, and any later frame on the same
 * target sets isOnSelected. Pressing button One or the gaze click key submits the event system's
 * selection, then HandleTriggerPressed acts on the settled target through MenuManager,
 * GameController or the leaderboard.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.EventSystems {
    /// <summary>
    /// Class for doing gaze interaction in a uGui scene.
    /// </summary>
    public class GazeInteractionInputModule : OVRInputModule
    {

        /// <summary>
        /// Target returned by GetCurrentlyGazedGameObject, compared on each call to detect a change
        /// of gaze; it is null when nothing is hit.
        /// </summary>
        GameObject currentlyGazedObject;
        /// <summary>
        /// Unresolved object hit by the raycast and read by OnCheckPointer; it stays unchanged
        /// while the controller is locked because GetGazeButtonState returns early.
        /// </summary>
        GameObject currentlyGazedObjectRaw;
        /// <summary>
        /// Time the resolved target last changed. It is set to float.MaxValue for any non-slider
        /// target, and Process treats that value as no selection progress.
        /// </summary>
        float lastTimeGazedObjectChanged;
      
        /// <summary>
        /// Action picked from a hovered object's VIVE_ tag; it becomes NONE once gaze leaves all
        /// objects.
        /// </summary>
        enum TYPE { NONE, SUBMIT, LEFT, RIGHT ,OTHER};
        [Tooltip("How long to wait until a gazed control is activated")]
        bool isDragging = false;
        TYPE buttonType = TYPE.NONE;

        bool isOnGame = false;
        bool isOnSelected = false;
        /// <summary>
        /// Cached in Awake. GC stays null outside the CS_Game scene, or when no GameController
        /// exists, and that sends HandleTriggerPressed down its menu branch.
        /// </summary>
        GameData GD;
        MenuManager MM;
        GameController GC;

        /// <summary>
        /// Built once in Awake and reused as the argument to every UI_ContainerButton.OnSubmit
        /// call.
        /// </summary>
        BaseEventData baseEvent;

        public override void Process()
        {
            base.Process();

            // Progress is all or nothing: 0 with no target or after an immediate release, 1
            // otherwise. Every non-slider target triggers that release, so only a slider under
            // gaze shows 1.
            if (currentlyGazedObject == null || lastTimeGazedObjectChanged > Time.time)
            {
                OVRGazePointer.instance.SelectionProgress = 0.0f;
            }
            else
            {               
                OVRGazePointer.instance.SelectionProgress = 1.0f;
            }
           
            // Cleared every frame, so a press counts as settled only when OnCheckPointer, run in
            // the same frame, finds the target seen on the previous check. While the controller is
            // locked it stays false.
            isOnSelected = false;            
            if(!GD.isControllerLocked)
            { 
                OnCheckPointer();
            }            
            
            BaseEventData eventData = GetBaseEventData();           
            
            // One press runs both the standard submit on the event system's current selection and
            // the custom dispatch below.
            if (OVRInput.GetDown(OVRInput.Button.One, OVRInput.Controller.Active) || Input.GetKeyDown(gazeClickKey))
            {                               
                ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, eventData, ExecuteEvents.submitHandler);
                HandleTriggerPressed();
            }
        }

        protected override void Awake()
        {           
            base.Awake();
            GD = GameData.GetInstance;
            MM = FindObjectOfType<MenuManager>();

            isOnGame = GD.IsOnScene(SCENENAME.CS_Game);
            if (isOnGame)
            {
                GC = FindObjectOfType<GameController>();
            }

            baseEvent = new BaseEventData(FindObjectOfType<EventSystem>());
            // beforeSelected starts as this module's own GameObject, the value used throughout to
            // mean no target. It is therefore never null when OnCheckPointer calls Equals on it.
            beforeSelected = gameObject;
        }

        /// <summary>
        /// Acts on the target only when isOnSelected is true, meaning the raw gaze object matched
        /// beforeSelected in this frame's check.
        /// </summary>
        void HandleTriggerPressed()
        {   
            
            // Menu path, taken when no GameController was found in Awake.
            if (GC == null)
            {
                if (isOnSelected)
                {                 
                    switch (buttonType)
                    {
                        case TYPE.SUBMIT:
                            // selectedButton is the parent of the VIVE_SUBMIT object, assigned in
                            // OnCheckPointer.
                            MM.selectedButton.GetComponent<UI_ContainerButton>().OnSubmit(baseEvent);
                            break;
                        case TYPE.LEFT:
                            MM.OnMoveLR(true);
                            break;
                        case TYPE.RIGHT:
                            MM.OnMoveLR(false);
                            break;
                        case TYPE.OTHER:
                            // beforeSelected holds the gazed object here, because isOnSelected is
                            // set only when it equals the raw hit.
                            switch (beforeSelected.name)
                            {
                                case "LeaderToggle":
                                    GD.leaderboard.Switch();
                                    break;
                            }
                            break;
                    }
                    // Resetting to the sentinel makes the next check see the same object as new,
                    // so another press needs at least one more frame of gaze before it counts.
                    beforeSelected = gameObject;
                }
            }
            else
            {
                // During gameplay or tutorial the buttonType switch is bypassed and the gazed
                // container is selected instead. beforeSelected is not reset here, so repeated
                // presses keep acting on the same target.
                if (GC.STATE == GameSystem.GameState.GAMEPLAY || GC.STATE == GameSystem.GameState.TUTORIAL)
                {
                    if (isOnSelected)
                    {                        
                        // Runs for any settled target whatever its tag; objects without a
                        // ContainerBox are skipped.
                        var cb = beforeSelected.GetComponent<ContainerBox>();
                        if (cb != null) GC.SelectContainer(cb);

                        if (buttonType == TYPE.OTHER)
                        {
                            switch (beforeSelected.name)
                            {
                                case "LeaderToggle":
                                    GD.leaderboard.Switch();
                                    break;
                                case "Container_red_ItemSlot":
                                    GC.OnBPressed();
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // Pressing while gaze is not settled on a target clears the container
                        // selection.
                        GC.SelectContainer(null);
                    }
                }
                else if (isOnSelected)
                {
                    // Game states other than gameplay and tutorial use the same menu dispatch as
                    // the branch with no GameController.
                    switch (buttonType)
                    {
                        case TYPE.SUBMIT:
                            MM.selectedButton.GetComponent<UI_ContainerButton>().OnSubmit(baseEvent);                            
                            break;
                        case TYPE.LEFT:
                            MM.OnMoveLR(true);
                            break;
                        case TYPE.RIGHT:
                            MM.OnMoveLR(false);
                            break;
                        case TYPE.OTHER:
                            switch (beforeSelected.name)
                            {
                                case "LeaderToggle":
                                    GD.leaderboard.Switch();
                                    break;
                            }
                            break;
                    }
                    beforeSelected = gameObject;
                }
            }
        }

        GameObject beforeSelected;
        /// <summary>
        /// Set while an up or down overlay is shown, so that leaving all objects hides it once with
        /// ShowUpDownOverlay(-1).
        /// </summary>
        bool isShowLeaderOverlay = false;
        /// <summary>
        /// Example: gaze lands on a VIVE_LEFT object in frame 1, so buttonType becomes LEFT and
        /// beforeSelected takes the object. In frame 2 the same hit sets isOnSelected, and a press
        /// then calls MM.OnMoveLR(true).
        /// </summary>
        void OnCheckPointer()
        {   
            if(currentlyGazedObjectRaw != null)
            {
                GameObject raw = currentlyGazedObjectRaw;
                // Hover is reported only when the raw object differs from beforeSelected, whatever
                // its tag.
                if (!beforeSelected.Equals(raw))
                {                    
                    if (GC != null)
                    {
                        GC.HoverContainer(raw);
                    }
                }

                string tag = raw.tag;
                if (tag.StartsWith("VIVE"))
                {
                    if (!beforeSelected.Equals(raw))
                    {
                        // A VIVE_ tag outside these four leaves buttonType as it was.
                        switch (tag)
                        {
                            case "VIVE_SUBMIT":
                                buttonType = TYPE.SUBMIT;
                                break;
                            case "VIVE_LEFT":
                                buttonType = TYPE.LEFT;
                                break;
                            case "VIVE_RIGHT":
                                buttonType = TYPE.RIGHT;
                                break;
                            case "VIVE_OTHER":
                                buttonType = TYPE.OTHER;
                                break;
                        }

                        // For the SUBMIT, LEFT and RIGHT tags, the hit's parent GameObject becomes
                        // MenuManager's selected button.
                        if (!tag.EndsWith("OTHER"))
                        {
                            MM.selectedButton = raw.transform.parent.gameObject;
                        }
                        else if (raw.name.StartsWith("Leader"))
                        {
                            // Names that start with Leader and end in Up or Down pick overlay 0 or
                            // 1. Any other OTHER target only updates beforeSelected.
                            if (raw.name.EndsWith("Up"))
                            {
                                GD.leaderboard.board.ShowUpDownOverlay(0);
                                isShowLeaderOverlay = true;
                            }
                            else if (raw.name.EndsWith("Down"))
                            {
                                GD.leaderboard.board.ShowUpDownOverlay(1);
                                isShowLeaderOverlay = true;
                            }
                        }

                        beforeSelected = raw;
                    }
                    else
                    {
                        isOnSelected = true;
                    }
                }
                else if(tag.StartsWith("Container") || tag.StartsWith("Tutorial")) 
                {
                    if (!beforeSelected.Equals(raw))
                    {
                        beforeSelected = raw;
                    }
                    else
                    {
                        isOnSelected = true;
                    }
                }
            }
            else
            {
                if (isShowLeaderOverlay)
                {
                    GD.leaderboard.board.ShowUpDownOverlay(-1);
                    isShowLeaderOverlay = false;
                }
                
                // Losing every hit resets the type and restores the sentinel, and the container
                // hover is cleared.
                buttonType = TYPE.NONE;
                beforeSelected = gameObject;

                if (GC != null)
                {
                    GC.HoverContainer(null);
                }
            }
            
        }

        protected override PointerInputModule.MouseState GetGazePointerData()
        {
            // Get the OVRRaycaster being gazed on this frame and feed its IRaycaster to the BaseRaycast member

            PointerInputModule.MouseState mouseState = base.GetGazePointerData();

            // Now convert its raw gaze information to a PointerEventData.FramePressState.

            RaycastResult raycast0 = mouseState.GetButtonState(PointerEventData.InputButton.Left).eventData.buttonData.pointerCurrentRaycast;

            // The left button's current raycast object drives the gaze press state.
            PointerEventData.FramePressState gazeButtonState = GetGazeButtonState(raycast0.gameObject);

            // Now push the converted FramePressState into the PointerEventData.

            mouseState.SetButtonState(PointerEventData.InputButton.Left, gazeButtonState, mouseState.GetButtonState(PointerEventData.InputButton.Left).eventData.buttonData);

            // Return the struct we filled in so the OVRPointerEventData gets the goods.
            return mouseState;
        }

        /// <summary>
        /// Converts raw gaze data and time in state into a PointerEventData.FramePressState
        /// </summary>
        /// <param name="rayCastHit">GameObject hit by the gaze raycast this frame</param>
        /// <returns>PointerEventData.FramePressState</returns>
        protected PointerEventData.FramePressState GetGazeButtonState(GameObject rayCastHit)
        {
            // Constant true, ORed into the press flags to force them on in the cases below.
            bool pressed = true;
            // Returns before any gaze bookkeeping, so while the controller is locked the tracked
            // objects and the change time stay frozen.
            if (GD.isControllerLocked) return PointerEventData.FramePressState.NotChanged;

            var pressDown = Input.GetKeyDown(gazeClickKey) || OVRInput.GetDown(joyPadClickButton);
            var pressUp = Input.GetKeyUp(gazeClickKey) || OVRInput.GetUp(joyPadClickButton);

            // get the currently gazed-at object
            bool shouldImmediatelyRelease;
            var currGazeObject = GetCurrentlyGazedGameObject(rayCastHit, out shouldImmediatelyRelease);
            currentlyGazedObjectRaw = rayCastHit;
            // If it is different from last frame, reset the time.
            if (currentlyGazedObject != currGazeObject)
            {
                // A change of target ends any press on the previous one.
                pressUp |= pressed;
                currentlyGazedObject = currGazeObject;
                lastTimeGazedObjectChanged = Time.time;
            }
            // Figure out how long the pointer has been on the same object
            var timeGazedOnSameObject = Time.time - lastTimeGazedObjectChanged;

            // Any resolved target presses, and non-slider targets also release in the same frame.
            // Example: gazing at a Button gives PressedAndReleased every frame. A Slider gives
            // PressedAndReleased on the first frame, Pressed on later frames so it can be dragged,
            // and Released when gaze moves off to nothing.
            if (currentlyGazedObject)
            {
                pressDown |= pressed;
                if (shouldImmediatelyRelease)
                {
                    lastTimeGazedObjectChanged = float.MaxValue;
                    pressUp |= pressed;

                }
            }
            

            // Determine if there is a press down or press up in the current frame
            if (pressDown && pressUp)
            {
                return PointerEventData.FramePressState.PressedAndReleased;
            }
            else if (pressDown)
            {
                // this will return true each frame that buttonDown remains true
                return PointerEventData.FramePressState.Pressed;
            }
            else if (pressUp)
            {
                return PointerEventData.FramePressState.Released;
            }
            return PointerEventData.FramePressState.NotChanged;
        }

        /// <summary>
        /// For an incoming <paramref name="go" /> GameObject, get the currently gazed at child GameObject.
        /// If there is no GameObject - it returns null.
        /// </summary>
        private GameObject GetCurrentlyGazedGameObject(GameObject go, out bool shouldImmediatelyRelease)
        {
            // Default to immediately releasing.

            shouldImmediatelyRelease = true;
            // Resolution order is Slider, Button, Toggle, then GazeInteractionReceiver, each
            // searched from the hit up through its parents; for example, a Text inside a Button
            // resolves to the Button. Only a Slider keeps the press held, and an unmatched hit is
            // returned as is with immediate release.
            if (!go)
            {
                return null;
            }
            var slider = go.GetComponentInParent<Slider>();
            if (slider)
            {
                shouldImmediatelyRelease = false;
                return slider.gameObject;
            }
            var button = go.GetComponentInParent<Button>();
            if (button)
            {
                return button.gameObject;
            }
            var toggle = go.GetComponentInParent<Toggle>();
            if (toggle)
            {
                return toggle.gameObject;
            }
            var gazeInteractionReceiver = go.GetComponentInParent<GazeInteractionReceiver>();
            if (gazeInteractionReceiver)
            {
                return gazeInteractionReceiver.gameObject;
            }
            return go;
        }

        public void SetActivationDwellTime(float v) 
        {
        }
    }

}
