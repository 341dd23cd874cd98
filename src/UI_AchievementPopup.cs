/*
 * Shows an achievement popup. SetAchievePopup fills the text and sprite for the key and starts
 * _ShowPopup. That coroutine locks the controller, slides the popup to a scene-dependent height
 * over one second, plays fireworks and two sounds, then waits half a second before accepting
 * input. Update then waits for any custom-controller button or the Oculus hand trigger or
 * touchpad. On a press it starts _HidePopup, which slides the popup down, unlocks the controller
 * and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
using Quadavik.Controller;
using System.Collections;
using Quadavik.Achievement;


public class UI_AchievementPopup : MonoBehaviour 
{
	private Text UIText_Title;
	[SerializeField] private Text UIText_Content;
	[SerializeField] private Text UIText_anyKey;
	[SerializeField] private Image UI_AchievementImage;
	[SerializeField] private ParticleSystem fireworksParticle;
	[SerializeField] private Sprite[] Sprite_Achievements;

	private bool isWaitingForInput = false;

	// m : 달성한 업적
	private KEY_ACHIEVEMENT key;
	private GameData GD;
	private CustomController control;

	public void SetAchievePopup( KEY_ACHIEVEMENT key )
	{
		this.key = key;
		UIText_Content.text = GD.regionText.ModeTranslation( key, false );
		// The key's numeric value indexes the sprite array, so the array needs an entry at every
		// key value used.
		UI_AchievementImage.sprite = Sprite_Achievements[(int)key];

		StartCoroutine( _ShowPopup() );
	}


	private void Awake()
	{
		GD = GameData.GetInstance;
		control = CustomController.GetInstance;
	}

	private void Update()
	{
		if ( isWaitingForInput )
		{
			if ( control.WasPressed(CButton.Any) || 
				OVRInput.GetDown( OVRInput.Button.PrimaryHandTrigger, OVRInput.Controller.Active ) || // 트리거 버튼인가요?
				OVRInput.GetDown( OVRInput.Button.PrimaryTouchpad, OVRInput.Controller.Active ) ) // 트랙패드 버튼인가요?
			{
				StopCoroutine( _ShowPopup() );
				StartCoroutine( _HidePopup() );

				// Clearing the flag makes sure the hide sequence starts only once.
				isWaitingForInput = false;
			}
		}
	}


	private IEnumerator _ShowPopup()
	{
		// UI_ContainerButton ignores submits while this flag is set, so menus stay inert until the
		// popup is gone.
		GD.isControllerLocked = true;

		// The main scene and game scenes use different popup heights.
		float height = GD.IsOnScene( SCENENAME.CS_Main ) ? SystemValues.heightPopupInMain : SystemValues.heightPopupInGame;
		iTween.MoveTo( gameObject, iTween.Hash( "position", new Vector3( transform.position.x, height, transform.position.z ), "time", 1f ) );
		yield return new WaitForSeconds( 1f );

		fireworksParticle.Play();
		GD.audio.PlaySE( "snd_Spark3", transform.position );
		GD.audio.PlaySE( "snd_wow3", transform.position );

		yield return new WaitForSeconds( 0.5f );

		isWaitingForInput = true;
	}
	private IEnumerator _HidePopup()
	{
		iTween.MoveTo( gameObject, iTween.Hash( "position", new Vector3( transform.position.x, -10.0f, transform.position.z ), "time", 1f ) );
		// The controller unlocks and the object is destroyed halfway through the one-second slide.
		yield return new WaitForSeconds( 0.5f );

		GD.isControllerLocked = false;
		Destroy( gameObject );
	}
}
