/*
 * Connects the game to Steam leaderboards through Steamworks.NET: it finds a board, uploads scores
 * to it and downloads rows into GameData for display. Each Steam request returns a SteamAPICall_t
 * handle, which is bound to a CallResult field, and Steam later invokes the matching private
 * handler with the result and a failure flag. InitSteamLeaderBoard must run first, because its
 * find handler stores the board handle in score_Leaderboard and sets s_initialized. Download
 * handlers turn each entry into a LeaderboardData row, and the list handler also builds avatar
 * textures for GameData's steamUsers.
 */
using Steamworks;
using System.Collections.Generic;
using UnityEngine;

public class SteamLeaderBoard : Singleton<SteamLeaderBoard>
{

    //리더 보드 관련
    private Steamworks.CallResult<LeaderboardFindResult_t> m_findResult = new Steamworks.CallResult<LeaderboardFindResult_t>();
    /// <summary>
    /// Each CallResult tracks one pending call, and Set binds a new handle to it. This means
    /// GetLeaderBoardData and GetUserScore share m_downloadResult, and only the request set most
    /// recently on it gets its handler.
    /// </summary>
    private Steamworks.CallResult<LeaderboardScoreUploaded_t> m_uploadResult = new Steamworks.CallResult<LeaderboardScoreUploaded_t>();
    private Steamworks.CallResult<LeaderboardScoresDownloaded_t> m_downloadResult = new Steamworks.CallResult<LeaderboardScoresDownloaded_t>();
    /// <summary>
    /// A separate CallResult lets the GetHighScore download be pending at the same time as a
    /// request on m_downloadResult.
    /// </summary>
    private Steamworks.CallResult<LeaderboardScoresDownloaded_t> m_downloadResult2 = new Steamworks.CallResult<LeaderboardScoresDownloaded_t>();
    
    private SteamLeaderboard_t level_Leaderboard;
    private SteamLeaderboard_t score_Leaderboard;
    
    /// <summary>
    /// Set to true by a find handler. UpdateScore, GetUserScore and GetHighScore return early with
    /// an error log while it is false.
    /// </summary>
    private bool s_initialized;

    /// <summary>
    /// Replaced with a new list in every download handler, so it holds only the rows of the latest
    /// result.
    /// </summary>
    private List<LeaderboardData> LeaderboardDataset;

    public struct LeaderboardData
    {
        public string username;
        public int rank;
        public int score;
    }



    /// <summary>
    /// leaderboardType 0 uploads to level_Leaderboard and 1 uploads to score_Leaderboard. Any other
    /// value starts no request.
    /// </summary>
    public void UpdateScore(int score, int leaderboardType)
    {

        if (!s_initialized)
        {
            Debug.LogError("Leaderboard not initialized");
            return;
        }
        SteamAPICall_t handle;

        switch(leaderboardType)
        {
            case 0:
                // KeepBest keeps whichever score is better by the board's sort order, so a worse
                // score leaves the entry as it is. The callback's m_bScoreChanged reports which
                // case happened.
                handle = SteamUserStats.UploadLeaderboardScore(level_Leaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score, null, 0);
                // Set the function to run when this API call returns
                m_uploadResult.Set(handle, OnLeaderboardUploadResult);
                break;

            case 1:
                handle = SteamUserStats.UploadLeaderboardScore(score_Leaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score, null, 0);

                // Set the function to run when this API call returns
                m_uploadResult.Set(handle, OnLeaderboardUploadResult);
                break;
        }
    }


    public void InitSteamLeaderBoard()
    {
      
        string beta;
        string targetLeaderBoardName = "ENDLESS_RANK";

        // The call returns true on a beta branch and writes the branch name, up to 128 characters.
        // For example, branch "privatetest" selects TEST_RANK, while a non-beta run keeps
        // ENDLESS_RANK.
        if (SteamApps.GetCurrentBetaName(out beta, 128))
        {
            if (beta == "dev_editor" || beta == "privatetest" || beta == "release_test")
            {
                targetLeaderBoardName = "TEST_RANK";
            }
        }
        else
        {
            targetLeaderBoardName = "ENDLESS_RANK";
        }



        // Find Leaderboard
        SteamAPICall_t handle = SteamUserStats.FindLeaderboard(targetLeaderBoardName);
        // Only the score handler is bound here, so the board found by this call becomes
        // score_Leaderboard.
        m_findResult.Set(handle, OnScroeLeaderboardFindResult);
    }


