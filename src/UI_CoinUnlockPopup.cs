/*
 * Shows a score popup whose bar fills up to the player's score and unlocks up to three coins as
 * the fill passes each coin's threshold. Awake marks coins already earned in the current mode as
 * unlocked and shows them rotated to -90 degrees. SetCoinUnlockPopup stores the score and starts
 * ShowPopup. After the bar is full, any button on the active Oculus controller starts HidePopup,
 * which slides the popup down and destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Quadavik.Game;

public class UI_CoinUnlockPopup : MonoBehaviour
{
	[SerializeField] private ParticleSystem fireworksParticle;
	[SerializeField] private Image UI_ScoreIndicator;
	[SerializeField] private GameObject[] coins;

	private GameData GD;
	private float Score;
	private bool isWaitingForInput;
	bool[] coinUnlockFlag = new bool[3];

	private void Awake()
	{
		GD = GameData.GetInstance;
		SaveDataManager SDM = SaveDataManager.GetInstance;

		// 플레이 할 때, 해당 모드에 코인 숫자 등록하기
		int coinCount = GameData.GetInstance.GetCoinToMode( GD.gameMode, GD.containerMode, GD.colorMode );
		print( "[UI_CoinUnlockPopup] CoinCount : " + coinCount );
		// Coins 0 to coinCount-1 count as earned, so the fill loop will not replay their unlock.
		// coinCount must not exceed the three flag slots or the length of coins.
		for ( int i = 0; i < coinCount; i++ )
		{
			coinUnlockFlag[i] = true;
			coins[i].transform.localEulerAngles = new Vector3( 0, 0, -90 );
		}
	}

	void Start()
	{
		if ( GD.isTutorial == true )
			return;
	}

	void Update()
	{
		// Input is accepted only after ShowPopup has finished filling the bar.
		if ( isWaitingForInput && OVRInput.GetDown( OVRInput.Button.Any, OVRInput.Controller.Active ) )
		{
			StartCoroutine( HidePopup() );
			isWaitingForInput = false;
		}
	}

	public void SetCoinUnlockPopup( float _score )
	{
		Score = _score;
		StartCoroutine( ShowPopup() );
	}

	private IEnumerator ShowPopup()
	{
		// Input is blocked again and any running fireworks are cleared while the popup slides in.
		fireworksParticle.Stop();
		isWaitingForInput = false;
		iTween.MoveTo( gameObject, iTween.Hash( "position", new Vector3( transform.localPosition.x, 0, transform.localPosition.z ),
												"islocal", true, "time", 1f ) );

		yield return new WaitForSeconds( 1f );

		// Fractions of the bar. For example, a score of 45 against a maximum of 100 fills it to
		// 0.45; a score above the maximum fills it completely.
		float targetFillAmount = Mathf.Min( Score / SystemValues.MAX_SCORE_ON_POPUP, 1f );
		// Coin thresholds are converted into the same fraction scale as the bar, so they can be
		// compared directly with fillAmount.
		float Unlock1FillAmount = (float)SystemValues.UNLOCKSCORE_COIN1 / SystemValues.MAX_SCORE_ON_POPUP;
		float Unlock2FillAmount = (float)SystemValues.UNLOCKSCORE_COIN2 / SystemValues.MAX_SCORE_ON_POPUP;
		float Unlock3FillAmount = (float)SystemValues.UNLOCKSCORE_COIN3 / SystemValues.MAX_SCORE_ON_POPUP;

		// The bar starts at the image's current fill and rises 0.01 every 0.033 s, so an
		// empty-to-full fill takes about 100 steps, or roughly 3.3 s. The last step can overshoot
		// the target by up to 0.01. A score of zero skips the loop.
		while ( UI_ScoreIndicator.fillAmount < targetFillAmount )
		{
			UI_ScoreIndicator.fillAmount += 0.01f;

			// Each branch fires only while the fill lies in that coin's band, from its threshold
			// up to the next one. The else-if chain unlocks at most one coin per step. Coins
			// already flagged in Awake are passed over silently.
			if ( Unlock1FillAmount <= UI_ScoreIndicator.fillAmount 
				 && UI_ScoreIndicator.fillAmount < Unlock2FillAmount
				 && coinUnlockFlag[0].Equals( false ) )
			{
				fireworksParticle.Play();
				GD.audio.PlaySE( "snd_Spark3", transform.position );
				GD.audio.PlaySE( "snd_wow3", transform.position );

				// Setting the flag keeps later steps inside the same band from replaying the
				// unlock.
				coinUnlockFlag[0] = true;
				iTween.RotateTo( coins[0], iTween.Hash( "rotation", new Vector3( 0, 0, -90 ), "islocal", true, "time", 0.5f ) );
				GD.factory.PlayGameEffect( 6, coins[0].transform.position, Quaternion.identity );
			}
			else if ( Unlock2FillAmount <= UI_ScoreIndicator.fillAmount
				 && UI_ScoreIndicator.fillAmount < Unlock3FillAmount
				 && coinUnlockFlag[1].Equals( false ) )
			{
				fireworksParticle.Play();
				GD.audio.PlaySE( "snd_Spark3", transform.position );
				GD.audio.PlaySE( "snd_wow3", transform.position );

				coinUnlockFlag[1] = true;
				iTween.RotateTo( coins[1], iTween.Hash( "rotation", new Vector3( 0, 0, -90 ), "islocal", true, "time", 0.5f ) );
				GD.factory.PlayGameEffect( 6, coins[1].transform.position, Quaternion.identity );
			}
			else if ( Unlock3FillAmount <= UI_ScoreIndicator.fillAmount
				 && coinUnlockFlag[2].Equals( false ) )
			{
				fireworksParticle.Play();
				GD.audio.PlaySE( "snd_Spark3", transform.position );
				GD.audio.PlaySE( "snd_wow3", transform.position );

				coinUnlockFlag[2] = true;
				iTween.RotateTo( coins[2], iTween.Hash( "rotation", new Vector3( 0, 0, -90 ), "islocal", true, "time", 0.5f ) );
				GD.factory.PlayGameEffect( 6, coins[2].transform.position, Quaternion.identity );
			}

			yield return new WaitForSeconds( 0.033f );
		}

		// The popup now waits in Update for a button press.
		isWaitingForInput = true;
	}

	private IEnumerator HidePopup()
	{
		iTween.MoveTo( gameObject, iTween.Hash( "position", new Vector3( transform.position.x, -10.0f, transform.position.z ), "time", 1f ) );
		yield return new WaitForSeconds( 1f );

		// Destruction comes after the full one-second slide.
		Destroy( gameObject );
	}
}
