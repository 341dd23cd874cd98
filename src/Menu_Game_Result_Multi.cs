/*
 * Multiplayer result panel. ShowResultScreen clears both player texts and hides both buttons, then
 * a coroutine plays a bell, waits a second, writes WIN, LOSE or DRAW for each player, and after
 * another second plays a double bell. It then shows the buttons again and selects the first one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Menu_Game_Result_Multi : MenuController
{
    public Text UIText_ResultP1;
    public Text UIText_ResultP2;

    public Light light1;
    public Light light2;

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    private void ShowResultScreen(int result)
    {
        print("ShowResultScreen called");
        // The result arrives as an int and is cast to GameSystem.GameResult. In SURVIVAL mode both
        // lights are also switched on.
        GameSystem.GameResult gameResult = (GameSystem.GameResult)result;
        if (GD.gameMode == GAMEMODE.SURVIVAL)
        {
            light1.enabled = true;
            light2.enabled = true;
        }
        UIText_ResultP1.text = string.Empty;
        UIText_ResultP2.text = string.Empty;
        Button(0).gameObject.SetActive(false);
        Button(1).gameObject.SetActive(false);
        StartCoroutine(ShowResultScreenSequence(gameResult));
    }

    IEnumerator ShowResultScreenSequence(GameSystem.GameResult _result)
    {
        GD = GameData.GetInstance;
        GD.audio.PlaySE("snd_Bell", transform.position, 1f);
        yield return new WaitForSeconds(1f);
        GD.audio.PlaySE("snd_Bell", transform.position, 1f);

        // Any result other than P1_WIN, P2_WIN or DRAW leaves both texts empty.
        switch (_result)
        {
            case GameSystem.GameResult.P1_WIN:
                UIText_ResultP1.text = "WIN!";
                UIText_ResultP2.text = "LOSE";
                break;
            case GameSystem.GameResult.P2_WIN:
                UIText_ResultP1.text = "LOSE";
                UIText_ResultP2.text = "WIN!";
                break;
            case GameSystem.GameResult.DRAW:
                UIText_ResultP1.text = "DRAW";
                UIText_ResultP2.text = "DRAW";
                break;

        }
        yield return new WaitForSeconds(1f);
        GD.audio.PlaySE("snd_BellTwice", transform.position, 1f);
        Button(0).gameObject.SetActive(true);
        Button(1).gameObject.SetActive(true);

        // The first button is selected only after the buttons have been active for a brief wait.
        yield return new WaitForSeconds(0.01f);
        Button(0).OnSelect();
        yield return null;
    }

    protected override void FOpenMenu()
    {
        base.FOpenMenu();
    }
}
