/*
 * Shared leaderboard logic that a platform subclass plugs into by implementing Login, Record and
 * DownloadFromServer. Awake calls Login, and the subclass must call OnAwake with the login result;
 * only a successful login allocates the cached lists, starts the input loop and sets isInit. Three
 * public flags coordinate uploads and downloads. RecordScore and UpdateLeaderboard start only when
 * neither isUpdating nor isRecording is set, the subclass clears isRecording and isDownloading
 * when its requests finish, and the Download and _Open coroutines wait on those flags before
 * showing the Leaderboard component on the same GameObject.
 */
using UnityEngine;
using System.Collections;
using Quadavik;
using Quadavik.Controller;
using Quadavik.Game;
using System.Collections.Generic;

namespace Quadavik.LeaderboardSystem
{
    public abstract class LeaderSystem : MonoBehaviour
    {
        protected const int MAX_MODECOUNT = 8;
        const string KEY_GAMEPAD = "Crane_";
        const string KEY_HANDMODE = "Hand_";
        /// <summary>
        /// Cached rows per mode index, filled by the subclass's downloads; regionData is the
        /// friends view and worldData the global one.
        /// </summary>
        public List<LeaderData>[] regionData;
        public List<LeaderData>[] worldData;
        public Leaderboard board;
        protected GameData GD;
        /// <summary>
        /// Upper rank limit for downloads, set to 500 in StartLeaderSystem.
        /// </summary>
        protected int maxShowCount;
        protected int myScore;
        public bool isUpdating = false;
        public bool isRecording = false;
        public bool isDownloading = false;
        /// <summary>
        /// Set only after a successful login; it guards uploads, downloads and Refresh.
        /// </summary>
        bool isInit = false;
        /// <summary>
        /// Looked up again on each scene load; Download uses it to skip showing the board on the
        /// main menu.
        /// </summary>
        MenuManager MM;

        Transform parent;
        bool isOpen = false;
        /// <summary>
        /// Chooses which cached list Open and Switch show; true means regionData.
        /// </summary>
        bool isShowRegion = false;

        protected abstract void Login();
        protected abstract void Record(bool isHandMode, int score, bool isTotal = false);
        protected abstract void DownloadFromServer(bool isHandMode, bool isRegion, bool isTotal = false);

        #region Key maker & getter
        /// <summary>
        /// Builds the board name from the current game data: a prefix for the input style, then
        /// either "Total" or "&lt;container&gt;-&lt;colour&gt;" with 1-based numbers, where
        /// survival colours are shifted by COLORMODE.Count. For example, gamepad in arcade with
        /// container index 0 and colour index 1 gives "Crane_1-2".
        /// </summary>
        public string GetKey(bool isHandMode, bool isTotal = false)
        {
            string key = isHandMode ? KEY_HANDMODE : KEY_GAMEPAD;
            if (isTotal)
            {
                key += "Total";
            }
            else
            {
                int modeIndex = GD.gameMode == GAMEMODE.SURVIVAL ? (int)COLORMODE.Count : 0;
                key += ((int)GD.containerMode + 1).ToString() + "-" + ((int)GD.colorMode + 1 + modeIndex).ToString();
            }
            return key;
        }

        /// <summary>
        /// Applies the same key rule to explicitly given modes instead of the current ones.
        /// </summary>
        public string GetKey(bool isHandMode, bool isTotal, GAMEMODE gameMode, CONTAINERMODE containerMode, COLORMODE colorMode)
        {
            string key = isHandMode ? KEY_HANDMODE : KEY_GAMEPAD;
            if (isTotal)
            {
                key += "Total";
            }
            else
            {
                int modeIndex = gameMode == GAMEMODE.SURVIVAL ? (int)COLORMODE.Count : 0;
                key += ((int)containerMode + 1).ToString() + "-" + ((int)colorMode + 1 + modeIndex).ToString();
            }
            return key;
        }
        #endregion
        
        public int Score { get { return myScore; } }

