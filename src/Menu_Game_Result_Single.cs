/*
 * Runs the single-player result screen. ShowResultScreen sets the clear bonus, fills every label,
 * hides each score row and starts ShowResultScreenSequence. That coroutine fixes finalScore and
 * the best-score flag, submits the score, then reveals three groups of rows one second apart
 * through ShowUI1, ShowUI2 and ShowUI3. It closes by marking the games as ended. ShowUI3 reads
 * finalScore and isBestScore, so the coroutine must set them before it runs. GC and GD are shared
 * throughout; GC is looked up in OnAwake.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

public class Menu_Game_Result_Single : MenuController
{
    GameController GC;

    /// <summary>
    /// Transform that ShowUI3 passes to the leaderboard as its display position.
    /// </summary>
    [SerializeField]
    private Transform parentOfLeader;

    [SerializeField]
    private Text UIText_Result;
    [SerializeField]
    private Text UIText_RiskBonus;
    [SerializeField]
    private Text UIText_ClearBonus;
    [SerializeField]
    private Text UIText_NewRecord;

    [SerializeField]
    private UI_StringDisplay UI_ContainerNum;
    [SerializeField]
    private UI_StringDisplay UI_ContainerScoreTotal;
    [SerializeField]
    private UI_StringDisplay UI_RiskBonusTotal;
    [SerializeField]
    private UI_StringDisplay UI_ClearBonusTotal;
    [SerializeField]
    private UI_StringDisplay UI_Mode;

    [SerializeField] private GameObject GO_ColorMode3;
    [SerializeField] private GameObject GO_ColorMode5;

    /// <summary>
    /// Running total that grows as each group of rows is revealed.
    /// </summary>
    [SerializeField] private UI_IntDisplay UI_TotalScore;

    [SerializeField] private Light light1;
    [SerializeField] private Light light2;
    [SerializeField] private Light light3;

    /// <summary>
    /// unlockのアニメーション
    /// </summary>
    [SerializeField] private UI_CoinUnlockPopup UI_CoinUnlockPopup;

    /// <summary>
    /// Set at the start of ShowResultScreenSequence and read later by ShowUI3, so it must not be
    /// recomputed in between.
    /// </summary>
    float finalScore = 0;
    /// <summary>
    /// Result of GC.ReportScore(); ShowUI3 uses it to decide whether to show the new-record label
    /// and applause.
    /// </summary>
    bool isBestScore = false;

    /// <summary>
    /// Awake
    /// コンポーネントの取得
    /// </summary>
    protected override void OnAwake()
    {
        base.OnAwake();
        // Takes the first GameController found in the scene; every score read in this class goes
        // through it.
        GC = Object.FindObjectOfType<GameController>();
    }


    //コンテナクリア時に表示
    private void ShowResultScreen(bool _isClear)
    {
        print("[Result] ShowResultScreen called");
        // A cleared run adds a fixed 3000 to the clear bonus and a failed run adds nothing; this
        // value later feeds both finalScore and the last running total.
        if (_isClear)
        {
            GC.Score_ClearBonus = 3000f;
            this.UIText_Result.text = GD.regionText.GetText(Quadavik.XmlData.TextType.Other, 13);
        }
        else
        {
            GC.Score_ClearBonus = 0;
            this.UIText_Result.text = GD.regionText.GetText(Quadavik.XmlData.TextType.Other, 14);
        }

        // The container count is shown against a fixed 30, e.g. "18/30".
        UI_ContainerNum.SetText(GC.ContainerCount.ToString() + "/30");
        UI_ContainerScoreTotal.SetText(GC.Score_Container.ToString());
        UI_RiskBonusTotal.SetText(GC.Score_RiskBonus.ToString());

        //ゲームモードの表示
        UI_Mode.SetText(GD.regionText.ModeTranslation(GameData.GetInstance.containerMode));

        //クリアボーナスの表示
        UI_ClearBonusTotal.SetText(GC.Score_ClearBonus.ToString());

        //”啄む”　か　”Continue”
        if (GD.isTutorial) Button(0).SetButtonText(GD.regionText.GetText(Quadavik.XmlData.TextType.Other, 22));
        else Button(0).SetButtonText(GD.regionText.GetText(Quadavik.XmlData.TextType.Other, 8));

        //各行を非表示に
        UI_ContainerNum.gameObject.SetActive(false);
        // All rows start hidden so the coroutine can reveal them in steps; the buttons stay hidden
        // too, so nothing can be pressed before the sequence finishes.
        UI_ContainerScoreTotal.gameObject.SetActive(false);
        UIText_RiskBonus.gameObject.SetActive(false);
        UI_RiskBonusTotal.gameObject.SetActive(false);
        UIText_ClearBonus.gameObject.SetActive(false);
        UI_ClearBonusTotal.gameObject.SetActive(false);

        //モード
        UI_Mode.gameObject.SetActive(false);
        UIText_NewRecord.gameObject.SetActive(false);
        Button(0).gameObject.SetActive(false);
        Button(1).gameObject.SetActive(false);

        this.UI_CoinUnlockPopup.gameObject.SetActive(true);

        StartCoroutine(ShowResultScreenSequence());
    }

    /// <summary>
    /// Keeps GD.isShowingResultMenu set for the whole reveal and sets GC.isEndAllGames only at the
    /// very end.
    /// </summary>
    IEnumerator ShowResultScreenSequence()
    {
        GD.isShowingResultMenu = true;

        // Example: Score 1500 on a cleared run gives finalScore 1500 + 3000 = 4500.
        finalScore = GC.Score + GC.Score_ClearBonus;
        // ReportScore is called once here and its result is kept, because ShowUI3 needs it after
        // the delays.
        isBestScore = GC.ReportScore();

        //最終スコアをスコアボードに入力
        if (!GD.isTutorial && !GD.isTogether) GD.leaderboard.RecordScore((int)finalScore);

        // Three reveals separated by one-second waits, so the full sequence takes about two
        // seconds.
        ShowUI1();

        yield return new WaitForSeconds(1f);

        ShowUI2();

        yield return new WaitForSeconds(1f);

        ShowUI3();

        // Mode unlocks are checked only after the final score has been reported and shown.
        GD.CheckModeUnlock();

        GD.isShowingResultMenu = false;

        GC.isEndAllGames = true;
        yield return null;

    }
    //コンテナの表示
    void ShowUI1()
    {
        //AUDIO
        GD.audio.PlaySE("snd_Bell", transform.position, 1);

        UI_Mode.gameObject.SetActive(true);
        // If the color mode is neither COLOR3 nor COLOR5, both color indicators keep their current
        // state.
        if (GD.colorMode == COLORMODE.COLOR3)
        {
            GO_ColorMode3.SetActive(true);
            GO_ColorMode5.SetActive(false);
        }
        else if (GD.colorMode == COLORMODE.COLOR5)
        {
            GO_ColorMode3.SetActive(false);
            GO_ColorMode5.SetActive(true);
        }
        UIText_Result.gameObject.SetActive(true);
        UI_ContainerNum.gameObject.SetActive(true);
        UI_ContainerScoreTotal.gameObject.SetActive(true);
        // First stage of the running total: container score only.
        UI_TotalScore.SetText(GC.Score_Container.ToString());
    }
    //Risk・Bonus の表示
    void ShowUI2()
    {
        //AUDIO
        GD.audio.PlaySE("snd_Bell", transform.position, 1);

        UIText_RiskBonus.gameObject.SetActive(true);
        UI_RiskBonusTotal.gameObject.SetActive(true);
        // Second stage adds the risk bonus; e.g. container 1200 and risk 300 show 1500.
        UI_TotalScore.SetText((GC.Score_Container + GC.Score_RiskBonus).ToString());
        
    }
    //クリアボーナスの表示
    void ShowUI3()
    {
        //AUDIO
        GD.audio.PlaySE("snd_BellTwice", transform.position, 1);

        UIText_ClearBonus.gameObject.SetActive(true);
        UI_ClearBonusTotal.gameObject.SetActive(true);
        // Final stage adds the clear bonus; continuing the example, 1500 + 3000 shows 4500.
        UI_TotalScore.SetText((GC.Score_Container + GC.Score_RiskBonus + GC.Score_ClearBonus).ToString());
        Button(0).gameObject.SetActive(true);
        Button(1).gameObject.SetActive(true);

        UI_CoinUnlockPopup.SetCoinUnlockPopup(finalScore);

        // In the tutorial, the first button is renamed so its name matches the Continue label set
        // earlier; GC.Score, the record display and the leaderboard are left alone.
        if (GD.isTutorial)
        {
            Button(0).gameObject.name = "Button_Continue";
        }
        else
        {
            // Outside the tutorial, GC.Score is replaced by the total that includes the clear
            // bonus.
            GC.Score = finalScore;

            //ベストスコア更新時
            if (isBestScore)
            {
                UIText_NewRecord.gameObject.SetActive(true);
                GD.audio.PlaySE("snd_CrowdApplause", UIText_NewRecord.transform.position, 1);
            }

            // The leaderboard opens only in solo play, matching the earlier condition for
            // recording the score.
            if (!GD.isTogether)
            {
                GD.leaderboard.SetPosition(parentOfLeader);
                GD.leaderboard.Open(false);
            }
        }
    }

    protected override void FOpenMenu()
    {
        base.FOpenMenu();
        // Clears any leftover selection whenever the menu opens.
        OnDeselectAll(true);
    }
}
