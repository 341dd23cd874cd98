// Stand-in for Steamworks.NET (namespace Steamworks): the Steam client and its servers kept in
// memory for the process. Calls return a SteamAPICall_t whose result reaches every CallResult
// Set on it when SteamAPI.RunCallbacks runs (the stand-in also pumps it each frame).
using System;
using System.Collections.Generic;

namespace Steamworks
{
    /// <summary>
    /// Keeps leaderboards and achievements in static collections that last until ClearData. Each
    /// API call works out its result at once and files it under a fresh call id. A CallResult Set
    /// only queues a handler, so a result is seen on the next pump and never inside the call
    /// itself.
    /// </summary>
    public enum ELeaderboardUploadScoreMethod
    {
        k_ELeaderboardUploadScoreMethodNone = 0,
        k_ELeaderboardUploadScoreMethodKeepBest = 1,
        k_ELeaderboardUploadScoreMethodForceUpdate = 2
    }

    public enum ELeaderboardDataRequest
    {
        k_ELeaderboardDataRequestGlobal = 0,
        k_ELeaderboardDataRequestGlobalAroundUser = 1,
        k_ELeaderboardDataRequestFriends = 2,
        k_ELeaderboardDataRequestUsers = 3
    }

    public struct CSteamID : IEquatable<CSteamID>
    {
        public ulong m_SteamID;

        public CSteamID(ulong id) { m_SteamID = id; }

        public bool Equals(CSteamID other) { return m_SteamID == other.m_SteamID; }
        public override bool Equals(object obj) { return obj is CSteamID && Equals((CSteamID)obj); }
        public override int GetHashCode() { return m_SteamID.GetHashCode(); }
        public override string ToString() { return m_SteamID.ToString(); }
        public static bool operator ==(CSteamID a, CSteamID b) { return a.m_SteamID == b.m_SteamID; }
        public static bool operator !=(CSteamID a, CSteamID b) { return a.m_SteamID != b.m_SteamID; }
    }

