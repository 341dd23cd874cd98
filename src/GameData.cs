/*
 * Holds game-wide state as a singleton. InitGameData finds the scene's manager components, loads
 * fonts, materials and the XML tables, and builds the unlock table. After that, other code reads
 * the current game, container and color modes, and the derived GameValue, through this class. Mode
 * changes go through SetGameMode, SetContainerMode and SetColorMode, and each of these recomputes
 * GameValue via SetGameModeValue. Score, drop count and unlock state live in SaveDataManager,
 * keyed by the current KindOfGame and hand mode, and some setters broadcast changes through
 * MessageManager with the worker object as sender. InitGameData must run before anything else,
 * since save, messenger, worker and the lookup tables stay null until then.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.VR;
using System.Xml;
using System.Collections.Generic;

using SaveSystem = Quadavik.SaveSystem;
using XmlData = Quadavik.XmlData;
using leaderSystem = Quadavik.LeaderboardSystem;
using Achievement = Quadavik.Achievement;
using Controller = Quadavik.Controller;
using INPUTTYPE = Quadavik.Game.INPUTTYPE;

public class GameData {
	/// <summary>
	/// Value type grouping the three mode enums that together key save data. Assigning it copies
	/// it, while currentGameMode's fields are changed in place through the field itself.
	/// </summary>
	public struct KindOfGame {
		public GAMEMODE gameMode;
		public CONTAINERMODE containerMode;
		public COLORMODE colorMode;
		public KindOfGame(GAMEMODE gameMode, CONTAINERMODE containerMode, COLORMODE colorMode) {
			this.gameMode = gameMode;
			this.containerMode = containerMode;
			this.colorMode = colorMode;
		}
		public void Set(GAMEMODE gameMode, CONTAINERMODE containerMode, COLORMODE colorMode) {
			this.gameMode = gameMode;
			this.containerMode = containerMode;
			this.colorMode = colorMode;
		}
		public void Clear() {
			this.gameMode = GAMEMODE.NONE;
			this.containerMode = CONTAINERMODE.NONE;
			this.colorMode = COLORMODE.NONE;
		}
	}
	/// <summary>
	/// Per-round tuning derived from the current modes by SetGameModeValue. Set stores the rates as
	/// given and picks the color count and color weight table from the color mode.
	/// </summary>
	[System.Serializable]
	public class GameValue {
		public int m_nColorCount;
		public int[] ColorTypeRate;
		public float m_fGasTankRate;
		public float m_fRubberRate;
		public float m_itemRate;
		public int m_iCurrentZone;
		/// <summary>
		/// Preset color weight tables, one entry per color slot, each summing to 100. Set points
		/// ColorTypeRate at one of these arrays rather than a copy, so writing into ColorTypeRate
		/// changes that preset for later Set calls on this instance.
		/// </summary>
		int[] ColorRate_0 = new int[5] { 100, 0, 0, 0, 0 };
		int[] ColorRate_3 = new int[5] { 33, 33, 34, 0, 0 };
		int[] ColorRate_5 = new int[5] { 20, 20, 20, 20, 20 };
		public float[] colorRate = new float[3] { 0.33f, 0.33f, 0.34f };
		public GameValue() { }
		public void Set(COLORMODE color, int currentZone, float gasTankRate, float RubberRate, float itemRate) {
			m_iCurrentZone = currentZone;
			m_fGasTankRate = gasTankRate;
			m_fRubberRate = RubberRate;
			m_itemRate = itemRate;
			switch (color) {
				case COLORMODE.TUTORIAL: {
						m_nColorCount = 1;
						ColorTypeRate = ColorRate_0;
						break;
					}
				case COLORMODE.COLOR3: {
						m_nColorCount = 3;
						ColorTypeRate = ColorRate_3;
						break;
					}
				case COLORMODE.COLOR5: {
						m_nColorCount = 5;
						ColorTypeRate = ColorRate_5;
						break;
					}
				// Any other color mode, such as NONE, yields zero colors and an empty weight
				// table.
				default: {
						m_nColorCount = 0;
						ColorTypeRate = new int[0];
						break;
					}
			}
		}
	}
	public GameDataWorker gdWorker;
	/// <summary>
    /// Object를 생성하는 클래스 모음
    /// </summary>
    public ObjectFactory factory;
    /// <summary>
    /// 리더보드 관리 클래스
    /// </summary>
    public leaderSystem.LeaderSystem leaderboard;
    /// <summary>
    /// 업적 관리 클래스
    /// </summary>
	public Achievement.Achievement achievement;
	/// <summary>
    /// 전역 메시지 관리 클래스
    /// </summary>
	public MessageManager messenger;
	/// <summary>
    /// Scene 넘기는 클래스
    /// </summary>
    public ScenesManager sceneManager;
	/// <summary>
    /// 오디오 관리 클래스
    /// </summary>
	public AudioManager audio;
	/// <summary>
    /// 텍스트 가져오는 클래스
    /// </summary>
	public XmlData.RegionText regionText;
	/// <summary>
    /// Font 배열
    /// </summary>
	public Font[] font;
	public PLATFORM platform;
	/// <summary>
    /// 라이센스 확인됬는지 체크
    /// </summary>
	public bool isEntitlementChecked = false;
	/// <summary>
    /// 리모트 연결됬는지 체크
    /// </summary>
	public bool isRemoteConnected = false;
	public bool isTogether = false;
	/// <summary>
    /// 초기화 체크
    /// </summary>
	public bool isInit = false;
	public INPUTTYPE inputType;

	/// <summary>
	/// Required count per mode, indexed by ModeIndex. SetUnlockCount fills it with two extra slots
	/// at the end for the tutorial entries.
	/// </summary>
	int[] unlockCount;
	/// <summary>
	/// Collects mode indices that CheckModeUnlock has just unlocked; this class only appends to it.
	/// </summary>
	public System.Collections.Generic.List<int> newUnlockedMode = new System.Collections.Generic.List<int> ();
	public KindOfGame lastPlayedGameMode = new KindOfGame (GAMEMODE.NONE, CONTAINERMODE.NONE, COLORMODE.NONE);
	/// <summary>
	/// Modes of the game being set up or played. InitGameData clears them to NONE, and they are
	/// changed through the Set...Mode methods and SetGameModeValue.
	/// </summary>
	KindOfGame currentGameMode;
	GameValue _gameValue;
	public int allCoins = 0;
	public bool ShowMainWhenBack = false;
	public bool isShowingResultMenu = false;
	SaveDataManager save;
	XmlDocument xmlDoc;
	/// <summary>
	/// Sender object for broadcast messages, set from gdWorker in InitGameData.
	/// </summary>
	GameObject worker;
	List<XmlData.TowerMini> towerMini;
	/// <summary>
	/// Material tables filled by SetMaterial: the row picks the variant (normal, dark, rubber and
	/// so on) and the column the ColorType.
	/// </summary>
	Material[, ] matToButtons;
	Material[, ] matToContainers;
	Material[, ] matToGreyColor;
	Material[] matToItemText;
	CONTROLLER controller;

	int lockedCount;

	private GameData() { }
	/// <summary>
	/// Shared instance held by Singleton&lt;GameData&gt;; the private constructor keeps other code
	/// from creating another.
	/// </summary>
	public static GameData GetInstance {
		get { return Singleton<GameData>.GetInstance; }
	}
	public bool isNetworkGame {
		get { return currentGameMode.gameMode == GAMEMODE.MULTIPLAY; }
	}
	public bool isTutorial {
		get { return containerMode == CONTAINERMODE.TUTORIAL; }
	}
	/// <summary>
	/// The lock is a counter, so nested locks need as many releases: setting true adds one and
	/// setting false subtracts one. The getter treats a negative count as zero and resets it. For
	/// example, true, true, false leaves the count at 1 and the property true.
	/// </summary>
	public bool isControllerLocked {
		get {
			if (lockedCount < 0) {
				lockedCount = 0;
			}

			return lockedCount > 0;
		}

		set {
			lockedCount += (value) ? 1 : -1;
			if (lockedCount < 0) {
				Debug.Log ("Locked count < 0");
			}
		}
	}
	public bool isHandMode {
		get {
			bool isHand = true;
			return isHand;
		}
		set { controller = (value) ? (CONTROLLER.Hand) : (CONTROLLER.GamePad); }
	}
	public GAMEMODE gameMode {
		get { return currentGameMode.gameMode; }
	}
	public CONTAINERMODE containerMode {
		get { return currentGameMode.containerMode; }
	}
	public COLORMODE colorMode {
		get { return currentGameMode.colorMode; }
	}
	public GameValue gameValue {
		get { return _gameValue; }
	}
	/// <summary>
	/// Reads the save entry for the current modes and hand mode. A tutorial container or color mode
	/// returns 0 without touching save data. The setter writes without that check and broadcasts
	/// BestScoreChange with the new value.
	/// </summary>
	public int bestScore {
		get {
			int score = 0;
			if (currentGameMode.containerMode != CONTAINERMODE.TUTORIAL && currentGameMode.colorMode != COLORMODE.TUTORIAL) {
				score = save.GetDataToValue<int> (SaveSystem.UserData.DATATYPE.BestScore, currentGameMode, isHandMode);
			}

			return score;
		}
		set {
			save.SetData (SaveSystem.UserData.DATATYPE.BestScore, currentGameMode, isHandMode, value);
			messenger.SendToListeners (new IntChangeMessage (worker, "BestScoreChange", "Nothing", value));
		}
	}
	/// <summary>
	/// Same pattern as bestScore. The setter broadcasts the text value/MAX_MODE_COUNT, so 7 becomes
	/// "7/" followed by that constant.
	/// </summary>
	public int dropCount {
		get {
			int count = 0;
			if (currentGameMode.containerMode != CONTAINERMODE.TUTORIAL && currentGameMode.colorMode != COLORMODE.TUTORIAL) {
				count = save.GetDataToValue<int> (SaveSystem.UserData.DATATYPE.DropCount, currentGameMode, isHandMode);
			}

			return count;
		}
		set {
			save.SetData (SaveSystem.UserData.DATATYPE.DropCount, currentGameMode, isHandMode, value);
			messenger.SendToListeners (new StandardMessage (worker, "ContainerScoreChange", string.Format ("{0}/{1}", value, SystemValues.MAX_MODE_COUNT)));
		}
	}
	/// <summary>
	/// A stored unlock value of 0 means unlocked. The getter is true for any stored value at or
	/// below 0, and the setter writes 0 for true and 1 for false.
	/// </summary>
	public bool unlockFlag {
		get {
			return save.GetDataToValue<int> (SaveSystem.UserData.DATATYPE.Unlock, currentGameMode, isHandMode) <= 0;
		}
		set {
			save.SetData (SaveSystem.UserData.DATATYPE.Unlock, currentGameMode, isHandMode, (value ? 0 : 1));
		}
	}
	/// <summary>
	/// Must run once before the other members are used. Components are found first because the Init
	/// calls and the worker assignment depend on them. isInit is set only after the tables and XML
	/// load, just before the main scene is requested with a 0.5 argument.
	/// </summary>
	public void InitGameData () {

		Debug.Log (string.Format ("[GameData] InitGameData : {0}", VRSettings.loadedDeviceName));

		messenger = Object.FindObjectOfType<MessageManager> ();
		sceneManager = Object.FindObjectOfType<ScenesManager> ();
		factory = Object.FindObjectOfType<ObjectFactory> ();
		audio = Object.FindObjectOfType<AudioManager> ();
		gdWorker = Object.FindObjectOfType<GameDataWorker> ();
		leaderboard = Object.FindObjectOfType<leaderSystem.LeaderSystem> ();
		achievement = Object.FindObjectOfType<Achievement.Achievement> ();
		save = SaveDataManager.GetInstance;
		// Clear changes the stored modes because currentGameMode is a field, not a copy returned
		// by a property.
		currentGameMode.Clear ();
		_gameValue = new GameValue ();

		save.InitSaveData ();
		audio.InitAudioManager ();
		achievement.InitAchievement ();

		font = new Font[2];
		font[0] = Resources.Load ("Fonts/AachenFont", typeof (Font)) as Font;
		font[1] = Resources.Load ("Fonts/BusanFont", typeof (Font)) as Font;

		// Property setters send their messages with this object as sender, so it must be set
		// before any of them run.
		worker = gdWorker.gameObject;

		SetUnlockCount ();
		SetMaterial ();
		SetXmlData ();
		isInit = true;

		sceneManager.NextScene (SCENENAME.CS_Main, 0.5f);
	}
	/// <summary>
	/// Derives GameValue from the container mode: zone index, gas tank rate, rubber rate and item
	/// rate are fixed per container, and the color mode picks the color table. A tutorial container
	/// also forces the color mode to TUTORIAL. A container mode without a case, such as NONE,
	/// leaves the previous GameValue unchanged.
	/// </summary>
	void SetGameModeValue () {
		switch (currentGameMode.containerMode) {
			case CONTAINERMODE.TUTORIAL: {
					currentGameMode.colorMode = COLORMODE.TUTORIAL;
					_gameValue.Set (currentGameMode.colorMode, 0, 0f, 0f, 0.2f);
					break;
				}
			case CONTAINERMODE.BASIC: {
					_gameValue.Set (currentGameMode.colorMode, 0, 0f, 0f, 0.2f);
					break;
				}
			case CONTAINERMODE.EXPLOSIVE: {
					_gameValue.Set (currentGameMode.colorMode, 1, 0.2f, 0f, 0.25f);
					break;
				}
			case CONTAINERMODE.RUBBERY: {
					_gameValue.Set (currentGameMode.colorMode, 2, 0f, 0.2f, 0.25f);
					break;
				}
			case CONTAINERMODE.MIXED: {
					_gameValue.Set (currentGameMode.colorMode, 3, 0.2f, 0.3f, 0.3f);
					break;
				}
		}
	}
	/// <summary>
	/// Fills the required count for 16 regular mode combinations plus two tutorial slots; any slot
	/// not assigned here stays 0.
	/// </summary>
	void SetUnlockCount () {
		unlockCount = new int[SystemValues.MAX_MODE_COUNT + 2];
		unlockCount[ModeIndex (GAMEMODE.ARCADE, CONTAINERMODE.BASIC, COLORMODE.COLOR3)] = 0;
		unlockCount[ModeIndex (GAMEMODE.ARCADE, CONTAINERMODE.BASIC, COLORMODE.COLOR5)] = 1;
		unlockCount[ModeIndex (GAMEMODE.SURVIVAL, CONTAINERMODE.BASIC, COLORMODE.COLOR3)] = 3;
		unlockCount[ModeIndex (GAMEMODE.SURVIVAL, CONTAINERMODE.BASIC, COLORMODE.COLOR5)] = 5;

		unlockCount[ModeIndex (GAMEMODE.ARCADE, CONTAINERMODE.EXPLOSIVE, COLORMODE.COLOR3)] = 2;
		unlockCount[ModeIndex (GAMEMODE.ARCADE, CONTAINERMODE.EXPLOSIVE, COLORMODE.COLOR5)] = 4;
		unlockCount[ModeIndex (GAMEMODE.SURVIVAL, CONTAINERMODE.EXPLOSIVE, COLORMODE.COLOR3)] = 6;
		unlockCount[ModeIndex (GAMEMODE.SURVIVAL, CONTAINERMODE.EXPLOSIVE, COLORMODE.COLOR5)] = 8;

		unlockCount[ModeIndex (GAMEMODE.ARCADE, CONTAINERMODE.RUBBERY, COLORMODE.COLOR3)] = 5;
		unlockCount[ModeIndex (GAMEMODE.ARCADE, CONTAINERMODE.RUBBERY, COLORMODE.COLOR5)] = 7;
		unlockCount[ModeIndex (GAMEMODE.SURVIVAL, CONTAINERMODE.RUBBERY, COLORMODE.COLOR3)] = 9;
		unlockCount[ModeIndex (GAMEMODE.SURVIVAL, CONTAINERMODE.RUBBERY, COLORMODE.COLOR5)] = 11;

		unlockCount[ModeIndex (GAMEMODE.ARCADE, CONTAINERMODE.MIXED, COLORMODE.COLOR3)] = 8;
		unlockCount[ModeIndex (GAMEMODE.ARCADE, CONTAINERMODE.MIXED, COLORMODE.COLOR5)] = 10;
		unlockCount[ModeIndex (GAMEMODE.SURVIVAL, CONTAINERMODE.MIXED, COLORMODE.COLOR3)] = 12;
		unlockCount[ModeIndex (GAMEMODE.SURVIVAL, CONTAINERMODE.MIXED, COLORMODE.COLOR5)] = 14;

		unlockCount[ModeIndex (GAMEMODE.ARCADE, CONTAINERMODE.TUTORIAL, COLORMODE.TUTORIAL)] = 0;
		unlockCount[ModeIndex (GAMEMODE.SURVIVAL, CONTAINERMODE.TUTORIAL, COLORMODE.TUTORIAL)] = 3;
	}
	void SetXmlData () {
		TextAsset textAsset = Resources.Load<TextAsset> ("XmlData");
		xmlDoc = new XmlDocument ();
		xmlDoc.LoadXml (textAsset.text);

		//Tower Mini
		towerMini = new List<XmlData.TowerMini> ();
		// Color and type nodes are read as flat lists in document order and then sliced into
		// towers of MAX_CONTAINER_FLOOR + 1 nodes each.
		XmlNodeList _towerMiniXmlColor = xmlDoc.SelectNodes ("Quadavik/Tower_Mini_Color");
		XmlNodeList _towerMiniXmlType = xmlDoc.SelectNodes ("Quadavik/Tower_Mini_Type");
		// Nine towers are read, so the XML needs at least nine times MAX_CONTAINER_FLOOR + 1 nodes
		// of each kind.
		int _towerCount = 9;
		for (int j = 0; j < _towerCount; j++) {
			XmlNode[] _xmlNodeColor = new XmlNode[SystemValues.MAX_CONTAINER_FLOOR + 1];
			XmlNode[] _xmlNodeType = new XmlNode[SystemValues.MAX_CONTAINER_FLOOR + 1];

			for (int i = 0; i < _xmlNodeColor.Length; i++) {
				// Flat position of floor i in tower j. For example, with MAX_CONTAINER_FLOOR + 1
				// equal to 5, tower 2 floor 3 is node 13.
				int _index = j * (SystemValues.MAX_CONTAINER_FLOOR + 1) + i;
				_xmlNodeColor[i] = _towerMiniXmlColor[_index];
				_xmlNodeType[i] = _towerMiniXmlType[_index];
			}
			towerMini.Add (new XmlData.TowerMini (_xmlNodeColor, _xmlNodeType));
		}

		regionText = new XmlData.RegionText (xmlDoc.SelectNodes ("Quadavik/RegionText"));
	}
	void SetMaterial () {
		string materialPath = string.Empty;

		// Material ColorContainers
		matToButtons = new Material[2, 5];
		// Row 0 loads the plain material and row 1 the _Dark one. The column is cast to ColorType,
		// and that enum's name forms the path.
		for (int i = 0; i < matToButtons.GetLength (0); i++) {
			for (int j = 0; j < matToButtons.GetLength (1); j++) {
				materialPath = string.Format ("Materials/BGContainer_{0}{1}", ((ColorType) j).ToString (), (i.Equals (0)) ? string.Empty : "_Dark");
				matToButtons[i, j] = Resources.Load (materialPath, typeof (Material)) as Material;
			}
		}

		// Material ColorContainers
		matToContainers = new Material[6, 5]; // Normal, Dark, Normal_Rubber, Dark_Rubber, Item
		// The row index chooses the suffix: 0 none, 1 _Dark, 2 _Rubber, 3 _Rubber_Dark, 4 _Item, 5
		// _Item_Bad. GetMaterialToContainer computes the same row numbers.
		for (int i = 0; i < matToContainers.GetLength (0); i++) {
			string darkRubber = string.Empty;
			if (i == 1) {
				darkRubber = "_Dark";
			} else if (i == 2) {
				darkRubber = "_Rubber";
			} else if (i == 3) {
				darkRubber = "_Rubber_Dark";
			} else if (i == 4) {
				darkRubber = "_Item";
			} else if (i == 5) {
				darkRubber = "_Item_Bad";
			}
			for (int j = 0; j < matToContainers.GetLength (1); j++) {
				materialPath = string.Format ("Materials/Container{0}{1}", ((ColorType) j).ToString (), darkRubber);
				matToContainers[i, j] = Resources.Load (materialPath, typeof (Material)) as Material;
			}
		}

		matToGreyColor = new Material[6, 1]; // Normal, Dark, Normal_Rubber, 
		// Length equals the row count here because the table has a single column, so i runs over
		// rows 0 to 5, with suffixes chosen per row by the if chain.
		for (int i = 0; i < matToGreyColor.Length; i++) {
			string darkRubber = string.Empty;
			if (i == 1) {
				darkRubber = "_Dark";
			} else if (i == 2) {
				darkRubber = "_Rubber";
			} else if (i == 4) {
				darkRubber = "_Item";
			} else if (i == 5) {
				darkRubber = "_Item_Bad";
			}
			materialPath = string.Format ("Materials/Container{0}{1}", ColorType.Grey.ToString (), darkRubber);
			matToGreyColor[i, 0] = Resources.Load (materialPath, typeof (Material)) as Material;
		}
		matToItemText = new Material[2];
		for (int i = 0; i < matToItemText.Length; i++) {
			// Index 0 loads ItemContainerTextGood and index 1 ItemContainerTextBad;
			// GetMaterialToItemText relies on that order.
			materialPath = string.Format ("Materials/{0}{1}", "ItemContainerText", ((i.Equals (0))? "Good":"Bad"));
			matToItemText[i] = Resources.Load (materialPath, typeof (Material)) as Material;
		}
	}
	/// <summary>
	/// Maps a mode triple to an unlockCount slot. Tutorial containers go to the two slots after
	/// MAX_MODE_COUNT, arcade first and survival second; any other game mode with a tutorial
	/// container gives 0. All other triples use mode * 8 + container * 2 + color, so enum values 1,
	/// 2 and 1 give slot 8 + 4 + 1 = 13.
	/// </summary>
	int ModeIndex (GAMEMODE mode, CONTAINERMODE con, COLORMODE color) {
		int _index = 0;

		if (con == CONTAINERMODE.TUTORIAL) {
			if (mode == GAMEMODE.ARCADE) {
				_index = SystemValues.MAX_MODE_COUNT;
			} else if (mode == GAMEMODE.SURVIVAL) {
				_index = SystemValues.MAX_MODE_COUNT + 1;
			}
		} else {
			int _maxLength = 8;
			_index = ((int) mode * _maxLength) + ((int) con * 2) + ((int) color);
		}

		return _index;
	}
	/// <summary>
	/// Asks the leaderboard for its key string and turns it into a position. Hand_Total is 0, and
	/// Hand_a-b is (a - 1) * 4 + b, so Hand_3-2 gives 10. Any other key, including non-hand keys,
	/// also returns 0.
	/// </summary>
	public int GetModeIndexForLeaderboard (bool _isTotal) {
		int result = 0;
		switch (leaderboard.GetKey (isHandMode, _isTotal, gameMode, containerMode, colorMode))
		{
			case "Hand_Total" : {result = 0; break;}
			
			case "Hand_1-1" : {result = 1; break;}
			case "Hand_1-2" : {result = 2; break;}
			case "Hand_1-3" : {result = 3; break;}
			case "Hand_1-4" : {result = 4; break;}

			case "Hand_2-1" : {result = 5; break;}
			case "Hand_2-2" : {result = 6; break;}
			case "Hand_2-3" : {result = 7; break;}
			case "Hand_2-4" : {result = 8; break;}

			case "Hand_3-1" : {result = 9; break;}
			case "Hand_3-2" : {result = 10; break;}
			case "Hand_3-3" : {result = 11; break;}
			case "Hand_3-4" : {result = 12; break;}

			case "Hand_4-1" : {result = 13; break;}
			case "Hand_4-2" : {result = 14; break;}
			case "Hand_4-3" : {result = 15; break;}
			case "Hand_4-4" : {result = 16; break;}
		}

		return result;
	}
	/// <summary>
	/// Recomputes GameValue, then broadcasts GameModeChange with the mode's name and integer value.
	/// </summary>
	public void SetGameMode (GAMEMODE _mode) {
		currentGameMode.gameMode = _mode;
		SetGameModeValue ();

		messenger.SendToListeners (new ListMessage (worker, "GameModeChange", currentGameMode.gameMode.ToString (), (int) currentGameMode.gameMode, 2));
	}
	public void SetContainerMode (CONTAINERMODE _mode) {
		currentGameMode.containerMode = _mode;
		SetGameModeValue ();
	}
	/// <summary>
	/// Steps the container mode. Left from TUTORIAL does nothing and returns before recomputing.
	/// Left below the first value becomes BASIC in a network game and TUTORIAL otherwise. Right
	/// from TUTORIAL goes to BASIC, and right stops at MIXED.
	/// </summary>
	public void SetContainerMode (bool isLeft) {
		if (isLeft) {
			if (currentGameMode.containerMode == CONTAINERMODE.TUTORIAL) {
				return;
			}
			int _leftNum = (int) currentGameMode.containerMode - 1;
			CONTAINERMODE _mode = (CONTAINERMODE) _leftNum;
			currentGameMode.containerMode = (CONTAINERMODE) _leftNum;
			// The cast keeps negative values, so this check sees the step below the first enum
			// value; for example, value 0 steps to -1.
			if ((int) _mode < 0) {
				currentGameMode.containerMode = (isNetworkGame) ? (CONTAINERMODE.BASIC) : (CONTAINERMODE.TUTORIAL);
			}
		} else {
			if (currentGameMode.containerMode == CONTAINERMODE.TUTORIAL) {
				currentGameMode.containerMode = CONTAINERMODE.BASIC;
				SetGameModeValue ();
				return;
			}
			if ((int) currentGameMode.containerMode < (int) CONTAINERMODE.MIXED) {
				currentGameMode.containerMode = (CONTAINERMODE) ((int) currentGameMode.containerMode + 1);
			}
		}

		SetGameModeValue ();
	}
	public void SetColorMode (COLORMODE colorMode) {
		currentGameMode.colorMode = colorMode;
		SetGameModeValue ();
	}
	/// <summary>
	/// Only toggles between COLOR3 and COLOR5, and does nothing while the color mode is TUTORIAL.
	/// If the requested side is already set, it returns without recomputing.
	/// </summary>
	public void SetColorMode (bool isLeft) {
		if (currentGameMode.colorMode != COLORMODE.TUTORIAL) {
			if (isLeft) {
				if (currentGameMode.colorMode == COLORMODE.COLOR3) {
					return;
				}
				currentGameMode.colorMode = COLORMODE.COLOR3;
			} else {
				if (currentGameMode.colorMode == COLORMODE.COLOR5) {
					return;
				}
				currentGameMode.colorMode = COLORMODE.COLOR5;
			}

			SetGameModeValue ();
		}
	}

	/// <summary>
	/// Gets the coin to mode.
	/// </summary>
	/// <returns>The coin to mode.</returns>
	/// <param name="mode">Mode.</param>
	public int GetCoinToMode (GAMEMODE mode, CONTAINERMODE con, COLORMODE color) {
		// Coins come from the saved drop count of the given modes: 10 or more gives 1, 20 or more
		// gives 2, and 30 or more gives 3. So 25 drops give 2 coins and 9 give none.
		int _currentDropCar = save.GetDataToValue<int> (SaveSystem.UserData.DATATYPE.DropCount, mode, con, color, isHandMode);
		int _getCoin = 0;

		if (_currentDropCar >= 30) {
			_getCoin = 3;
		} else if (_currentDropCar >= 20) {
			_getCoin = 2;
		} else if (_currentDropCar >= 10) {
			_getCoin = 1;
		}

		return _getCoin;
	}
	/// <summary>
	/// Reads the table built by SetUnlockCount at the slot ModeIndex computes for the current
	/// modes.
	/// </summary>
	public int GetUnlockCount () {
		return unlockCount[ModeIndex (currentGameMode.gameMode, currentGameMode.containerMode, currentGameMode.colorMode)];
	}
	public Material GetMaterialToBGContainer (ColorType type, bool isDark) {
		return matToButtons[isDark ? 1 : 0, (int) type];
	}
	/// <summary>
	/// Chooses the row in the same order SetMaterial filled it. Dark and rubber take precedence
	/// over itemType, so isDark with itemType 1 gives row 1, not 4. Grey uses its single-column
	/// table with the same row.
	/// </summary>
	public Material GetMaterialToContainer (ColorType type, bool isDark = false, bool isRubber = false, int itemType = 0) {
		Material material = null;

		int index = 0;
		if ((isDark) && !isRubber) {
			index = 1;
		} else if (!(isDark) && isRubber) {
			index = 2;
		} else if (isDark && isRubber) {
			index = 3;
		} else if(itemType == 1) {
			index = 4;
		} else if(itemType == 2) {
			index = 5;
		}

		if (type == ColorType.Grey) {
			material = matToGreyColor[index, 0];
		} else {
			material = matToContainers[index, (int) type];
		}

		return material;
	}
	public Material GetMaterialToItemText (bool isGood){
		return (isGood)?matToItemText[0]:matToItemText[1];
	}

	/// <summary>
	/// Returns the first stored tower whose Collect accepts the modes, or a new default TowerMini
	/// when none does.
	/// </summary>
	public XmlData.TowerMini GetTowerMini (CONTAINERMODE mode, COLORMODE color) {
		XmlData.TowerMini _mini;
		_mini = new XmlData.TowerMini ();

		for (int i = 0; i < towerMini.Count; i++) {
			if (towerMini[i].Collect (mode, color)) {
				_mini = towerMini[i];
				break;
			}
		}

		return _mini;
	}


	/// <summary>
	/// 현재 씬 체크
	/// </summary>
	/// <returns><c>true</c>, if on scene was checked, <c>false</c> otherwise.</returns>
	/// <param name="scene">Scene.</param>
	public bool IsOnScene (SCENENAME scene) {
		// Compares the active scene's name with the enum member's name, so the two must be spelled
		// alike.
		return SceneManager.GetActiveScene ().name.Equals (scene.ToString ());
	}

	/// <summary>
	/// 모드 모두 해금시켜줌. 싱글모드 리더보드 점수 전체합 계산을 위함.
	/// </summary>
	public void CheckModeUnlock () {
		// Unlocks every regular mode for the current hand mode and records each one that was
		// locked. The counter i follows loop order, with container varying fastest, then color,
		// then game mode. Survival tutorial is recorded as MAX_MODE_COUNT + 1, the slot ModeIndex
		// gives it; arcade tutorial is not touched.
		int i;
		i = 0;
		KindOfGame _game = new KindOfGame ();
		for (GAMEMODE modeLoop = GAMEMODE.ARCADE; modeLoop <= GAMEMODE.SURVIVAL; modeLoop++) {
			for (COLORMODE colorLoop = COLORMODE.COLOR3; colorLoop <= COLORMODE.COLOR5; colorLoop++) {
				for (CONTAINERMODE contanerLoop = CONTAINERMODE.BASIC; contanerLoop <= CONTAINERMODE.MIXED; contanerLoop++) {
					_game.Set (modeLoop, contanerLoop, colorLoop);
					if (save.GetUnlockMode (_game, isHandMode) == false) {
						newUnlockedMode.Add (i);
						save.SetData (SaveSystem.UserData.DATATYPE.Unlock, _game, isHandMode, 0);
					}
					i++;
				}
			}
		}

		_game.Set (GAMEMODE.SURVIVAL, CONTAINERMODE.TUTORIAL, COLORMODE.TUTORIAL);
		if (save.GetUnlockMode (_game, isHandMode) == false) {
			newUnlockedMode.Add (SystemValues.MAX_MODE_COUNT + 1);
			save.SetData (SaveSystem.UserData.DATATYPE.Unlock, _game, isHandMode, 0);
		}
	}
}
