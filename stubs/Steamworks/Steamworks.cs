// Stand-in for the Steam client and servers (the Steamworks.NET API shape the game calls), kept
// local to this machine: the user is STEAM_USER_ID (else 1) named STEAM_USER_NAME (else "Player <id>"),
// leaderboards and each user's achievements are kept in steam.txt in the save folder
// ($PERSISTENT_DATA_PATH, else ./saves) from one launch to the next, and every call result is ready
// at once, so CallResult<T>.Set calls its handler immediately. DLC is a purchase check:
// BIsDlcInstalled answers false unless a test itself calls SteamApps.SetDlcInstalledForTest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Steamworks
{
    public struct CSteamID
    {
        public ulong m_SteamID;
        public CSteamID(ulong id) { m_SteamID = id; }
        public override string ToString() => m_SteamID.ToString();
    }

    public struct AppId_t
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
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
        public override string ToString() => m_SteamLeaderboardEntries.ToString();
    }

    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoreUploaded_t
    {
        public int m_nScore;
        public byte m_bScoreChanged;
    }

    public struct LeaderboardScoresDownloaded_t
    {
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
        public int m_cEntryCount;
    }

    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
    }

    public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodKeepBest }
    public enum ELeaderboardDataRequest { k_ELeaderboardDataRequestGlobal, k_ELeaderboardDataRequestGlobalAroundUser, k_ELeaderboardDataRequestFriends }

    /// <summary>Holds the results of finished calls until a CallResult collects them.</summary>
    static class Calls
    {
        static ulong s_Next = 1;
        static readonly Dictionary<ulong, object> s_Results = new Dictionary<ulong, object>();
        internal static SteamAPICall_t Done(object result)
        {
            ulong h = s_Next++;
            s_Results[h] = result;
            return new SteamAPICall_t(h);
        }
        internal static bool Take(SteamAPICall_t call, out object result)
        {
            if (!s_Results.TryGetValue(call.m_SteamAPICall, out result)) return false;
            s_Results.Remove(call.m_SteamAPICall);
            return true;
        }
    }

    public sealed class CallResult<T>
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);
        APIDispatchDelegate m_Func;
        public CallResult(APIDispatchDelegate func = null) { m_Func = func; }

        /// <summary>Every call is already complete, so the handler runs now with the call's result.</summary>
        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null) m_Func = func;
            object r;
            bool ok = Calls.Take(hAPICall, out r) && r is T;
            m_Func?.Invoke(ok ? (T)r : default(T), !ok);
        }
    }

    public static class SteamAPI
    {
        /// <summary>Starts a run: the achievements and leaderboards are read back from the save folder.</summary>
        public static bool Init()
        {
            SteamUserStats.Load();
            return true;
        }
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID()
        {
            ulong id;
            return new CSteamID(ulong.TryParse(Environment.GetEnvironmentVariable("STEAM_USER_ID"), out id) ? id : 1UL);
        }
    }

    public static class SteamFriends
    {
        /// <summary>The local user's name is STEAM_USER_NAME; another user's is the name on their board entry; else "Player id".</summary>
        public static string GetFriendPersonaName(CSteamID id)
        {
            string n = id.m_SteamID == SteamUser.GetSteamID().m_SteamID ? Environment.GetEnvironmentVariable("STEAM_USER_NAME") : SteamUserStats.NameOf(id.m_SteamID);
            return string.IsNullOrEmpty(n) ? "Player " + id.m_SteamID : n;
        }
        /// <summary>An image handle for the user's avatar (a blank picture).</summary>
        public static int GetMediumFriendAvatar(CSteamID id) => SteamUtils.AvatarHandle;
    }

    public static class SteamUtils
    {
        internal const int AvatarHandle = 1;
        const uint Size = 64;
        public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
        {
            bool ok = iImage == AvatarHandle;
            pnWidth = ok ? Size : 0;
            pnHeight = ok ? Size : 0;
            return ok;
        }
        /// <summary>Fills the buffer with the blank RGBA avatar.</summary>
        public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
        {
            if (iImage != AvatarHandle || pubDest == null || nDestBufferSize < Size * Size * 4) return false;
            Array.Clear(pubDest, 0, (int)(Size * Size * 4));
            return true;
        }
    }

    public static class SteamApps
    {
        static readonly HashSet<uint> s_TestInstalled = new HashSet<uint>();
        public static bool BIsDlcInstalled(AppId_t appID) => s_TestInstalled.Contains(appID.m_AppId);
        /// <summary>Tests only: marks a DLC installed or not. Nothing in the game or host calls it.</summary>
        public static void SetDlcInstalledForTest(AppId_t appID, bool installed)
        {
            if (installed) s_TestInstalled.Add(appID.m_AppId); else s_TestInstalled.Remove(appID.m_AppId);
        }
        public static bool GetCurrentBetaName(out string pchName, int cchNameBufferSize)
        {
            pchName = "";
            return false;
        }
    }

    public static class SteamUserStats
    {
        class Entry
        {
            public ulong user;
            public string name;
            public int score;
        }

        class Board
        {
            public string name;
            public readonly List<Entry> entries = new List<Entry>();
        }

        /// <summary>Unlocked achievements as "user TAB id".</summary>
        static readonly HashSet<string> s_Achieved = new HashSet<string>();
        static readonly List<Board> s_Boards = new List<Board>();
        static readonly Dictionary<ulong, List<KeyValuePair<int, Entry>>> s_Downloads = new Dictionary<ulong, List<KeyValuePair<int, Entry>>>();
        static ulong s_NextDownload = 1;

        static string FilePath => Path.Combine(UnityEngine.Application.persistentDataPath, "steam.txt");

        /// <summary>Reads the file: "achievement TAB user TAB id" and "score TAB board TAB user TAB score TAB name" lines.</summary>
        internal static void Load()
        {
            s_Achieved.Clear(); s_Boards.Clear(); s_Downloads.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] f = line.Split('\t');
                if (f[0] == "achievement") s_Achieved.Add(f[1] + "\t" + f[2]);
                else if (f[0] == "score")
                    BoardNamed(f[1]).entries.Add(new Entry { user = ulong.Parse(f[2]), score = int.Parse(f[3]), name = f[4] });
            }
        }

        static void Save()
        {
            List<string> lines = new List<string>();
            foreach (string a in s_Achieved) lines.Add("achievement\t" + a);
            foreach (Board b in s_Boards)
                foreach (Entry e in b.entries) lines.Add(string.Join("\t", "score", b.name, e.user, e.score, e.name));
            File.WriteAllLines(FilePath, lines);
        }

        internal static string NameOf(ulong user)
        {
            foreach (Board b in s_Boards) foreach (Entry e in b.entries) if (e.user == user) return e.name;
            return null;
        }

        static string Mine(string pchName) => SteamUser.GetSteamID().m_SteamID + "\t" + pchName;

        public static bool StoreStats() => true;
        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = s_Achieved.Contains(Mine(pchName));
            return true;
        }
        /// <summary>Unlocks for the local user; a new unlock is told on standard error, as the client shows a notice, and kept.</summary>
        public static bool SetAchievement(string pchName)
        {
            if (!s_Achieved.Add(Mine(pchName))) return true;
            Console.Error.WriteLine("Steam achievement unlocked: " + pchName);
            Save();
            return true;
        }

        static Board Get(SteamLeaderboard_t h) => h.m_SteamLeaderboard >= 1 && h.m_SteamLeaderboard <= (ulong)s_Boards.Count ? s_Boards[(int)h.m_SteamLeaderboard - 1] : null;

        static Board BoardNamed(string name)
        {
            Board b = s_Boards.Find(x => x.name == name);
            if (b == null) s_Boards.Add(b = new Board { name = name });
            return b;
        }

        /// <summary>Finds the board by name; a board not seen before is made, empty.</summary>
        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            int i = s_Boards.IndexOf(BoardNamed(pchLeaderboardName));
            return Calls.Done(new LeaderboardFindResult_t { m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)i + 1), m_bLeaderboardFound = 1 });
        }

        /// <summary>Entries ordered by score, highest first; ties keep the earlier upload first. The rank is the place + 1.</summary>
        static List<Entry> Ranked(Board b) => b.entries.OrderByDescending(e => e.score).ToList();

        static int RankOf(Board b, ulong user) => Ranked(b).FindIndex(e => e.user == user) + 1;

        /// <summary>Keeps the user's best score, the one method the game asks for.</summary>
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            Board b = Get(hSteamLeaderboard);
            if (b == null) return Calls.Done(new LeaderboardScoreUploaded_t { m_nScore = nScore });
            CSteamID me = SteamUser.GetSteamID();
            Entry mine = b.entries.Find(e => e.user == me.m_SteamID);
            bool change = mine == null || nScore > mine.score;
            if (change)
            {
                if (mine == null) b.entries.Add(mine = new Entry { user = me.m_SteamID });
                mine.score = nScore;
                mine.name = SteamFriends.GetFriendPersonaName(me);
                Save();
            }
            return Calls.Done(new LeaderboardScoreUploaded_t { m_nScore = nScore, m_bScoreChanged = (byte)(change ? 1 : 0) });
        }

        /// <summary>Keeps the rows (rank, entry) whose rank passes the filter for GetDownloadedLeaderboardEntry.</summary>
        static SteamAPICall_t Downloaded(SteamLeaderboard_t h, Func<int, Entry, bool> keep)
        {
            Board b = Get(h);
            List<Entry> all = b == null ? new List<Entry>() : Ranked(b);
            List<KeyValuePair<int, Entry>> rows = new List<KeyValuePair<int, Entry>>();
            for (int i = 0; i < all.Count; i++) if (keep(i + 1, all[i])) rows.Add(new KeyValuePair<int, Entry>(i + 1, all[i]));
            ulong id = s_NextDownload++;
            s_Downloads[id] = rows;
            return Calls.Done(new LeaderboardScoresDownloaded_t { m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t(id), m_cEntryCount = rows.Count });
        }

        /// <summary>Global: ranks start..end; around the user: offsets from the user's rank; friends: every entry.</summary>
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            int lo = nRangeStart, hi = nRangeEnd;
            if (eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser)
            {
                Board b = Get(hSteamLeaderboard);
                int me = b == null ? 0 : RankOf(b, SteamUser.GetSteamID().m_SteamID);
                if (me == 0) return Downloaded(hSteamLeaderboard, (r, e) => false);
                lo = me + nRangeStart; hi = me + nRangeEnd;
            }
            else if (eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends) { lo = 1; hi = int.MaxValue; }
            return Downloaded(hSteamLeaderboard, (r, e) => r >= lo && r <= hi);
        }

        public static SteamAPICall_t DownloadLeaderboardEntriesForUsers(SteamLeaderboard_t hSteamLeaderboard, CSteamID[] prgUsers, int cUsers)
            => Downloaded(hSteamLeaderboard, (r, e) => prgUsers.Take(cUsers).Any(u => u.m_SteamID == e.user));

        /// <summary>One downloaded row (no score carries details).</summary>
        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            List<KeyValuePair<int, Entry>> rows;
            if (s_Downloads.TryGetValue(hSteamLeaderboardEntries.m_SteamLeaderboardEntries, out rows) && index >= 0 && index < rows.Count)
            {
                Entry e = rows[index].Value;
                pLeaderboardEntry = new LeaderboardEntry_t { m_steamIDUser = new CSteamID(e.user), m_nGlobalRank = rows[index].Key, m_nScore = e.score };
                return true;
            }
            pLeaderboardEntry = default(LeaderboardEntry_t);
            return false;
        }
    }
}
