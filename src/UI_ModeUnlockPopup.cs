/*
 * Result popup that fills a score bar and marks up to three unlock stages. Start is skipped in
 * tutorial; otherwise it reads save data for the next container mode and for the five-color
 * variant of the current mode, and checks an achievement, marking each stage already unlocked and
 * hiding its lock image. SetModeUnlockPopup stores the score and mode name and starts the
 * slide-in. The bar then fills step by step, and crossing a threshold for a stage not yet marked
 * plays fireworks and sounds and swaps the masks. Once the bar reaches its target, any active OVR
 * controller button slides the popup out and destroys it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI_ModeUnlockPopup : MonoBehaviour
{
    [SerializeField]
    private Text UIText_ContainerMode;
    [SerializeField]
    private Text Mask2_ContainerMode;

    [SerializeField]
    private ParticleSystem fireworksParticle;

    [SerializeField]
    private Image UI_ScoreIndicator;

    [SerializeField]
    private GameObject Mask1;
    [SerializeField]
    private GameObject Mask2;

    [SerializeField]
    private GameObject Mask2_Container;
    [SerializeField]
    private GameObject Mask2_ColorContainers;
    [SerializeField]
    private GameObject Mask1_ContainerMode;
    [SerializeField]
    private GameObject[] LockImages ;

    GameData GD;

    private float Score;
    private bool isWaitingForInput;
    private bool isMode1Unlocked;
    private bool isMode2Unlocked;
    private bool isMode3Unlocked;

    private void Awake()
    {
        GD = GameData.GetInstance;
    }
    // Use this for initialization
    void Start()
    {
        if (GD.isTutorial) return;

        SaveDataManager SD = SaveDataManager.GetInstance;
        int tempContainerValue = 1;

		// For the mixed mode the value stays 1, so stage one is never marked from save data. Only
		// an empty mode name marks it then.
		if (GD.containerMode != CONTAINERMODE.MIXED) {
			// The next container mode is taken as the enum's integer plus one.
			tempContainerValue = SD.GetDataToValue <int>(Quadavik.SaveSystem.UserData.DATATYPE.Unlock, GD.gameMode,
             (CONTAINERMODE)((int)GD.containerMode + 1), GD.colorMode,GD.isHandMode);
		}
		
        int tempColor5Value = SD.GetDataToValue<int>(Quadavik.SaveSystem.UserData.DATATYPE.Unlock, GD.gameMode, GD.containerMode
            , COLORMODE.COLOR5,GD.isHandMode);

        // A stored value of 0 is read as unlocked.
        if (tempContainerValue.Equals(0))
        {
            isMode1Unlocked = true;
            LockImages[0].SetActive(false);
        }
        if (tempColor5Value.Equals(0))
        {
            isMode2Unlocked = true;
            LockImages[1].SetActive(false);
        }

        isMode3Unlocked = GD.achievement.IsUnlockToClear();
        print("isMode3UnlockedisMode3UnlockedisMode3Unlocked : " + isMode3Unlocked);
        if (isMode3Unlocked)
        {
            LockImages[2].SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The flag is cleared right away, so a held or repeated press starts only one hide
        // coroutine.
        if (isWaitingForInput && OVRInput.GetDown(OVRInput.Button.Any, OVRInput.Controller.Active))
        {
            StartCoroutine(HidePopup());
            isWaitingForInput = false;

        }
    }

    public void SetModeUnlockPopup(float _score, string _modeName)
    {
        Score = _score;
        UIText_ContainerMode.text = _modeName;
        Mask2_ContainerMode.text = _modeName;

        // An empty mode name marks stage one as done and hides its container label, so the bar
        // only animates the later stages.
        if (_modeName == string.Empty) {
            isMode1Unlocked = true;
            Mask1_ContainerMode.SetActive(false);
        }

        StartCoroutine(ShowPopup());
    }

    IEnumerator ShowPopup()
    {
        fireworksParticle.Stop();
        isWaitingForInput = false;

        iTween.MoveTo(this.gameObject, 
            iTween.Hash("position", new Vector3(this.transform.localPosition.x, 0.0f, this.transform.localPosition.z), "islocal", true, "time", 1.00f));
        
        yield return new WaitForSeconds(1.00f);

        // Example: a score equal to MAX_SCORE_ON_POPUP, or above it, fills the bar completely. The
        // bar grows by 0.01 every 0.033 s, so a full bar takes about 3.3 s.
        float targetFillAmount = Mathf.Min(Score / SystemValues.MAX_SCORE_ON_POPUP, 1f);

        // The float cast makes the division fractional even if both constants are integers.
        float Unlock1FillAmount = (float)SystemValues.UNLOCKSCORE_COIN1 / SystemValues.MAX_SCORE_ON_POPUP;
        float Unlock2FillAmount = (float)SystemValues.UNLOCKSCORE_COIN2 / SystemValues.MAX_SCORE_ON_POPUP;
        
        // A score of 0 or less gives a target of 0, so the loop never runs and input is accepted
        // right after the slide. Steps of 0.01 can overshoot the target by up to 0.01.
        while (UI_ScoreIndicator.fillAmount < targetFillAmount)
        {
            UI_ScoreIndicator.fillAmount += 0.01f;

            // Stage one fires only while the fill is below the second threshold. The else-if chain
            // lets at most one stage fire per step.
            if (Unlock1FillAmount <= UI_ScoreIndicator.fillAmount && UI_ScoreIndicator.fillAmount < Unlock2FillAmount && !isMode1Unlocked)
            {
                fireworksParticle.Play();
                GD.audio.PlaySE("snd_Spark3", this.transform.position);
                GD.audio.PlaySE("snd_wow3", this.transform.position);
                isMode1Unlocked = true;
                Mask1.SetActive(false);
                Mask2.SetActive(true);
            }
            else if (Unlock2FillAmount <= UI_ScoreIndicator.fillAmount && !isMode2Unlocked)
            {
                fireworksParticle.Play();
                GD.audio.PlaySE("snd_Spark3", this.transform.position);
                GD.audio.PlaySE("snd_wow3", this.transform.position);
                isMode2Unlocked = true;
                Mask1.SetActive(false);
                Mask2.SetActive(true);
                // Stage two clears the container label and swaps the single container image for
                // the color containers.
                Mask2_ContainerMode.text = string.Empty;
                Mask2_Container.SetActive(false);
                Mask2_ColorContainers.SetActive(true);
            }
            else if (UI_ScoreIndicator.fillAmount >= 1.0f && !isMode3Unlocked)
            {
                fireworksParticle.Play();
                GD.audio.PlaySE("snd_Spark3", this.transform.position);
                GD.audio.PlaySE("snd_wow3", this.transform.position);
                isMode3Unlocked = true;
            }

            yield return new WaitForSeconds(0.033f);

        }

        isWaitingForInput = true;
    }

    IEnumerator HidePopup()
    {
        // Slides to world y of -10, while the show used local coordinates, and destroys the popup
        // one second later.
        iTween.MoveTo(this.gameObject, iTween.Hash("position", new Vector3(this.transform.position.x, -10.0f, this.transform.position.z), "time", 1.00f));
        yield return new WaitForSeconds(1.00f);

        Destroy(this.gameObject);
    }




}
