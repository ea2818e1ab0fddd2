/*
 * Holds session state that survives across scenes in a singleton: selected units, quest and world
 * info, DLC flags, control mode and option values. It also keeps groups of SaveKind keys, one
 * array per save category (user, unit, item, quests, shown info, training, village talk), so that
 * save code can iterate over a category. SetResolution applies the screen size and stores the
 * fullscreen choice. InitGameData and InitEnterUnits reset parts of this state between games.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[System.Serializable]
public class SaveData {
    public float b_Volume;
    public float e_Volume;
    public int slotNumber;
    public string[] saveSlot;
}
public class GameData : Singleton<GameData> {
    /// <summary>
    /// Twelve DLC flags; SetDlc with dlcNum outside 0..11 throws IndexOutOfRangeException.
    /// </summary>
    bool[] dlcMode = new bool[12];
    internal bool[] DLCMode { get { return dlcMode; }  }
    public void SetDlc(int dlcNum) {
        dlcMode[dlcNum] = true;
    }

    public void InitGameData() {
        // Clears worldInfo, and InGameData.CreateTime reads worldInfo[0]; the list must be filled
        // again before a run calls it.
        worldInfo.Clear();
        questWarInfo = null;
        questinfos = null;
    }
    public void InitEnterUnits() {
        // The bound of 10 matches the length of unitNumber, so if the array is resized, this loop
        // must change with it; -1 is the reset value for each slot.
        for (int i = 0; i < 10; i++) {
            unitNumber[i] = -1;
        }
    }
    #region Option
    public EndlessGameManager endlessGameManager;
    public List<SteamUsers> steamUsers = new List<SteamUsers>();

    internal MyScore myScore = new MyScore();
    internal bool infiniteMode;
    internal int infiniteModeLv;
    internal bool switchOn;
    internal string sceneName;
    internal QuestWarInfo questWarInfo;
    internal Questinfos questinfos;
    
    internal bool questCheck;
    internal bool gameCheck;
    internal bool gameClearCheck;

    internal float exp;
    internal int currentGroundCount;
    internal int currentQuestNumber;
    internal int rewardValue;
    internal int[] unitNumber = new int[10];
    internal int startPosition;
    internal int slotNum;

    internal List<WorldInfo> worldInfo = new List<WorldInfo>();
    internal bool resetStore;

    /// <summary>
    /// controlMode 0 makes JoyStick hide its cursor; JoyStick also sets it back to 0 when no pad is
    /// named.
    /// </summary>
    internal int controlMode = 0;
    internal int difficultNum;
    internal int killmeEnemyIndex = 0;
    internal int partyCount;
    internal bool fastMoveOn;

    internal SaveKind[] userSaveKind = new SaveKind[] { SaveKind.UserLevel,SaveKind.UserExp,SaveKind.UserPosition,SaveKind.UserOwnCount,
       SaveKind.UserOwnNumber, SaveKind.UserGold,SaveKind.UserMaterial             };

    internal SaveKind[] unitSaveKind = new SaveKind[] {SaveKind.UnitOwnCheck,SaveKind.UnitIndex,SaveKind.UnitLv,SaveKind.UnitExp,
       SaveKind.UnitItemSwordIndex,SaveKind.UnitItemArmorIndex,SaveKind.UnitTier,SaveKind.UnitCotinueGameCount,SaveKind.UnitUseGame,
       SaveKind.UnitThisGamePlay                                                                                          };


    internal SaveKind[] itemSaveKind = new SaveKind[] { SaveKind.OwnItemBagIndex, SaveKind.ownItemIndex,
        SaveKind.ownItemType,SaveKind.ownItemTier,SaveKind.ownItemImageNumber,SaveKind.ownItemCurrentState     };

    internal SaveKind[] activeQuestSaveKInd = new SaveKind[] { SaveKind.ActiveQuestCount, SaveKind.ActiveQuestNumber };

    internal SaveKind[] showInfoSaveKind = new SaveKind[] { SaveKind.ShowInfoCount, SaveKind.ShowInfos };

    internal SaveKind[] trainingSaveKind = new SaveKind[] {SaveKind.March,SaveKind.Manufacturingtechnology,
    SaveKind.Synthesistechnology,SaveKind.Metallurgy,SaveKind.tenacity,SaveKind.Leadership,SaveKind.Sprint,
    SaveKind.Lungcapacity,SaveKind.Tanning};

    internal SaveKind[] villageTalkSaveKind = new SaveKind[] { SaveKind.InnTalk, SaveKind.BarTalk, SaveKind.BlackSmithTalk,
        SaveKind.TrainingTalk,SaveKind.InnRestTalk,SaveKind.BarEatTalk}; 

    /// <summary>
    /// Scales the current screen resolution by w and h and truncates the result; for example,
    /// 1920x1080 with w 0.5 and h 1 gives 960x1080. switchOn is passed as the fullscreen flag and
    /// then saved under the key "switchOn".
    /// </summary>
    public void SetResolution(float w = 1.0f, float h = 1.0f) {
        Resolution myResolution = Screen.currentResolution;
        int screenWidth = (int)(myResolution.width * w);
        int screenHeight = (int)(myResolution.height * h);
        Screen.SetResolution(screenWidth, screenHeight, switchOn);
        BaseSave.CommonSaveBinary<bool>("switchOn", switchOn);
    }
    #endregion
}
