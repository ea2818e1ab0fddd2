// Stand-in for the Steam client and servers (the Steamworks.NET API shape the game calls), kept
// local to this machine: the user is STEAM_USER_ID (else 1), achievements are a set held for the
// run, leaderboards are boards by name held for the run, and every call result is ready at once,
// so CallResult<T>.Set calls its handler immediately. DLC is a purchase check: BIsDlcInstalled
// answers false unless a test itself calls SteamApps.SetDlcInstalledForTest.
using System;
using System.Collections.Generic;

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

    public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodNone, k_ELeaderboardUploadScoreMethodKeepBest, k_ELeaderboardUploadScoreMethodForceUpdate }
    public enum ELeaderboardDataRequest { k_ELeaderboardDataRequestGlobal, k_ELeaderboardDataRequestGlobalAroundUser, k_ELeaderboardDataRequestFriends, k_ELeaderboardDataRequestUsers }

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
        public bool IsActive() => false;
        public void Cancel() { }
    }

    public static class SteamAPI
    {
        /// <summary>Starts a run: the local achievements and leaderboards begin empty.</summary>
        public static bool Init()
        {
            SteamUserStats.Clear();
            return true;
        }
        public static void Shutdown() { }
        public static void RunCallbacks() { }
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
        public static string GetPersonaName() => GetFriendPersonaName(SteamUser.GetSteamID());
        /// <summary>The local user's name is STEAM_USER_NAME (else "Player"); another user is named by id.</summary>
        public static string GetFriendPersonaName(CSteamID id)
        {
            if (id.m_SteamID == SteamUser.GetSteamID().m_SteamID)
            {
                string n = Environment.GetEnvironmentVariable("STEAM_USER_NAME");
                return string.IsNullOrEmpty(n) ? "Player" : n;
            }
            return "Player " + id.m_SteamID;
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
        class Board
        {
            public string name;
            public readonly Dictionary<ulong, int> scores = new Dictionary<ulong, int>();
        }

        static readonly HashSet<string> s_Achieved = new HashSet<string>();
        static readonly List<Board> s_Boards = new List<Board>();
        static readonly Dictionary<ulong, List<LeaderboardEntry_t>> s_Downloads = new Dictionary<ulong, List<LeaderboardEntry_t>>();
        static ulong s_NextDownload = 1;

        internal static void Clear() { s_Achieved.Clear(); s_Boards.Clear(); s_Downloads.Clear(); }

        public static bool RequestCurrentStats() => true;
        public static bool StoreStats() => true;
        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = s_Achieved.Contains(pchName);
            return true;
        }
        public static bool SetAchievement(string pchName) => s_Achieved.Add(pchName) || true;
        public static bool ClearAchievement(string pchName) => s_Achieved.Remove(pchName) || true;
        public static bool ResetAllStats(bool bAchievementsToo)
        {
            if (bAchievementsToo) s_Achieved.Clear();
            return true;
        }

        static Board Get(SteamLeaderboard_t h) => h.m_SteamLeaderboard >= 1 && h.m_SteamLeaderboard <= (ulong)s_Boards.Count ? s_Boards[(int)h.m_SteamLeaderboard - 1] : null;

        /// <summary>Finds the board by name; a board not seen before is made, empty.</summary>
        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName) => FindOrCreateLeaderboard(pchLeaderboardName);
        public static SteamAPICall_t FindOrCreateLeaderboard(string name)
        {
            int i = s_Boards.FindIndex(b => b.name == name);
            if (i < 0) { s_Boards.Add(new Board { name = name }); i = s_Boards.Count - 1; }
            return Calls.Done(new LeaderboardFindResult_t { m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)i + 1), m_bLeaderboardFound = 1 });
        }

        /// <summary>Entries ordered by score, highest first; ties keep the earlier upload first.</summary>
        static List<LeaderboardEntry_t> Ranked(Board b)
        {
            List<LeaderboardEntry_t> l = new List<LeaderboardEntry_t>();
            foreach (KeyValuePair<ulong, int> kv in b.scores) l.Add(new LeaderboardEntry_t { m_steamIDUser = new CSteamID(kv.Key), m_nScore = kv.Value });
            List<LeaderboardEntry_t> sorted = new List<LeaderboardEntry_t>(l);
            sorted.Sort((x, y) => y.m_nScore != x.m_nScore ? y.m_nScore.CompareTo(x.m_nScore) : l.IndexOf(x).CompareTo(l.IndexOf(y)));
            for (int i = 0; i < sorted.Count; i++) { LeaderboardEntry_t e = sorted[i]; e.m_nGlobalRank = i + 1; sorted[i] = e; }
            return sorted;
        }

        static int RankOf(Board b, ulong user)
        {
            foreach (LeaderboardEntry_t e in Ranked(b)) if (e.m_steamIDUser.m_SteamID == user) return e.m_nGlobalRank;
            return 0;
        }

        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            Board b = Get(hSteamLeaderboard);
            if (b == null) return Calls.Done(new LeaderboardScoreUploaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore });
            ulong me = SteamUser.GetSteamID().m_SteamID;
            int before = RankOf(b, me), old;
            bool had = b.scores.TryGetValue(me, out old);
            bool change = !had || eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate || nScore > old;
            if (change) b.scores[me] = nScore;
            return Calls.Done(new LeaderboardScoreUploaded_t
            {
                m_bSuccess = 1, m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore,
                m_bScoreChanged = (byte)(change && (!had || old != nScore) ? 1 : 0), m_nGlobalRankNew = RankOf(b, me), m_nGlobalRankPrevious = before
            });
        }

        static SteamAPICall_t Downloaded(SteamLeaderboard_t h, List<LeaderboardEntry_t> rows)
        {
            ulong id = s_NextDownload++;
            s_Downloads[id] = rows;
            return Calls.Done(new LeaderboardScoresDownloaded_t { m_hSteamLeaderboard = h, m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t(id), m_cEntryCount = rows.Count });
        }

        /// <summary>Global: ranks start..end; around the user: offsets from the user's rank; friends: every entry.</summary>
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            Board b = Get(hSteamLeaderboard);
            List<LeaderboardEntry_t> all = b == null ? new List<LeaderboardEntry_t>() : Ranked(b), rows = new List<LeaderboardEntry_t>();
            int lo = nRangeStart, hi = nRangeEnd;
            if (eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser)
            {
                int me = b == null ? 0 : RankOf(b, SteamUser.GetSteamID().m_SteamID);
                if (me == 0) return Downloaded(hSteamLeaderboard, rows);
                lo = me + nRangeStart; hi = me + nRangeEnd;
            }
            else if (eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends) { lo = 1; hi = int.MaxValue; }
            foreach (LeaderboardEntry_t e in all) if (e.m_nGlobalRank >= lo && e.m_nGlobalRank <= hi) rows.Add(e);
            return Downloaded(hSteamLeaderboard, rows);
        }

        public static SteamAPICall_t DownloadLeaderboardEntriesForUsers(SteamLeaderboard_t hSteamLeaderboard, CSteamID[] prgUsers, int cUsers)
        {
            Board b = Get(hSteamLeaderboard);
            List<LeaderboardEntry_t> rows = new List<LeaderboardEntry_t>();
            if (b != null)
                foreach (LeaderboardEntry_t e in Ranked(b))
                    for (int i = 0; i < cUsers && i < prgUsers.Length; i++)
                        if (prgUsers[i].m_SteamID == e.m_steamIDUser.m_SteamID) rows.Add(e);
            return Downloaded(hSteamLeaderboard, rows);
        }

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            List<LeaderboardEntry_t> rows;
            if (s_Downloads.TryGetValue(hSteamLeaderboardEntries.m_SteamLeaderboardEntries, out rows) && index >= 0 && index < rows.Count)
            {
                pLeaderboardEntry = rows[index];
                return true;
            }
            pLeaderboardEntry = default(LeaderboardEntry_t);
            return false;
        }
    }
}