        void Awake()
        {
            Debug.Log("[Leaderboard] Awake");
            GD = GameData.GetInstance;
            board = GetComponent<Leaderboard>();
            // Kept across scenes so that the login and the cached lists survive level changes.
            DontDestroyOnLoad(this.gameObject);
            Login();
        }

        protected void OnAwake(bool isLogin)
        {            
            if (isLogin)
            {
                StartLeaderSystem();
            }
            Debug.Log("[Leaderboard]  OnAwake : " + isLogin);

            // Game data is initialised after the login attempt, whether or not the login
            // succeeded.
            GD.InitGameData();
        }

        void OnLevelWasLoaded(int level)
        {
            MM = FindObjectOfType<MenuManager>();
        }

        void StartLeaderSystem()
        {
            maxShowCount = 500;

            // 17 slots (8 * 2 + 1) per view, indexed by the value from
            // GD.GetModeIndexForLeaderboard.
            regionData = new List<LeaderData>[MAX_MODECOUNT * 2 + 1];
            worldData = new List<LeaderData>[MAX_MODECOUNT * 2 + 1];
            for (int i = 0; i < regionData.Length; i++)
            {
                regionData[i] = new List<LeaderData>();
                worldData[i] = new List<LeaderData>();
            }

            StartCoroutine(_CheckInput());
            board.InitClient();
            isInit = true;
        }

        void OnLevelWasLoaded()
        {
        }
        
        /// <summary>
        /// With no network it skips the request and finishes at once; otherwise it waits each frame
        /// until the subclass clears isDownloading.
        /// </summary>
        IEnumerator Download(bool showAfterDownload = false, bool isTotal = false)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                DownloadFromServer(GD.isHandMode, false, isTotal);
                isDownloading = true;

                while (isDownloading)
                {
                    yield return null;
                }
            }

            // Clearing isUpdating releases the guards in UpdateLeaderboard and RecordScore and the
            // wait in _Open.
            isUpdating = false;