    public struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;
        public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
    }

    public struct SteamLeaderboard_t
    {
        public ulong m_SteamLeaderboard;
        public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
    }

    public struct SteamLeaderboardEntries_t
    {
        public ulong m_SteamLeaderboardEntries;
        public SteamLeaderboardEntries_t(ulong value) { m_SteamLeaderboardEntries = value; }
    }

    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoreUploaded_t
    {
        public byte m_bSuccess;
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public int m_nScore;
        public byte m_bScoreChanged;
        public int m_nGlobalRankNew;
        public int m_nGlobalRankPrevious;
    }

    public struct LeaderboardScoresDownloaded_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
        public int m_cEntryCount;
    }

    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
        public int m_cDetails;
    }

    public static class SteamAPI
    {
        static bool initialized;

        public static bool Init()
        {
            // Always succeeds and needs no Steam client, unlike Steamworks.NET, whose Init returns
            // false when Steam is not running.
            initialized = true;
            UnityEngine.Debug.Log("[Steamworks] SteamAPI initialized for " + SteamFriends.GetPersonaName());
            return true;
        }

        /// <summary>Hands every finished call's result to the CallResults set on it (after Init).</summary>
        public static void RunCallbacks()
        {
            if (initialized) SteamServer.Dispatch();
        }

        internal static void Reset() { initialized = false; }
    }

    public sealed class CallResult<T>
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        readonly APIDispatchDelegate defaultHandler;

        public CallResult(APIDispatchDelegate func = null) { defaultHandler = func; }

        /// <summary>Waits for the call; each Set gets its own callback, even on the same CallResult.</summary>
        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            APIDispatchDelegate handler = func ?? defaultHandler;
            // Each handler always gets an IO-failure flag of false, while Steamworks.NET can pass
            // true. A second Set here adds a handler, whereas in Steamworks.NET it cancels the
            // call the CallResult was waiting on.
            SteamServer.Wait(hAPICall.m_SteamAPICall, result => { if (handler != null) handler((T)result, false); });
        }
    }

    /// <summary>The servers' data (leaderboards, achievements) and the calls in flight.</summary>
    internal static class SteamServer
    {
        internal class Row
        {
            public ulong user;
            public int score;
            public int[] details;
            public DateTime time;
        }

        internal class Board
        {
            public string name;
            public readonly List<Row> rows = new List<Row>();
        }

        internal static readonly List<Board> boards = new List<Board>();
        internal static readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();
        static readonly Dictionary<ulong, List<LeaderboardEntry_t>> downloads = new Dictionary<ulong, List<LeaderboardEntry_t>>();
        static readonly Dictionary<ulong, List<int[]>> downloadDetails = new Dictionary<ulong, List<int[]>>();
        static readonly Dictionary<ulong, object> finished = new Dictionary<ulong, object>();
        static readonly List<KeyValuePair<ulong, Action<object>>> waiting = new List<KeyValuePair<ulong, Action<object>>>();
        static ulong nextCall = 1;
        static ulong nextDownload = 1;

        internal static CSteamID LocalUser
        {
            get
            {
                // The ID comes from the persona name, not from a signed-in account, so sessions
                // run under the same user name share one leaderboard row.
                string name = SteamFriends.GetPersonaName();
                uint hash = 2166136261;
                foreach (char c in name) { hash ^= c; hash *= 16777619; }
                return new CSteamID(76561197960265728UL + hash);
            }
        }

        internal static SteamAPICall_t Finish(object result)
        {
            ulong id = nextCall++;
            finished[id] = result;
            return new SteamAPICall_t(id);
        }

        internal static void Wait(ulong call, Action<object> handler)
        {
            waiting.Add(new KeyValuePair<ulong, Action<object>>(call, handler));
        }

        internal static void Dispatch()
        {
            // Handlers Set from inside a handler wait for the next pump.
            List<KeyValuePair<ulong, Action<object>>> now = new List<KeyValuePair<ulong, Action<object>>>(waiting);
            waiting.Clear();
            foreach (KeyValuePair<ulong, Action<object>> w in now)
            {
                object result;
                if (!finished.TryGetValue(w.Key, out result)) { waiting.Add(w); continue; }
                try { w.Value(result); }
                catch (Exception e) { UnityEngine.Debug.LogException(e); }
            }
        }

        internal static Board BoardOf(SteamLeaderboard_t handle)
        {
            int i = (int)handle.m_SteamLeaderboard - 1;
            return i >= 0 && i < boards.Count ? boards[i] : null;
        }

        internal static List<Row> Sorted(Board b)
        {
            List<Row> rows = new List<Row>(b.rows);
            rows.Sort((x, y) => y.score != x.score ? y.score.CompareTo(x.score) : x.time.CompareTo(y.time));
            return rows;
        }

        internal static SteamLeaderboardEntries_t Store(List<LeaderboardEntry_t> entries, List<int[]> details)
        {
            ulong id = nextDownload++;
            downloads[id] = entries;
            downloadDetails[id] = details;
            return new SteamLeaderboardEntries_t(id);
        }

        internal static bool Entry(SteamLeaderboardEntries_t h, int index, out LeaderboardEntry_t entry, out int[] details)
        {
            List<LeaderboardEntry_t> list;
            entry = new LeaderboardEntry_t();
            details = null;
            if (!downloads.TryGetValue(h.m_SteamLeaderboardEntries, out list) || index < 0 || index >= list.Count) return false;
            entry = list[index];
            details = downloadDetails[h.m_SteamLeaderboardEntries][index];
            return true;
        }

        internal static void ResetCalls()
        {
            waiting.Clear();
            finished.Clear();
            downloads.Clear();
            downloadDetails.Clear();
        }

        internal static void ClearData()
        {
            boards.Clear();
            achievements.Clear();
        }
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID() { return SteamServer.LocalUser; }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            // Uses the operating system's user name, or "player" when that is empty, instead of a
            // Steam display name.
            string name = Environment.UserName;
            return string.IsNullOrEmpty(name) ? "player" : name;
        }

        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            return steamIDFriend == SteamServer.LocalUser ? GetPersonaName() : "[unknown]";
        }
    }

    public static class SteamUserStats
    {
        /// <summary>Finds the board by name (the game's boards are set up on the server, so every
        /// name is found; a new one starts empty).</summary>
        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            int i = SteamServer.boards.FindIndex(b => b.name == pchLeaderboardName);
            if (i < 0)
            {
                SteamServer.boards.Add(new SteamServer.Board { name = pchLeaderboardName });
                i = SteamServer.boards.Count - 1;
            }
            LeaderboardFindResult_t r = new LeaderboardFindResult_t();
            r.m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)(i + 1));
            r.m_bLeaderboardFound = 1;
            return SteamServer.Finish(r);
        }

        /// <summary>KeepBest keeps the better score; a score that is not better is reported as not
        /// successful (m_bSuccess 0), as the game expects.</summary>
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            LeaderboardScoreUploaded_t r = new LeaderboardScoreUploaded_t();
            r.m_hSteamLeaderboard = hSteamLeaderboard;
            r.m_nScore = nScore;
            SteamServer.Board board = SteamServer.BoardOf(hSteamLeaderboard);
            if (board == null) return SteamServer.Finish(r);

            ulong me = SteamServer.LocalUser.m_SteamID;
            SteamServer.Row row = board.rows.Find(x => x.user == me);
            r.m_nGlobalRankPrevious = row == null ? 0 : SteamServer.Sorted(board).IndexOf(row) + 1;
            bool change = row == null || eLeaderboardUploadScoreMethod != ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest || nScore > row.score;
            if (change)
            {
                if (row == null)
                {
                    row = new SteamServer.Row { user = me };
                    board.rows.Add(row);
                }
                row.score = nScore;
                int n = pScoreDetails == null ? 0 : Math.Max(0, Math.Min(cScoreDetailsCount, pScoreDetails.Length));
                row.details = new int[n];
                if (n > 0) Array.Copy(pScoreDetails, row.details, n);
                row.time = DateTime.UtcNow;
            }
            // Steam reports a KeepBest upload that is not better with m_bSuccess 1 and only
            // m_bScoreChanged 0. This stub sets both to 0.
            r.m_bSuccess = (byte)(change ? 1 : 0);
            r.m_bScoreChanged = (byte)(change ? 1 : 0);
            r.m_nGlobalRankNew = SteamServer.Sorted(board).IndexOf(row) + 1;
            return SteamServer.Finish(r);
        }

        /// <summary>Global: ranks nRangeStart..nRangeEnd (from 1); around user: offsets from the
        /// user's rank; friends: the user only (no friends here).</summary>
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            LeaderboardScoresDownloaded_t r = new LeaderboardScoresDownloaded_t();
            r.m_hSteamLeaderboard = hSteamLeaderboard;
            List<LeaderboardEntry_t> entries = new List<LeaderboardEntry_t>();
            List<int[]> details = new List<int[]>();
            SteamServer.Board board = SteamServer.BoardOf(hSteamLeaderboard);
            if (board != null)
            {
                List<SteamServer.Row> rows = SteamServer.Sorted(board);
                ulong me = SteamServer.LocalUser.m_SteamID;
                int mine = rows.FindIndex(x => x.user == me);
                for (int i = 0; i < rows.Count; i++)
                {
                    int rank = i + 1;
                    bool take;
                    switch (eLeaderboardDataRequest)
                    {
                        case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal:
                            take = rank >= nRangeStart && rank <= nRangeEnd;
                            break;
                        case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser:
                            take = mine >= 0 && i - mine >= nRangeStart && i - mine <= nRangeEnd;
                            break;
                        default:
                            take = rows[i].user == me;
                            break;
                    }
                    if (!take) continue;
                    LeaderboardEntry_t e = new LeaderboardEntry_t();
                    e.m_steamIDUser = new CSteamID(rows[i].user);
                    e.m_nGlobalRank = rank;
                    e.m_nScore = rows[i].score;
                    e.m_cDetails = rows[i].details.Length;
                    entries.Add(e);
                    details.Add((int[])rows[i].details.Clone());
                }
            }
            r.m_hSteamLeaderboardEntries = SteamServer.Store(entries, details);
            r.m_cEntryCount = entries.Count;
            return SteamServer.Finish(r);
        }

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            int[] details;
            if (!SteamServer.Entry(hSteamLeaderboardEntries, index, out pLeaderboardEntry, out details)) return false;
            if (pDetails != null)
            {
                int n = Math.Min(details.Length, Math.Min(cDetailsMax, pDetails.Length));
                Array.Copy(details, pDetails, n);
            }
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            bool done;
            pbAchieved = SteamServer.achievements.TryGetValue(pchName, out done) && done;
            // Returns true even for a name that was never set, while Steam returns false for an
            // unknown achievement or when stats were not requested first. SetAchievement here
            // likewise always succeeds.
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            SteamServer.achievements[pchName] = true;
            return true;
        }

        /// <summary>
        /// Does nothing and reports success. The achievements already sit in memory, and unlike
        /// Steam no UserStatsStored_t callback is queued.
        /// </summary>
        public static bool StoreStats() { return true; }
    }
}
