// Stand-in for the Oculus Platform SDK (namespace Oculus.Platform): the Oculus store and its
// servers kept in memory for the process. Requests are answered when Request.RunCallbacks runs
// (the stand-in pumps it each frame, as the platform's runner object does). The licence
// (entitlement) check always answers with an error: this copy is not bought through the store.
using System;
using System.Collections.Generic;
using Oculus.Platform.Models;

namespace Oculus.Platform
{
    public enum LeaderboardFilterType { None, Friends, Unknown }

    public enum LeaderboardStartAt { Top, CenteredOnViewer, CenteredOnViewerOrTop, Unknown }

    public class Error
    {
        public readonly int Code;
        public readonly string Message;

        internal Error(int code, string message)
        {
            Code = code;
            Message = message;
        }
    }

    public class Message
    {
        public delegate void Callback(Message message);

        readonly Error error;
        internal bool leaderboardDidUpdate;

        public bool IsError { get { return error != null; } }

        internal Message(Error error) { this.error = error; }

        public Error GetError() { return error; }

        /// <summary>For a leaderboard write: whether the board now holds the written score.</summary>
        public bool GetLeaderboardDidUpdate() { return leaderboardDidUpdate; }
    }

    public class Message<T> : Message
    {
        public new delegate void Callback(Message<T> message);

        public T Data { get; private set; }

        internal Message(T data, Error error) : base(error) { Data = data; }
    }

    public class Request
    {
        static readonly Queue<Request> pending = new Queue<Request>();

        internal Message response;
        internal Action<Message> handler;

        internal Request(Message response)
        {
            this.response = response;
            pending.Enqueue(this);
        }

        public Request OnComplete(Message.Callback callback)
        {
            handler = m => callback(m);
            return this;
        }

        /// <summary>Delivers every answer that has arrived to its OnComplete callback.</summary>
        public static void RunCallbacks()
        {
            while (pending.Count > 0)
            {
                Request r = pending.Dequeue();
                if (r.handler == null) continue;
                try { r.handler(r.response); }
                catch (Exception e) { UnityEngine.Debug.LogException(e); }
            }
        }

        internal static void ClearPending() { pending.Clear(); }
    }

    public class Request<T> : Request
    {
        internal Request(Message<T> response) : base(response) { }

        public Request<T> OnComplete(Message<T>.Callback callback)
        {
            handler = m => callback((Message<T>)m);
            return this;
        }
    }

    public static class Core
    {
        static bool initialized;

        /// <summary>
        /// Requests in this stub are answered whether or not Initialize has run, whereas the
        /// Platform SDK needs Core to be initialized before its requests work.
        /// </summary>
        public static void Initialize(string appId = null)
        {
            initialized = true;
            UnityEngine.Debug.Log("[Oculus.Platform] Core initialized" + (appId != null ? " for app " + appId : ""));
        }

        internal static void Reset() { initialized = false; }
    }

    /// <summary>The servers' data: the local user, leaderboards and achievements.</summary>
    internal static class Server
    {
        internal class Row
        {
            public ulong userId;
            public long score;
            public byte[] extra;
            public DateTime time;
        }

        internal static readonly Dictionary<string, List<Row>> boards = new Dictionary<string, List<Row>>();
        internal static readonly Dictionary<string, AchievementProgress> achievements = new Dictionary<string, AchievementProgress>();

        static User localUser;

        internal static User LocalUser
        {
            get
            {
                if (localUser == null)
                {
                    // The ID is a hash of the machine's account name, or of "player" when that
                    // name is empty, so it stays the same for that name across runs. It is not an
                    // ID from an Oculus account.
                    string name = Environment.UserName;
                    if (string.IsNullOrEmpty(name)) name = "player";
                    ulong hash = 14695981039346656037UL;
                    foreach (char c in name) { hash ^= c; hash *= 1099511628211UL; }
                    localUser = new User(hash, name);
                }
                return localUser;
            }
        }

        internal static List<Row> Board(string name)
        {
            List<Row> rows;
            if (!boards.TryGetValue(name, out rows)) boards[name] = rows = new List<Row>();
            return rows;
        }

        internal static void Clear()
        {
            boards.Clear();
            achievements.Clear();
        }
    }

    public static class Users
    {
        public static Request<User> GetLoggedInUser()
        {
            return new Request<User>(new Message<User>(Server.LocalUser, null));
        }
    }

    public static class Entitlements
    {
        /// <summary>The licence check. This copy is not entitled through the store, so the answer
        /// is always an error.</summary>
        public static Request IsUserEntitledToApplication()
        {
            return new Request(new Message(new Error(1, "User is not entitled to this application (no store licence)")));
        }
    }

