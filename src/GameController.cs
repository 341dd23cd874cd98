/*
 * Runs one round of a container-stacking crane game. On start it chooses item pools and per-type
 * quotas from the game settings, moves itself and the scene light onto the current zone, and
 * collects that zone's container boxes, counting how many of each color remain.
 * OnContainerHitGround handles each landed box: it compares the box with the announced nextColor,
 * updates counts, score and risk bonus, and then clears the level, ends the game, or picks the
 * next color and grants any item. Items are held per player in currentItem and fired through
 * UseItem and BeginItemEffect, while EndItemEffect, scheduled by Invoke, undoes each timed effect.
 * The quota arrays (remainingCount and the three remaining*TypeCount arrays) are shared state that
 * the random pickers and SetNextContainer consume.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Quadavik.Game;
using Quadavik.Controller;
using InControl;
using System;
using UnityEngine.VR;
using SWS;
using Quadavik.SaveSystem;

public class GameController : GameSystem
{
	#region Static fields
	/// <summary>
	/// Total container count for a round; shown as the denominator of the "n / 30" container
	/// message and used as the single tutorial quota.
	/// </summary>
	private const int MAX_CONTAINER_COUNT = 30;

	private const int CONTAINERCNT_UNLOCK_FLOOR = 3;
	#endregion

	#region Serialized fields
	/// <summary>
	/// Crane prefab, instantiated once in OnAwake at the current zone's first position.
	/// </summary>
	[SerializeField]
	private GameObject OBJ_Crane;

	/// <summary>
	/// World-space offset that MediatePosition applies to the camera holder, one axis at a time,
	/// starting from the cached pivot.
	/// </summary>
	[SerializeField]
	private Vector3 mediateVector;

	/// <summary>
	/// Outline color for the selected container; missColor below is used for the hover outline.
	/// </summary>
	[SerializeField]
	private Color hitColor;

	[SerializeField]
	private Color missColor;
	#endregion
	
	#region Private fields
	/// <summary>
	/// Good-item pool that GetItem and GetItemRandom pick from uniformly; a Good pick needs at
	/// least one entry, and InitItem leaves this pool empty in the tutorial survival setup.
	/// </summary>
	private List<ItemType> availableItems;
	private List<ItemType> availableBadItems;
	/// <summary>
	/// Per color, how many containers still count toward clearing. Visible boxes are added at
	/// setup, floor-locked ones are added when they unlock, and each correct landing subtracts one;
	/// the level clears when the sum reaches zero.
	/// </summary>
	private int[] remainingCount = new int[(int)ColorType.Count];
	/// <summary>
	/// Per-color quota consumed by GetRandomColor; a color whose quota is zero is redrawn.
	/// </summary>
	private int[] remainingColorTypeCount;
    /// <summary>
    /// Quota indexed by container type value and consumed by GetRandomContainer.
    /// </summary>
    private int[] remainingContainerTypeCount;
	/// <summary>
	/// Quota indexed by container item type value and consumed by GetRandomItem.
	/// </summary>
	private int[] remainingItemTypeCount;
	
	/// <summary>
	/// Length of the current item effect; the remaining/total ratio drives the item timer display.
	/// </summary>
	private float totalItemTime;
	private float _remainingItemTime;

	private int _ContainerCount;
	
	/// <summary>
	/// Turn counter advanced by SkipTurn on each correct landing that does not clear the level; the
	/// risk-bonus table shifts on turns 4, 7, 10 and so on.
	/// </summary>
	private int currentTurn = 1;
	/// <summary>
	/// Decremented each time SkipTurn shifts the risk-bonus table.
	/// </summary>
	private int m_iRiskBonusFloor = 9;
	
	private float _score;

	/* Container lock related fields */
	private float containerHideAboveFloor = 5;
	private int containerToUnlockFloor = 3;
	#endregion
	
	#region Public fields
	/// <summary>
	/// Rebuilt by InitContainerToZone from the zone's children; several loops null-check entries
	/// before sending messages.
	/// </summary>
	[NonSerialized]
	public List<ContainerBox> containerBoxes;
	/// <summary>
	/// Changed only through SelectContainer, which sends OnDeselected and OnSelected around each
	/// change.
	/// </summary>
	public ContainerBox selectedContainer;
	[NonSerialized]
	public CraneController CC;
	/// <summary>
	/// The local player's turn slot; isMyTurn compares it with currentPlayer in network games.
	/// </summary>
	[NonSerialized]
	public PlayerTurn im;
	/// <summary>
	/// Set on the first item use in a round; a clear with this still false records the NoItem
	/// achievement in one specific mode mix.
	/// </summary>
	[NonSerialized]
	public bool isUseItem;
	
	/// <summary>
	/// Set to -1 by the INVERSE effect and back to 1 when that effect ends.
	/// </summary>
	public float invertDirection = 1;
	[NonSerialized]
	public bool isEndAllGames;
	/// <summary>
	/// Single-player score breakdown: the base part per container here and the risk-bonus part
	/// below, both accumulated in OnContainerHitGround.
	/// </summary>
	[NonSerialized]
	public int Score_Container;
	[NonSerialized]
	public int Score_RiskBonus;
	
	/// <summary>
	/// Risk-bonus multiplier per floor, indexed by floor minus one: floor 1 gives 1.0 and floor 10
	/// gives 0. SkipTurn removes the first entry and appends 0, so after one shift floor 1 gives
	/// 0.9 and floor 9 gives 0.
	/// </summary>
	private List<float> scoreMultiByFloor = new List<float> 
	{1,0.9f,0.8f,0.7f,0.6f,0.5f,0.4f,0.3f,0.2f,0};

	[NonSerialized]
	public float Score_ClearBonus;
	#endregion
	
	#region Enums
	/// <summary>
	/// Box events fed to OnChangeBoxState to count boxes that are currently falling outside the
	/// area.
	/// </summary>
	public enum BOXSTATE
	{
		OutOfArea,
		GoBackArea,
		TouchGround,
		Boom
	}
	#endregion
	
	#region Properties
	/// <summary>
	/// Every assignment broadcasts ScoreChange with the score truncated to int, except when
	/// GD.isTogether is set.
	/// </summary>
	public float Score
	{
		get
        { return _score; }
		set
		{
			_score = value;
			if (!GD.isTogether)
				Messenger.SendToListeners(new IntChangeMessage(this.gameObject, "ScoreChange", "Nothing", (int)_score));
		}
	}

	/// <summary>
	/// Requires zones to be filled (OnAwake) and m_iCurrentZone to be a valid index.
	/// </summary>
	public ZoneController zone
	{
		get
        { return zones[GD.gameValue.m_iCurrentZone]; }
	}

	private GameSystem.ItemType currentItemP1;
	private GameSystem.ItemType currentItemP2;

	/// <summary>
	/// Each player has a separate held item, chosen by currentPlayer. The setter also updates that
	/// player's slot icon, using sprite index value minus one, so Sprite_Items must be ordered by
	/// item type with NONE excluded.
	/// </summary>
	public GameSystem.ItemType currentItem
	{
		get
        { 
			GameSystem.ItemType itemType = GameSystem.ItemType.NONE;
			if (currentPlayer == PlayerTurn.P1)
				itemType = this.currentItemP1;
			else
				itemType = this.currentItemP2;
			return itemType;
		}
		set
		{ 
			if (currentPlayer == PlayerTurn.P1)
				this.currentItemP1 = value;
			else
				this.currentItemP2 = value;

			if (value == GameSystem.ItemType.NONE)
				gameMenu.ItemSlot(this.currentPlayer).SetItem(value, null);
			else
				gameMenu.ItemSlot(this.currentPlayer).SetItem(value, Sprite_Items[((int)value) - 1]);
		}
	}
	
	private GameSystem.ItemType _activeItem;
	public GameSystem.ItemType activeItem
	{
		get { return _activeItem; }
		// Shows the active item's icon at 0.66 alpha, or clears it with alpha 0 when set to NONE.
		set
		{
			bool isInit = value == GameSystem.ItemType.NONE;
			gameMenu.SetItemActive(isInit ? null : Sprite_Items[((int)value) - 1], new Color(1f, 1f, 1f, isInit ? 0f : 0.66f));
			this._activeItem = value;
		}
	}
	
	/// <summary>
	/// Color that the next landed container must have; a mismatch ends the game unless LIFESAVER or
	/// REMOVE applies.
	/// </summary>
	private ColorType nextColor;
	
	public int ContainerCount
	{
		get
        { return _ContainerCount; }
		set
		{
			// Broadcasts the count as text, e.g. "12 / 30".
			_ContainerCount = value;            
			Messenger.SendToListeners(new StandardMessage(this.gameObject, "ContainerScoreChange", _ContainerCount + " / " + GameController.MAX_CONTAINER_COUNT.ToString()));
		}
	}

	private int remainingContainerCount
	{
		get
        {
            // Sums from Red up to Count, so this relies on Red being the first color value.
            int sum = 0;
			for(ColorType i = ColorType.Red; i < ColorType.Count; i++)
			{ sum += remainingCount[(int)i]; }
			
			return sum;
		}
	}
	
	private float remainingItemTime
	{
		get{ return _remainingItemTime; }
		set
		{
			// Broadcasts the fraction left, e.g. 7.5 of 15 seconds sends 0.5.
			_remainingItemTime = value;
			Messenger.SendToListeners(
				new FloatChangeMessage(this.gameObject, "ItemTimerChange", "Nothing", _remainingItemTime / totalItemTime));
		}
	}

	private Transform parentZone;
	private GameObject SceneLight;

	private ZoneController[] zones;
	private EventReceiver eventReceiver;
	
	/* Custom controller */
	public bool isMyTurn
	{
		get
		{
			// Outside network games every turn counts as the local player's.
			bool value = true;
			if (GD.isNetworkGame)
				value = currentPlayer == this.im;
			return value;
		}
	}

	private CustomController control;
	private Material HandMatP1;

	private Material HandMatP2;

	private CameraHolder camHolder;
	private SteamVR_ControllerManager SVR_ControllerManager;

    /// <summary>
    /// Tallies used by the debug keys in CheatKey; nothing there resets them, so repeated presses
    /// keep adding.
    /// </summary>
    private int[] itemConPerFloor = new int[SystemValues.MAX_CONTAINER_FLOOR];
    public bool isGameOver
    {
        get
        {
            // False until the base class marks the game initialised, even if STATE is GAMEOVER.
            return isInitGame && STATE.Equals(GameSystem.GameState.GAMEOVER);
        }
    }

	/// <summary>
	/// Lucky-drop tracking: fallingbox counts boxes currently out of the area, and luckyCount
	/// counts landings while a check window is open (see CheckBoxState).
	/// </summary>
	private bool isCheckLucky = false;
	private int fallingbox = 0;
	private int luckyCount = 0;
	#endregion
	
	#region Initialization
	private void InitItem()
	{
		// Tutorial arcade offers only REMOVE and tutorial survival only the BLIND bad item; any
		// other tutorial mode leaves both pools empty. Non-tutorial games get three good and two
		// bad items.
		this.availableItems = new List<GameSystem.ItemType>();
		this.availableBadItems = new List<GameSystem.ItemType>();
		switch (GD.containerMode)
		{
			case CONTAINERMODE.TUTORIAL:
				if (GD.gameMode.Equals(GAMEMODE.ARCADE))
				{
					this.availableItems.Add(GameSystem.ItemType.REMOVE);
				}
				else if (GD.gameMode.Equals(GAMEMODE.SURVIVAL))
				{
					this.availableBadItems.Add(GameSystem.ItemType.BLIND);
				}
				break;

			default:
				this.availableItems.Add(GameSystem.ItemType.SLOWDOWN);
				this.availableItems.Add(GameSystem.ItemType.REMOVE);
				this.availableItems.Add(GameSystem.ItemType.SWITCH);
				this.availableBadItems.Add(GameSystem.ItemType.INVERSE);
				this.availableBadItems.Add(GameSystem.ItemType.BLIND);
				break;
		}
	}
	
	private void InitModes()
	{
		print("[GC] SetupModes called");
		// COLOR3 gives 10 each to the first three colors and none to the other two; otherwise each
		// of the five colors gets 6. The tutorial overrides this below to 30 of the first color.
		remainingColorTypeCount = GD.colorMode == COLORMODE.COLOR3 ?
			new int[] { 10, 10, 10, 0, 0 } :
			new int[] { 6, 6, 6, 6, 6 };


		switch (GD.containerMode)
		{
			case CONTAINERMODE.TUTORIAL:
                remainingColorTypeCount = new int[] { GameController.MAX_CONTAINER_COUNT, 0, 0, 0, 0 };

                remainingContainerTypeCount = new int[] { GameController.MAX_CONTAINER_COUNT, 0, 0 };
                if (GD.gameMode == GAMEMODE.ARCADE)
					remainingItemTypeCount = new int[] { GameController.MAX_CONTAINER_COUNT, 0, 0 };
				else
                    remainingItemTypeCount = new int[] { GameController.MAX_CONTAINER_COUNT, 0, 0 };
				break;
			
			case CONTAINERMODE.BASIC:
                remainingContainerTypeCount = new int[] { GameController.MAX_CONTAINER_COUNT, 0, 0 };
                if (GD.gameMode == GAMEMODE.ARCADE)
					remainingItemTypeCount = new int[] { 25, 5, 0 };
				else
					remainingItemTypeCount = new int[] { 23, 4, 3 };
				break;
			
			case CONTAINERMODE.EXPLOSIVE:
				remainingContainerTypeCount = new int[] { 25, 5, 0 };
				if (GD.gameMode == GAMEMODE.ARCADE)
					remainingItemTypeCount = new int[] { 20, 5, 0 };
				else
					remainingItemTypeCount = new int[] { 18, 4, 3 };
				break;
			
			case CONTAINERMODE.RUBBERY:
				remainingContainerTypeCount = new int[] { 25, 0, 5 };
				if (GD.gameMode == GAMEMODE.ARCADE)
					remainingItemTypeCount = new int[] { 20, 5, 0 };
				else
					remainingItemTypeCount = new int[] { 18, 4, 3 };
				break;
			
			case CONTAINERMODE.MIXED:
				if (GD.isHandMode)
				{
					remainingContainerTypeCount = new int[] { 22, 4, 4 };
					if (GD.gameMode == GAMEMODE.ARCADE)
						remainingItemTypeCount = new int[] { 17, 5, 0 };
					else
						remainingItemTypeCount = new int[] { 15, 4, 3 };
				}
				else
				{
					remainingContainerTypeCount = new int[] { 24, 3, 3 };
					if (GD.gameMode == GAMEMODE.ARCADE)
						remainingItemTypeCount = new int[] { 19, 5, 0 };
					else
						remainingItemTypeCount = new int[] { 17, 4, 3 };
				}
				break;
		}
		
		// If the item quotas add up to fewer than the first container-type quota, the shortfall
		// goes to the first item slot; for example 25 against 20+5+0 gives a gap of 0. A negative
		// gap is ignored.
		int gap = remainingContainerTypeCount[0] - 
			(remainingItemTypeCount[0] + remainingItemTypeCount[1] + remainingItemTypeCount[2]);
		
		if (gap > 0)
		{ remainingItemTypeCount[0] += gap; }
	}
	
	private void InitGameZone()
	{
		int currentZone = GD.gameValue.m_iCurrentZone;
		// Only the current zone is set as the play zone; all others are switched off.
		for (int i = 0; i < zones.Length; i++)
		{
			zones[i].SetPlayZone(i.Equals(currentZone));
		}
		zones[currentZone].ShuffleContainers();
		
		Transform craneGuideTrn = this.zone.GCTransform;
		
		// This object takes the crane guide's position and rotation, and its yaw is cached in
		// constRotateY for use elsewhere.
		Transform selfTrn = transform;
		selfTrn.position = craneGuideTrn.position;
		selfTrn.rotation = craneGuideTrn.rotation;
		
		constRotateY = craneGuideTrn.rotation.eulerAngles.y;
		
		
		SceneLight.transform.rotation = this.zone.LightTransform.rotation;
	}
	
	private void InitGameMode()
	{
		// Both branches set gravity to -15 on Y and zero drag on every container, so this must run
		// after InitContainerToZone has filled containerBoxes.
		if (GD.isHandMode)
		{
			UnityEngine.Physics.gravity = new Vector3(0, -15, 0);
			
			for (int i = 0; i < containerBoxes.Count; i++)
                containerBoxes[i].GetComponent<Rigidbody>().drag = 0;
		}
		else
		{
			UnityEngine.Physics.gravity = new Vector3(0, -15, 0);
			for (int i = 0; i < containerBoxes.Count; i++)
				containerBoxes[i].GetComponent<Rigidbody>().drag = 0;
		}
	}
	
	private void InitDayNight()
	{
		// Survival runs at night and other modes by day. This also moves the state to STANDBY,
		// which ends any active item effect.
		bool isNight = GD.gameMode == GAMEMODE.SURVIVAL;
		
		FindObjectOfType<DayNightChanger>().SendMessage("SetTime", isNight, SendMessageOptions.DontRequireReceiver);
		
        if(isNight)
            GD.audio.PlayBGM(AudioManager.BGM.Game_Night, true);
        else
            GD.audio.PlayBGM(AudioManager.BGM.Game_Day, true);
        ChangeState(GameSystem.GameState.STANDBY);
	}
	
	private void InitContainerToZone()
	{
		ContainerCount = 0;
		containerBoxes = new List<ContainerBox>();
		
		GameObject parentCB = this.zone.CBC;
		// Boxes are hidden by child index, not by their floor field: with containerHideAboveFloor
		// 5, every child from index 5 × MAX_CONTAINER_LINE onward starts hidden, so the hidden set
		// depends on child order.
		int firstHiddenIndex = (int)containerHideAboveFloor * SystemValues.MAX_CONTAINER_LINE;
		for (int i = 0; i < parentCB.transform.childCount; i++)
		{		
			ContainerBox cb = parentCB.transform.GetChild(i).GetComponent<ContainerBox>();
			// Children without a ContainerBox are skipped and do not shift the index comparison,
			// which still uses the raw child index.
			if (cb == null)continue;
			
			containerBoxes.Add(cb);

			if (GD.isHandMode && !GD.isTutorial)
			{
				// Hidden boxes are left out of remainingCount until RefreshContainerHidden
				// restores them.
				if (i >= firstHiddenIndex)
				{ cb.SendMessage("HideColorType", true, SendMessageOptions.DontRequireReceiver); }
				else
				{ remainingCount[(int)cb.colorType]++; }
			}
			else
			{ remainingCount[(int)cb.colorType]++; }
		}
		
		if (GD.isHandMode && GD.isTutorial == false)
		{ this.RefreshContainerHidden(); }
	}
	
	private void RefreshContainerHidden()
	{
		// Once the threshold passes the top floor there is nothing left to unlock.
		if(containerHideAboveFloor > SystemValues.MAX_CONTAINER_FLOOR)return;
		
		// The threshold grows by 0.5 per correct drop, so its floor value rises every second drop:
		// for example 5.5 unlocks up to floor 5 and 6.0 up to floor 6. Reaching
		// MAX_CONTAINER_FLOOR unlocks every box.
		int floorToUnlock = Mathf.FloorToInt(containerHideAboveFloor);
		string log = string.Empty;
		for (int i = 0; i < containerBoxes.Count; i++)
		{
			ContainerBox cb = containerBoxes[i];
			
			if(cb == null) continue;
			
			if (floorToUnlock == SystemValues.MAX_CONTAINER_FLOOR || 
				cb.m_iCurrentFloor <= floorToUnlock)
			{
				// Only boxes flagged as hidden by the floor lock are restored and counted, so
				// boxes hidden by BLIND are not added here.
				if (cb.wasColorHiddenByFloorLock)
				{
					cb.SendMessage("RestoreColorType", true, SendMessageOptions.DontRequireReceiver);
					
					remainingCount[(int)cb.colorType]++;
					log += cb.colorType + ",";
				}
			}
		}
		if(log != string.Empty) Debug.Log("OPEN CONTAINER : " + log);
	}
	#endregion

	#region Action handling methods

	private Transform parentCam;
	private Vector3 pivotPosition = Vector3.zero;
	#endregion

	#region Unity life-cycle	
	protected override void OnAwake()
	{
		base.OnAwake();
		
		// Scene lookups by name and type; the "MenuManager", "Zones" and "Background" objects must
		// exist with these components.
		control = CustomController.GetInstance;

        MM = GameObject.Find("MenuManager").GetComponent<MenuManager>();

        this.parentZone = GameObject.Find("Zones").transform;

		this.SceneLight = GameObject.Find("Background").transform.GetChild(0).gameObject;

		SVR_ControllerManager = FindObjectOfType<SteamVR_ControllerManager>();
		
		HandMatP1 = Resources.Load("Materials/Hand_P1", typeof(Material)) as Material;
		HandMatP2 = Resources.Load("Materials/Hand_P2", typeof(Material)) as Material;

		camHolder = FindObjectOfType<CameraHolder>();
		
		// Zones are indexed by child order under "Zones", which must match
		// GD.gameValue.m_iCurrentZone. The array has to be filled before the zone property is read
		// below.
		zones = new ZoneController[parentZone.childCount];
		for (int i = 0; i < parentZone.childCount; i++)
		{
			zones[i] = parentZone.GetChild(i).GetComponent<ZoneController>();
		}

		if (GD.isTutorial)
			eventReceiver = FindObjectOfType<EventReceiver>();

        Messenger = FindObjectOfType<MessageManager>();

        // Item sprites are read by index in the currentItem and activeItem setters.
        Sprite_Items = Resources.LoadAll<Sprite>("Textures/");
		
		Transform crane = zone.positions[0];
		Instantiate(OBJ_Crane, crane.position, crane.rotation);
	}

	protected override void OnStart()
	{
        MM.GControl = this;
        // Shared-play games are recorded as MULTIPLAY regardless of the selected game mode.
        GD.lastPlayedGameMode.Set(GD.isTogether ? GAMEMODE.MULTIPLAY : GD.gameMode, GD.containerMode, GD.colorMode);
        // Order matters: item pools and quotas come before zone placement, and InitDayNight then
        // switches to STANDBY before the base start runs.
        InitItem();
		InitModes();
		InitGameZone();
        InitDayNight();

        GD.audio.SetPitch(1);
        GD.sceneManager.FadeIn(0.5f);

		base.OnStart();
    }
	
	private void CallExplode()
	{
		Explode(zone.ContainerPlatform);
	}
	
	protected override void OnUpdate()
	{
		// Input is ignored entirely while the controller is locked.
		if (!GD.isControllerLocked)
			CheckButton();
		
		switch (STATE)
		{
			case GameSystem.GameState.GAMEPLAY:
				// The display timer runs only in GAMEPLAY; the scheduled EndItemEffect follows
				// Invoke's own clock. The last frame can take the value slightly below zero.
				if (remainingItemTime > 0)
				{ remainingItemTime -= Time.deltaTime; }
				break;
			
			case GameSystem.GameState.CLEAR:
				break;
			
			case GameSystem.GameState.GAMEOVER:
				break;
			
			case GameSystem.GameState.PAUSE:
				break;
		}
		
		switch (this.activeItem)
		{
			case GameSystem.ItemType.LIFESAVER:
				// During LIFESAVER the next-color display flickers through random colors every
				// frame; EndItemEffect restores the real nextColor.
				gameMenu.SetColorType((ColorType)UnityEngine.Random.Range(0, (int)ColorType.Count));
				gameMenu.lightContainer.range = Mathf.Sin(Time.time * 2) * 10000.0f;
				break;
		}
	}
	#endregion
	
	#region Implemented method
	protected override void OnChangeStateStandby()
	{
		base.OnChangeStateStandby();
		
		// Entering standby, for example between survival turns, ends any running item effect.
		if (this.activeItem != GameSystem.ItemType.NONE)
		{
			EndItemEffect();
		}
	}
	
	protected override void OnChangeStateGamePlay()
	{
		base.OnChangeStateGamePlay();
		
		// BLIND, ENLARGE and INVERSE fire automatically when play resumes, so a bad item picked up
		// outside gameplay still takes effect; other items stay held.
		if (currentItem != ItemType.NONE)
		{
			switch (this.currentItem)
			{
				case GameSystem.ItemType.BLIND:
				case GameSystem.ItemType.ENLARGE:
				case GameSystem.ItemType.INVERSE:
					UseItem();
					break;
			}
		}
	}
	
	protected override void OnChangeStateGameOver()
	{
		base.OnChangeStateGameOver();
		
		// Hand mode vibrates through the platform's controller coroutine, while a gamepad gets a
		// three-second coroutine that sends no output.
		if (GD.isHandMode)
		{
			switch (GD.platform)
			{
				case PLATFORM.Oculus:
					this.StartCoroutine(VibrationToTouch());
					break;
				
				case PLATFORM.Steam:
					this.StartCoroutine(VibrationToVibe());
					break;
			}
		}
		else if (GD.inputType == INPUTTYPE.GamePad)
		{
			this.StartCoroutine(VibrationToGamePad());
		}
	}

	protected override void OnGameStart()
	{
        Debug.Log("[GC] OnGameStart");
		// Order matters: boxes are collected and counted before physics is set up, and colors must
		// be counted before SetNextContainer can pick one.
		InitContainerToZone();
		InitGameMode();
		
		SetNextContainer();
		NextPlayerTurn(true);

		// Network games and survival wait in STANDBY, while local arcade goes straight to
		// GAMEPLAY.
		if (GD.isNetworkGame)
		{
			ChangeState(GameSystem.GameState.STANDBY);
		}
		else
		{
			if (GD.gameMode == GAMEMODE.ARCADE)
			{ ChangeState(GameSystem.GameState.GAMEPLAY); }
			else
			{ ChangeState(GameSystem.GameState.STANDBY); }
		}

		base.OnGameStart();
	}

	protected override void OnGameEnd()
	{
		EndItemEffect();
		// Re-assigning the score rebroadcasts its final value.
		Score = _score;

		if (STATE == GameSystem.GameState.CLEAR)
		{
			Explode(zones[GD.gameValue.m_iCurrentZone].ContainerPlatform);
			// On a clear the whole platform explodes and game effect 1 plays 20 units above it.
			GD.factory.PlayGameEffect(1, zones[GD.gameValue.m_iCurrentZone].ContainerPlatform.transform.position + new Vector3(0, 20, 0));

			if (!isUseItem && GD.gameMode.Equals(GAMEMODE.SURVIVAL) && GD.containerMode.Equals(CONTAINERMODE.EXPLOSIVE) && GD.colorMode.Equals(COLORMODE.COLOR5))
				GD.achievement.RecordProgress(UserData.PROGRESS.NoItem, 1);
		}
		else if(STATE == GameSystem.GameState.GAMEOVER)
		{
			GD.achievement.RecordProgress(UserData.PROGRESS.GameOver, 1);
		}

		ReportAnalytics();
		zone.timeBomb.StopBombTimer(true);

		base.OnGameEnd();
	}
	#endregion
	
	#region Implemented method - Input
	private float pressedYTime;

	private void CheckButton()
	{
		// A, B, X and Start are exclusive by priority within one frame, and the middle mouse
		// button also counts as B.
		if (control.WasPressed(CButton.A))
		{
			OnAPressed();
		}
		else if(control.WasPressed(CButton.B) || Input.GetMouseButtonDown(2))
		{
			OnBPressed();
		}
		else if(control.WasPressed(CButton.X))
		{
			OnXPressed();
		}
		else if(control.WasPressed(CButton.Start))
		{
			OnStartPressed();
		}
		if(control.IsPressed(CButton.Y))
		{
			// Y must be held for one second of accumulated frame time; it then fires once and
			// restarts the count, and any release resets it.
			if((pressedYTime += Time.deltaTime) >= 1)
			{
				pressedYTime = 0;
				OnYPressed();
			}
			
		}
		else
		{
			pressedYTime = 0;
		}        
	}
	#endregion
	
	#region Action handling methods - Item
	
	private void BeginItemEffect(GameSystem.ItemType _itemType)
	{
		float time = 0;
		this.activeItem = _itemType;
		// The crane receives currentItem rather than _itemType; from UseItem both are the same,
		// because the held item is cleared only after this call.
		CC.SendMessage("UseItemEffect", this.currentItem);
		switch (_itemType)
		{
			case ItemType.BALL:
				camHolder.vignetteMesh.material.color = new Color(0, 0, 0, 1);
				
				time = 10;
				break;
			
			case ItemType.BLIND:
				
				camHolder.vignetteMesh.material.color = new Color(0, 0, 0, 1);

				if (GD.isHandMode)
				{ time = 7; }
				else
				{ time = 15; }

				// BLIND hides every box's color for 7 seconds in hand mode or 15 otherwise;
				// EndItemEffect restores them.
				for (int i = 0; i < containerBoxes.Count; i++)
				{
					ContainerBox cb = containerBoxes[i];
					if(cb != null)
						cb.SendMessage("HideColorType", false, SendMessageOptions.DontRequireReceiver);
				}
				break;

			case ItemType.ENLARGE:

				camHolder.vignetteMesh.material.color = new Color(0, 0, 0, 1);
				if (GD.isHandMode)
				{ time = 7; }
				else
				{ time = 15; }
				break;

			// FREEZE schedules no timer, so the transparency stays until EndItemEffect runs from
			// another path such as the next item, standby or game end.
			case ItemType.FREEZE:
				for (int i = 0; i < containerBoxes.Count; i++)
				{
					ContainerBox cb = containerBoxes[i];
					if(cb != null)
						cb.SendMessage("SetContainerTransparency", 0.5f, SendMessageOptions.DontRequireReceiver);
				}
				break;
			
			case ItemType.INVERSE:
				camHolder.vignetteMesh.material.color = new Color(0, 0, 0, 1);
				time = 15;
				invertDirection = -1;
				break;
			
			case ItemType.LIFESAVER:
				time = 1;
				camHolder.vignetteMesh.material.color = new Color(0, 0, 0, 1);
				
				gameMenu.lightContainer.enabled = true;
				GD.audio.PlaySE("snd_Alarm", gameMenu.posContainer, 1);
				
				GD.audio.SetPitch(1.2f);
				// Invoke runs on scaled time, so at 0.25 a 1-second LIFESAVER lasts 4 real seconds
				// and a 5-second SLOWDOWN lasts 20. A fixed step of 0.005 game seconds is 0.02
				// real seconds at this scale, matching the 0.02 restored later.
				Time.timeScale = 0.25f;
				Time.fixedDeltaTime = 0.005f;
				break;
			
			case ItemType.SLOWDOWN:
				time = 5;
				camHolder.vignetteMesh.material.color = new Color(0, 0, 0, 1);
				GD.audio.SetPitch(0.8f);
				Time.timeScale = 0.25f;
				Time.fixedDeltaTime = 0.005f;
				break;
			
			case ItemType.HAND:
				camHolder.vignetteMesh.material.color = new Color(0, 0, 0, 1);
				time = 20;
				break;
			
			case ItemType.REMOVE:
				// In the tutorial REMOVE lasts 999 seconds, so in practice it ends when
				// SelectContainer removes a container.
				if (GD.isTutorial)
				{ time = 999; }
				else
				{ time = 10; }

				camHolder.vignetteMesh.material.color = new Color(0, 0, 0, 1);
				break;

			case ItemType.SWITCH:
				break;
		}
		
		// Any earlier scheduled end is cancelled first, so only the newest timed effect ends the
		// item. SWITCH and FREEZE keep time at 0 and schedule nothing.
		if (time != 0)
		{
			CancelInvoke("EndItemEffect");
			print("CancelInvoke");
			Invoke("EndItemEffect", time);
			
			remainingItemTime = time;
			totalItemTime = time;
		}
	}
	
	private void EndItemEffect()
	{
		print("[GC] EndItemEffect : " + this.activeItem);
		// With NONE active only the shared resets run: timer display, vignette and the crane
		// reset.
		remainingItemTime = 0;
		camHolder.vignetteMesh.material.color = new Color(0, 0, 0, 0);
		switch (this.activeItem)
		{
			case ItemType.BALL:
				break;
			
			case ItemType.BLIND:
				for (int i = 0; i < containerBoxes.Count; i++)
				{
					ContainerBox cb = containerBoxes[i];
					if(cb != null)
						cb.SendMessage("RestoreColorType", false, SendMessageOptions.DontRequireReceiver);
				}
				break; 
			
			case ItemType.ENLARGE:
				
				break;

            case ItemType.FREEZE:
                break;
			
			case ItemType.INVERSE:
				invertDirection = 1;
				break;

			case ItemType.LIFESAVER:
				gameMenu.lightContainer.enabled = false;
				GD.audio.SetPitch(1);
				// Restores normal time and pitch, then replaces the flickering display with the
				// real next color.
				Time.timeScale = 1;
				Time.fixedDeltaTime = 0.02F;
				gameMenu.SetColorType(this.nextColor);
				break;
				
			case ItemType.REMOVE:
				break;
			
			case ItemType.SLOWDOWN:
				GD.audio.SetPitch(1);
				Time.timeScale = 1;
				Time.fixedDeltaTime = 0.02F;
				break;
			
			case ItemType.HAND:
				// The HAND effect ends by giving control back to the crane.
				CC.ActiveControl(true);
				break;
			
			case ItemType.SWITCH:
				break;
		}
		
		CC.SendMessage("ResetItemEffect");
		activeItem = ItemType.NONE;
	}
	
	/* Add item to inventory */
	private void GetItem(ContainerItemType _type)
	{
		// A Bad item picked during gameplay, or anytime in the tutorial, plays an alarm and is
		// used automatically after 3 seconds (1 in the tutorial). A None type grants nothing.
		switch (_type)
		{
			case ContainerItemType.Good :
				currentItem = availableItems[UnityEngine.Random.Range(0, availableItems.Count)];
				break;
			
			case ContainerItemType.Bad :
				currentItem = availableBadItems[UnityEngine.Random.Range(0, availableBadItems.Count)];
				
				if (STATE == GameState.GAMEPLAY || GD.isTutorial)
				{
					GD.audio.PlaySE("snd_Alarm3s", gameMenu.ItemSlot(currentPlayer).transform.position, 1);
					gameMenu.ItemSlot(currentPlayer).BadItemAlarm(true);
					Invoke("UseItem", GD.isTutorial ? 1 : 3);
				}
				break;
			
			default : break;
		}
	}
	
	/* Act behavior item currently holded */
	private void UseItem()
	{ 
		// Also stops a delayed bad-item Invoke that fires after the round has ended.
		if (currentItem == GameSystem.ItemType.NONE || STATE == GameState.GAMEOVER || STATE == GameState.CLEAR) return;
		
		this.isUseItem = true;

		GD.audio.PlaySE("snd_UseItem", Camera.main.transform.position);
		
		// Ends any running effect first, so its time-scale and visual changes are undone before
		// the new effect starts.
		if (this.activeItem != GameSystem.ItemType.NONE) 
		{ print("[GC] ActiveItem is there!!! - Reset"); EndItemEffect(); }
		
		gameMenu.ItemSlot(this.currentPlayer).BadItemAlarm(false);
		
		switch (this.currentItem)
		{
			case GameSystem.ItemType.SWITCH:
				// SWITCH forces a different next color; in the tutorial it sets Red directly
				// without updating the color display.
				if(!GD.isTutorial)
					SetNextContainer(true);
				else
					SetNextContainer(ColorType.Red);
				break;

			case GameSystem.ItemType.SLOWDOWN:
				BeginItemEffect(this.currentItem);
				break;
			
			case GameSystem.ItemType.FREEZE:
				BeginItemEffect(this.currentItem);
				break;
			
			case GameSystem.ItemType.HAND:
				BeginItemEffect(this.currentItem);
				break;

			case GameSystem.ItemType.REMOVE:
				BeginItemEffect(this.currentItem);
				break;

			case GameSystem.ItemType.LIFESAVER:
				BeginItemEffect(this.currentItem);
				break;

			case GameSystem.ItemType.ENLARGE:
				BeginItemEffect(this.currentItem);
				break;

			case GameSystem.ItemType.INVERSE:
				BeginItemEffect(this.currentItem);
				break;

			case GameSystem.ItemType.BLIND:
				BeginItemEffect(this.currentItem);
				break;

			case GameSystem.ItemType.BALL:
				BeginItemEffect(this.currentItem);
				break;
		}



        // The used item bursts 50 particles from the slot before the slot is cleared.
        gameMenu.ItemSlot(this.currentPlayer).GetComponent<ParticleSystem>().Emit(50);
		ResetCurrentItem();		
	}
	
	private void ResetCurrentItem()
	{
		print("[GC] ResetCurrentItem");

		// Clears the current player's slot and broadcasts the now-empty item under GetItemP1 or
		// GetItemP2.
		currentItem = ItemType.NONE;
		
		if (this.currentPlayer == PlayerTurn.P1)
		{
			Messenger.SendToListeners(
				new StandardMessage(this.gameObject, "GetItemP1", this.currentItem.ToString()));
		}
		else
		{
			Messenger.SendToListeners(
				new StandardMessage(this.gameObject, "GetItemP2", this.currentItem.ToString()));
		}
	}

    private void Explode(GameObject _target)
    {
        Explode(_target, _target.transform.position);
    }

    private void Explode(GameObject _target, Vector3 _pos)
    {
        // Render viewport scale drops to 0.75 and Invoke restores it after 3 seconds
        // (ResetOptimization).
        VRSettings.renderViewportScale = 0.75f;
        _target.SendMessage("Exploded", SendMessageOptions.DontRequireReceiver);
        
        Vector3 explosionPos = _pos;

        float radius = 700;

        GD.factory.PlayGameEffect(0, explosionPos, Quaternion.identity);
        CC.GetComponent<Rigidbody>().isKinematic = false;

        var center = explosionPos;

        // Everything within 700 units is affected except colliders on the GroundFixed, Water and
        // Ignore Raycast layers.
        Collider[] colliders = Physics.OverlapSphere(center, radius);
        foreach (Collider nearbyObject in colliders)
        {
            splineMove spline = nearbyObject.gameObject.GetComponent<splineMove>();
            if (nearbyObject.gameObject.layer == LayerMask.NameToLayer("GroundFixed") || 
                nearbyObject.gameObject.layer == LayerMask.NameToLayer("Water") ||
                nearbyObject.gameObject.layer == LayerMask.NameToLayer("Ignore Raycast")) 
                continue;
            // Objects moving along a spline are stopped before forces apply, otherwise the path
            // mover would keep driving them.
            if (spline != null)
            {
                spline.Stop();
                nearbyObject.gameObject.SendMessage("DisableGOs", SendMessageOptions.DontRequireReceiver);
            }

            float distance = Vector3.Distance(explosionPos, nearbyObject.gameObject.transform.position);
            // Force falls off linearly with distance: at 350 units it is 300000 × 350 / 700 =
            // 150000. An upward modifier of 3 lifts the bodies.
            float explosionForce = 300000.0f * (radius - distance) / (radius);
            
            Rigidbody rb = nearbyObject.GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.isKinematic = false;
                rb.AddExplosionForce(explosionForce, center, radius, 3.0f);
            }

            nearbyObject.SendMessage("EnableDynamicDestruction", SendMessageOptions.DontRequireReceiver);
        }
        GD.audio.PlaySE("Explosion_000", explosionPos);
        Invoke("ResetOptimization", 3);
    }
	
	private void ResetOptimization()
	{
		VRSettings.renderViewportScale = 1;
	}
	
	private void ShakeCamera(string _direction, float _amount, float _time)
	{
		// _direction is used as the iTween hash key, so it must be a key that ShakePosition
		// accepts, such as "x", "y", "z" or "amount".
		iTween.ShakePosition(MM.CameraHolder, iTween.Hash(_direction, _amount, "time", _time));
	}
	
	private void ReportAnalytics()
	{
	}

    private void SkipTurn()
	{
		// The check runs after the increment, so the first shift happens on turn 4 (after the
		// third correct drop) and then every third turn; turns 2 and 3 give -2 and -1.
		currentTurn++;
        
		if ((currentTurn - 4) % 3 == 0)
		{
            m_iRiskBonusFloor--;
			// Appending 0 and dropping the first entry keeps ten floors, lowering every floor's
			// multiplier by one step.
			scoreMultiByFloor.Add(0);
			scoreMultiByFloor.RemoveAt(0);

            string report = string.Empty;
            for (int i = scoreMultiByFloor.Count - 1; i >= 0; i--)
            { report += ("x" + scoreMultiByFloor[i] + "\n"); }
        }
	}
	
	//2명 기준, 홀수일때 , 짝수일때
	private void NextPlayerTurn(bool isInit = false)
	{
		if (isInit)
		{
			// Shared play starts on P2, so the NextPlayerTurn call in the first
			// OnContainerTouchStart hands the first turn to P1.
			if (GD.isTogether)
				currentPlayer = PlayerTurn.P2;
			else
				currentPlayer = PlayerTurn.P1;
		}
		else
		{
			currentPlayer = (PlayerTurn)(int)currentPlayer + 1;
			// Values of 2 or more wrap back to P1, alternating the two players.
			if ((int)currentPlayer >= 2)
				currentPlayer = PlayerTurn.P1;
		}
	}

	private void ShowScorePopup(Vector3 _showPos, float _score)
	{
		// Score popup spawns 5 units above the landing point and turns to face the main camera.
		GameObject popupScore = Instantiate(GD.factory.UIEffects[0], new Vector3(_showPos.x, _showPos.y + 5, _showPos.z), Quaternion.identity);
		popupScore.transform.LookAt(Camera.main.transform);
		popupScore.SendMessage("SetScorePopup", _score);
		// Scores above 1030 up to 1070 play one cheer and scores above 1070 play a louder, higher
		// one; 1030 or less plays none.
		if (1030 < _score && _score <= 1070)
			GD.audio.PlaySE("snd_wow2", transform.position, 1.2f);
		else if (1070 < _score)
			GD.audio.PlaySE("snd_wow3", transform.position, 1.4f);
	}
	#endregion
	
	#region Public methods - Input
	public void OnAPressed()
	{
	}
	
	public void OnBPressed()
	{
		if (STATE == GameSystem.GameState.GAMEPLAY)
		{
			// In the tutorial an item can be used only when the event script allows it, and the
			// press is reported to the script as X.
			if (GD.isTutorial)
			{
				if (!eventReceiver.canUseItem) return;
				eventReceiver.InputKey(KeyCode.X);
			}

			UseItem();
		}
	}
	
	public void OnXPressed()
	{
	}
	
	public void OnYPressed()
	{
	}

	public void OnStartPressed()
	{
		if (STATE == GameSystem.GameState.GAMEPLAY || STATE == GameSystem.GameState.STANDBY)
		{
			// Remembers the state before pausing so that Start or ChangeStateBefore can return to
			// it.
			STATEbeforePause = STATE;
			ChangeState(GameSystem.GameState.PAUSE);
		}
		else if(STATE == GameSystem.GameState.PAUSE)
		{
			ChangeState(STATEbeforePause);
		}
	}
	#endregion

	#region Public methods
	public void GetItemRandom(ContainerItemType _type)
	{
		// Only Good draws grant an item here; Bad and other types do nothing.
		switch (_type)
		{
			case ContainerItemType.Good:
				currentItem = availableItems[UnityEngine.Random.Range(0, availableItems.Count)];
				break;
			
			case ContainerItemType.Bad:
                break;
            default: break;
		}
	}
	
	public void GetItem(GameSystem.ItemType _type)
	{
		currentItem = _type;
	}

	public ColorType GetRandomColor()
	{
		ColorType randColor = ColorType.Red;

		// Weighted draw over cumulative ranges: with rates {5,3,2,0,0} the total is 10, so rand
		// 0–4 gives Red, 5–7 Green and 8–9 Blue. If Random.value returns 1, rand equals total, no
		// range matches and the previous pick stays.
		int total = GD.gameValue.ColorTypeRate[0] + 
			GD.gameValue.ColorTypeRate[1] + 
			GD.gameValue.ColorTypeRate[2] +
			GD.gameValue.ColorTypeRate[3] +
			GD.gameValue.ColorTypeRate[4];

		// Draws repeat until the chosen color still has quota, which is then reduced by one. A
		// zero total skips the loop and returns Red without touching any quota.
		while(total > 0)
		{
			int rand = (int)(UnityEngine.Random.value * total);
			
			if (0 <= rand && rand < GD.gameValue.ColorTypeRate[0])
			{ randColor = ColorType.Red; }
			else if (GD.gameValue.ColorTypeRate[0] <= rand && 
				rand < GD.gameValue.ColorTypeRate[0] + GD.gameValue.ColorTypeRate[1])
			{ randColor = ColorType.Green; }
			else if (GD.gameValue.ColorTypeRate[0] + GD.gameValue.ColorTypeRate[1] <= rand && 
				rand < GD.gameValue.ColorTypeRate[0] + GD.gameValue.ColorTypeRate[1] + GD.gameValue.ColorTypeRate[2])
			{ randColor = ColorType.Blue; }
			else if (GD.gameValue.ColorTypeRate[0] + GD.gameValue.ColorTypeRate[1] + GD.gameValue.ColorTypeRate[2] <= rand && 
				rand < GD.gameValue.ColorTypeRate[0] + GD.gameValue.ColorTypeRate[1] + GD.gameValue.ColorTypeRate[2] + GD.gameValue.ColorTypeRate[3])
			{ randColor = ColorType.Yellow; }
			else if (GD.gameValue.ColorTypeRate[0] + GD.gameValue.ColorTypeRate[1] + GD.gameValue.ColorTypeRate[2] + GD.gameValue.ColorTypeRate[3] <= rand && 
				rand < GD.gameValue.ColorTypeRate[0] + GD.gameValue.ColorTypeRate[1] + GD.gameValue.ColorTypeRate[2] + GD.gameValue.ColorTypeRate[3] + GD.gameValue.ColorTypeRate[4])
			{ randColor = ColorType.Purple; }

            if (remainingColorTypeCount[(int)randColor] > 0)
			{ remainingColorTypeCount[(int)randColor]--; break; }
		}

		return randColor;
	}

	public ContainerType GetRandomContainer()
	{
		ContainerType type = ContainerType.Normal;
		while (true)
		{
			float rand = UnityEngine.Random.value;
			// Thresholds are cumulative: gas 0.1 and rubber 0.2 give 10% GasTank, 10% Rubber and
			// 80% Normal before quotas apply.
			if (rand < GD.gameValue.m_fGasTankRate)
			{ type = ContainerType.GasTank; }
			else if (rand < GD.gameValue.m_fRubberRate)
			{ type = ContainerType.Rubber; }
			else
			{ type = ContainerType.Normal; }
            
			// Types whose quota is used up are redrawn, so the quotas set the exact mix of a
			// round.
			if (remainingContainerTypeCount[(int)type] > 0)
			{ remainingContainerTypeCount[(int)type]--; break; }
		}
		
		return type;
	}


	public Quadavik.Game.ContainerItemType GetRandomItem()
	{
		Quadavik.Game.ContainerItemType type = Quadavik.Game.ContainerItemType.None;
		while (true)
		{
			float rand = UnityEngine.Random.value;
			// Before quotas apply, 10% of draws are Good, 10% Bad and 80% None; for example an
			// arcade Bad quota of 0 forces a redraw on every Bad draw.
			if (rand < 0.1f)
			{
				type = Quadavik.Game.ContainerItemType.Good;
			}
			else if (rand < 0.2f)
			{ type = Quadavik.Game.ContainerItemType.Bad; }
			else
			{ type = Quadavik.Game.ContainerItemType.None; }
			
			if (remainingItemTypeCount[(int)type] > 0)
			{ remainingItemTypeCount[(int)type]--; break; }
		}

		return type;
	}
	
	private List<ContainerBox> GetContainersAtFloor(int _floor)
	{
		List<ContainerBox> cbAtFloor = new List<ContainerBox>();
		for (int i = 0; i < containerBoxes.Count; i++)
		{
			// Counts only boxes that have not hit the ground and are inside the trigger area.
			if(!containerBoxes[i].isHitGround && containerBoxes[i].isInsideTriggerArea && containerBoxes[i].m_iCurrentFloor == _floor)
				cbAtFloor.Add(containerBoxes[i]);
		}
		return cbAtFloor;
	}
	
	private int GetHighestFloor()
	{
		int highestFloor = 0;
		for (int i = 0; i < containerBoxes.Count; i++)
		{
			// Returns 0 when no box qualifies.
			if(!containerBoxes[i].isHitGround && containerBoxes[i].isInsideTriggerArea && containerBoxes[i].m_iCurrentFloor > highestFloor)
				highestFloor = containerBoxes[i].m_iCurrentFloor;
		}
		return highestFloor;
	}

	/* This method will be change color to the next container counter at stack */
	public void SetNextContainer(bool _forceDiffColor = false)
	{
		// No new color is chosen once the game is over.
		if(STATE == GameState.GAMEOVER)return;

		// Five colors use equal bands of colorRange: with rand 0.45, 0.45 < 0.6 falls in the third
		// band, so Blue is tried. Three colors use the cumulative colorRate values instead.
		float colorRange = 1f / GD.gameValue.m_nColorCount;
		float rand = UnityEngine.Random.value;
		
		ColorType beforeColor = nextColor;
		bool setContainer = false;

        print("SetNextContainer called");
        switch (GD.gameValue.m_nColorCount)
        {

            case 3:
			if (rand < GD.gameValue.colorRate[0])
			{
				// If the drawn color has none left, the method calls itself with a fresh draw;
				// that inner call sets and shows the color, while this frame keeps setContainer
				// false.
				if (remainingCount[(int)ColorType.Red] > 0)
				{ nextColor = ColorType.Red; setContainer = true; }
				else
				{ SetNextContainer(false); }
			}
			else if (rand < GD.gameValue.colorRate[0] + GD.gameValue.colorRate[1])
			{
				if (remainingCount[(int)ColorType.Green] > 0)
				{ nextColor = ColorType.Green; setContainer = true; }
				else
				{ SetNextContainer(false); }
			} 
			else 
			{
				if (remainingCount[(int)ColorType.Blue] > 0) 
				{ nextColor = ColorType.Blue; setContainer = true; }
				else
				{ SetNextContainer(false); }
			}
			break;
			
		case 5:
			if (rand < colorRange)
			{
				if (remainingCount[(int)ColorType.Red] > 0)
				{ nextColor = ColorType.Red; setContainer = true; }
				else
				{ SetNextContainer(false); }
			}
			else if (rand < colorRange * 2)
			{
				if (remainingCount[(int)ColorType.Green] > 0)
				{ nextColor = ColorType.Green; setContainer = true; }
				else
				{ SetNextContainer(false); }
			}
			else if (rand < colorRange * 3)
			{
				if (remainingCount[(int)ColorType.Blue] > 0) 
				{ nextColor = ColorType.Blue; setContainer = true; }
				else
				{ SetNextContainer(false); }
			}
			else if (rand < colorRange * 4)
			{
				if (remainingCount[(int)ColorType.Yellow] > 0) 
				{ nextColor = ColorType.Yellow; setContainer = true; }
				else
				{ SetNextContainer(false); }
			}
				else 
			{
				if (remainingCount[(int)ColorType.Purple] > 0) 
				{ nextColor = ColorType.Purple; setContainer = true; }
				else
				{ SetNextContainer(false); }
			}
			break;
		}


		// When a different color was required and the draw repeated the old one, it redraws unless
		// exactly one color remains. The inner call captures the unchanged nextColor, so it still
		// compares against the original.
		if (_forceDiffColor && beforeColor == nextColor)
		{
			int colorsLeft = 0;
			for (ColorType color = ColorType.Red; color < ColorType.Count; color++)
			{
				if (remainingCount[(int)color] > 0) colorsLeft++;
			}
            if (colorsLeft != 1)
			{
				SetNextContainer(true);
				return;
			}
		}

		// In the tutorial a frame that found no color shows Green.
		if (setContainer)
			gameMenu.SetColorType(nextColor);
		else if (GD.isTutorial)
			gameMenu.SetColorType(ColorType.Green);

	}
	
	public void SetNextContainer(ColorType color)
	{
		// Sets the target only; the color display is not updated.
		nextColor = color;
	}
	
	public void TouchedContainer(int boxNum)
	{
		// Raises the current zone's TouchedBox with the box number.
		zone.TouchedBox.Invoke(boxNum);
	}

	public float OnContainerHitGround(ContainerBox cb, bool isRemoveItem = false)
	{
        if (STATE == GameState.GAMEOVER || STATE == GameState.CLEAR)
        {
            // After the round has ended, only an unexploded gas tank still reacts, by exploding;
            // every landing scores 0.
            if (cb.containerType == ContainerType.GasTank && cb.hasExploded == false)
                Explode(cb.gameObject);
            return 0;
        }

        if (GD.isTutorial)
			eventReceiver.DropBox();
		
		if (cb.colorType != nextColor)
		{
			print(string.Format("[GC] Drop : {0}, Target : {1}", cb.colorType, nextColor));
		}
			
		float score = 0;
        // Landings before the game is initialised score nothing and change no counts.
        if (isInitGame == false) return score;
            
        // In survival, a landing after the turn's drop budget is spent explodes and ends the game,
        // even with the right color.
        if (GD.isTutorial == false && GD.gameMode.Equals(GAMEMODE.SURVIVAL) && ContainerPerTurn <= 0)
        {
            Explode(cb.gameObject);
            ChangeState(GameState.GAMEOVER);
        }
        else if (cb.colorType.Equals(nextColor) || this.activeItem.Equals(GameSystem.ItemType.LIFESAVER) || isRemoveItem)
		{
			ContainerCount++;
			// Boxes still under the floor lock were never added to remainingCount, so they are not
			// subtracted here.
			if (!cb.wasColorHiddenByFloorLock)
			{ remainingCount[(int)cb.colorType]--; }
			
			OnChangeBoxState(BOXSTATE.TouchGround);


			switch(this.activeItem) 
			{
				case ItemType.BLIND:
					GD.achievement.RecordProgress(UserData.PROGRESS.CountBlind, 1);
					break;
			}
				
			switch (cb.containerType)
			{
				case ContainerType.Normal :
					GD.achievement.RecordProgress(UserData.PROGRESS.CountNor, 1);
					break;
				case ContainerType.GasTank:
					GD.achievement.RecordProgress(UserData.PROGRESS.CountExp, 1);
					break;
				case ContainerType.Rubber:
					GD.achievement.RecordProgress(UserData.PROGRESS.CountRub, 1);
					break;
			}

			if (!cb.isTouchedHand)
				GD.achievement.RecordProgress(UserData.PROGRESS.Mediator, 1);

			if (GD.gameMode.Equals(GAMEMODE.SURVIVAL))
			{ 
				// When the survival drop budget runs out, the bomb timer stops and play returns to
				// STANDBY until OnContainerTouchStart starts the next turn.
				ContainerPerTurn--;
				if (ContainerPerTurn <= 0)
				{
					zone.timeBomb.StopBombTimer();
					gameMenu.PlaySwitchAnimation(currentPlayer);
					ChangeState(GameState.STANDBY);
				}
			}
			
			if (!GD.isTogether)
			{
				// Risk bonus is rounded from the floor's multiplier times MAX_RISKBONUS; on floor
				// 3 before any shift this is 0.8 × MAX_RISKBONUS. m_iCurrentFloor must be between
				// 1 and the table length.
				int riskBonus = Mathf.RoundToInt(scoreMultiByFloor[cb.m_iCurrentFloor - 1] * SystemValues.MAX_RISKBONUS);
				int thisTurnScore = SystemValues.SCORE_PER_CONTAINER + riskBonus;
				Score_Container += SystemValues.SCORE_PER_CONTAINER;
				Score_RiskBonus += riskBonus;
				score = thisTurnScore;
				Score += thisTurnScore;
				ShowScorePopup(cb.transform.position, thisTurnScore);
			}

			// The level clears when no counted containers remain; the clearing drop skips the turn
			// advance, next color and item reward.
			if (remainingContainerCount <= 0)
			{
				print("[GC] Level Cleared!!!");
				ChangeState(GameSystem.GameState.CLEAR);
			}
			else
			{
				SkipTurn();
				SetNextContainer();
				// The item is granted through a coroutine about one second later.
				if (cb.itemType != ContainerItemType.None)
				{
                    StartCoroutine(GetItemSequence(cb.transform.position, cb.itemType));
				}

				if (GD.isHandMode)
				{
					// Each drop adds half a floor, so a new floor's colors appear every second
					// drop.
					this.containerHideAboveFloor += 0.5f;
					RefreshContainerHidden();
				}
			}
		}
		else
		{
			if(STATE != GameState.GAMEOVER)
			{
				// A wrong color explodes the box and ends the game.
				OnChangeBoxState(BOXSTATE.Boom);
				Explode(cb.gameObject);
				ChangeState(GameSystem.GameState.GAMEOVER);
			}
		}
		return score;
	}

	public void OnContainerTouchStart()
	{
        // Only a survival game waiting in STANDBY starts a turn here, so touches during play are
        // ignored.
        if (GD.gameMode == GAMEMODE.SURVIVAL && STATE == GameState.STANDBY)
		{
			print("zone.timeBomb : " + zone.timeBomb);
			zone.timeBomb.StartBombTimer();
			ChangeState(GameSystem.GameState.GAMEPLAY);
			
			// In shared play each turn switches player, moves the marker and recolors the crane
			// hand.
			if (GD.isTogether)
			{
				NextPlayerTurn();
				gameMenu.ChangeMarkerToPlayer(currentPlayer);
				
				Material nextHandMat = null;
				switch (currentPlayer)
				{
					case PlayerTurn.P1:
						nextHandMat = HandMatP1;
						break;
					case PlayerTurn.P2:
						nextHandMat = HandMatP2;
						break;
				}
				
				CC.Trn_Hand.GetComponent<MeshRenderer>().material = nextHandMat;
			}
			
			// Each turn starts with a fresh drop budget.
			ContainerPerTurn = MAX_CONTAINER_PER_TURN;
			GD.audio.PlaySE("snd_BellTwice", transform.position);
		}
	}

	public void OnGasTankTouch(ContainerBox cb)
	{
		// The first touch while playing explodes the tank and ends the game; later touches return
		// early.
		if (STATE == GameSystem.GameState.GAMEOVER) return;
		
		if(STATE != GameState.GAMEOVER)
		{
			Explode(cb.gameObject);
			ChangeState(GameSystem.GameState.GAMEOVER);
		}
	}


	public void OnTimeOver()
	{
		// Outside the tutorial, running out of time blows up the bomb and ends the game; in the
		// tutorial the event script is notified and play returns to standby.
		if(!GD.isTutorial)
		{
			Explode(zones[GD.gameValue.m_iCurrentZone].timeBomb.gameObject);
			zones[GD.gameValue.m_iCurrentZone].timeBomb.SendMessage("EnableDynamicDestruction", SendMessageOptions.DontRequireReceiver);
			ChangeState(GameSystem.GameState.GAMEOVER);
		}
		else
		{
			eventReceiver.isTimeOver = true;
			this.ChangeState(GameSystem.GameState.STANDBY);
		}
	}

	public void ChangeStateBefore()
	{
		ChangeState(STATEbeforePause);
	}

	public void SetCameraHolder(PlayerTurn player)
	{
		bool isP1 = player == PlayerTurn.P1;
		float distance = 100;
		Transform craneGuideTrn = this.zone.GCTransform;
		Transform camHolderTrn = MM.CameraHolder.transform;

		camHolderTrn.position = craneGuideTrn.position;
		// Parenting without keeping the world position lets the local offsets below be set
		// relative to the crane guide; unparenting then keeps the resulting world pose.
		camHolderTrn.SetParent(craneGuideTrn, false);

		camHolderTrn.localPosition = Vector2.zero;
		// Camera sits 15 units below the guide and 100 units behind for P1 (turned 180°) or 100
		// ahead for P2.
		camHolderTrn.localPosition += new Vector3(0, -15, isP1 ? -distance : distance);
		camHolderTrn.localRotation *= Quaternion.Euler(0, isP1 ? 180 : 0, 0);
		camHolderTrn.SetParent(null);
	}

	public void MediatePosition()
	{
		// Vector3.zero marks "not cached", so a holder whose local position really is zero is
		// re-cached on every call.
		if(pivotPosition == Vector3.zero)
		{
			parentCam = MM.CameraHolder.transform;
			pivotPosition = MM.CameraHolder.transform.localPosition;
		}
		
		// Each call starts again from the pivot, so repeated calls do not add offsets together.
		parentCam.position = pivotPosition;
		parentCam.Translate(Vector3.up * mediateVector.y, Space.World);
		parentCam.Translate(Vector3.right * mediateVector.x, Space.World);
		parentCam.Translate(Vector3.forward * mediateVector.z, Space.World);
	}
	
	public bool ReportScore()
	{
        bool isNewRecord = false;
		int curScore = (int)Score;
        // Only a new best score makes the result true; a new best drop count is saved but does not
        // affect it.
        if (curScore > GD.bestScore)
        {
            GD.bestScore = curScore;
            isNewRecord = true;
        }
		
		int bestDropCount = GD.dropCount;
        if (ContainerCount > bestDropCount)
        { GD.dropCount = ContainerCount; }
		
        return isNewRecord;
	}
	
	public void HoverContainer(GameObject _container)
	{
		if(_container != null)
			ContainerSelector_hover.ShowSelection(_container, missColor, true);
		else
			ContainerSelector_hover.HideSelection();
	}
	
	public void SelectContainer(ContainerBox _container)
	{
		print("[GC] SelectContainer called : " + _container);
		
		// While REMOVE is active, selecting a container removes it and ends the effect instead of
		// changing the selection.
		if (this.activeItem == ItemType.REMOVE)
		{
			_container.SendMessage("RemoveContainer", SendMessageOptions.DontRequireReceiver);
			this.EndItemEffect();
			return;
		}

		// The old selection is deselected before the new one is marked; passing null clears both
		// the selection and its outline.
		if (selectedContainer != _container)
		{
			if (selectedContainer != null)
			{ selectedContainer.SendMessage("OnDeselected", SendMessageOptions.DontRequireReceiver); }
			
			selectedContainer = _container;
			
			if (selectedContainer != null)
			{
				selectedContainer.SendMessage("OnSelected", SendMessageOptions.DontRequireReceiver);
				ContainerSelector_selected.ShowSelection(selectedContainer.gameObject, hitColor, false);
			}
			else
			{
				ContainerSelector_selected.HideSelection();
			}
		}
	}
	#endregion
	
	#region Cheat methods
	private void CheatKey(InputDevice inputDevice)
	{
		if (Input.GetKeyDown(KeyCode.O))
		{
			ChangeState(GameSystem.GameState.GAMEOVER);
		}
		else if (Input.GetKeyDown(KeyCode.C))
		{
			ChangeState(GameSystem.GameState.CLEAR);
		}
		// Debug keys: O forces game over and C a clear; I, right stick or the Oculus back button
		// grants a good item and U a bad one.
		if (Input.GetKeyDown(KeyCode.I) || inputDevice.RightStickButton.WasPressed || OVRInput.GetDown(OVRInput.Button.Back, OVRInput.Controller.Active))
		{
			GetItem(Quadavik.Game.ContainerItemType.Good);
		}
		if (Input.GetKeyDown(KeyCode.U))
		{
			GetItem(Quadavik.Game.ContainerItemType.Bad);
		}
		if (Input.GetKeyDown(KeyCode.S) || inputDevice.LeftStickButton.WasPressed)
		{
			SetNextContainer(true);
		}
		else if (Input.GetKeyDown(KeyCode.E))
		{
			RaycastHit hit;
			if (Physics.Raycast(Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0)), out hit, Mathf.Infinity))
			{
				if (hit.collider != null)
				{
					Explode(hit.transform.gameObject, hit.point);
				}
			}
		}
		else if (Input.GetKeyDown(KeyCode.D))
		{
			FindObjectOfType<DayNightChanger>().SendMessage("SetTime", false);
		}
		else if (Input.GetKeyDown(KeyCode.N))
		{
			FindObjectOfType<DayNightChanger>().SendMessage("SetTime", true);
		}
		else if(Input.GetKeyDown(KeyCode.Z))
		{
			// Z re-runs the quota and zone setup, then tallies good-item boxes per floor into
			// itemConPerFloor.
			InitModes();
			InitGameZone();
			foreach (ContainerBox cb in containerBoxes)
			{
				if(cb.itemType == ContainerItemType.Good)
					itemConPerFloor[cb.m_iCurrentFloor - 1]++;
			}

			for (int i = itemConPerFloor.Length - 1; i >= 0; i--)
			{ print("F" + i + " : " + itemConPerFloor[i]); }
		}
		else if(Input.GetKeyDown(KeyCode.X))
		{
			// X adds good items to slot 0 and bad items to slot 1 of itemConPerFloor.
			foreach (ContainerBox cb in containerBoxes)
			{
				if(cb.itemType == ContainerItemType.Good)
					itemConPerFloor[0]++;
				else if(cb.itemType == ContainerItemType.Bad)
					itemConPerFloor[1]++;
			}
			
			print("ItemGood : " + itemConPerFloor[0]);
			print("ItemBad : " + itemConPerFloor[1]);
		}
	}
	#endregion

	#region Coroutines
	private IEnumerator GetItemSequence(Vector3 _hitPos, ContainerItemType _type)
	{
		int index = 0;
		switch (_type)
		{
			case ContainerItemType.Good:
				index = 0;
				break;
			
			case ContainerItemType.Bad:
				index = 1;
				break;
		}
		
		// Item box prefab 0 is used for Good and 1 for Bad; any other type falls back to index 0.
		GameObject itemBox = Instantiate(GD.factory.InGameObjects[index], _hitPos, Quaternion.identity);
		yield return new WaitForSeconds(1);
		itemBox.SendMessage("OpenItemBox");
		
		// After one second effect 9 flies to the item slot of whoever is current at that moment,
		// and then the item is granted to that player.
		GD.factory.PlayGameEffect(9, itemBox.transform.position, Quaternion.identity,
		                               iTween.Hash("position", gameMenu.ItemSlot(this.currentPlayer).transform.position, "time", 1.0f));
		GetItem(_type);
		yield return null;
	}

    private IEnumerator GetCoinSequence(Vector3 _hitPos)
    {
        // Spawns in-game object 1 and sends effect 9 to a fixed world point after one second.
        GameObject coin = Instantiate(GD.factory.InGameObjects[1], _hitPos, Quaternion.identity);
        yield return new WaitForSeconds(1);
        GD.factory.PlayGameEffect(9, coin.transform.position, Quaternion.identity,
                                       iTween.Hash("position", new Vector3(-25.45f, 134.24f, -275f), "time", 1.0f));
        yield return null;
    }

    private IEnumerator StandbyToGamePlayProcess()
	{
		// Switches to GAMEPLAY after a fixed three-second standby.
		yield return new WaitForSeconds(3);
		ChangeState(GameSystem.GameState.GAMEPLAY);
	}

	private IEnumerator VibrationToGamePad()
	{
		float time = 3;
		while (time > 0)
		{
			time -= Time.deltaTime;

			// A near-zero wait resumes about once per frame, so the loop covers roughly three
			// seconds of scaled time.
			yield return new WaitForSeconds(0.00001f);
		}
		yield return null;
	}
	
	private IEnumerator VibrationToTouch()
	{
		float time = 3;
		byte vibePower = 153;
		OVRHapticsClip clip=new OVRHapticsClip();

		while (time > 0)
		{
			time -= Time.deltaTime;

			// Reset clears the previous samples, so each loop mixes the same eight-sample clip
			// into both hands.
			clip.Reset();
			// Eight samples are written to the clip each loop, silent at 0 and 4, then mixed.
			for (int i = 0; i < 8; i++)
			{
				if(i == 0 || i == 4)
					clip.WriteSample(0);
				else
					clip.WriteSample(vibePower);
			}
			OVRHaptics.LeftChannel.Mix(clip);
			OVRHaptics.RightChannel.Mix(clip);

			yield return new WaitForSeconds(0.00001f);
		}
		yield return null;
	}
	
	private IEnumerator VibrationToVibe()
	{
		float time = 3;
		while (time > 0)
		{
			time -= Time.deltaTime;

			// Six of the eight indices (all but 0 and 4) call the crane's vibration, giving six
			// pulses per frame.
			for (int i = 0; i < 8; i++)
			{
				if(!(i == 0 || i == 4))
					CC.VibrateHTCVive(true, true, 1, 0);
			}
			yield return new WaitForSeconds(0.00001f);
		}
		yield return null;
	}
	
    public void OnChangeBoxState(BOXSTATE state)
    {
        // Box events are ignored once the game is over.
        if (isGameOver == true) return;

        switch (state)
        {
            case BOXSTATE.TouchGround:
                fallingbox--;
                luckyCount++;
                break;
            case BOXSTATE.OutOfArea:
                fallingbox++;
                break;
            case BOXSTATE.GoBackArea:
                fallingbox--;
                break;
            case BOXSTATE.Boom:
                fallingbox--;
                break;
            default:
                break;
        }
    }

    IEnumerator CheckBoxState()
    {
        while(STATE != GameState.CLEAR && STATE != GameState.GAMEOVER)
        {
            // A window opens when two or more boxes are falling at once; landings are counted
            // until none are falling.
            if (isCheckLucky == false && fallingbox >= 2)
            {
                luckyCount = 0;
                isCheckLucky = true;
            }
            else if (isCheckLucky == true && fallingbox <= 0)
            {
                // The first landing in a window is not counted: three landings record 2, and none
                // records 0.
                int count = luckyCount - 1;
                if (count < 0) count = 0;  

				GD.achievement.RecordProgress(UserData.PROGRESS.Lucky, count);

                isCheckLucky = false;
                luckyCount = 0;
            }
            yield return null;
        }
    }
    #endregion
}
