/*
 * Frames the selected container with bracket images. ShowSelection accepts only objects tagged
 * Container or Tutorial, enables the canvas, tints every bracket and stores the target. Update
 * copies the target's position and rotation each frame, so the frame follows a moving container.
 * HideSelection disables the canvas and clears the target.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ContainerSelector : MonoBehaviour
{
	[SerializeField] private Canvas canvas;

	private Image[] UI_Brackets;
	private Transform selectedTransform;

	private GameData GD;

	private void Awake()
	{
		GD = GameData.GetInstance;
		// This collects every Image under this object, including one on the object itself, and all
		// of them are tinted together.
		UI_Brackets = GetComponentsInChildren<Image>();
	}


	void Start()
	{
		HideSelection();
	}

	void Update()
	{
		// 상자 선택 프레임 컨테이너 위치로 업데이트
		if( selectedTransform )
		{
			transform.position = selectedTransform.position;
			transform.rotation = selectedTransform.rotation;
		}
	}

	public void ShowSelection( GameObject _GO, Color _color, bool _playSound = false )
	{
		// 태그 체크 : 컨테이너, 튜토리얼
		if ( !( _GO.CompareTag( "Container" ) || _GO.CompareTag( "Tutorial" ) ) )
			return;

		canvas.enabled = true;

		selectedTransform = _GO.transform;

		if ( _playSound )
			GD.audio.PlaySE( "snd_ButtonEnter", transform.position );

		foreach ( Image img in UI_Brackets )
		{
			img.color = _color;
		}
	}

	public void HideSelection()
	{
		canvas.enabled = false;

		selectedTransform = null;
	}
}