    public static class Leaderboards
    {
        /// <summary>Keeps the user's best score (any score when forceUpdate) with its extra data.</summary>
        public static Request WriteEntry(string leaderboardName, long score, byte[] extraData = null, bool forceUpdate = false)
        {
            // Any board name is accepted and its board is made on first write. On the Oculus
            // servers a leaderboard has to be defined for the app already.
            List<Server.Row> rows = Server.Board(leaderboardName);
            ulong me = Server.LocalUser.ID;
            Server.Row row = rows.Find(r => r.userId == me);
            bool update = row == null || forceUpdate || score > row.score;
            if (update)
            {
                if (row == null)
                {
                    row = new Server.Row { userId = me };
                    rows.Add(row);
                }
                row.score = score;
                row.extra = extraData != null ? (byte[])extraData.Clone() : new byte[0];
                row.time = DateTime.UtcNow;
            }
            Message msg = new Message(null);
            msg.leaderboardDidUpdate = update;
            return new Request(msg);
        }

        /// <summary>Entries sorted by score, highest first, with ranks from 1.</summary>
        public static Request<LeaderboardEntryList> GetEntries(string leaderboardName, int limit, LeaderboardFilterType filter, LeaderboardStartAt startAt)
        {
            List<Server.Row> rows = new List<Server.Row>(Server.Board(leaderboardName));
            rows.Sort((a, b) => b.score != a.score ? b.score.CompareTo(a.score) : a.time.CompareTo(b.time));

            List<LeaderboardEntry> all = new List<LeaderboardEntry>();
            for (int i = 0; i < rows.Count; i++)
            {
                // The local user has no friends here, so a friends filter keeps only the user.
                if (filter == LeaderboardFilterType.Friends && rows[i].userId != Server.LocalUser.ID) continue;
                User u = rows[i].userId == Server.LocalUser.ID ? Server.LocalUser : new User(rows[i].userId, "user" + rows[i].userId);
                all.Add(new LeaderboardEntry(u, rows[i].score, i + 1, (byte[])rows[i].extra.Clone()));
            }

            int start = 0;
            if (startAt == LeaderboardStartAt.CenteredOnViewer || startAt == LeaderboardStartAt.CenteredOnViewerOrTop)
            {
                int mine = all.FindIndex(e => e.User.ID == Server.LocalUser.ID);
                if (mine < 0 && startAt == LeaderboardStartAt.CenteredOnViewer)
                    return new Request<LeaderboardEntryList>(new Message<LeaderboardEntryList>(null, new Error(2, "The user has no entry on " + leaderboardName)));
                if (mine >= 0) start = Math.Max(0, mine - limit / 2);
            }

            LeaderboardEntryList list = new LeaderboardEntryList();
            for (int i = start; i < all.Count && list.Count < limit; i++) list.Add(all[i]);
            return new Request<LeaderboardEntryList>(new Message<LeaderboardEntryList>(list, null));
        }
    }

    public static class Achievements
    {
        public static Request<AchievementUpdate> Unlock(string name)
        {
            AchievementProgress p;
            // Any name is accepted here and gets a record on first unlock, while the Oculus
            // servers only know the achievements defined for the app.
            if (!Server.achievements.TryGetValue(name, out p)) Server.achievements[name] = p = new AchievementProgress(name);
            bool just = !p.IsUnlocked;
            p.IsUnlocked = true;
            return new Request<AchievementUpdate>(new Message<AchievementUpdate>(new AchievementUpdate(name, just), null));
        }

        public static Request<AchievementProgressList> GetAllProgress()
        {
            AchievementProgressList list = new AchievementProgressList();
            foreach (AchievementProgress p in Server.achievements.Values) list.Add(p.Copy());
            return new Request<AchievementProgressList>(new Message<AchievementProgressList>(list, null));
        }
    }
}

namespace Oculus.Platform.Models
{
    public class User
    {
        public readonly ulong ID;
        public readonly string OculusID;

        internal User(ulong id, string oculusId)
        {
            ID = id;
            OculusID = oculusId;
        }
    }

    public class LeaderboardEntry
    {
        public readonly User User;
        public readonly long Score;
        public readonly int Rank;
        public readonly byte[] ExtraData;

        internal LeaderboardEntry(User user, long score, int rank, byte[] extraData)
        {
            User = user;
            Score = score;
            Rank = rank;
            ExtraData = extraData;
        }
    }

    public class LeaderboardEntryList : List<LeaderboardEntry> { }

    public class AchievementProgress
    {
        public readonly string Name;
        public bool IsUnlocked { get; internal set; }

        internal AchievementProgress(string name) { Name = name; }

        internal AchievementProgress Copy()
        {
            return new AchievementProgress(Name) { IsUnlocked = IsUnlocked };
        }
    }

    public class AchievementProgressList : List<AchievementProgress> { }

    public class AchievementUpdate
    {
        public readonly string Name;
        public readonly bool JustUnlocked;

        internal AchievementUpdate(string name, bool justUnlocked)
        {
            Name = name;
            JustUnlocked = justUnlocked;
        }
    }
}
