/*
 * Tracks achievement progress and unlocks, leaving the platform calls to subclasses through
 * UnlockToServer and SyncToServer. InitAchievement must run before the rest, since it sets the
 * GameData and save references, builds the icon table and syncs with the server. During play,
 * RecordProgress buffers counters in memory. AddAchievementScore writes them to the save, checks
 * each achievement from CargoOperator up to TOTAL through CheckAchievementCondition, unlocks those
 * newly met and returns the summed reward of the unlocked ones. Each unlock is saved, sent to the
 * server and optionally queued, and the CheckUnlock coroutine started in Start shows queued keys
 * one popup at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Quadavik.SaveSystem;

namespace Quadavik.Achievement
{
    public abstract class Achievement : MonoBehaviour
    {
        /// <summary>
        /// Selects which of the three values from CheckAchievementCondition GetCondition returns.
        /// </summary>
        public enum CONDITION
        {
            Progress = 0,
            Condition,
            reward
        }

        protected GameData GD;
        protected SaveDataManager save;
        /// <summary>
        /// Row 0 holds unlocked icons and row 1 locked ones, with one column per KEY_ACHIEVEMENT
        /// value. It is filled by InitAchievementIcons.
        /// </summary>
        private Sprite[,] icons;

        /// <summary>
        /// 미션 값 <UserData.PROGRESS, Corresponding value>
        /// </summary>
        Dictionary<UserData.PROGRESS, int> recordProgress = new Dictionary<UserData.PROGRESS, int>();
        /// <summary>
        /// Keys unlocked with a popup requested, waiting for CheckUnlock to show them in unlock
        /// order.
        /// </summary>
        Queue<KEY_ACHIEVEMENT> unlocked = new Queue<KEY_ACHIEVEMENT>();

        private int _rewardScore;
        public int rewardScore { get { return _rewardScore; } }
        public bool isNetworking = false;

        /// <summary>
        /// The popup currently shown. CheckUnlock creates the next one only after this compares
        /// equal to null, which Unity reports once the object is destroyed.
        /// </summary>
        private GameObject popup;

        /// <summary>
        /// The popup loop runs for the component's whole lifetime. It reads GD only when a key is
        /// queued, so it can start before InitAchievement has run.
        /// </summary>
        void Start()
        {
            StartCoroutine(CheckUnlock());
        }

        void OnLevelWasLoaded()
        {
            // After a scene load, each counter from Lucky through CountDown is reset to its saved
            // value. Amounts recorded but not yet flushed by AddAchievementScore are therefore
            // dropped.
            for (UserData.PROGRESS progress = Quadavik.SaveSystem.UserData.PROGRESS.Lucky; progress <= UserData.PROGRESS.CountDown; progress++)
            {
                if (!recordProgress.ContainsKey(progress))
                {
                    recordProgress.Add(progress, 0);
                }
                recordProgress[progress] = save.GetDataToValue<int>(progress);
            }
        }

        public void InitAchievement()
        {
            GD = GameData.GetInstance;
            save = SaveDataManager.GetInstance;

            InitAchievementIcons();
            SyncToServer();
        }

        /// <summary>
        /// Picks row 0 when unlocked and row 1 when locked, so the icon follows the current saved
        /// unlock state.
        /// </summary>
        public Sprite GetIcon(KEY_ACHIEVEMENT key)
        {
            return icons[IsUnlocked(key) ? 0 : 1, (int)key];
        }

        void InitAchievementIcons()
        {
            // Sprites are taken in load order, two per key: the first key gets sprites 0 and 1,
            // the next gets 2 and 3, and so on. The folder therefore needs two sprites per key,
            // with the unlocked image first.
            icons = new Sprite[2, (int)KEY_ACHIEVEMENT.TOTAL];

            Sprite[] sprites = Resources.LoadAll<Sprite>("Achievement/");
            int spriteIndex = 0;
            for (KEY_ACHIEVEMENT key = KEY_ACHIEVEMENT.CargoOperator; key < KEY_ACHIEVEMENT.TOTAL; key++)
            {
                for (int unlock = 0; unlock < 2; unlock++)
                {
                    icons[unlock, (int)key] = sprites[spriteIndex];
                    spriteIndex++;
                }
            }
        }

        /// <summary>
        /// The unlock is saved locally first, then reported through the subclass, and queued for a
        /// popup only when isShowPopup is set.
        /// </summary>
        protected void UnLock(KEY_ACHIEVEMENT key, bool isShowPopup = false)
        {
            // 해당 업적 잠금 해제
            save.SetData(key);

            UnlockToServer(key.ToString());

            if (isShowPopup)
            {
                unlocked.Enqueue(key);
            }
        }

        /// <summary>
        /// Takes the achievement's enum member name; Enum.Parse throws for a name that is not a
        /// member.
        /// </summary>
        protected void Unlock(string key, bool isShowPopup = false)
        {
            UnLock((KEY_ACHIEVEMENT)Enum.Parse(typeof(KEY_ACHIEVEMENT), key), isShowPopup);
        }

        IEnumerator CheckUnlock()
        {
            while (true)
            {
                // A popup is created only when none is on screen, a key is waiting and the result
                // menu is closed. Otherwise the key stays queued for a later frame.
                if (popup == null && unlocked.Count > 0 && !GD.isShowingResultMenu)
                {
                    // Outside the main and game scenes, the popup is placed at this object with no
                    // forward offset.
                    Transform posMenu = transform;
                    float distance = 0;
                    if (GD.IsOnScene(SCENENAME.CS_Main))
                    {
                        posMenu = FindObjectOfType<MenuManager>().transform;
                        distance = SystemValues.forwardPopupInMain;
                    }
                    else if (GD.IsOnScene(SCENENAME.CS_Game))
                    {
                        posMenu = FindObjectOfType<GameController>().transform;
                        distance = SystemValues.forwardPopupInGame;
                    }
                    // The popup is placed at the anchor's horizontal position with y at 0 and the
                    // anchor's rotation. It is then moved forward in its own frame by the scene's
                    // distance and turned 180 degrees about the vertical axis.
                    popup = Instantiate(GD.factory.UIEffects[3], new Vector3(posMenu.position.x, 0, posMenu.position.z), posMenu.rotation);
                    Transform posPopup = popup.transform;
                    posPopup.Translate(Vector3.forward * distance);
                    posPopup.Rotate(Vector3.up * 180);

                    // Keys are dequeued only here, so each queued key is shown once.
                    popup.GetComponent<UI_AchievementPopup>().SetAchievePopup(unlocked.Dequeue());
                }

                yield return null;
            }
        }

        protected abstract void UnlockToServer(string key);

        public bool IsUnlocked(KEY_ACHIEVEMENT key)
        {
            return save.GetUnlockAchieve(key);
        }

        protected bool IsUnlocked(string key)
        {
            return IsUnlocked((KEY_ACHIEVEMENT)Enum.Parse(typeof(KEY_ACHIEVEMENT), key));
        }

        protected abstract void SyncToServer();

        /// <summary>
        /// Maps the current game, container and color mode to its clear achievement. COLOR3 picks
        /// the Operator or Master tier and any other color picks the Expert or Virtuoso tier;
        /// arcade gives Operator or Expert, survival gives Master or Virtuoso. For example,
        /// SURVIVAL, RUBBERY and COLOR5 checks RubberVirtuoso, and any case not listed leaves
        /// CargoOperator.
        /// </summary>
        public bool IsUnlockToClear()
        {
            KEY_ACHIEVEMENT key = KEY_ACHIEVEMENT.CargoOperator;
            bool isColor3 = GD.colorMode.Equals(COLORMODE.COLOR3);

            if (GD.gameMode == GAMEMODE.ARCADE)
            {
                switch (GD.containerMode)
                {
                    case CONTAINERMODE.BASIC:
                        key = isColor3 ? KEY_ACHIEVEMENT.CargoOperator : KEY_ACHIEVEMENT.CargoExpert;
                        break;
                    case CONTAINERMODE.EXPLOSIVE:
                        key = isColor3 ? KEY_ACHIEVEMENT.TankOperator : KEY_ACHIEVEMENT.TankExpert;
                        break;
                    case CONTAINERMODE.RUBBERY:
                        key = isColor3 ? KEY_ACHIEVEMENT.RubberOperator : KEY_ACHIEVEMENT.RubberExpert;
                        break;
                    case CONTAINERMODE.MIXED:
                        key = isColor3 ? KEY_ACHIEVEMENT.CraneOperator : KEY_ACHIEVEMENT.CraneExpert;
                        break;
                }
            }
            else if (GD.gameMode == GAMEMODE.SURVIVAL)
            {
                switch (GD.containerMode)
                {
                    case CONTAINERMODE.BASIC:
                        key = isColor3 ? KEY_ACHIEVEMENT.CargoMaster : KEY_ACHIEVEMENT.CargoVirtuoso;
                        break;
                    case CONTAINERMODE.EXPLOSIVE:
                        key = isColor3 ? KEY_ACHIEVEMENT.TankMaster : KEY_ACHIEVEMENT.TankVirtuoso;
                        break;
                    case CONTAINERMODE.RUBBERY:
                        key = isColor3 ? KEY_ACHIEVEMENT.RubberMaster : KEY_ACHIEVEMENT.RubberVirtuoso;
                        break;
                    case CONTAINERMODE.MIXED:
                        key = isColor3 ? KEY_ACHIEVEMENT.CraneMaster : KEY_ACHIEVEMENT.CraneVirtuoso;
                        break;
                }
            }

            return IsUnlocked(key);
        }

        /// <summary>
        /// Returns the reward sum over all unlocked achievements, including ones unlocked by this
        /// call. For example, three already-unlocked 5000 rewards plus purist met now return 25000
        /// and queue purist's popup.
        /// </summary>
        public int AddAchievementScore(bool skipCrangod = false)
        {
            print("AddAchievementScore called");

            for (UserData.PROGRESS p = UserData.PROGRESS.Lucky; p <= UserData.PROGRESS.CountDown; p++)
            {
                if (recordProgress.ContainsKey(p))
                {
                    // Buffered counters are written to the save before any condition is checked,
                    // because the checks read the saved values.
                    save.SetData(p, recordProgress[p]);

                    print("KEY SAVE : " + p + " = " + recordProgress[p]);
                }
            }
            // Cleared so a later call, such as the nested one from cRANGOD, does not save the same
            // amounts twice; a value recorded after this starts again from the saved one.
            recordProgress.Clear();

            int totalReward = 0;
            for (KEY_ACHIEVEMENT key = KEY_ACHIEVEMENT.CargoOperator; key < KEY_ACHIEVEMENT.TOTAL; key++)
            {
                // The cRANGOD check itself calls AddAchievementScore(true) to get the reward sum,
                // so skipping cRANGOD in that call stops the recursion after one level.
                if (key == (KEY_ACHIEVEMENT.cRANGOD) && skipCrangod)
                    continue;

                int progress;
                int condition;
                int reward;
                CheckAchievementCondition(key, out progress, out condition, out reward);

                // Already unlocked keys add their reward without a recheck. A locked key unlocks
                // once its progress reaches its condition, which saves it, reports it and queues a
                // popup.
                if (!IsUnlocked(key))
                {
                    if (progress >= condition) // 달성조건 확인
                    {
                        totalReward += reward;
                        UnLock(key, true);
                    }
                }
                else
                {
                    totalReward += reward;
                }
            }

            return totalReward;
        }

        /// <summary>
        /// Gives each achievement's current progress from the save, the threshold to reach and the
        /// reward. The cRANGOD case also runs a nested AddAchievementScore, which flushes buffered
        /// counters and can unlock other achievements; this happens even when GetCondition asks
        /// about cRANGOD.
        /// </summary>
        public void CheckAchievementCondition(KEY_ACHIEVEMENT key, out int progress, out int condition, out int reward)
        {
            switch (key)
            {
                // The sixteen clear achievements share condition 30 and reward 5000. They differ
                // only in which DropCount record they read: arcade or survival, the container
                // mode, and COLOR3 or COLOR5.
                case KEY_ACHIEVEMENT.CargoOperator:
                    progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, GAMEMODE.ARCADE, CONTAINERMODE.BASIC, COLORMODE.COLOR3, true);
                    condition = 30;
                    reward = 5000;
                    break;
                case KEY_ACHIEVEMENT.TankOperator:
                    progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, GAMEMODE.ARCADE, CONTAINERMODE.EXPLOSIVE, COLORMODE.COLOR3, true);
                    condition = 30;
                    reward = 5000;
                    break;
                case KEY_ACHIEVEMENT.RubberOperator:
                    progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, GAMEMODE.ARCADE, CONTAINERMODE.RUBBERY, COLORMODE.COLOR3, true);
                    condition = 30;
                    reward = 5000;
                    break;
                case KEY_ACHIEVEMENT.CraneOperator:
                    progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, GAMEMODE.ARCADE, CONTAINERMODE.MIXED, COLORMODE.COLOR3, true);
                    condition = 30;
                    reward = 5000;
                    break;

                case KEY_ACHIEVEMENT.CargoExpert:
                    progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, GAMEMODE.ARCADE, CONTAINERMODE.BASIC, COLORMODE.COLOR5, true);
                    condition = 30;
                    reward = 5000;
                    break;
                case KEY_ACHIEVEMENT.TankExpert:
                    progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, GAMEMODE.ARCADE, CONTAINERMODE.EXPLOSIVE, COLORMODE.COLOR5, true);
                    condition = 30;
                    reward = 5000;
                    break;
                case KEY_ACHIEVEMENT.RubberExpert:
                    progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, GAMEMODE.ARCADE, CONTAINERMODE.RUBBERY, COLORMODE.COLOR5, true);
                    condition = 30;
                    reward = 5000;
                    break;
                case KEY_ACHIEVEMENT.CraneExpert:
                    progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, GAMEMODE.ARCADE, CONTAINERMODE.MIXED, COLORMODE.COLOR5, true);
                    condition = 30;
                    reward = 5000;
                    break;

                case KEY_ACHIEVEMENT.CargoMaster:
                    progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, GAMEMODE.SURVIVAL, CONTAINERMODE.BASIC, COLORMODE.COLOR3, true);
                    condition = 30;
                    reward = 5000;
                    break;
                case KEY_ACHIEVEMENT.TankMaster:
                    progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, GAMEMODE.SURVIVAL, CONTAINERMODE.EXPLOSIVE, COLORMODE.COLOR3, true);
                    condition = 30;
                    reward = 5000;
                    break;
                case KEY_ACHIEVEMENT.RubberMaster:
                    progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, GAMEMODE.SURVIVAL, CONTAINERMODE.RUBBERY, COLORMODE.COLOR3, true);
                    condition = 30;
                    reward = 5000;
                    break;
                case KEY_ACHIEVEMENT.CraneMaster:
                    progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, GAMEMODE.SURVIVAL, CONTAINERMODE.MIXED, COLORMODE.COLOR3, true);
                    condition = 30;
                    reward = 5000;
                    break;

                case KEY_ACHIEVEMENT.CargoVirtuoso:
                    progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, GAMEMODE.SURVIVAL, CONTAINERMODE.BASIC, COLORMODE.COLOR5, true);
                    condition = 30;
                    reward = 5000;
                    break;
                case KEY_ACHIEVEMENT.TankVirtuoso:
                    progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, GAMEMODE.SURVIVAL, CONTAINERMODE.EXPLOSIVE, COLORMODE.COLOR5, true);
                    condition = 30;
                    reward = 5000;
                    break;
                case KEY_ACHIEVEMENT.RubberVirtuoso:
                    progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, GAMEMODE.SURVIVAL, CONTAINERMODE.RUBBERY, COLORMODE.COLOR5, true);
                    condition = 30;
                    reward = 5000;
                    break;
                case KEY_ACHIEVEMENT.CraneVirtuoso:
                    progress = save.GetDataToValue<int>(UserData.DATATYPE.DropCount, GAMEMODE.SURVIVAL, CONTAINERMODE.MIXED, COLORMODE.COLOR5, true);
                    condition = 30;
                    reward = 5000;
                    break;

                case KEY_ACHIEVEMENT.cRANGOD:

                    // Sums the best score of every combination in the ranges ARCADE to SURVIVAL,
                    // BASIC to MIXED and COLOR3 to COLOR5. The loops step by enum value, so every
                    // value between those members is included.
                    int realTotalScore = 0;
                    for (GAMEMODE g = GAMEMODE.ARCADE; g < GAMEMODE.SURVIVAL + 1; g++)
                    {
                        for (CONTAINERMODE c = CONTAINERMODE.BASIC; c < CONTAINERMODE.MIXED + 1; c++)
                        {
                            for (COLORMODE o = COLORMODE.COLOR3; o < COLORMODE.COLOR5 + 1; o++)
                            {
                                realTotalScore += save.GetDataToValue<int>(UserData.DATATYPE.BestScore, g, c, o, true);
                            }
                        }
                    }

                    // Progress adds the reward total from a nested AddAchievementScore(true), made
                    // through GD.achievement, to the score sum. For example, best scores of 300000
                    // plus 125000 in rewards give 425000, which meets the 420000 condition.
                    int AchievementScore = GD.achievement.AddAchievementScore(true);
                    progress = realTotalScore + AchievementScore;
                    condition = 420000;
                    reward = 10000;
                    break;

                // Each remaining case reads one saved PROGRESS counter.
                case KEY_ACHIEVEMENT.doItAgain:
                    // game over 30회
                    progress = save.GetDataToValue<int>(UserData.PROGRESS.GameOver);
                    condition = 30;
                    reward = 5000;
                    break;
                case KEY_ACHIEVEMENT.purist:
                    // no item clear
                    progress = save.GetDataToValue<int>(UserData.PROGRESS.NoItem);
                    condition = 1;
                    reward = 10000;
                    break;
                case KEY_ACHIEVEMENT.LuckyDraw:
                    // lucky 사용 20회
                    progress = save.GetDataToValue<int>(UserData.PROGRESS.Lucky);
                    condition = 20;
                    reward = 5000;
                    break;
                case KEY_ACHIEVEMENT.mediator:
                    // mediator 사용 20회
                    progress = save.GetDataToValue<int>(UserData.PROGRESS.Mediator);
                    condition = 20;
                    reward = 5000;
                    break;
                case KEY_ACHIEVEMENT.blindfold:
                    // blind 사용 30회
                    progress = save.GetDataToValue<int>(UserData.PROGRESS.CountBlind);
                    condition = 30;
                    reward = 5000;
                    break;
                case KEY_ACHIEVEMENT.TotheMoon:
                    // 높이 2000
                    progress = save.GetDataToValue<int>(Quadavik.SaveSystem.UserData.PROGRESS.MaxHeight);
                    condition = 2000;
                    reward = 5000;
                    break;
                case KEY_ACHIEVEMENT.poker:
                    // normal 200개
                    progress = save.GetDataToValue<int>(UserData.PROGRESS.CountNor);
                    condition = 200;
                    reward = 5000;
                    break;
                case KEY_ACHIEVEMENT.demolition:
                    // Explosive 50개
                    progress = save.GetDataToValue<int>(UserData.PROGRESS.CountExp);
                    condition = 50;
                    reward = 5000;
                    break;
                case KEY_ACHIEVEMENT.extractor:
                    // Rubber 50개 
                    progress = save.GetDataToValue<int>(UserData.PROGRESS.CountRub);
                    condition = 50;
                    reward = 5000;
                    break;
                case KEY_ACHIEVEMENT.Thatwasclose:
                    // 타임 차이 10
                    progress = save.GetDataToValue<int>(UserData.PROGRESS.MinTime);
                    condition = 10;
                    reward = 5000;
                    break;
                case KEY_ACHIEVEMENT.Thatwasenough:
                    progress = save.GetDataToValue<int>(UserData.PROGRESS.MaxTime);
                    condition = 20;
                    reward = 5000;
                    break;

                // Any other key gets progress 0 against condition 1, so AddAchievementScore never
                // unlocks it and it adds 0 to the reward total.
                default:
                    progress = 0;
                    condition = 1;
                    reward = 0;
                    break;
            }
        }

        /// <summary>
        /// Runs the full condition check and returns one of its three values; a type outside the
        /// three cases returns 0. For cRANGOD, this includes the side effects of that check.
        /// </summary>
        public int GetCondition(KEY_ACHIEVEMENT key, CONDITION type)
        {
            int progress = 0;
            int condition = 0;
            int reward = 0;
            CheckAchievementCondition(key, out progress, out condition, out reward);

            int result = 0;
            switch (type)
            {
                case CONDITION.Progress:
                    result = progress;
                    break;
                case CONDITION.Condition:
                    result = condition;
                    break;
                case CONDITION.reward:
                    result = reward;
                    break;
            }

            return result;
        }

        // 미션을 달성하기 전에 이루어진 결과를 저장
        public void RecordProgress(Quadavik.SaveSystem.UserData.PROGRESS key, int value, bool isUpdate = false)
        {
            // A key's first use seeds the buffer from its saved value, so later additions and
            // comparisons build on the stored total.
            if (!recordProgress.ContainsKey(key))
            {
                recordProgress.Add(key, save.GetDataToValue<int>(key));
            }

            // With isUpdate the buffer keeps a best value instead of adding: the smallest for
            // MinTime and the largest for any other key. For example, with MaxHeight saved at
            // 1500, a value of 1800 replaces it and 1200 is ignored.
            if (isUpdate)
            {
                // A minimum of 0 is the saved default: no time recorded yet.
                if (key == UserData.PROGRESS.MinTime)
                {
                    if (recordProgress[key] > value || recordProgress[key] == 0)
                    {
                        recordProgress[key] = value;
                    }
                }
                else
                {
                    if (recordProgress[key] < value)
                    {
                        recordProgress[key] = value;
                    }
                }
            }
            else
            {
                // Counters accumulate: with CountExp saved at 10, recording 3 leaves 13 to be
                // written at the next AddAchievementScore.
                recordProgress[key] += value;
            }
        }

    }
}