            // The board is never shown from here while the main menu is current, even when
            // showAfterDownload is set.
            if (MM.GetCurrentMenu().name == "Menu_Main")
            {
                yield return null;
            }
            else
            {
                if (showAfterDownload)
                {
                    board.Show(GetLeaderData(GD.GetModeIndexForLeaderboard(isTotal), isShowRegion), isShowRegion, isTotal);
                }
            }
        }

        public void UpdateLeaderboard(bool showAfterDownload = false, bool isTotal = false)
        {
            if (!isUpdating && !isRecording && isInit)
            { 
                isUpdating = true;
                StartCoroutine(Download(showAfterDownload, isTotal));    
            }
        }

        /// <summary>
        /// Sends two scores: the given one to the board for the current modes, and a total to the
        /// "Total" board. The total is the sum of the saved best scores of every game, container
        /// and colour mode combination for the current hand mode, plus the achievement score.
        /// </summary>
        public void RecordScore(int _score)
        {
            if (!isUpdating && !isRecording && isInit)
            {
                isRecording = true;

                int totalScore = 0;
                GameData.KindOfGame kind = new GameData.KindOfGame();
                for (GAMEMODE gameMode = GAMEMODE.ARCADE; gameMode < GAMEMODE.Count; gameMode++)
                {
                    for (CONTAINERMODE containerMode = CONTAINERMODE.BASIC; containerMode < CONTAINERMODE.Count; containerMode++)
                    {
                        for (COLORMODE colorMode = COLORMODE.COLOR3; colorMode < COLORMODE.Count; colorMode++)
                        {
                            kind.Set(gameMode, containerMode, colorMode);
                            totalScore += SaveDataManager.GetInstance.GetDataToValue<int>(SaveSystem.UserData.DATATYPE.BestScore, kind, GD.isHandMode);
                        }
                    }
                }
                print("[Leaderboard] RECORD!! : " + _score + ", Total : " + totalScore);
                totalScore += GD.achievement.AddAchievementScore(false);

                Record(GD.isHandMode, _score, false);
                // Both uploads run under a single isRecording flag, which the subclass clears when
                // a request completes.
                Record(GD.isHandMode, totalScore, true);
            }
        }

        public List<LeaderData> GetLeaderData(int _index, bool isRegion)
        {
            return (isRegion ? regionData[_index] : worldData[_index]);
        }

        public void SetPosition(Transform parent)
        {
            board.SetPosition(parent);
            Close();
        }

        public void Open(bool isTotal = false)
        {
            if(!isOpen)
            {
                isOpen = true;
                 // Started by name so that Close can stop it with StopCoroutine under the same
                 // name; isOpen blocks a second start until _Open ends.
                 StartCoroutine("_Open", isTotal);
            }
        }

        public void Close()
        {
            board.Close();
            isOpen = false;
            // Stops a pending _Open, so the board does not reappear once an update ends.
            StopCoroutine("_Open");
        }

        public void Refresh(bool _isTotal)
        {
            if (!isInit) return;
            // Always shows the global list and leaves isShowRegion unchanged.
            board.Show(GetLeaderData(GD.GetModeIndexForLeaderboard(_isTotal), false), false, _isTotal);
        }

        public void Switch()
        {
            if (board.isActive)
            {
                // Flips between the friends and global views, then reopens the non-total board
                // from the cached list.
                isShowRegion = !isShowRegion;
                GD.audio.PlaySE("snd_Switch", transform.position, 1);
                Open();
            }
        }

        IEnumerator _Open(bool isTotal = false)
        {
            // Waits out any upload or download so that the board shows finished data.
            while (isUpdating || isRecording)
            {
                yield return null;
            }

            if (isInit)
            {
                if (isTotal)
                {
                    // The total board is downloaded fresh each time and shown by Download when the
                    // download ends.
                    UpdateLeaderboard(true, true);
                }
                else
                {
                    board.Show(GetLeaderData(GD.GetModeIndexForLeaderboard(false), isShowRegion), isShowRegion, isTotal);
                }
            }
            else
            {
                // Without a login the board is only made visible, with no rows rebuilt; obj_Error
                // is hidden only by InitClient during a successful start.
                board.Show();
            }

            isOpen = false;
        }

        /// <summary>
        /// Polled every frame but active only while the board is visible: Action3 or the Touch X
        /// button switches the view, and scrolling depends on the input type.
        /// </summary>
        IEnumerator _CheckInput()
        {
            CustomController control = CustomController.GetInstance;
            while (true)
            {
                if (board.isActive)
                {
                    if (InControl.InputManager.ActiveDevice.Action3.WasPressed || OVRInput.GetDown(OVRInput.RawButton.X, OVRInput.Controller.Touch))
                    {
                        Switch();
                    }

                    if (GD.inputType == INPUTTYPE.Remote)
                    {
                        // Remote: holding the trigger or T scrolls every frame in scrollDirection,
                        // so the hold speed-up in UpDown applies.
                        if (OVRInput.Get(OVRInput.Button.PrimaryIndexTrigger) || Input.GetKey(KeyCode.T))
                        {
                            if (board.scrollDirection == 0)
                            {
                                board.UpDown(true);
                            }
                            else if (board.scrollDirection == 1)
                            {
                                board.UpDown(false);
                            }
                        }
                    }

                    if (GD.inputType == INPUTTYPE.Touch)
                    {
                        // Touch: each press of button One or T starts one short burst through
                        // CallUpDownProcess.
                        if (OVRInput.GetDown(OVRInput.Button.One) || Input.GetKeyDown(KeyCode.T))
                        {
                            if (board.scrollDirection == 0)
                            {
                                board.StartCoroutine(board.CallUpDownProcess(true));
                            }
                            else if (board.scrollDirection == 1)
                            {
                                board.StartCoroutine(board.CallUpDownProcess(false));
                            }
                        }
                    }

                    else if (GD.inputType == INPUTTYPE.GamePad)
                    {
                        // Gamepad: the left trigger scrolls down and the left bumper up; the
                        // trigger wins when both are held.
                        if (control.IsPressed(CButton.LeftTrigger))
                        {
                            board.UpDown(false);
                        }
                        else if (control.IsPressed(CButton.LeftBumper))
                        {
                            board.UpDown(true);
                        }
                    }
                }
                yield return null;
            }
        }
    }
}
