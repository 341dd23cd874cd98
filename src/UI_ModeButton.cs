/*
 * Menu button for one combination of game mode, container mode and color mode. InitModeData stores
 * the combination, the coin sprites and a refresh callback, writes the level label, and then sets
 * the lock state. A button listed as newly unlocked starts locked, and UnlockEffect's coroutine
 * ends by unlocking it; any other button is locked unless the save data reports the mode unlocked.
 * SetButtonLock swaps the lock image, the label, the container material and the coins. Selecting
 * the button writes its modes into GameData, matches day or night to the game mode, and refreshes
 * or closes the leaderboard.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

public class UI_ModeButton : UI_ContainerButton
{
    [SerializeField]
    private Image UI_Lock;
    [SerializeField]
    private Text tex_Level;
    [SerializeField]
    private Image[] Coins;
    [SerializeField]
    GameObject[] menuContainers;
    [SerializeField]
    private BGFX_sineRotate sineRotate;

    GameData.KindOfGame type;
    public GameData.KindOfGame kindOfGame { get { return type; } }
    System.Action UpdateUI;
    ColorType menuColor;

    Sprite sprCoinVisible;
    Sprite sprCoinUnVisible;

    protected override void OnAwake()
    {

    }
    /// <summary>
    /// Must run before SetButtonLock, because it sets menuColor, which picks the container
    /// material.
    /// </summary>
    void SetStageText()
    {
        string containerLevelText = string.Empty;
        string colorLevelText = string.Empty;

        // Color level by game mode: arcade tutorial or three colors gives 1 and five colors gives
        // 2; survival tutorial gives 2, three colors 3, five colors 4. Any other color mode leaves
        // the text empty and menuColor unchanged.
        switch (type.gameMode) {
			case GAMEMODE.ARCADE: 
				switch(type.colorMode)
				{
					case COLORMODE.TUTORIAL:
					menuColor = ColorType.Red;
					    colorLevelText = "1";
					break;
					case COLORMODE.COLOR3:
					menuColor = ColorType.Red;
						colorLevelText = "1";
					break;
					case COLORMODE.COLOR5:
					menuColor = ColorType.Blue;
						colorLevelText = "2";
					break;
				}
			break;
			case GAMEMODE.SURVIVAL:
				
				switch(type.colorMode)
				{
					case COLORMODE.TUTORIAL:
					menuColor = ColorType.Green;
						colorLevelText = "2";
					break;
					case COLORMODE.COLOR3:
					menuColor = ColorType.Green;
						colorLevelText = "3";
					break;
					case COLORMODE.COLOR5:
					menuColor = ColorType.Yellow;
						colorLevelText = "4";
					break;
				}
			break;
        }
        if (type.containerMode != CONTAINERMODE.TUTORIAL)
        {
            // The label is the container enum's integer plus one, so a value of 1 with survival
            // and three colors reads "2-3".
            containerLevelText = ((int)type.containerMode + 1).ToString();
        }
        else
        {
            containerLevelText = "T";
        }
        tex_Level.text = string.Format("{0}-{1}", containerLevelText, colorLevelText);
    }
    void SetMenuContainer(List<int> newUnlockMode, int buttonNum)
    {
        int mode = 0;

        if (type.containerMode == CONTAINERMODE.TUTORIAL) {
            mode = 0;
        }
        else {
            mode = (int)type.containerMode; 
        }

        bool isNew = false;
        // A linear scan that stops at the first entry equal to buttonNum.
        for (int i = 0; i < newUnlockMode.Count; i++) {
            print("SetMenuContainer : " + newUnlockMode[i] + " : " + (newUnlockMode[i].Equals(buttonNum)));
            if (newUnlockMode[i].Equals(buttonNum))
            {
                isNew = true;break;
            }
        }
		// New unlocks are forced locked even though the save says unlocked. The lock image is
		// shown either way, because hideLockImage is false.
		SetButtonLock(isNew ? true : !SaveDataManager.GetInstance.GetUnlockMode(type,GD.isHandMode), false);
    }

	public void InitModeData(System.Action UpdateUI, GameData.KindOfGame type, Sprite Coin_on, Sprite Coin_off, List<int> newUnlockMode, int buttonNum)
    {
        this.type = type;
        this.UpdateUI = UpdateUI;
        sprCoinVisible = Coin_on;
        sprCoinUnVisible = Coin_off;
        SetStageText();        
        SetMenuContainer(newUnlockMode, buttonNum);
        
    }

    public void UnlockEffect()
    {
        StartCoroutine("UnlockStageEffect");
    }
    
    public bool SetCoin(bool isLeft)
    {
        // A locked button never changes coins and reports no change.
        if (m_bIsLocked) return false;

        SaveDataManager saveData = SaveDataManager.GetInstance;
        // The coin count is the stored drop count divided by 10 and truncated. For example, 27
        // reads as 2 coins, and one step right stores 30, so the remainder is dropped.
        int currentCoin = (int)(saveData.GetDataToValue<int>(Quadavik.SaveSystem.UserData.DATATYPE.DropCount, type,GD.isHandMode) / 10.0f);
        

        bool isChanged = false;

        // Coins stay between 0 and 3: right adds one below 3, left removes one above 0, and
        // anything else returns false without saving.
        if (currentCoin < 3 && !isLeft)
        {
            currentCoin += 1;
            saveData.SetData(Quadavik.SaveSystem.UserData.DATATYPE.DropCount, type,GD.isHandMode, currentCoin * 10);

            isChanged = true;
        }
        else if (0 < currentCoin && isLeft)
        {
            currentCoin -= 1;
            saveData.SetData(Quadavik.SaveSystem.UserData.DATATYPE.DropCount, type,GD.isHandMode, currentCoin * 10);
            isChanged = true;
        }

        return isChanged;
    }
    
    public override void SetButtonLock(bool _isLock,bool _hideLockImage = false)
    {
        if (_isLock)
        {
            // This state is locked but still shows the level label instead of the lock image.
            if (_hideLockImage) {
                UI_Lock.enabled = false;
                tex_Level.enabled = true;
            }
            else {
                UI_Lock.enabled = true;
                tex_Level.enabled = false;
            }
        }
        else
        {
            UI_Lock.enabled = false;
            tex_Level.enabled = true;
        }

        // Tutorial and basic share slot 0, and explosive, rubbery and mixed use slots 1 to 3.
        // Rubbery takes its material from GetMaterialToContainer with an extra true flag. Any
        // other container mode leaves every material unchanged.
        switch (type.containerMode)
        {
            case CONTAINERMODE.TUTORIAL:
                menuContainers[0].GetComponent<MeshRenderer>().material = GD.GetMaterialToBGContainer(menuColor, _isLock);
                break;
            case CONTAINERMODE.BASIC:
                menuContainers[0].GetComponent<MeshRenderer>().material = GD.GetMaterialToBGContainer(menuColor, _isLock);
                break;
            case CONTAINERMODE.EXPLOSIVE:
                menuContainers[1].GetComponent<MeshRenderer>().material = GD.GetMaterialToBGContainer(menuColor, _isLock);
                break;
            case CONTAINERMODE.RUBBERY:
                menuContainers[2].GetComponent<MeshRenderer>().material = GD.GetMaterialToContainer(menuColor, _isLock,true);
                break;
            case CONTAINERMODE.MIXED:
                menuContainers[3].GetComponent<MeshRenderer>().material = GD.GetMaterialToBGContainer(menuColor, _isLock);
                break;
        }

        // Coins are hidden for tutorial modes and for locked buttons.
        if (type.containerMode.Equals(CONTAINERMODE.TUTORIAL) || _isLock)
        {
            for (int i = 0; i < Coins.Length; i++)
            {
                Coins[i].enabled = false;
            }

        }
        else if (!_isLock)
        {
            for (int i = 0; i < Coins.Length; i++)
            {
                Coins[i].enabled = true;
            }
            // The first numCoin slots get the "on" sprite, so 2 coins across three slots shows on,
            // on, off.
            int numCoin = GameData.GetInstance.GetCoinToMode(type.gameMode, type.containerMode, type.colorMode);

            for (int i = 0; i < Coins.Length; i++)
            {
                Coins[i].sprite = ((i < numCoin) ? sprCoinVisible : sprCoinUnVisible);
            }
        }
        // Stored last, and SetCoin reads it to refuse changes while the button is locked.
        m_bIsLocked = _isLock;
    }

    public override void OnSelect()
    {

		// Switches the scene only when it does not match the mode: night for survival, day for
		// arcade, with the day or night menu music to match.
		if (this.MM.dayNight.isNight && kindOfGame.gameMode == GAMEMODE.ARCADE
			|| !this.MM.dayNight.isNight && kindOfGame.gameMode == GAMEMODE.SURVIVAL) {
			MM.dayNight.SetTime (!kindOfGame.gameMode.Equals (GAMEMODE.ARCADE));
			GD.audio.PlayBGM ((kindOfGame.gameMode.Equals (GAMEMODE.ARCADE)) ? AudioManager.BGM.Main_Day : AudioManager.BGM.Main_Night, true);
		}
		
		// The modes are written before UpdateUI runs, so the callback sees the newly selected
		// combination.
		GD.SetGameMode(type.gameMode);
        GD.SetContainerMode(type.containerMode);
        GD.SetColorMode(type.colorMode);
        
        sineRotate.enabled = true;

        

        // Tutorial modes have no leaderboard, so it is closed instead of refreshed.
        if (GD.containerMode != CONTAINERMODE.TUTORIAL)
        { GD.leaderboard.Refresh(false); }
        else { GD.leaderboard.Close(); }
        
        if (UpdateUI != null)
        {
            UpdateUI();
        }

        base.OnSelect();
    }

    public override void OnDeselect()
    {
        sineRotate.enabled = false;
        transform.localEulerAngles = Vector3.zero;
        base.OnDeselect();
    }

    public override void OnSubmit(UnityEngine.EventSystems.BaseEventData e)
    {


        base.OnSubmit(e);
    }

    IEnumerator UnlockStageEffect ()
    {
        

        // Input is locked through the shake and scale, the effect, and the transform reset. It is
        // released one frame after the reset.
        GD.isControllerLocked = true;
        float duration = 1.5f;
        iTween.ShakeRotation(this.gameObject, iTween.Hash("amount", new Vector3(10, 10, 10), "time", duration));
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", duration, "islocal", true));
        GD.audio.PlaySE("snd_DrumRoll", transform.position);
        yield return new WaitForSeconds(duration);
        GD.factory.PlayGameEffect(11, this.transform.position, Quaternion.identity, null);
        GD.audio.PlaySE("snd_Container_Remove", this.transform.position);
        GD.audio.PlaySE("snd_Container_Remove", this.transform.position);
        
        // Unlocking here also shows the coins and the unlocked material, because SetButtonLock
        // handles both.
        SetButtonLock(false);
        yield return new WaitForSeconds(0.1f);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = new Vector3(1f, 1f, 1f);
        yield return null;
        GD.isControllerLocked = false;
    }
}
