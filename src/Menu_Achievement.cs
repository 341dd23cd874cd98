/*
 * Achievement browser panel. On start it binds each achievement key from CargoOperator up to END
 * to the button with the same index, with ChangeAchievement as its callback, and then shows the
 * first achievement. ChangeAchievement fills the icon, localized title and description, reward
 * credits and progress bar for one key. Left/right input moves the selection within a row of eight
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using Quadavik.Achievement;

public class Menu_Achievement : MenuController
{
    #region

    /// <summary>
    /// Buttons are laid out in rows of this width; MoveLR uses index % 8 to stop at the row edges.
    /// </summary>
    private const int MAX_HORIZONTAL = 8;
    #endregion

    [SerializeField]
    private Image imgIcon;
    [SerializeField]
    private Image imgProgress;
    [SerializeField]
    private Text textTitle;
    [SerializeField]
    private Text textDescription;
    [SerializeField]
    private Text texReward;
    [SerializeField]
    private Text texFillbar;

    KEY_ACHIEVEMENT keys;

    protected override void OnStart()
    {
        // A key's integer value is used as its button index, so the buttons must be ordered like
        // the enum.
        for (KEY_ACHIEVEMENT i = KEY_ACHIEVEMENT.CargoOperator; i < KEY_ACHIEVEMENT.END; i++)
        {
            Button((int)i).GetComponent<UI_ModeAchievement>().InitAchieveData(i, ChangeAchievement);
        }
        ChangeAchievement(KEY_ACHIEVEMENT.CargoOperator);
    }

    #region DEBUG
    void Update()
    {
        // Debug key C writes save data for the current keys value, advances keys to the next
        // achievement, and rebinds all buttons through OnStart.
        if (Input.GetKeyDown(KeyCode.C))
        {
            SaveDataManager.GetInstance.SetData(keys);
            keys++;
            OnStart();
        }
    }
    #endregion

    protected override void FOpenMenu()
    {
        base.FOpenMenu();
        GD.leaderboard.Refresh(true);
        OnDeselectAll(true);
    }

    private void ChangeAchievement(KEY_ACHIEVEMENT key)
    {
        //UI Function
        imgIcon.sprite = GD.achievement.GetIcon(key);

        textTitle.text = GD.regionText.ModeTranslation(key,false);
        textDescription.text = GD.regionText.ModeTranslation(key,true);

        int cur;
        int max;
        int credit;
        GD.achievement.CheckAchievementCondition(key,out cur,out max,out credit);
        if (!GD.achievement.IsUnlocked(key))
        {
            // The float cast avoids integer division. For example, cur 3 and max 10 give a fill of
            // 0.3 and the text 3/10.
            imgProgress.fillAmount = (float)cur / max;
            texFillbar.text = string.Format("{0}/{1}", cur, max);
        }
        else
        {
            imgProgress.fillAmount = 1f;
            texFillbar.text = "Clear";
        }
        texReward.text = credit.ToString();
    }
    
    public void MoveLR(bool isLeft, bool isOnPress = true)
    {
        int index = currentButtonNum;
        // Index 9 gives remainder 1, so left moves to button 8. Index 15 gives remainder 7, so
        // right is blocked at the row's end.
        int remainder = index % MAX_HORIZONTAL;
        if (isLeft && remainder > 0)
        {
            //set number left
            MM.selectedButton = Button(index - 1).gameObject;
        }
        else if (!isLeft && remainder < MAX_HORIZONTAL - 1)
        {
            //set number right
            MM.selectedButton = Button(index + 1).gameObject;
        }
    }
}
