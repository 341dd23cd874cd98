/*
 * Base game controller that runs one round's state machine and its menus. Awake takes the shared
 * GameData and disables the component if that data is not initialised, which keeps Start from
 * running. Start calls the OnStart and OnGameStart hooks and begins a coroutine that calls
 * OnUpdate every frame. ChangeState records the new state and sends it to a handler that sets the
 * time scale, swaps menus through the MenuManager and invokes the registered state-change
 * delegate. Game over and clear both go through OnGameEnd, which schedules ShowResultMenu to
 * choose the single-player or multiplayer result screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using Quadavik.Game;


public class GameSystem : MonoBehaviour {

	// Const
	protected const int MAX_CONTAINER_PER_TURN = 3;

	// References.
	[SerializeField]
	private MenuController 	Menu_Game;
	[SerializeField]
	private MenuController 	Menu_Pause;
	[SerializeField]
	private MenuController 	Menu_Result;
	[SerializeField]
	private MenuController 	Menu_Result_Multi;

	public UI_ContainerSelector ContainerSelector_selected;
	public UI_ContainerSelector ContainerSelector_hover;

	// Variables.
	public 	enum GameState{
		STANDBY	= 0,
		GAMEPLAY,
		PAUSE,
		GAMEOVER,
		CLEAR,
		READY, START, TUTORIAL, ITEMTIME,
	};

	public enum GameResult{
		CLEAR,
		GAMEOVER,

		P1_WIN,
		P2_WIN,
		DRAW,
	};

	public GameState 		STATE;
	protected GameState 	STATEbeforePause;

	protected GameResult	gameResult;

	protected PlayerTurn	currentPlayer		 			= PlayerTurn.None;

	protected float			timeScaleBeforePause			= 1.0f;

	private int 			_ContainerPerTurn;
	public int ContainerPerTurn {
		get {
			return _ContainerPerTurn;
		}
		set {
			_ContainerPerTurn = value;
			// Shows the turns remaining, so a value of 1 displays "2/3". gameMenu must already be
			// set by OnAwake before anything assigns this property.
			gameMenu.ui_ConCount.SetText((MAX_CONTAINER_PER_TURN - _ContainerPerTurn) + "/" + MAX_CONTAINER_PER_TURN);
		}
	}

	// isInitGame
	protected bool 			isInitGame;

	// References.
	protected GameData 		GD;
	protected MenuManager 		MM;
	protected MenuComponent_Game	gameMenu;

	// Interface
	public delegate void 	DlChangeState(GameState state);

	private DlChangeState 	_changeState;

	public DlChangeState changeState{
		set {
			// Each assignment adds a handler rather than replacing one, and there is no getter.
			// The state handlers invoke _changeState directly, so at least one handler must be
			// registered before any of them runs.
			_changeState += value;
		}
	}

	// references.
	protected MessageManager 	Messenger;
	protected Sprite[] 		Sprite_Items;

	protected Transform 		myTransform;

	// Enums
	public enum ItemType {
		NONE = 0,
		BALL,		// 1
		BLIND,		// 2
		ENLARGE,	// 3
		FREEZE, 	// 4
		HAND,		// 5
		INVERSE,	// 6
		LIFESAVER,	// 7
		REMOVE,		// 8
		SLOWDOWN,	// 9
		SWITCH,		// 10
		COUNT,		// 11
	}

	// Vectors
	//make sure dontchange this value while gaming
	protected float constRotateY;

	/// <summary>
	/// Direction waiting to be applied, set by ReadyToRotate. It uses the same 0 to 3 codes as
	/// RotateMenu.
	/// </summary>
	protected int potentialMenuRotVec;
	protected int _currentMenuRotVec;
	public int currentMenuRotVec {
		get {
			return _currentMenuRotVec;
		}
	}

	/// <summary>
	/// Codes 0 to 3 give yaw offsets of 0, +90, -90 and +180 from constRotateY, so with
	/// constRotateY at 45 a vec of 2 gives -45. Any other code leaves the rotation as it is, but it
	/// is still stored and broadcast.
	/// </summary>
	public void RotateMenu(int vec, bool playSound = true){
		switch (vec) {
		case 0:
			myTransform.rotation = Quaternion.Euler (new Vector3 (0, constRotateY, 0));
			break;
		case 1:
			myTransform.rotation = Quaternion.Euler (new Vector3 (0, constRotateY + 90, 0));
			break;
		case 2:
			myTransform.rotation = Quaternion.Euler (new Vector3 (0, constRotateY - 90, 0));
			break;
		case 3:
			myTransform.rotation = Quaternion.Euler (new Vector3 (0, constRotateY + 180, 0));
			break;
		}

		_currentMenuRotVec = vec;

		if (playSound)
			GD.audio.PlaySE ("snd_Switch", this.transform.position, 1.0f);

		// Sends the applied direction under the same "ReadyToRotate" name that ReadyToRotate uses
		// for a pending direction.
		Messenger.SendToListeners (new StandardMessage (this.gameObject, "ReadyToRotate", _currentMenuRotVec.ToString ()));
	}

	/// <summary>
	/// Records and announces a pending direction without turning the transform.
	/// </summary>
	public void ReadyToRotate(int vec){
		potentialMenuRotVec = vec;
		Messenger.SendToListeners (new StandardMessage (this.gameObject, "ReadyToRotate", potentialMenuRotVec.ToString ()));
	}

	//===========================================================
	// Starts up
	//===========================================================
	void Awake() {
		GD = GameData.GetInstance;

		// A component disabled during Awake does not get Start, so no coroutines or hooks run.
		if (!GD.isInit) {
			enabled = false;
			return;
		}

		OnAwake ();
	}

	void Start () {
		OnStart ();
		OnGameStart ();

		// Starting the coroutines by name means they can later be stopped by name.
		StartCoroutine ("Updates");
		StartCoroutine ("CheckBoxState");
	}

	IEnumerator Updates() {
		for (;;) {
			OnUpdate ();
			// Yielding null resumes the loop every frame whatever the time scale, so OnUpdate
			// still runs while the game is paused at time scale 0.
			yield return null;
		}
	}

	protected virtual void OnAwake() {
		gameMenu = Menu_Game.GetComponent<MenuComponent_Game>();
		myTransform = this.transform;
	}

	protected virtual void OnStart() 
	{
		MM.ChangeMenu (Menu_Game);
	}

	protected virtual void OnUpdate() 
	{
	}

	protected void ChangeState(GameState state) {
		STATE = state;

		print ("[GC] ChangeState : " + state.ToString ());

		// READY, START, TUTORIAL and ITEMTIME have no case here, so for them only STATE is set and
		// logged.
		switch (state) {
		case GameSystem.GameState.STANDBY:
			OnChangeStateStandby ();
			break;
		case GameSystem.GameState.GAMEPLAY:
			OnChangeStateGamePlay ();
			break;
		case GameSystem.GameState.PAUSE:
			OnChangeStatePause ();
			break;
		case GameSystem.GameState.GAMEOVER:
			OnChangeStateGameOver ();
			break;
		case GameSystem.GameState.CLEAR:
			OnChangeStateClear ();
			break;
		}
	}
		

	//===========================================================
	// State Change Events
	//===========================================================
	protected void OnChangeStatePause() {
		GD.audio.PlaySE ("bell_pause", Camera.main.transform.position, 1.0f);

		// Saves the current scale so that Standby and GamePlay can restore it, which keeps a
		// slowed game slowed after a pause.
		timeScaleBeforePause = Time.timeScale;
		Time.timeScale = 0;
		MM.ChangeMenu (Menu_Pause);

		_changeState (GameState.PAUSE);
	}

	protected virtual void OnChangeStateStandby () {
		Time.timeScale = timeScaleBeforePause;

		MM.ChangeMenu (Menu_Game);
		Menu_Pause.TurnMenuVisible (false);
		Menu_Result.TurnMenuVisible (false);
		Menu_Result_Multi.TurnMenuVisible (false);

		GD.audio.PlaySE ("snd_BellTwice", transform.position, 1.0f);
		Debug.Log(GameState.STANDBY);
		Debug.Log(_changeState);
		_changeState (GameState.STANDBY);
	}

	protected virtual void OnChangeStateGamePlay() {
		Time.timeScale = timeScaleBeforePause;

		MM.ChangeMenu (Menu_Game);
		Menu_Game.TurnMenuVisible (true);
		Menu_Pause.TurnMenuVisible (false);
		Menu_Result.TurnMenuVisible (false);
		Menu_Result_Multi.TurnMenuVisible (false);

		_changeState (GameState.GAMEPLAY);
	}


	protected virtual void OnChangeStateGameOver() {
		print ("[GC] OnChangeStateGameOver");

		OnGameEnd ();

		// Together modda game over gerçekleştiyse,
		// kazanan diğeri oluyor.
		if (GD.isTogether) {
			// In together mode the player whose turn it was loses, and a turn of None also
			// produces P1_WIN.
			if (currentPlayer == PlayerTurn.Player1)
				gameResult = GameResult.P2_WIN;
			else
				gameResult = GameResult.P1_WIN;
		}

		// game state callback
		_changeState (GameState.GAMEOVER);
	}


	protected virtual void OnChangeStateClear () {
		print ("[GC] OnChangeStateClear");

		OnGameEnd ();

		// Together modda geçilme success gerçekleştiyse,
		// kazanan yok. Beraber yendiler.
		if (GD.isTogether)
			gameResult = GameResult.DRAW;

		GD.audio.PlaySE ("snd_GameClear", Camera.main.transform.position, 1.0f);
		GD.audio.PlaySE ("snd_CrowdApplause", Camera.main.transform.position, 1.0f);

		// game state callback
		_changeState (GameState.CLEAR);
	}


	protected virtual void OnGameStart() 
	{
		// isInitGame'i true yapıyoruz ki InitGame'de error vermesin
		isInitGame = true;
	}

	protected virtual void OnGameEnd() 
	{
		Menu_Pause.TurnMenuVisible (false);
		Menu_Game.TurnMenuVisible (false);

		RotateMenu (0, false);
		// A spatial blend of 0 makes the AudioSource play as fully 2D. The GameObject needs an
		// AudioSource for this call.
		GetComponent<AudioSource>().spatialBlend = 0;
		
		// Invoke counts scaled time, so the result menu only appears while Time.timeScale is above
		// zero.
		Invoke("ShowResultMenu", 2.0f);
	}

	/// <summary>
	/// A single-player game sends true for clear and false for game over. Together mode sends the
	/// GameResult as an int, so P1_WIN becomes 2. In any other state the menu still changes, but no
	/// result message is sent.
	/// </summary>
	void ShowResultMenu() {
		
		MenuController targetMenu = null;
		if (!GD.isTogether)
			targetMenu = Menu_Result;
		else
			targetMenu = Menu_Result_Multi;
		
		MM.ChangeMenu (targetMenu);

		if (STATE == GameState.CLEAR) {
			if (!GD.isTogether)
				targetMenu.SendMessage("ShowResultScreen", true);
			else
				targetMenu.SendMessage("ShowResultScreen", (int)gameResult);
		}
		else if (STATE == GameState.GAMEOVER){
			if (!GD.isTogether)
				targetMenu.SendMessage("ShowResultScreen", false);
			else 
				targetMenu.SendMessage("ShowResultScreen", (int)gameResult);
		}	
	}
}
