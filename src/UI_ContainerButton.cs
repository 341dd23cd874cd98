/*
 * Drives a menu button drawn as a 3D container. Awake finds the child UI parts, records the rest
 * position and a pushed-forward selected position, then calls the virtual OnAwake hook. The base
 * hook loads the container material and its dark locked variant, then starts the button deselected
 * and unlocked. OnSubmit rejects presses while the controller is locked and gives locked feedback
 * on locked buttons. Otherwise it plays a press animation and passes the selected object's name to
 * MenuManager.OnSelectMenu. SetColorType shows one of three colour groups and colours its children
 * for the current colour mode and lock state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Collections;

public class UI_ContainerButton : MonoBehaviour
{
	private Text UI_Text;
	private Text texUiArrow;
	private Image UI_Selection;
	private Image UI_LockImage;
	private MeshRenderer meshContainer;

	protected Material matOriginal;
	protected Material matLocked;

	private Vector3 vecOriginal;
	private Vector3 vecSelected;

	private Transform myTransform;

	protected MenuManager MM;
	protected GameData GD;

	private GameObject[] objColors;
	private List<Renderer[]> renColors;

	// 현 버튼이 잠겨 있는가
	protected bool m_bIsLocked;
	// 화살표 이미지인가
	protected bool isArrow = false;

	private void Awake()
	{
		GD = GameData.GetInstance;
		myTransform = transform;
		// The UI_Selection and UI_Lock children are required. The arrow and text children below
		// are optional and only used when present.
		UI_Selection = myTransform.FindChild("UI_Selection").GetComponentInChildren<Image>();
		UI_LockImage = myTransform.FindChild("UI_Lock").GetComponentInChildren<Image>();
		vecOriginal = myTransform.localPosition;
		// The selected position keeps x and y and sets local z to -10.
		vecSelected = new Vector3( vecOriginal.x, vecOriginal.y, -10f );
		MM = FindObjectOfType<MenuManager>();

		// 화살표 이미지 사용할 경우
		if ( myTransform.FindChild("UI_Arrows") != null )
		{
			texUiArrow = myTransform.FindChild("UI_Arrows").GetComponent<Text>();
			isArrow = true;
		}
		// 모드 이미지 아닌 경우 텍스트 색상 없음
		if ( myTransform.FindChild( "UI_Text" ) != null )
		{
			UI_Text = myTransform.FindChild( "UI_Text" ).GetComponent<Text>();
		}

		// OnAwake runs last so an override can rely on GD, myTransform, the vectors and MM being
		// set.
		OnAwake();
	}

	// Awake 이후에 실행되는 함수 ( 싱곡, 하이브리드의 차별 )
	protected virtual void OnAwake()
	{
		meshContainer = myTransform.FindChild("Container").GetComponent<MeshRenderer>();
		matOriginal = meshContainer.material;
		// Unity names an instanced material with the 11-character suffix " (Instance)". So "Crate
		// (Instance)" becomes "Crate", and "materials/Crate_Dark" is loaded from Resources.
		matLocked = Resources.Load( "materials/" + matOriginal.name.Remove( matOriginal.name.Length - 11 ) + "_Dark", typeof( Material ) ) as Material;

		// Both calls need meshContainer and both materials, so they must follow the loads above.
		OnDeselect();
		SetButtonLock( false );
	}

	public virtual void OnSelect()
	{
		transform.localPosition = vecSelected;
		UI_Selection.enabled = true;

		GD.audio.PlaySE( "Push_000", myTransform.position );
	}

	public virtual void OnDeselect()
	{
		transform.localPosition = vecOriginal;
		UI_Selection.enabled = false;
	}

	public virtual void OnSubmit( BaseEventData e )
	{
		// 컨트롤러 락이면 패스 : False일 때 실행
		if ( GD.isControllerLocked )
			return;

		// e.selectedObject must be set, because its name becomes the menu key passed to
		// MenuManager.
		print( "OnSubmit : " + e.selectedObject.name );

		// 잠금 상태이면 진동리액션 + 효과음 재생
		if ( m_bIsLocked )
		{
			GD.audio.PlaySE( "snd_Locked", vecSelected );
			iTween.PunchRotation( gameObject, iTween.Hash( "y", 20f, "time", 1f, "islocal", true ) );
			return;
		}

		StartCoroutine( OnSubmitProcess( e ) );
	}

	private IEnumerator OnSubmitProcess( BaseEventData e )
	{
		// The lock rejects further submits on any button during the animation and is released
		// before the menu is notified.
		GD.isControllerLocked = true;
		GD.audio.PlaySE( "Push_001", vecSelected );

		if ( GD.IsOnScene( SCENENAME.CS_Main ) )
		{
			// In the main scene the button sinks 10 units in local z and returns, delaying the
			// menu call by 0.5 s. In other scenes the menu is notified at once.
			iTween.MoveTo( gameObject, iTween.Hash( "position", new Vector3( vecOriginal.x, vecOriginal.y, vecOriginal.z + 10f ), "time", 0.2f, "islocal", true ) );
			yield return new WaitForSeconds( 0.3f );

			iTween.MoveTo( gameObject, iTween.Hash( "position", new Vector3( vecOriginal.x, vecOriginal.y, vecOriginal.z ), "time", 0.2f, "islocal", true ) );
			yield return new WaitForSeconds( 0.2f );
		}

		GD.isControllerLocked = false;
		MM.OnSelectMenu( e.selectedObject.name );
	}

	public void SetArrowText( string _text )
	{
		if ( texUiArrow != null )
			texUiArrow.text = _text;
	}

	public void SetButtonText( string _text )
	{
		if ( UI_Text != null )
			UI_Text.text = _text;
	}

	public virtual void SetButtonLock( bool _isLock, bool _hideLockImage = false )
	{
		if ( _isLock )
		{
			if ( _hideLockImage )
				UI_LockImage.enabled = false;
			else
				UI_LockImage.enabled = true;

			meshContainer.material = matLocked;

			// 모드 타입이면 이거 OFF
			if ( UI_Text != null )
				UI_Text.color = SystemValues.Color_MenuLocked;
		}
		else
		{
			UI_LockImage.enabled = false;
			meshContainer.material = matOriginal;

			// 모드 타입이면 이거 OFF
			if ( UI_Text != null )
				UI_Text.color = Color.white;
		}

		// The stored flag is read by OnSubmit to refuse presses and by SetColorType to pick locked
		// materials.
		m_bIsLocked = _isLock;
	}

	// 상자 색 변경
	public void SetColorType()
	{
		COLORMODE mode = GD.colorMode;
		bool isTutorial = false;
		int groupIndex = 0;

		// 배열 : 0 3색, 1 5색, 2 튜토리얼
		if ( objColors == null )
		{
			// These are built on the first call and cached. Slot 0 is 3ColorMode, 1 is 5ColorMode
			// and 2 is TutorialMode. Each slot holds the renderers of that group's direct
			// children.
			objColors = new GameObject[3];
			objColors[0] = transform.FindChild( "3ColorMode" ).gameObject;
			objColors[1] = transform.FindChild( "5ColorMode" ).gameObject;
			objColors[2] = transform.FindChild( "TutorialMode" ).gameObject;

			renColors = new List<Renderer[]>();
			for ( int i = 0 ; i < objColors.Length ; i++ )
			{
				Renderer[] renderers = new Renderer[objColors[i].transform.childCount];
				for ( int j = 0 ; j < renderers.Length ; j++ )
				{
					renderers[j] = objColors[i].transform.GetChild( j ).GetComponent<Renderer>();
				}
				renColors.Add( renderers );
			}
		}

		// The enum value is used as the array index. The iteration at COUNT stands for the
		// tutorial group and matches when the mode is TUTORIAL. Despite its name, isTutorial here
		// means the group matches the current mode. Only matching groups stay active, and
		// groupIndex stays 0 if none match.
		for ( COLORMODE i = COLORMODE.COLOR3 ; i <= COLORMODE.COUNT ; i++ )
		{
			if ( i == COLORMODE.COUNT )
				isTutorial = mode.Equals(COLORMODE.TUTORIAL);
			else
				isTutorial = mode.Equals( i );

			objColors[(int)i].SetActive( isTutorial );

			// 상자 색상, 상자 자물쇠 색상 업데이트
			if ( isTutorial )
				groupIndex = (int)i;
		}

		// In tutorial mode every child gets ColorType 0. Otherwise child i gets ColorType i, so
		// child order sets the colours, and the lock flag picks the locked variant.
		isTutorial = mode.Equals(COLORMODE.TUTORIAL);
		for ( int i = 0 ; i < renColors[groupIndex].Length ; i++ )
		{
			renColors[groupIndex][i].material = GD.GetMaterialToBGContainer( (ColorType)( isTutorial ? 0 : i) , m_bIsLocked );
		}
	}

	/// <summary>
	/// Only buttons with an arrow child react.
	/// </summary>
	public void OnPressSide( bool isLeft )
	{
		if ( !isArrow )
			return;

		if ( isLeft )
		{
			GD.audio.PlaySE( "Push_000", myTransform.position );
			// Resetting the rotation first makes a punch start from rest rather than from a
			// previous punch's mid-angle.
			myTransform.localRotation = Quaternion.identity;
			iTween.PunchRotation( gameObject, iTween.Hash( "y", 30f, "time", 1f, "islocal", true, "name", "PunchRotation" ) );
		}
		else
		{
			GD.audio.PlaySE( "Push_000", myTransform.position );
			myTransform.localRotation = Quaternion.identity;
			iTween.PunchRotation( gameObject, iTween.Hash( "y", -30f, "time", 1f, "islocal", true, "name", "PunchRotation" ) );
		}
	}
}
