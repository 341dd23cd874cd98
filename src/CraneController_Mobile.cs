using Quadavik.Game;
using UnityEngine;

public class CraneController_Mobile : MonoBehaviour
{
	public delegate void HandlerControlLeft(float x, float z);
	public delegate void HandlerControlRight(float y);
	public delegate void HandlerUseViveL(bool isUse);
	public delegate void HandlerUseViveR(bool isUse);

	private event HandlerControlLeft ControlLeft = null;
	private event HandlerControlRight ControlRight = null;
	private event HandlerUseViveL UseViveL = null;
	private event HandlerUseViveR UseViveR = null;

	private GameData GD = null;
	private GameController GC = null;

	private bool isTouching = false;
	private bool isPosInitialized = false;

	//AudioSource 0~2 행 / 좌우 엔진 / 1 : 파티클이 사용할때 끄기 위해있던 리셋 / 2 상하 엔진 
	public AudioSource[] AS_Engines;
	//사용되지 않음, AudioClip 0~2 좌우, 1 사용하지 않음, 2 상하
	public AudioClip[] AC_Engines;

	//각 엔진의 볼륨값
	public float engine1Volume = 0;
	public float engine2Volume = 0;

	//한번 터치했을때의 벡터값
	private Vector2 touchPos = Vector3.zero;
	private Vector2 touchPosPrev = Vector3.zero;

	//마그넷 값 posMagnitude, rotMagnitude == 자기력
	public float posMagnitude = -6;
	public float rotMagnitude = 5;

	//가속력(속도 비례한 힘)
	public float forceMagnitude = 1000;

	//힘 적용 옵션
	public ForceMode forceMode = ForceMode.Impulse;

	//중앙 본체의 각 엔진에 할당되는 volume 값으로, update의 각 텀마다 0.1씩 감소.
	private float engineVolumeDiminishRate = 0.1f;

	//본체 이동
	private Vector3 moveVector = Vector3.zero;
	//본체 회전
	private Vector3 rotateVector = Vector3.zero;

	public void AddHandler(HandlerControlLeft handleMoveL, HandlerControlRight handleMoveR, HandlerUseViveL handleUseViveL, HandlerUseViveR handleUseViveR)
	{
		ControlLeft = handleMoveL;
		ControlRight = handleMoveR;

		UseViveL = handleUseViveL;
		UseViveR = handleUseViveR;
	}

	void Start()
	{
		GC = FindObjectOfType<GameController>();
		GD = GameData.GetInstance;
	}

	void Update()
	{
		//엔진 볼륨 + 본체 이동 (방향 버튼을 누른 채 초과할 경우 증가하는 음량을 방지함)
		engine1Volume += Mathf.Abs(moveVector.x);
		engine2Volume += Mathf.Abs(moveVector.z);

		if (engine1Volume > 1)
		{
			engine1Volume = 1;
		}

		if (engine2Volume > 1)
		{
			engine2Volume = 1;
		}

		//arr의 1행 = 좌우 엔진
		AS_Engines[0].volume = engine1Volume;
		//arr의 2행 = 리셋
		AS_Engines[1].volume = 0;
		//arr의 3행 = 상하 엔진
		AS_Engines[2].volume = engine2Volume;

		if (engine1Volume > 0)
		{
			engine1Volume -= engineVolumeDiminishRate;
		}

		if (engine2Volume > 0)
		{
			engine2Volume -= engineVolumeDiminishRate;
		}

		// Cleared every frame, so volumes build only from movement in the frame they are computed.
		moveVector = Vector3.zero;
		rotateVector = Vector3.zero;

		if (GD.inputType == INPUTTYPE.Remote && OVRInput.GetDown(OVRInput.Button.PrimaryTouchpad))
		{
			GC.OnBPressed();
		}
		else if (OVRInput.GetDown(OVRInput.Touch.PrimaryTouchpad) || OVRInput.GetDown(OVRInput.Button.PrimaryThumbstick))
		{
			OnTouchpadTouchStart();
		}
		else if (OVRInput.GetUp(OVRInput.Touch.PrimaryTouchpad) || OVRInput.GetUp(OVRInput.Button.PrimaryThumbstick))
		{
			OnTouchpadTouchEnd();
		}
		else if (OVRInput.GetDown(OVRInput.Button.Back))
		{
			GC.OnStartPressed();
		}

		// A Remote plays only while the touchpad is being touched.
		if (GD.inputType == INPUTTYPE.Remote && !isTouching)
		{
			return;
		}

		if (GD.isHandMode)
		{
			touchPos = OVRInput.Get(OVRInput.Axis2D.PrimaryTouchpad);

			// The first frame of a touch records the start point only, so no jump force is applied
			// from a stale previous position.
			if (!isPosInitialized)
			{
				touchPosPrev = touchPos;
				isPosInitialized = true;
			}

			//선형이동
			moveVector = new Vector3((touchPos.x - touchPosPrev.x) * posMagnitude, 0, (touchPos.y - touchPosPrev.y) * posMagnitude);
			//회전이동
			rotateVector = new Vector3(0, moveVector.x * rotMagnitude * GC.invertDirection, 0);

			Vector3 dragForce = new Vector3((moveVector.x * forceMagnitude) * GC.invertDirection, 0, (moveVector.z * forceMagnitude) * GC.invertDirection);
			// Rotates the force into world space by the controller's yaw minus 180 degrees.
			dragForce = Quaternion.Euler(new Vector3(0, GC.transform.rotation.eulerAngles.y - 180, 0)) * dragForce;

			if (GC.selectedContainer != null)
			{
				var rigid = GC.selectedContainer.GetComponent<Rigidbody>();

				if (rigid != null)
				{
					rigid.AddForce(dragForce, forceMode);
					Debug.DrawLine(GC.selectedContainer.transform.position, GC.selectedContainer.transform.position + dragForce, Color.red);
				}
			}
			else
			{
				// With no container selected, the drag spins the zone and platform instead.
				GC.zone.CBC.transform.Rotate(rotateVector);
				GC.zone.ContainerPlatform.transform.Rotate(rotateVector);
			}

			//저장된 마지막 값
			touchPosPrev = touchPos;
		}
	}

	// 터치 시작
	private void OnTouchpadTouchStart()
	{
		isTouching = true;
	}

	// 터치 종료
	private void OnTouchpadTouchEnd()
	{
		isTouching = false;
		// Forces the next touch to reinitialise its start point.
		isPosInitialized = false;
	}
}