    private void OnLevelLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool failure)
    {
        // leaderboard handle
        // Whether leaderboard was found or not
        Debug.Log(string.Format("Steam Leaderboard Find: Did it fail? {0}, Found: {1}, leaderboardID: {2}",
            failure, pCallback.m_bLeaderboardFound, pCallback.m_hSteamLeaderboard.m_SteamLeaderboard));

        level_Leaderboard = pCallback.m_hSteamLeaderboard;
        s_initialized = true;
    }
    private void OnScroeLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool failure)
    {
        Debug.Log(string.Format("Steam Leaderboard Find: Did it fail? {0}, Found: {1}, leaderboardID: {2}",
            failure, pCallback.m_bLeaderboardFound, pCallback.m_hSteamLeaderboard.m_SteamLeaderboard));

        score_Leaderboard = pCallback.m_hSteamLeaderboard;
        s_initialized = true;
    }

    private void OnLeaderboardUploadResult(LeaderboardScoreUploaded_t pCallback, bool failure)
    {
        Debug.Log(string.Format("Steam Leaderboard Upload: Did it fail? {0}, Score: {1}, HasChanged: {2}",
            failure, pCallback.m_nScore, pCallback.m_bScoreChanged));
    }


    /// <summary>
    /// This method does not check s_initialized. With the defaults, it requests global ranks 1 to
    /// 14.
    /// </summary>
    public void GetLeaderBoardData(ELeaderboardDataRequest _type = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, int entries = 14)
    {
        switch (_type)
        {
            case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal:
                SteamAPICall_t _handle = SteamUserStats.DownloadLeaderboardEntries(score_Leaderboard, _type, 1, entries);
                m_downloadResult.Set(_handle, OnLeaderboardDownloadResult);
                break;

            case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser:
                // The range is relative to the user's own entry. With entries = 14, it is -7 to 7,
                // so up to seven rows above the user, the user's row and seven below.
                SteamAPICall_t _handle2 = SteamUserStats.DownloadLeaderboardEntries(score_Leaderboard, _type, -(entries / 2), entries / 2);
                m_downloadResult.Set(_handle2, OnLeaderboardDownloadResult);
                break;

            case ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends:
                SteamAPICall_t _handle3 = SteamUserStats.DownloadLeaderboardEntries(score_Leaderboard, _type, 1, entries);
                m_downloadResult.Set(_handle3, OnLeaderboardDownloadResult);
                break;
        }
    }

    private void OnLeaderboardDownloadResult(LeaderboardScoresDownloaded_t pCallback, bool failure)
    {
        Debug.Log(string.Format("Steam Leaderboard Download: Did it fail? {0}, Result - {1}",
            failure, pCallback.m_hSteamLeaderboardEntries));
        LeaderboardDataset = new List<LeaderboardData>();
        // m_cEntryCount can be lower than the requested count when the board has fewer entries, so
        // the loop reads only what was returned.
        for (int index = 0; index < pCallback.m_cEntryCount; index++)
        {
            LeaderboardEntry_t leaderboardEntry;

            SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, index, out leaderboardEntry, null, 0);

            LeaderboardData data;
            data.username = SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser);
            data.rank = leaderboardEntry.m_nGlobalRank;
            data.score = leaderboardEntry.m_nScore;
            // This is an image handle for the avatar, not pixels; GetSteamImageAsTexture2D turns
            // it into a texture.
            int iImage = SteamFriends.GetMediumFriendAvatar(leaderboardEntry.m_steamIDUser);

            // Rows are appended to GameData's steamUsers list, and this method never clears that
            // list.
            Singleton<GameData>.instence.steamUsers.Add(new SteamUsers(data.username, data.score, data.rank, GetSteamImageAsTexture2D(iImage)));

            LeaderboardDataset.Add(data);
            Debug.Log(string.Format("User: {0} - Score: {1} - Rank: {2}", data.username, data.score,  data.rank));
        }
    }

    public static Texture2D GetSteamImageAsTexture2D(int iImage)
    {
        Texture2D ret = null;
        uint ImageWidth;
        uint ImageHeight;
        bool bIsValid = SteamUtils.GetImageSize(iImage, out ImageWidth, out ImageHeight);

        if (bIsValid)
        {
            // This allocates four bytes per pixel for RGBA. A 64 by 64 avatar needs 16384 bytes.
            byte[] Image = new byte[ImageWidth * ImageHeight * 4];

            bIsValid = SteamUtils.GetImageRGBA(iImage, Image, (int)(ImageWidth * ImageHeight * 4));
            if (bIsValid)
            {
                ret = new Texture2D((int)ImageWidth, (int)ImageHeight, TextureFormat.RGBA32, false, true);
                // HideAndDontSave keeps the texture out of saving and scene unloading, so it lives
                // until it is destroyed explicitly.
                ret.hideFlags = HideFlags.HideAndDontSave;
                ret.filterMode = FilterMode.Point;
                // Steam gives the rows top first, while a texture's raw data starts at its bottom row.
                byte[] flipped = new byte[Image.Length];
                int rowSize = (int)ImageWidth * 4;
                for (int row = 0; row < ImageHeight; row++)
                    System.Array.Copy(Image, row * rowSize, flipped, ((int)ImageHeight - 1 - row) * rowSize, rowSize);
                ret.LoadRawTextureData(flipped);
                ret.Apply();
            }
        }
        // Returns null when Steam cannot report the size or pixels for the handle.
        return ret;
    }

    public void GetUserScore()
    {
        if (!s_initialized)
        {
            Debug.LogError("Leaderboard not initialized");
            return;
        }
        // This requests only the local user's entry, so the handler reads index 0.
        CSteamID[] users = { SteamUser.GetSteamID() };
        SteamAPICall_t hleaderboard = SteamUserStats.DownloadLeaderboardEntriesForUsers(score_Leaderboard, users, users.Length);
        m_downloadResult.Set(hleaderboard, OnLeaderboardScoreDownloadResult);
    }

    public void GetHighScore()
    {
        if (!s_initialized)
        {
            Debug.LogError("Leaderboard not initialized");
            return;
        }

        SteamAPICall_t _handle = SteamUserStats.DownloadLeaderboardEntries(score_Leaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 20);
        m_downloadResult2.Set(_handle, OnLeaderboardDownloadResult);
    }

    private void OnLeaderboardScoreDownloadResult(LeaderboardScoresDownloaded_t pCallback, bool failure)
    {
        Debug.Log(string.Format("Steam Leaderboard Download: Did it fail? {0}, Result - {1}",
            failure, pCallback.m_hSteamLeaderboardEntries));
        LeaderboardDataset = new List<LeaderboardData>();
            LeaderboardEntry_t leaderboardEntry;
            // Index 0 is the single entry requested by GetUserScore.
            SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, 0, out leaderboardEntry, null, 0);

            LeaderboardData data;
            data.username = SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser);
            data.rank = leaderboardEntry.m_nGlobalRank;
            data.score = leaderboardEntry.m_nScore;

            LeaderboardDataset.Add(data);

        // The user's global rank and score are copied into GameData's myScore.
        Singleton<GameData>.instence.myScore.rank = leaderboardEntry.m_nGlobalRank;
        Singleton<GameData>.instence.myScore.score = leaderboardEntry.m_nScore;
        Debug.Log(string.Format("User: {0} - Score: {1} - Rank: {2}", data.username, data.score, data.rank));
    }

    /// <summary>
    /// All setup happens in InitSteamLeaderBoard. Until its find handler runs, the initialization
    /// checks fail.
    /// </summary>
    public SteamLeaderBoard()
    {
    }
}
