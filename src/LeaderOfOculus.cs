/*
 * Connects the leaderboard system to the Oculus Platform. Login initializes the SDK, stores the
 * logged-in user's ID, checks entitlement, and only then adds the achievement component and calls
 * OnAwake. Record writes a score to the board chosen by GetKey and, when the platform reports that
 * the board changed, refreshes it through UpdateLeaderboard. DownloadFromServer requests the top
 * maxShowCount entries of seventeen fixed boards. Each reply goes through OnReceiveLeaderboardData
 * into its own worldData slot, which marks the local player's rows against the stored ID and reads
 * container and color modes back through GetExtra.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Quadavik;
using Quadavik.LeaderboardSystem;
using Quadavik.Achievement.Oculus_;

public class LeaderOfOculus : LeaderSystem {

    /// <summary>
    /// Platform ID of the logged-in user, set in Login's callback and holding 0 until then.
    /// OnReceiveLeaderboardData compares each entry's user ID with it to find the local player's
    /// rows.
    /// </summary>
    ulong userID;

    protected override void Login()
    {
        // The SDK is initialized before any request, since the user, entitlement and leaderboard
        // calls below all go through it.
        Oculus.Platform.Core.Initialize();
        Debug.Log("[Oculus] Login called");
        // All setup after login happens inside this callback, so OnAwake runs only after the
        // platform has answered the user request.
        Oculus.Platform.Users.GetLoggedInUser().OnComplete(delegate (Oculus.Platform.Message<Oculus.Platform.Models.User> msg)
        {
            try
            {
                // Reading msg.Data is inside the try, so an exception here lands in the catch
                // below, which starts the system offline. The entitlement callback runs later and
                // is outside this try.
                userID = msg.Data.ID;
                Oculus.Platform.Entitlements.IsUserEntitledToApplication().OnComplete(delegate (Oculus.Platform.Message msg2)
                {
                    // The entitlement result is stored in GD.isEntitlementChecked either way. In
                    // both branches the achievement component is then added with networking on,
                    // and OnAwake gets true.
                    if (!msg2.IsError)
                    {
                        GD.isEntitlementChecked = true;
                        Debug.Log("[Oculus] Oculus Leaderboards Init");
                    }
                    else
                    {
                        GD.isEntitlementChecked = false;
                        Debug.LogWarning("[Oculus] Oculus Leaderboards Init Error1");
                    }

                    // Processes any platform responses still queued before setup continues.
                    Oculus.Platform.Request.RunCallbacks();

                    AchieveOfOculus ac = gameObject.AddComponent<AchieveOfOculus>();
                    ac.isNetworking = true;

                    OnAwake(true);
                });
            }
            catch
            {
                // Fallback path: the achievement component is still added, but isNetworking stays
                // false and OnAwake gets false.
                Debug.LogWarning("[Oculus] Oculus Leaderboards Init Error2");
                // load When oculus find error
                AchieveOfOculus ac = gameObject.AddComponent<AchieveOfOculus>();
                OnAwake(false);
            }
        });
    }

    /// <summary>
    /// The entry is built from the score alone. The custom bytes from LeaderData are sent as the
    /// entry's extra data, which GetExtra later reads back as container and color mode.
    /// </summary>
    protected override void Record(bool isHandMode, int score, bool isTotal = false)
    {
        LeaderData entry = new LeaderData(score);

        // to disable the auto update
        bool UpdateIfBest = false;
        
        // The board name comes from GetKey with the hand-mode and total flags. The callback below
        // runs once the platform replies.
        Oculus.Platform.Leaderboards.WriteEntry(GetKey(isHandMode, isTotal), entry.score, entry.CustomData_Byte(), UpdateIfBest).OnComplete(delegate (Oculus.Platform.Message msg)
        {
            // Cleared on every reply, whether it succeeded or failed.
            isRecording = false;
            if (!msg.IsError)
            {
                // True only when the platform reports that the stored entry changed. In that case
                // the board is reloaded through UpdateLeaderboard(false); otherwise nothing is
                // refreshed.
                bool updated = msg.GetLeaderboardDidUpdate();
                if (updated)
                {
                    Debug.Log("[LeaderOculus] Registered successfully.");
                    UpdateLeaderboard(false);
                }
                else
                {
                    Debug.Log("[LeaderOculus] Failed register to Leaderboard : Is not Best Score.");
                }
            }
            else
            {
                Debug.Log("[LeaderOculus] Failed register to Leaderboard : Network error or something.");
                Debug.Log(msg.GetError().Message);
            }
        });
    }

    /// <summary>
    /// Turns one board's reply into LeaderData rows in the order received, which is top-first
    /// because every request starts at Top.
    /// </summary>
    void OnReceiveLeaderboardData(Oculus.Platform.Message<Oculus.Platform.Models.LeaderboardEntryList> msg, int dataIndex)
    {
        if (!msg.IsError)
        {
            List<LeaderData> data = new List<LeaderData>();
            for (int i = 0; i < msg.Data.Count; i++)
            {
                bool isMine;
                // An entry belongs to the local player when its user ID equals the ID stored at
                // login. That row's score also becomes myScore, cast to int.
                isMine = msg.Data[i].User.ID == userID;
                data.Add(new LeaderData(
                    msg.Data[i].User.OculusID,
                    (int)(msg.Data[i].Score),
                    GetExtra<CONTAINERMODE>(LeaderData.EXTRA.Container, msg.Data[i]),
                    GetExtra<COLORMODE>(LeaderData.EXTRA.Color, msg.Data[i]),
                    isMine
                    ));
                if (isMine)
                {
                    myScore = (int)(msg.Data[i].Score);
                }
            }

            // The slot is replaced only on success; after an error, the list previously stored at
            // dataIndex remains.
            worldData[dataIndex] = data;
        }
        else
        {
            Debug.LogError("FAIL : Download Leaderboard");
            Debug.Log(msg.GetError().Message);
        }

        // Cleared by every reply, success or error.
        isDownloading = false;
    }

    /// <summary>
    /// Sends all seventeen requests at once, each for the top maxShowCount entries of a fixed
    /// board. Replies may arrive in any order, so the index passed to OnReceiveLeaderboardData pins
    /// each one to its slot: Hand_Total to 0, Hand_1-1 through 1-4 to 1–4, the 2-x boards to 5–8,
    /// the 3-x boards to 9–12 and the 4-x boards to 13–16.
    /// </summary>
    protected override void DownloadFromServer(bool isHandMode, bool isRegion, bool isTotal = false)
    {
        Debug.Log("[LeaderOculus] DownloadFromServer : " + isHandMode + " : " + isRegion + " : " + isTotal);
        Oculus.Platform.Leaderboards.GetEntries("Hand_Total", maxShowCount, Oculus.Platform.LeaderboardFilterType.None, Oculus.Platform.LeaderboardStartAt.Top).OnComplete(delegate (Oculus.Platform.Message<Oculus.Platform.Models.LeaderboardEntryList> msg)
        {
            OnReceiveLeaderboardData(msg, 0);
        });

        Oculus.Platform.Leaderboards.GetEntries("Hand_1-1", maxShowCount, Oculus.Platform.LeaderboardFilterType.None, Oculus.Platform.LeaderboardStartAt.Top).OnComplete(delegate (Oculus.Platform.Message<Oculus.Platform.Models.LeaderboardEntryList> msg)
        {
            OnReceiveLeaderboardData(msg, 1);
        });
        Oculus.Platform.Leaderboards.GetEntries("Hand_1-2", maxShowCount, Oculus.Platform.LeaderboardFilterType.None, Oculus.Platform.LeaderboardStartAt.Top).OnComplete(delegate (Oculus.Platform.Message<Oculus.Platform.Models.LeaderboardEntryList> msg)
        {
            OnReceiveLeaderboardData(msg, 2);
        });
        Oculus.Platform.Leaderboards.GetEntries("Hand_1-3", maxShowCount, Oculus.Platform.LeaderboardFilterType.None, Oculus.Platform.LeaderboardStartAt.Top).OnComplete(delegate (Oculus.Platform.Message<Oculus.Platform.Models.LeaderboardEntryList> msg)
        {
            OnReceiveLeaderboardData(msg, 3);
        });
        Oculus.Platform.Leaderboards.GetEntries("Hand_1-4", maxShowCount, Oculus.Platform.LeaderboardFilterType.None, Oculus.Platform.LeaderboardStartAt.Top).OnComplete(delegate (Oculus.Platform.Message<Oculus.Platform.Models.LeaderboardEntryList> msg)
        {
            OnReceiveLeaderboardData(msg, 4);
        });

        Oculus.Platform.Leaderboards.GetEntries("Hand_2-1", maxShowCount, Oculus.Platform.LeaderboardFilterType.None, Oculus.Platform.LeaderboardStartAt.Top).OnComplete(delegate (Oculus.Platform.Message<Oculus.Platform.Models.LeaderboardEntryList> msg)
        {
            OnReceiveLeaderboardData(msg, 5);
        });
        Oculus.Platform.Leaderboards.GetEntries("Hand_2-2", maxShowCount, Oculus.Platform.LeaderboardFilterType.None, Oculus.Platform.LeaderboardStartAt.Top).OnComplete(delegate (Oculus.Platform.Message<Oculus.Platform.Models.LeaderboardEntryList> msg)
        {
            OnReceiveLeaderboardData(msg, 6);
        });
        Oculus.Platform.Leaderboards.GetEntries("Hand_2-3", maxShowCount, Oculus.Platform.LeaderboardFilterType.None, Oculus.Platform.LeaderboardStartAt.Top).OnComplete(delegate (Oculus.Platform.Message<Oculus.Platform.Models.LeaderboardEntryList> msg)
        {
            OnReceiveLeaderboardData(msg, 7);
        });
        Oculus.Platform.Leaderboards.GetEntries("Hand_2-4", maxShowCount, Oculus.Platform.LeaderboardFilterType.None, Oculus.Platform.LeaderboardStartAt.Top).OnComplete(delegate (Oculus.Platform.Message<Oculus.Platform.Models.LeaderboardEntryList> msg)
        {
            OnReceiveLeaderboardData(msg, 8);
        });

        Oculus.Platform.Leaderboards.GetEntries("Hand_3-1", maxShowCount, Oculus.Platform.LeaderboardFilterType.None, Oculus.Platform.LeaderboardStartAt.Top).OnComplete(delegate (Oculus.Platform.Message<Oculus.Platform.Models.LeaderboardEntryList> msg)
        {
            OnReceiveLeaderboardData(msg, 9);
        });
        Oculus.Platform.Leaderboards.GetEntries("Hand_3-2", maxShowCount, Oculus.Platform.LeaderboardFilterType.None, Oculus.Platform.LeaderboardStartAt.Top).OnComplete(delegate (Oculus.Platform.Message<Oculus.Platform.Models.LeaderboardEntryList> msg)
        {
            OnReceiveLeaderboardData(msg, 10);
        });
        Oculus.Platform.Leaderboards.GetEntries("Hand_3-3", maxShowCount, Oculus.Platform.LeaderboardFilterType.None, Oculus.Platform.LeaderboardStartAt.Top).OnComplete(delegate (Oculus.Platform.Message<Oculus.Platform.Models.LeaderboardEntryList> msg)
        {
            OnReceiveLeaderboardData(msg, 11);
        });
        Oculus.Platform.Leaderboards.GetEntries("Hand_3-4", maxShowCount, Oculus.Platform.LeaderboardFilterType.None, Oculus.Platform.LeaderboardStartAt.Top).OnComplete(delegate (Oculus.Platform.Message<Oculus.Platform.Models.LeaderboardEntryList> msg)
        {
            OnReceiveLeaderboardData(msg, 12);
        });

        Oculus.Platform.Leaderboards.GetEntries("Hand_4-1", maxShowCount, Oculus.Platform.LeaderboardFilterType.None, Oculus.Platform.LeaderboardStartAt.Top).OnComplete(delegate (Oculus.Platform.Message<Oculus.Platform.Models.LeaderboardEntryList> msg)
        {
            OnReceiveLeaderboardData(msg, 13);
        });
        Oculus.Platform.Leaderboards.GetEntries("Hand_4-2", maxShowCount, Oculus.Platform.LeaderboardFilterType.None, Oculus.Platform.LeaderboardStartAt.Top).OnComplete(delegate (Oculus.Platform.Message<Oculus.Platform.Models.LeaderboardEntryList> msg)
        {
            OnReceiveLeaderboardData(msg, 14);
        });
        Oculus.Platform.Leaderboards.GetEntries("Hand_4-3", maxShowCount, Oculus.Platform.LeaderboardFilterType.None, Oculus.Platform.LeaderboardStartAt.Top).OnComplete(delegate (Oculus.Platform.Message<Oculus.Platform.Models.LeaderboardEntryList> msg)
        {
            OnReceiveLeaderboardData(msg, 15);
        });
        Oculus.Platform.Leaderboards.GetEntries("Hand_4-4", maxShowCount, Oculus.Platform.LeaderboardFilterType.None, Oculus.Platform.LeaderboardStartAt.Top).OnComplete(delegate (Oculus.Platform.Message<Oculus.Platform.Models.LeaderboardEntryList> msg)
        {
            OnReceiveLeaderboardData(msg, 16);
        });
    }

    // get extra data
    T GetExtra<T>(LeaderData.EXTRA type, Oculus.Platform.Models.LeaderboardEntry data)
    {        
        // Takes the byte at the position given by the EXTRA value, writes it as a decimal string
        // and parses that into the enum. For example, a byte of 2 gives the T member whose value
        // is 2.
        return (T)Enum.Parse(typeof(T), data.ExtraData[(int)type].ToString());
    }
}
