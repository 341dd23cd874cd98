/*
 * Single-player mode select. OpenMenu switches between the game-mode grid and the controller
 * choice. For the grid it registers every mode button with its mode data and the shared UpdateUI
 * callback, and totals GD.allCoins. It then restores the cursor to the last played mode and plays
 * unlock effects for newly unlocked modes. UpdateUI redraws the title, description, image, mode
 * name, best score and color markers from GD according to modeType. MoveLR moves the selection
 * sideways along each button's Unity navigation links.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections;
using System.Collections.Generic;
using Quadavik.XmlData;

public class Menu_SinglePlay : MenuController {

    /// <summary>
    /// チュートリアルゆえ　アーケードモードのゲージの　コインの　HIGHTキメ打ち用
    /// </summary>
    private const int INDEX_TUTO_ARCADE = 16;
    /// <summary>
    /// チュートリアルゆえ　サバイバルモードのゲージの　コインの　HIGHTキメ打ち用
    /// </summary>
    private const int INDEX_TUTO_SURVIVAL = 17;

    [SerializeField] private UI_ContainerButton[] controllerButtons = null;

    [SerializeField] private GameObject selectMode;
    [SerializeField] private Transform modeButtons;
    [SerializeField] private UI_ContainerTower_Mini towerMini;

    [SerializeField] private GameObject[] GO_Title;
    [SerializeField] private GameObject[] GO_Color;

    [SerializeField] private AttributeUI ui;
    [SerializeField] private Sprite_Single sprites;

    [SerializeField] private Toggle toggle;

    [NonSerialized] public MODE modeType;
    /// <summary>
    /// メニュー画面から戻ってきた時　表示開始時にカーソルをカーソル位置に戻す　ためのフラグ
    /// </summary>
    bool isReturned = false;
    GameObject beforeCraneMode;
    GameObject beforeHandMode;

    /// <summary>
    /// Denominator of the coin counter, shown as "allCoins/maxCount".
    /// </summary>
    int maxCount = SystemValues.MAX_MODE_COUNT * 3;

    protected override void OnAwake()
    {
        isSelectMode = true;

        // Set when a game mode was played before, so the first grid opening restores the cursor;
        // OpenMenu clears it after one use.
        isReturned = GD.lastPlayedGameMode.gameMode != GAMEMODE.NONE;
    }
    protected override void OnStart()
    {
    }

    protected override void FOpenMenu()
    {
        OpenMenu(MODE.GameMode);
    }
    protected override void FCloseMenu()
    {
    }

    IEnumerator UnlockEffect()
    {
        //解除のロック
        GD.isControllerLocked = true;

        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < GD.newUnlockedMode.Count; i++)
        {
            // GD.newUnlockedMode holds button indices, which are used directly with Button().
            Button(GD.newUnlockedMode[i]).GetComponent<UI_ModeButton>().UnlockEffect();
        }

        // The list is cleared so the effects play only once.
        GD.newUnlockedMode.Clear();
        GD.isControllerLocked = false;
    }

    /// <summary>
    /// UIを変更するメソッド
    /// container以外はState依存で変化する
    /// Containerはボタン依存で変化する
    /// </summary>
    //container, arcadaが変更された時に変化するUI
    private void UpdateUI()
    {
        switch (modeType)
        {
            case MODE.GameMode:
                //タイトル
                ui.tex_Title.text = GD.regionText.GetText(TextType.Other, (int)GD.gameMode);
                //説明文
                ui.tex_Description.text = (GD.gameMode == GAMEMODE.ARCADE) ? GD.regionText.GetText(TextType.Sentence, 15) : GD.regionText.GetText(TextType.Sentence, 1);
                //画像切り替え
                int containerMode = GD.containerMode.Equals(CONTAINERMODE.TUTORIAL) ? 4 : (int)GD.containerMode;
                ui.img_MainTitle.sprite = MM.dayNight.isNight ? sprites.spr_MainImageNight[containerMode] : sprites.spr_MainImageMorning[containerMode];
                //モード名
                ui.tex_ModeName.text = GD.regionText.GetText(TextType.ContainerMode, GD.containerMode == CONTAINERMODE.TUTORIAL ? 0 : (int)GD.containerMode + 1);
                //ベストスコア
                ui.UI_BestScore.text = GD.bestScore.ToString();
                //タワー切り替え
                towerMini.ChangeMode();

                //チュートリアル
                if (GD.containerMode.Equals(CONTAINERMODE.TUTORIAL))
                {
                    // The tutorial hides both color markers and the best-score panel.
                    GO_Color[0].SetActive(false);
                    GO_Color[1].SetActive(false);
                    ui.UI_BestScore.transform.parent.gameObject.SetActive(false);
                }
                //カラーモード
                else
                {
                    //カラーモードの表示
                    GO_Color[0].SetActive(!GD.colorMode.Equals(COLORMODE.COLOR5));
                    GO_Color[1].SetActive(GD.colorMode.Equals(COLORMODE.COLOR5));
                    ui.UI_BestScore.transform.parent.gameObject.SetActive(true);
                }

                break;
            case MODE.Controller:
                break;
            default:
                break;
        }
    }

    [Serializable]
    public enum MODE
    {
        GameMode,
        Controller
    }

    /// <summary>
    /// 部分的にメニュー画面を開くメソッド
    /// </summary>
    /// <param name="type"></param>
    public void OpenMenu(MODE type)
    {
        bool isGameMode = false;
        // The mode panel and first title show for GameMode; the second title shows for the
        // controller panel.
        bool isGameModePanel = type.Equals(MODE.GameMode);

        selectMode.SetActive(isGameModePanel);
        GO_Title[0].SetActive(isGameModePanel);
        GO_Title[1].SetActive(!isGameModePanel);

        switch (type)
        {
            case MODE.Controller:
                //不本意な選択をしないよう、ここでOnDeselect()
                for (int i = 0; i < controllerButtons.Length; i++)
                {
                    controllerButtons[i].OnDeselect();
                }

                // Button 0 is chosen when hand mode is off and button 1 when it is on.
                if (!GD.isHandMode) MM.selectedButton = controllerButtons[0].gameObject;
                else MM.selectedButton = controllerButtons[1].gameObject;

                break;
            case MODE.GameMode:

                GameData.KindOfGame kindOfGame = new GameData.KindOfGame();
                // Reset before summing, so reopening the menu does not add the coins twice.
                GD.allCoins = 0;

                //存在するパターンすべてのボタンに対し、すべての情報を1回ずつ登録する。

                int buttonIndex = 0;
                // Buttons are numbered in this nesting order: game mode outermost, then color,
                // then container. The return index below relies on the same order.
                for (GAMEMODE mode = GAMEMODE.ARCADE; mode <= GAMEMODE.SURVIVAL; mode++)
                {
                    for (COLORMODE color = COLORMODE.COLOR3; color <= COLORMODE.COLOR5; color++)
                    {
                        for (CONTAINERMODE container = CONTAINERMODE.BASIC; container < CONTAINERMODE.Count; container++)
                        {
                            //総コイン枚数もここで
                            GD.allCoins += GD.GetCoinToMode(mode, container, color);

                            kindOfGame.Set(mode, container, color);
                            // Every button gets the same kindOfGame instance, refilled on each
                            // pass, together with UpdateUI as its callback.
                            Button(buttonIndex).GetComponent<UI_ModeButton>().InitModeData(UpdateUI, kindOfGame, sprites.spr_Coins[0], sprites.spr_Coins[1], GD.newUnlockedMode, buttonIndex);
                            buttonIndex++;
                        }
                    }
                }

                // Unlocks are checked after the whole grid is registered and before the tutorial
                // buttons, which follow the grid in index order.
                GD.CheckModeUnlock();
                
                for (GAMEMODE mode = GAMEMODE.ARCADE; mode <= GAMEMODE.SURVIVAL; mode++)
                {
                    kindOfGame.Set(mode, CONTAINERMODE.TUTORIAL, COLORMODE.TUTORIAL);
                    Button(buttonIndex).GetComponent<UI_ModeButton>().InitModeData(UpdateUI, kindOfGame, sprites.spr_Coins[0], sprites.spr_Coins[1], GD.newUnlockedMode, buttonIndex);
                    buttonIndex++;
                }

                ui.UI_ContainerNum.text = string.Format("{0}/{1}", GD.allCoins, maxCount);

                // The base open runs only on this branch, after all buttons are initialised.
                base.FOpenMenu();
                isGameMode = true;

                int button = 0;

                if (isReturned)
                {
                    if (GD.lastPlayedGameMode.containerMode == CONTAINERMODE.TUTORIAL)
                    {
                        if (GD.lastPlayedGameMode.gameMode == GAMEMODE.ARCADE)
                        {
                            button = INDEX_TUTO_ARCADE;
                        }
                        else if (GD.lastPlayedGameMode.gameMode == GAMEMODE.SURVIVAL)
                        {
                            button = INDEX_TUTO_SURVIVAL;
                        }
                    }
                    else
                    {
                        if (GD.lastPlayedGameMode.gameMode == GAMEMODE.NONE)
                        {
                            GD.lastPlayedGameMode.gameMode = GAMEMODE.ARCADE;
                            GD.lastPlayedGameMode.containerMode = CONTAINERMODE.BASIC;
                            GD.lastPlayedGameMode.colorMode = COLORMODE.COLOR3;
                        }

                        // Mirrors the registration order: 8 buttons per game mode and 4 per color.
                        // Example: gameMode 1, colorMode 1, containerMode 2 gives 8 + 4 + 2 = 14.
                        button = (int)GD.lastPlayedGameMode.gameMode * 8
                            + (int)GD.lastPlayedGameMode.colorMode * 4
                            + (int)GD.lastPlayedGameMode.containerMode;
                    }

                    MM.selectedButton = Button(button).gameObject;
                    isReturned = false;
                }

                if (GD.newUnlockedMode.Count > 0)
                {
                    // Started by name, only when there are newly unlocked modes.
                    StartCoroutine("UnlockEffect");
                }

                break;
            default:
                break;
        }

        // The leaderboard is shown only on the game-mode panel outside the tutorial; otherwise it
        // is closed.
        if (isGameMode && !GD.isTutorial) GD.leaderboard.Open(false);
        else GD.leaderboard.Close();

        modeType = type;

        // Runs after modeType is stored, so it draws the panel that was just opened.
        UpdateUI();
    }

    public void MoveLR(bool isLeft, bool isOnPress = true)
    {
        // Uses the navigation links of the selected Unity Button; at an edge with no link, nothing
        // happens.
        Navigation step = MM.selectedButton.GetComponent<Button>().navigation;
        if (isLeft && step.selectOnLeft != null)
        {
            // In hand mode with basic containers, moving left is blocked; moving right always
            // follows the link.
            if (GD.isHandMode && GD.containerMode == CONTAINERMODE.BASIC)
            {
                //メニュー遷移しない
            }
            else
            {
                MM.selectedButton = step.selectOnLeft.gameObject;
                UpdateUI();
            }
        }
        else if (!isLeft && step.selectOnRight != null)
        {
            MM.selectedButton = step.selectOnRight.gameObject;
            UpdateUI();
        }
    }

    [Serializable]
    private struct AttributeUI {
        public Image img_MainTitle, img_Controller;
        public Text UI_ContainerNum, UI_BestScore,tex_Title, tex_Description, tex_ModeName, tex_Controller;
    }

    [Serializable]
    private struct Sprite_Single {
        public Sprite[] spr_Coins;
        public Sprite[] spr_MainImageMorning, spr_MainImageNight;
    }
}
