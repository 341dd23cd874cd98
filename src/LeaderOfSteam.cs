/*
 * Implements the leaderboard backend on Steam. Login starts the Steam API, prepares one CallResult
 * holder per kind of asynchronous request, and pumps Steam callbacks every frame so that their
 * handlers can run. Record and DownloadFromServer each first look up a board by the key from
 * GetKey, then chain a second request from inside the find handler. The handlers signal completion
 * only by clearing the base-class flags isRecording and isDownloading, which the base coroutines
 * and guards poll, so every exit path of a handler has to clear its flag.
 */
using UnityEngine;
using System.Collections;

using Quadavik;
using Quadavik.LeaderboardSystem;
using System.Collections.Generic;
using Steamworks;

public class LeaderOfSteam : LeaderSystem
{
    /// <summary>
    /// Own Steam ID, compared against each downloaded entry to mark the player's row.
    /// </summary>
    CSteamID userID;
    CallResult<LeaderboardScoreUploaded_t> call_Upload;
    CallResult<LeaderboardFindResult_t> call_Find;
    CallResult<LeaderboardScoresDownloaded_t> call_Download;

    protected override void Login()
    {
        bool isInitialized = false;
        // When initialisation fails, the holders stay null and no callback pump runs. The
        // achievement component and OnAwake(false) still run, so the base class never sets isInit
        // and its guarded calls do nothing.
        if (SteamAPI.Init())
        {      
            call_Upload = new CallResult<LeaderboardScoreUploaded_t>();
            call_Find = new CallResult<LeaderboardFindResult_t>();
            call_Download = new CallResult<LeaderboardScoresDownloaded_t>();

            userID = SteamUser.GetSteamID();
            StartCoroutine(Updates());

            isInitialized = true;
        }

        Quadavik.Achievement.Steam_.AchieveOfSteam ach = gameObject.AddComponent<Quadavik.Achievement.Steam_.AchieveOfSteam>();
        ach.isNetworking = isInitialized;

        OnAwake(isInitialized);

    }

    protected override void Record(bool isHandMode, int score, bool isTotal = false)
    {
        // Two-step chain: find the board named by the mode key, then upload into it with
        // keep-best, so Steam keeps the higher of the stored and new scores. isRecording is
        // cleared on every exit, because otherwise RecordScore and UpdateLeaderboard in the base
        // class would stay blocked.
        call_Find.Set(SteamUserStats.FindLeaderboard(GetKey(isHandMode, isTotal)), (callback, bIOFailure) =>
        {
            if (callback.m_bLeaderboardFound == 0 || bIOFailure)
            {
                Debug.Log("[Steam] Failed to request recoards.");
                isRecording = false;
                return;
            }
            LeaderData data = new LeaderData(score);
            SteamLeaderboard_t handle = callback.m_hSteamLeaderboard;
            // The details payload is the [container, color] pair from CustomData_int, which
            // GetExtra reads back on download.
            SteamAPICall_t call = SteamUserStats.UploadLeaderboardScore(handle, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest,
                data.score, data.CustomData_int(), data.customCount);
            call_Upload.Set(call, (uploadResult, uploadIOFailure) =>
            {
                isRecording = false;
                if (uploadResult.m_bSuccess == 0 || uploadIOFailure)
                {
                    Debug.Log("[Steam] Failed register to Leaderboard : Is not Best Score.");
                    return;
                }
                Debug.Log("[Steam] Registered successfully.");
                // Refreshes the cached lists after an upload without opening the board.
                UpdateLeaderboard();                    
            });
        });
    }

    protected override void DownloadFromServer(bool isHandMode, bool isRegion, bool isTotal = false)
    {
        call_Find.Set(SteamUserStats.FindLeaderboard(GetKey(isHandMode, isTotal)), (callback, bIOFailure) =>
        {
            if (callback.m_bLeaderboardFound == 0 || bIOFailure)
            {
                Debug.Log("[Steam] Can't find Leaderboard. Is registered?");
                isDownloading = false;
                return;
            }
            SteamLeaderboard_t handle = callback.m_hSteamLeaderboard;
            // isRegion selects friends-only entries; otherwise global ranks 1 to maxShowCount are
            // requested.
            ELeaderboardDataRequest dataRequest = (isRegion) ? ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends : ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal;
            SteamAPICall_t call = SteamUserStats.DownloadLeaderboardEntries(handle, dataRequest, 1, maxShowCount);
            call_Download.Set(call, (downloadResult, downloadIOFailure) =>
            {
                if (!downloadIOFailure)
                {

                    List<LeaderData> datas = GetLeaderData(GD.GetModeIndexForLeaderboard(false), isRegion);

                    // The cached list, taken through GetLeaderData with the non-total mode index,
                    // is emptied before refilling, so a download replaces entries rather than
                    // appending them. On I/O failure the list is left untouched.
                    datas.Clear();

                    LeaderboardEntry_t entry;
                    for (int i = 0; i < downloadResult.m_cEntryCount; i++)
                    {
                        LeaderData newData = new LeaderData();
                        // A fresh two-element buffer per entry, filled with that entry's uploaded
                        // details.
                        int[] extra = newData.CustomData_int();
                        SteamUserStats.GetDownloadedLeaderboardEntry(downloadResult.m_hSteamLeaderboardEntries, i, out entry, extra, extra.Length);

                        bool isMine = (userID == entry.m_steamIDUser);

                        datas.Add(new LeaderData(SteamFriends.GetFriendPersonaName(new CSteamID(entry.m_steamIDUser.m_SteamID)), entry.m_nScore, GetExtra<CONTAINERMODE>(LeaderData.EXTRA.Container, extra),
                            GetExtra<COLORMODE>(LeaderData.EXTRA.Color, extra), isMine));

                        if (isMine)
                        {
                            // myScore ends as the score of the last entry that belongs to this
                            // user, and keeps its earlier value when no such entry is in the
                            // range.
                            myScore = entry.m_nScore;
                        }
                    }
                }
                else
                {
                    Debug.LogError("FAIL : Download Leaderboard");
                }
                // Cleared in both outcomes so that the base Download coroutine stops waiting.
                isDownloading = false;
            });
        });
    }
    
    /// <summary>
    /// Turns a stored int back into an enum through its decimal text; for example, data[Color] = 2
    /// parses "2" into the COLORMODE value 2.
    /// </summary>
    private T GetExtra<T>(LeaderData.EXTRA type, int[] data)
    {
        return (T)System.Enum.Parse(typeof(T), data[(int)type].ToString());
    }

    /// <summary>
    /// Callback pump started by Login; it runs once per frame for the life of the component, and
    /// CallResult handlers fire only from inside RunCallbacks.
    /// </summary>
    IEnumerator Updates()
    {
        while (true)
        {
            SteamAPI.RunCallbacks();
            yield return null;
        }
    }
}
