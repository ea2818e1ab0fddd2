/*
 * Asks Steam through Steamworks.NET which of seven DLC app IDs are installed and, for each
 * installed one, calls GameData.SetDlc with a zero-based index. Each check is independent, so any
 * mix of DLCs can be recorded, and nothing here runs for DLCs that are absent.
 */
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

public class DLCLoad : SingletonObj<DLCLoad>
{
    private const uint STEAM_DLC_1_APPID = 0u;
    private const uint STEAM_DLC_2_APPID = 0u;
    private const uint STEAM_DLC_3_APPID = 0u;
    private const uint STEAM_DLC_4_APPID = 0u;
    private const uint STEAM_DLC_5_APPID = 0u;
    private const uint STEAM_DLC_6_APPID = 0u;
    private const uint STEAM_DLC_7_APPID = 0u;

    public List<Sprite> sprites = new List<Sprite>();
    public void CheckDLC()
    {
        // The first ID maps to index 0 and each following ID to the next index, up to 6 for the
        // seventh.
        if (SteamApps.BIsDlcInstalled(new AppId_t(STEAM_DLC_1_APPID)))
        {
            Singleton<GameData>.instence.SetDlc(0);
        }
        if (SteamApps.BIsDlcInstalled(new AppId_t(STEAM_DLC_2_APPID)))
        {
            Singleton<GameData>.instence.SetDlc(1);
        }
        if (SteamApps.BIsDlcInstalled(new AppId_t(STEAM_DLC_3_APPID)))
        {
            Singleton<GameData>.instence.SetDlc(2);
        }
        if (SteamApps.BIsDlcInstalled(new AppId_t(STEAM_DLC_4_APPID)))
        {
            Singleton<GameData>.instence.SetDlc(3);
        }
        if (SteamApps.BIsDlcInstalled(new AppId_t(STEAM_DLC_5_APPID)))
        {
            Singleton<GameData>.instence.SetDlc(4);
        }
        if (SteamApps.BIsDlcInstalled(new AppId_t(STEAM_DLC_6_APPID)))
        {
            Singleton<GameData>.instence.SetDlc(5);
        }
        if (SteamApps.BIsDlcInstalled(new AppId_t(STEAM_DLC_7_APPID)))
        {
            Singleton<GameData>.instence.SetDlc(6);
        }
    }
}
