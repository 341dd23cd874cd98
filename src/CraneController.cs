/*
 * Drives the crane each frame: gamepad input, or values pushed in by CraneController_Mobile
 * callbacks, fill craneVector. That vector is turned to match the head direction, then drives
 * three movements: arm turn, hand depth and hand height. Each movement is clamped to its range and
 * reported to PlayEngine for engine sounds and vibration. Item effects go through the STATE
 * setter, which changes the hand's scale, collider radius and particles, and the direction sign
 * every movement uses. On GAMEOVER or CLEAR the crane's parts are handed to physics and input is
 * cut. In the tutorial, FixedUpdate keeps recent poses and LateUpdate rewinds to them while the
 * hand touches a container.
 */
using Quadavik.Controller;
using Quadavik.Game;
using Quadavik.Tutorial;
using InControl;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CraneController : MonoBehaviour
{
	[SerializeField]
	private AudioSource[] AS_Engines;
	[SerializeField]
	private AudioClip[] AC_Engines;
	[SerializeField]
	private Transform[] destroyChilds;

	// crane component
	public Transform Trn_ArmPivot = null;
	public Transform Trn_Hand = null;
	[SerializeField]
	private GameObject GO_Arm = null;
	[SerializeField]
	private Transform Trn_Trolley = null;
	[SerializeField]
	private ParticleSystem PS_Hand = null;
	[SerializeField]
	private Light HandLight = null;

	[SerializeField]
	private PlayerTurn im;

	[SerializeField]
	private Canvas itemTimerCanvas = null;

	private Rigidbody[] allRigidbodies;
	private BoxCollider[] allColliders;

	private CustomController control = null;
	private GameController GC = null;
	private GameData GD = null;
	private DlMove dlMove;

	/// <summary>
	/// Holds the last item effect applied through STATE; write it only through STATE so the visual
	/// changes happen too.
	/// </summary>
	private GameSystem.ItemType _STATE;
	/// <summary>
	/// Last seen GC.activeItem, so speedMultiply is recomputed only on the frame the active item
	/// changes.
	/// </summary>
	private GameSystem.ItemType beforeItem;

	/// <summary>
	/// One pose snapshot of the pivot rotation, hand position and trolley position, used by the
	/// tutorial rewind.
	/// </summary>
	private struct BeforePosition
	{
		public Quaternion pivot;
		public Vector3 hand;
		public Vector3 trolley;
	}

	private Vector3 craneVector;
	/// <summary>
	/// Set from outside through SetHeadVector; values 1 to 3 remap craneVector in Update, and 0
	/// leaves it unchanged.
	/// </summary>
	private int headVec;

	/// <summary>
	/// Both Update and FixedUpdate stop all movement while this is false; ActiveControl sets it and
	/// game end clears it.
	/// </summary>
	private bool canUseHand = false;
	private bool isUsedViveL = false;
	private bool isUsedViveR = false;

	private float speedMultiply;
	private float touchSpeedMultiply;

	//본체 속도
	private float simulatorSpeedY = 1.5f;

	//플레이 모드에서 최대 회전 반경
	private float minArmRotation = -50.0f;
	private float maxArmRotation = 50.0f;

	//HTC Vive 회전 반경
	private float TouchRotThreshold;

	//꼬리값
	private float HandToTargetDistThreshold;
	/// <summary>
	/// Either 1 or -1; the INVERSE item sets -1, which reverses all three movements at once.
	/// </summary>
	private float invertDirection;

	//여기까지

	private const float speed_handH = -25.0f;

	/// <summary>
	/// speed_handH is negative, so positive stick input moves the hand toward handZ_far (more
	/// negative z).
	/// </summary>
	private const float speed_handV = 25.0f;
	private const float speed_arm = 25.0f;

	/// <summary>
	/// The hand's local z is kept between handZ_far (-95) and handZ_near (-15).
	/// </summary>
	private const float handZ_near = -15.0f;
	private const float handZ_far = -95.0f;

	/// <summary>
	/// The hand's local y is kept between handY_far (-85) and handY_near (-1.622); positive input
	/// raises it toward handY_near.
	/// </summary>
	private const float handY_near = -1.622f;
	private const float handY_far = -85.0f;

	/// <summary>
	/// Holds at most eight snapshots, oldest first, filled in FixedUpdate and drained in
	/// LateUpdate.
	/// </summary>
	private List<BeforePosition> before = null;

	private CraneController_Mobile mobileController;

	private OVRHapticsClip touchClip = null;
	private CraneHand hand = null;

	private GameSystem.ItemType STATE
	{
		get
		{
			return _STATE;
		}
		set
		{
			// Only REMOVE, ENLARGE, INVERSE and NONE change anything; the other values are just
			// stored. NONE undoes all three active effects: scale back to 2, direction back to 1,
			// emission off and collider radius 0.5.
			var em = PS_Hand.emission;

			switch (value)
			{
				case GameSystem.ItemType.SWITCH:
					break;

				case GameSystem.ItemType.SLOWDOWN:
					break;

				case GameSystem.ItemType.FREEZE:
					break;

				case GameSystem.ItemType.HAND:
					break;

				case GameSystem.ItemType.REMOVE:
					em.enabled = true;
					Trn_Hand.GetComponent<SphereCollider>().radius = 0.01f;
					break;

				case GameSystem.ItemType.LIFESAVER:
					break;

				case GameSystem.ItemType.ENLARGE:
					// Tweens the hand's local scale to 7 over one second instead of setting it at
					// once.
					iTween.ScaleTo(Trn_Hand.gameObject, iTween.Hash("scale", new Vector3(7f, 7f, 7f), "islocal", true, "time", 1f));
					break;

				case GameSystem.ItemType.INVERSE:
					invertDirection = -1;
					break;

				case GameSystem.ItemType.BLIND:
					break;

				case GameSystem.ItemType.NONE:
					iTween.ScaleTo(Trn_Hand.gameObject, iTween.Hash("scale", new Vector3(2f, 2f, 2f), "islocal", true, "time", 1f));
					invertDirection = 1;
					em.enabled = false;
					Trn_Hand.GetComponent<SphereCollider>().radius = 0.5f;
					break;
			}

			_STATE = value;
		}
	}

    private void Awake()
	{
		GD = GameData.GetInstance;

		// The arm collider stays off until OnStartLocal, which runs at the end of this method,
		// turns it back on.
		GO_Arm.GetComponent<Collider>().enabled = false;
		before = new List<BeforePosition>();

		if (GD.platform == PLATFORM.Oculus)
		{
			touchClip = new OVRHapticsClip();
		}

		// Cached once here, so only the children present at Awake are released to physics at game
		// end.
		allRigidbodies = GetComponentsInChildren<Rigidbody>();
		allColliders = GetComponentsInChildren<BoxCollider>();

		if (GD.isTutorial)
		{
			hand = Trn_Hand.gameObject.AddComponent<CraneHand>();
			// dlMove reports tutorial movements to the scene's EventReceiver; it exists only in
			// the tutorial, so MoveChecker must only run there.
			dlMove = new DlMove(FindObjectOfType<EventReceiver>().MoveHand);
		}

		GC = FindObjectOfType<GameController>();
		// Replaces any handler already on changeState, so OnChangeState is the one that receives
		// game state changes.
		GC.changeState = new GameSystem.DlChangeState(OnChangeState);

		im = PlayerTurn.None;

		OnStartLocal();
	}

    private void Start()
	{
		TouchRotThreshold = 10.0f;
		invertDirection = 1;

		speedMultiply = 1.0f;
		touchSpeedMultiply = 0.03f;

		for (var i = 0; i < AS_Engines.Length; i++)
		{
			AS_Engines[i].volume = GD.audio.volumeSE;
		}

		switch (GD.platform)
		{
			case PLATFORM.Oculus:
				// On Oculus the mobile controller takes over: engine sources keep playing at
				// volume 0 so it can raise their volume, and this component is disabled, which
				// stops its Update, FixedUpdate and LateUpdate.
				mobileController = gameObject.AddComponent<CraneController_Mobile>();
				mobileController.AddHandler(HandleControlLeft, HandleControlRight, HandleUseViveLeft, HandleUseViveRight);

				mobileController.AS_Engines = AS_Engines;
				mobileController.AC_Engines = AC_Engines;

				foreach (var AS in AS_Engines)
				{
					AS.transform.SetParent(transform);
					AS.Play();
					AS.volume = 0;
				}

				this.enabled = false;

				break;

			case PLATFORM.Steam:
				// On Steam this component stays enabled, and the callbacks write into craneVector
				// for Update to use.
				mobileController = gameObject.AddComponent<CraneController_Mobile>();
				mobileController.AddHandler(HandleControlLeft, HandleControlRight, HandleUseViveLeft, HandleUseViveRight);
				mobileController.AS_Engines = AS_Engines;
				break;
		}
	}

    private void FixedUpdate()
	{
		if (GD.isTutorial)
		{
			BeforePosition bPos;

			bPos = new BeforePosition();
			bPos.hand = Trn_Hand.localPosition;
			bPos.pivot = Trn_ArmPivot.localRotation;
			bPos.trolley = Trn_Trolley.localPosition;

			before.Add(bPos);

			// Drops the oldest snapshot, so the rewind can go back at most eight physics steps.
			if (before.Count > 8)
			{
				before.RemoveAt(0);
			}
		}
		else if(canUseHand == false || GD.isControllerLocked == true) //튜토리얼이 아닐 경우 여기로, 캔유즈핸드 : 게임오버시 비활성화, 쓰지마세요 : 튜토리얼에서 E2 들어가면 비활성
		{
			for (var i = 0; i < AS_Engines.Length; i++)
			{
				if (AS_Engines[i].isPlaying)
				{
					AS_Engines[i].Stop();
				}
			}

			craneVector = Vector3.zero;
		}
	}

    private void Update()
	{
		if (GC.STATE == GameSystem.GameState.PAUSE || GC.STATE == GameSystem.GameState.GAMEOVER || !GC.isMyTurn)
		{
			return;
		}

		//게임은 시작됬지만 핸드모드에 x버튼 누르기 전 // 쓰지마세요 : 튜토리얼에서 E2 들어가면 비활성
		if (canUseHand == false || GD.isControllerLocked == true)
		{
			return;
		}

		// The SLOWDOWN item doubles movement speed here (multiplier 2); every other item gives 1.
		if (beforeItem != GC.activeItem)
		{
			if (GC.activeItem == GameSystem.ItemType.SLOWDOWN)
			{
				speedMultiply = 2;
			}
			else
			{
				speedMultiply = 1;
			}

			beforeItem = GC.activeItem;
		}

		//회전에따른 방향조정
		if (!isUsedViveL && !isUsedViveR)
		{
			SetCraneToInput();
		}

		if (headVec > 0)
		{
			var swap = 0f;

			// Remaps input by head direction. Stick right (x=1, z=0) becomes x=0, z=-1 for case 1
			// and x=0, z=1 for case 2, and x=-1 for case 3.
			switch (headVec)
			{
				case 1:
					swap = craneVector.z;

					craneVector.z = craneVector.x;
					craneVector.x = swap;

					craneVector.z *= -1;
					break;

				case 2:
					swap = craneVector.z;

					craneVector.z = craneVector.x;
					craneVector.x = swap;

					craneVector.x *= -1;
					break;

				case 3:
					craneVector.x *= -1;
					craneVector.z *= -1;
					break;
			}
		}

		// The order of arguments picks the engine: index 0 for the arm turn, 1 for depth and 2 for
		// height.
		PlayEngine
		(
			MoveLR(), // 팔 회전
			MoveGoBack(), // 핸드 앞, 뒤로
			MoveUpDown() // 핸드 위, 아래로
		);

		// The trolley x follows hand depth; for example, a hand z of -15 puts the trolley at x =
		// -74.67.
		Trn_Trolley.localPosition = new Vector3(Trn_Hand.localPosition.z * 4.97777f, Trn_Trolley.localPosition.y, Trn_Trolley.localPosition.z);
	}

	//튜토리얼용
    private void LateUpdate()
	{
		//손이 상자와 상호작용 중인 경우 좌표 변환 못하게

		//아니면 각종 이상상자 출몰
		if (GD.isTutorial == false || hand.isEnter == false)
		{
			return;
		}

		//물릴때 물리 무시하고 강제로 이동시킴
		while (hand.isEnter && before.Count > 0)
		{
			var last = before.Count - 1;

			Trn_ArmPivot.localRotation = before[last].pivot;
			Trn_Trolley.localPosition = before[last].trolley;
			Trn_Hand.localPosition = before[last].hand;

			before.RemoveAt(last);
		}
	}

	void OnStartLocal()
	{
		im = PlayerTurn.P1;
		GO_Arm.GetComponent<Collider>().enabled = true;

		GC.SetCameraHolder(im);
		GC.CC = this;
		GC.im = im;

		// 핸드모드 여부에 따른 비활성화
		if (!GD.isHandMode)
		{
			ActiveControl(true);
		}
		else
		{
			for (var i = 0; i < destroyChilds.Length; i++)
			{
				destroyChilds[i].gameObject.SetActive(false);
			}
		}
	}

	// 핸드 전 후 이동
    private bool MoveGoBack()
	{
		var isMoved = false;

		// For example, z=1 with deltaTime 0.02 and no items moves the hand by 1*0.02*-25 = -0.5,
		// away from handZ_near.
		if (craneVector.z.Equals(0) == false)
		{
			// 손 위치 이동
			Trn_Hand.localPosition = new Vector3
			(
				Trn_Hand.localPosition.x,
				Trn_Hand.localPosition.y,
				Mathf.Clamp(Trn_Hand.localPosition.z + craneVector.z * Time.deltaTime * speed_handH * speedMultiply * invertDirection, handZ_far, handZ_near)
			);

			if (Trn_Hand.localPosition.z > handZ_near)
			{
				Trn_Hand.localPosition = new Vector3(Trn_Hand.localPosition.x, Trn_Hand.localPosition.y, handZ_near);
			}
			else if (Trn_Hand.localPosition.z < handZ_far)
			{
				Trn_Hand.localPosition = new Vector3(Trn_Hand.localPosition.x, Trn_Hand.localPosition.y, handZ_far);
			}

			if (GD.isTutorial)
			{
				MoveChecker(craneVector.z, VECTOR.Front, VECTOR.Back);
			}

			isMoved = true;
		}

		return isMoved;
	}

	// 핸드 좌 우 이동
    private bool MoveLR()
	{
		var isMoved = false;

		if (craneVector.x.Equals(0) == false)
		{
			var rot = Trn_ArmPivot.localEulerAngles;

			// Euler angles come back in the range 0 to 360; this maps them to -180 to 180, so 350
			// becomes -10 before the limit test.
			if (rot.x > 180)
			{
				rot.x = rot.x - 360;
			}

			// Blocks only movement further past a limit; input in the opposite direction still
			// turns the arm back. The turn follows input times invertDirection, and a positive
			// turn moves the arm toward negative angles, so it is blocked below the minimum.
			if ((rot.x < minArmRotation && craneVector.x * invertDirection > 0) || (rot.x > maxArmRotation && craneVector.x * invertDirection < 0))
			{
				return false;
			}

			Trn_ArmPivot.localRotation = Trn_ArmPivot.localRotation * Quaternion.Euler(0, craneVector.x * speed_arm * Time.deltaTime * speedMultiply * invertDirection, 0);

			if (GD.isTutorial)
			{
				MoveChecker(craneVector.x, VECTOR.Right, VECTOR.Left);
			}

			isMoved = true;
		}

		return isMoved;
	}

	// 핸드 상 하 이동
    private bool MoveUpDown()
	{
		var isMoved = false;

		if (craneVector.y.Equals(0) == false)
		{
			Trn_Hand.localPosition = new Vector3
			(
				Trn_Hand.localPosition.x,
				Mathf.Clamp(Trn_Hand.localPosition.y + Time.deltaTime * craneVector.y * speed_handV * speedMultiply * invertDirection, handY_far, handY_near),
				Trn_Hand.localPosition.z
			);

			if (GD.isTutorial)
			{
				MoveChecker(craneVector.y, VECTOR.Up, VECTOR.Down);
			}

			isMoved = true;
		}

		return isMoved;
	}

	private void SetCraneToInput()
	{
		// Cleared every frame, so with no input all three movements report false and the engines
		// stop.
		craneVector = Vector3.zero;

		if (GD.platform.Equals(PLATFORM.Oculus))
		{
			touchClip.Reset();
		}

		switch (GD.inputType)
		{
			case INPUTTYPE.GamePad:
				{
					var inputDevice = InputManager.ActiveDevice;

					// 상 하 이동
					if (inputDevice.GetControl(InputControlType.RightBumper).IsPressed) // RB
					{
						craneVector.y = 1.0f;
					}
					else if (inputDevice.GetControl(InputControlType.RightTrigger).IsPressed) // RT
					{
						craneVector.y = -1.0f;
					}

					// 핸드 회전
					//기존의 inputDevice에서 LeftStickX를 받음
					craneVector.x = inputDevice.LeftStickX.Value;

					// 핸드 이동
					craneVector.z = inputDevice.LeftStickY.Value;
				}
				break;
		}
	}

#region Vive Tracker Vibrate
	public void VibrateHTCVive(bool isLeft, bool isRight, float power, int cycle = 0)
	{
	}
#endregion

#region Oculus Touch Vibrate
	public void VibrateOculusTouch(bool isLeft, bool isRight, float power, int length)
	{
		// The clip is mixed into each selected channel, and then length samples of value 255 *
		// power are written to it; for example, power 0.5 gives 127.
		if (isLeft == true)
		{
			OVRHaptics.LeftChannel.Mix(touchClip);
		}

		if (isRight == true)
		{
			OVRHaptics.RightChannel.Mix(touchClip);
		}

		if (isLeft || isRight)
		{
			for (var i = 0; i < length; i++)
			{
				touchClip.WriteSample((byte)(byte.MaxValue * power));
			}
		}
	}
#endregion

	//[0] = Left, [1] = Right, [2] = Vertical
	private void PlayEngine(params bool[] isMoves)
	{
		for (var i = 0; i < isMoves.Length; i++)
		{
			// Starts or stops each engine only when its state changes, so a sound is not restarted
			// every frame; AS_Engines needs at least three entries.
			if (isMoves[i] == true && !AS_Engines[i].isPlaying)
			{
				AS_Engines[i].Play();
			}
			else if (isMoves[i] == false && AS_Engines[i].isPlaying)
			{
				AS_Engines[i].Stop();
			}
		}

		var isLRMove = Mathf.Abs(craneVector.x) > 0 || Mathf.Abs(craneVector.z) > 0;
		var isVertical = Mathf.Abs(craneVector.y) > 0;

		switch (GD.platform)
		{
			case PLATFORM.Oculus:
				switch (GD.inputType)
				{
					case INPUTTYPE.Touch:
					case INPUTTYPE.Remote:
						break;

					case INPUTTYPE.GamePad:
						if (isLRMove)
						{
							GD.gdWorker.vibrationL = 1.0f;
						}

						if (isVertical)
						{
							GD.gdWorker.vibrationR = 1.0f;
						}
						break;
				}
				break;

			case PLATFORM.Steam:
				VibrateHTCVive(isLRMove, isVertical, 0.5f, 0);
				break;
		}
	}

	private void MoveChecker(float value, VECTOR vTrue, VECTOR vFalse)
	{
		// Only input of 0.6 or more in either direction counts; for example, 0.5 reports nothing.
		if (value >= 0.6f)
		{
			dlMove(vTrue);
		}
		else if (value <= -0.6f)
		{
			dlMove(vFalse);
		}
	}

	public void SetHeadVector(int vec)
	{
		headVec = vec;
	}

	void UseItemEffect(GameSystem.ItemType _itemType)
	{
		STATE = _itemType;
	}

	void ResetItemEffect()
	{
		STATE = GameSystem.ItemType.NONE;
	}

	void SetCraneColor()
	{
	}

	void SetHandColor(Color _color)
	{
		// Sets both the base and emission colour so the hand glows in the given colour.
		Trn_Hand.GetComponent<MeshRenderer>().material.SetColor("_Color", _color);
		Trn_Hand.GetComponent<MeshRenderer>().material.SetColor("_EmissionColor", _color);
	}

	//밤 낮에 따른 전구 설정
	void SetHandLight(bool _isNight)
	{
		if (_isNight)
		{
			HandLight.shadows = LightShadows.Soft;
			HandLight.range = 80;
			HandLight.intensity = 1.24f;
		}
		else
		{
			HandLight.shadows = LightShadows.None;
			HandLight.range = 13;
			HandLight.intensity = 4;
		}
	}

	void OnChangeState(GameSystem.GameState state)
	{
		switch (state)
		{
			case GameSystem.GameState.READY:
				break;

			case GameSystem.GameState.START:
				break;

			case GameSystem.GameState.PAUSE:
				break;

			case GameSystem.GameState.GAMEOVER:
			case GameSystem.GameState.CLEAR:
				// At game end, the crane's cached parts become physical with gravity and solid
				// colliders, child parts are detached, and input is cut.
				var guide = FindObjectOfType<GuideTrigger>();

				if (guide != null)
				{
					guide.gameObject.SetActive(false);
				}

				itemTimerCanvas.enabled = false;

				for (var i = 0; i < AS_Engines.Length; i++)
				{
					AS_Engines[i].Stop();
				}

				for (var i = 0; i < destroyChilds.Length; i++)
				{
					destroyChilds[i].SetParent(null);
				}

				for (var i = 0; i < allRigidbodies.Length; i++)
				{
					allRigidbodies[i].isKinematic = false;
					allRigidbodies[i].useGravity = true;
				}

				for (var i = 0; i < allColliders.Length; i++)
				{
					allColliders[i].enabled = true;
					allColliders[i].isTrigger = false;
				}

				canUseHand = false;
				break;
		}
	}

	public void ActiveControl(bool isActive)
	{
		// Hides the hand whenever input is off, and shows it when input is on.
		canUseHand = isActive;
		Trn_Hand.gameObject.SetActive(isActive);
	}

	void HandleUseViveLeft(bool isUse)
	{
		isUsedViveL = isUse;
	}

	void HandleUseViveRight(bool isUse)
	{
		isUsedViveR = isUse;
	}

	/// <summary>
	/// Fills only x and z, so height from HandleControlRight is kept.
	/// </summary>
	void HandleControlLeft(float x, float z)
	{
		craneVector.x = x;
		craneVector.z = z;
	}

	void HandleControlRight(float y)
	{
		craneVector.y = y;
	}
}
