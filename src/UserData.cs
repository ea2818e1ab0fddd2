/*
 * Keeps one save slot's player state in memory and persists it through BaseSave: owned units,
 * items, gold and materials, active quests, world markers, training values, village talk flags,
 * enemy collection flags and tutorial progress. Each record is flattened to a '_'-separated string
 * by a paired Encoding/Decoding method, written under a fixed key by SaveData and read back by
 * LoadData. Awake builds a default slot, then InitCheckSaveLoad loads each saved record or writes
 * the defaults when it is missing, in an order where the user record comes before the item record.
 * Many gameplay methods, such as equipping, adding items, gaining exp and handling quests, change
 * this state and save the affected records at once. An item's list position, its myIndex and the
 * sword and armor indices held in unitInfos are kept equal by renumbering after each change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using UnityEngine;

public class UserData : SingletonObj<UserData>
{
    /// <summary>
    /// Owned items; other methods index this list with myIndex and with the units' sword and armor
    /// indices, so those values must match list positions.
    /// </summary>
    [SerializeField] internal List<ItemInfo> myItems;
    /// <summary>
    /// One flag per enemy stat entry; sized in Awake, and ResetData only clears it, never resizes
    /// it.
    /// </summary>
    [SerializeField] internal bool[] enemyCollectionActives;
    /// <summary>
    /// One slot per unit number, sized by unitSize; every slot holds an object, owned or not,
    /// because AddUnit and the unit decoder write into existing entries.
    /// </summary>
    [SerializeField] internal UnitInfo[] unitInfos;
    /// <summary>
    /// World markers; GetWorldInfo looks them up by arrNumber.
    /// </summary>
    [SerializeField] internal List<ShowInfos> showInfos;
    [SerializeField] internal Goods myGoods;
    [SerializeField] internal UserInfo userInfo;
    /// <summary>
    /// Active quests; each questNumber indexes the questState array in the quest condition data.
    /// </summary>
    [SerializeField] internal List<Quest> quest;
    [SerializeField] internal bool[] villageTalk;
    /// <summary>
    /// Seven steps in memory; ResetData saves a five-entry array, of which InitCheckSaveLoad copies
    /// only the first five back.
    /// </summary>
    [SerializeField] internal bool[] tutorial_PlayCheck;
    /// <summary>
    /// Saved under GuideQuest as a decimal string, not as an int.
    /// </summary>
    [SerializeField] internal int guideQuest;
    /// <summary>
    /// Refers to DataManager's training data from Start on; Awake and the training codec go through
    /// DataManager directly.
    /// </summary>
    [SerializeField] internal TrainingData trainingData;
    /// <summary>
    /// Quest condition data taken from DataManager in Start; QuestCheck reads and writes its
    /// questState array, so QuestCheck must not run before Start.
    /// </summary>
    [SerializeField] internal QuestConditionData qqq;
    /// <summary>
    /// Saved alone under playday and set back to 0 by both reset methods.
    /// </summary>
    [SerializeField] internal int playDay;
    /// <summary>
    /// Saved under TLOTP; when it is non-zero, AddUnit keeps a unit's existing non-zero level
    /// instead of setting it to 1.
    /// </summary>
    [SerializeField] internal int the_Load_Of_The_Parties_Clear; // 용사의 시련 클리어

    /// <summary>
    /// Number of player stat entries in the first friendly stat; sizes unitInfos and bounds the
    /// unit loops and the unit codec.
    /// </summary>
    private int unitSize;

    private int emergencyWork;

    /// <summary>
    /// Builds a fresh default slot, then loads or creates every record. unitSize has to be read
    /// before unitInfos is sized, and SetUnit has to fill every slot before InitCheckSaveLoad,
    /// because AddUnit and the unit decoder set fields on entries that already exist.
    /// </summary>
    void Awake()
    {
        unitSize = Singleton<DataManager>.instence.unitData.friendlyStat[0].playerStats.Count;

        tutorial_PlayCheck = new bool[7] { false, false, false, false, false, false, false };
        villageTalk = new bool[6] { false, false, false, false, false, false };

        unitInfos = new UnitInfo[unitSize];

        myItems = new List<ItemInfo>();
        showInfos = new List<ShowInfos>();

        userInfo = new UserInfo();
        myGoods = new Goods();
        quest = new List<Quest>();
        // The shared training data is reset before any saved training values are decoded into it.
        Singleton<DataManager>.instence.trainingData.InitTrainingData();

        userInfo.lv = 1;
        userInfo.moveAbleDis = 1;
        // A new player starts at grid position 17,17 with 500 gold; both reset methods use the
        // same position.
        userInfo.userPosition.Set(17, 17);
        myGoods.gold = 500f;

        enemyCollectionActives = new bool[Singleton<DataManager>.instence.unitData.enemyStat.Length];
        for (int i = 0; i < unitSize; i++)
        {
            SetUnit(i);
        }

        InitCheckSaveLoad();
    }

    /// <summary>
    /// Caches DataManager objects once every Awake has run; QuestCheck depends on qqq being set
    /// here.
    /// </summary>
    void Start()
    {
        trainingData = Singleton<DataManager>.instence.trainingData;
        qqq = Singleton<DataManager>.instence.questData.conditionData;
    }

    /// <summary>
    /// For each record key, decodes the saved file if there is one, or writes the current in-memory
    /// defaults otherwise. The order matters: the user record is decoded before the item record
    /// because SetItemDataStringDecoding reads userInfo.myOwnItemCount, and the tutorial and level
    /// checks at the end depend on the loaded values.
    /// </summary>
    private void InitCheckSaveLoad()
    {
        string savePath = "user";
        if (BaseSave.FileExist(savePath) == false)
        {
            AddUnit(0);
            AddUnit(1);
        }
        else
        {
            LoadData(SaveType.User);
        }

        // From here on a missing record is created from the defaults built in Awake, so a save
        // where only some files exist keeps the parts it has and gets defaults for the rest.
        savePath = "goods";
        if (BaseSave.FileExist(savePath) == false)
        {
            SaveData(SaveType.Goods);
        }
        else
        {
            LoadData(SaveType.Goods);
        }

        // Each pass reads or writes the whole unit record, not one unit's share of it; with no
        // owned units the unit record is not touched here.
        for (int i = 0; i < userInfo.myOwnUnit.Count; i++)
        {
            savePath = "unit";
            if (BaseSave.FileExist(savePath) == false)
            {
                SaveData(SaveType.Unit, userInfo.myOwnUnit[i]);
            }
            else
            {
                LoadData(SaveType.Unit, userInfo.myOwnUnit[i]);
            }
        }

        // Quest data sits at persistentDataPath, then a folder named by the current Steam user's
        // ID, then Data, then QuestData<slot>.dat.
        string saveFile;
        string firstPath = Application.persistentDataPath;
        var steamId = Steamworks.SteamUser.GetSteamID();
        saveFile = Path.Combine(firstPath, steamId.m_SteamID.ToString());
        saveFile = Path.Combine(saveFile, "Data");
        saveFile = Path.Combine(saveFile, "QuestData" + Singleton<GameData>.instence.slotNum.ToString() + ".dat");
        
        if(File.Exists(saveFile) == false)
        {
            // If that file is missing, a second path is tried directly under persistentDataPath,
            // with no ID folder and no extension. If it exists it is loaded and
            // CreateDataFile.SaveData is called; if not, fresh quest data is created for this
            // slot.
            string fileName = Application.persistentDataPath + "/QuestData" + Singleton<GameData>.instence.slotNum.ToString();
            if (File.Exists(fileName) == false)
            {
                SingletonObj<CreateDataFile>.instence.CreateQuestData(Singleton<GameData>.instence.slotNum);
            }
            else
            {
                SingletonObj<CreateDataFile>.instence.LoadData(fileName);
                SingletonObj<CreateDataFile>.instence.SaveData();
            }
        }
        else
        {
            SingletonObj<CreateDataFile>.instence.LoadData(saveFile);
        }

        savePath = "equipment";
        if (BaseSave.FileExist(savePath) == false)
        {
            SaveData(SaveType.Item);
        }
        else
        {
            LoadData(SaveType.Item);
        }

        savePath = "quest";
        if (BaseSave.FileExist(savePath) == false)
        {
            SaveData(SaveType.Quest);
        }
        else
        {
            LoadData(SaveType.Quest);
        }

        savePath = "world";
        if (BaseSave.FileExist(savePath) == false)
        {
            SaveData(SaveType.World);
        }
        else
        {
            LoadData(SaveType.World);
        }

        savePath = "training";
        if (BaseSave.FileExist(savePath) == false)
        {
            SaveData(SaveType.Training);
        }
        else
        {
            LoadData(SaveType.Training);
        }

        savePath = "village";
        if (BaseSave.FileExist(savePath) == false)
        {
            SaveData(SaveType.Village);
        }
        else
        {
            LoadData(SaveType.Village);
        }

        savePath = "collection";
        if (BaseSave.FileExist(savePath) == false)
        {
            SaveData(SaveType.EnemyCollection);
        }
        else
        {
            LoadData(SaveType.EnemyCollection);
        }

        // playday, tutorial, GuideQuest and TLOTP are stored with typed BaseSave calls rather than
        // through the string codecs.
        savePath = "playday";
        if (BaseSave.FileExist(savePath) == false)
        {
            BaseSave.SaveBinary<int>(savePath, playDay);
        }
        else
        {
            playDay = BaseSave.LoadBinary<int>(savePath);
        }

        savePath = "tutorial";
        if (BaseSave.FileExist(savePath) == false)
        {
            BaseSave.SaveBinary<bool[]>(savePath, tutorial_PlayCheck);
        }
        else
        {
            // Copies only indices present in both arrays. A saved five-entry array fills indices 0
            // to 4 and leaves 5 and 6 at their Awake value of false, and a longer saved array has
            // its extra entries dropped.
            bool[] loadTut = BaseSave.LoadBinary<bool[]>(savePath);

            for(int i = 0; i < loadTut.Length; i++)
            {
                if (i < tutorial_PlayCheck.Length)
                    tutorial_PlayCheck[i] = loadTut[i];
            }
        }

        savePath = "GuideQuest";
        if (BaseSave.FileExist(savePath) == false)
        {
            guideQuest = 0;
            BaseSave.SaveBinary<string>(savePath, guideQuest.ToString());
        }
        else
        {
            guideQuest = int.Parse(BaseSave.LoadBinary<string>(savePath));
        }

        // 용사의 시련 클리어
        savePath = "TLOTP";
        if (BaseSave.FileExist(savePath) == false)
        {
            the_Load_Of_The_Parties_Clear = 0;
            BaseSave.SaveBinary<int>(savePath, the_Load_Of_The_Parties_Clear);
        }
        else
        {
            the_Load_Of_The_Parties_Clear = BaseSave.LoadBinary<int>(savePath);
        }

        // 튜토리얼 시 슬롯 초기화
        if (tutorial_PlayCheck[0] == false && userInfo.lv <= 10)
        {
            // A slot at level 10 or below whose first tutorial step is unfinished is wiped by
            // ResetData and given new quest data.
            SingletonObj<UserData>.instence.ResetData();
            SingletonObj<CreateDataFile>.instence.CreateQuestData(Singleton<GameData>.instence.slotNum);
        }
        else if (tutorial_PlayCheck[0] == false && userInfo.lv > 10)
        {
            // At level 11 or above, the first three tutorial steps are marked done and saved, so
            // the slot keeps its progress.
            for (int i = 0; i < 3; i++)
                tutorial_PlayCheck[i] = true;
            BaseSave.SaveBinary<bool[]>("tutorial", SingletonObj<UserData>.instence.tutorial_PlayCheck);
        }
    }

    /// <summary>
    /// Resets progress after a game clear but keeps the player's level and exp, gold, materials and
    /// the item list. Owned units from index 2 up lose ownership, tier, equipment links and play
    /// counters but keep their levels, while units 0 and 1 are left alone. The owned list becomes
    /// exactly 0 and 1, quests, world markers and village talk are emptied, and the records are
    /// rewritten.
    /// </summary>
    public void ClearGameResetData()
    {
        villageTalk = new bool[6] { false, false, false, false, false, false };

        for (int i = 2; i < unitInfos.Length; i++)
        {
            if (unitInfos[i].ownCheck == true)
            {
                unitInfos[i].unitIndex = i;
                unitInfos[i].tier = 0;
                // Both equipped items are detached by setting currentStateItemNum to -1 before the
                // unit's indices are cleared, because those indices are what locate the items.
                myItems[unitInfos[i].swordItemIndex].currentStateItemNum = -1;
                myItems[unitInfos[i].armorItemIndex].currentStateItemNum = -1;
                myItems[unitInfos[i].armorItemIndex].disUse = false;
                unitInfos[i].swordItemIndex = -1;
                unitInfos[i].armorItemIndex = -1;
                // metallurgy is restored from the unit's player stat entry.
                unitInfos[i].metallurgy = Singleton<DataManager>.instence.unitData.friendlyStat[0].playerStats[i].metallurgy;
                unitInfos[i].thisEnterGame = 0;
                unitInfos[i].cotinueGameCount = 0;
                unitInfos[i].ownCheck = false;
                unitInfos[i].useGame = false;
            }
        }

        // The difficulty and the first party slot go back to 0, matching the difficult value of 0
        // saved below.
        Singleton<GameData>.instence.difficultNum = 0;
        Singleton<GameData>.instence.unitNumber[0] = 0;

        quest = new List<Quest>();
        showInfos = new List<ShowInfos>();
        userInfo.moveAbleDis = 1;
        userInfo.userPosition.Set(17, 17);
        userInfo.myOwnUnit.Clear();
        userInfo.myOwnUnit.Add(0);
        userInfo.myOwnUnit.Add(1);

        SaveData(SaveType.Unit);
        SaveData(SaveType.User);
        SaveData(SaveType.Item);
        SaveData(SaveType.EnemyCollection);
        SaveData(SaveType.Goods);
        SaveData(SaveType.Quest);
        SaveData(SaveType.World);
        SaveData(SaveType.Training);
        SaveData(SaveType.Village);

        playDay = 0;

        // The slot's day label is written with CommonSaveBinary under a key that includes the slot
        // number, built from a UI word followed by '+'.
        BaseSave.CommonSaveBinary<string>("SaveSlotDay" + Singleton<GameData>.instence.slotNum.ToString(), Singleton<GlobalData>.instence.uiWord[5] + "+");
        BaseSave.SaveBinary<int>("playday", playDay);
        BaseSave.SaveBinary<bool>("shop_b", false);

        BaseSave.SaveBinary<int>("difficult", 0);
    }

    /// <summary>
    /// Rebuilds the slot as brand new, as Awake does, and saves it. The user, unit and equipment
    /// records are not saved directly here: AddUnit(0) and AddUnit(1) save user and unit, and the
    /// AddItem calls inside them save unit and equipment. enemyCollectionActives keeps the length
    /// set in Awake and is cleared in place.
    /// </summary>
    public void ResetData()
    {
        villageTalk = new bool[6] { false, false, false, false, false, false };

        // unitInfos is replaced before SetUnit fills it, so the AddUnit calls below work on fresh
        // entries.
        unitInfos = new UnitInfo[unitSize];

        myItems = new List<ItemInfo>();
        showInfos = new List<ShowInfos>();

        userInfo = new UserInfo();
        myGoods = new Goods();
        quest = new List<Quest>();
        Singleton<DataManager>.instence.trainingData.InitTrainingData();

        userInfo.lv = 1;
        userInfo.moveAbleDis = 1;
        userInfo.userPosition.Set(17, 17);
        myGoods.gold = 500f;

        for (int i = 0; i < unitSize; i++)
        {
            SetUnit(i);
        }

        AddUnit(0);
        AddUnit(1);

        for (int i = 0; i < enemyCollectionActives.Length; i++)
        {
            enemyCollectionActives[i] = false;
        }

        // 용사의 시련 클리어
        the_Load_Of_The_Parties_Clear = 0;
        BaseSave.SaveBinary<int>("TLOTP", the_Load_Of_The_Parties_Clear);

        SaveData(SaveType.EnemyCollection);
        SaveData(SaveType.Goods);
        SaveData(SaveType.Quest);
        SaveData(SaveType.World);
        SaveData(SaveType.Training);
        SaveData(SaveType.Village);

        BaseSave.SaveBinary<string>("GuideQuest", "0");
        BaseSave.SaveBinary<bool[]>("tutorial", new bool[5] { false, false, false, false, false });

        playDay = 0;
        BaseSave.SaveBinary<int>("playday", playDay);
        BaseSave.SaveBinary<bool>("shop_b", false);
    }
    /// <summary>
    /// Linear search by arrNumber; returns the first matching marker, or null when none matches or
    /// the list is empty.
    /// </summary>
    public ShowInfos GetWorldInfo(int worldNum)
    {
        ShowInfos showInfo = null;
        for (int i = 0; i < showInfos.Count; i++)
        {
            if (showInfos[i].arrNumber == worldNum)
            {
                showInfo = showInfos[i];
                break;
            }
        }

        return showInfo;
    }

    /// <summary>
    /// Encodes one record and writes it under its key; LoadData reads the same keys. A SaveType
    /// without a case here writes nothing.
    /// </summary>
    public void SaveData(SaveType saveType, int unitNum = -1, int itemNum = -1)
    {
        switch(saveType)
        {
            case SaveType.User:
                BaseSave.SaveBinary<string>("user", SetUserDataStringEncoding());
                break;
            case SaveType.Goods:
                BaseSave.SaveBinary<string>("goods", SetGoodsDataStringEncoding());
                break;
            case SaveType.Unit:
                BaseSave.SaveBinary<string>("unit", SetUnitDataStringEncoding());
                break;
            case SaveType.Item:
                BaseSave.SaveBinary<string>("equipment", SetItemDataStringEncoding());
                break;
            case SaveType.Quest:
                BaseSave.SaveBinary<string>("quest", SetQuestDataStringEncoding());
                break;
            case SaveType.World:
                BaseSave.SaveBinary<string>("world", SetWorldDataStringEncoding());
                break;
            case SaveType.Training:
                BaseSave.SaveBinary<string>("training", SetTrainingDataStringEncoding());
                break;
            case SaveType.Village:
                BaseSave.SaveBinary<string>("village", SetVillageDataStringEncoding());
                break;
            case SaveType.EnemyCollection:
                BaseSave.SaveBinary<string>("collection", SetEnemyCollectionDataStringEncoding());
                break;
        }
    }

    /// <summary>
    /// Layout: lv, exp, moveAbleDis, myOwnItemCount, x, y, then the owned count n and n unit
    /// numbers, each field followed by '_'. An empty string leaves the defaults in place. The unit
    /// numbers are appended to myOwnUnit and do not replace entries already there.
    /// </summary>
    private void SetUserDataStringDecoding(string dataStr)
    {
        if (dataStr.Length == 0)
        {
            return;
        }

        char cDivision = '_';
        string[] strValues = dataStr.Split(cDivision);
        userInfo.lv = int.Parse(strValues[0], CultureInfo.InvariantCulture);
        // Floats were written in the current culture's format; turning ',' into '.' lets a
        // comma-decimal save such as 12,5 parse as 12.5 under the invariant culture.
        strValues[1] = strValues[1].Replace(",", ".");
        userInfo.exp = float.Parse(strValues[1], CultureInfo.InvariantCulture);
        userInfo.moveAbleDis = int.Parse(strValues[2], CultureInfo.InvariantCulture);
        userInfo.myOwnItemCount = int.Parse(strValues[3], CultureInfo.InvariantCulture);
        userInfo.userPosition.x = int.Parse(strValues[4], CultureInfo.InvariantCulture);
        userInfo.userPosition.y = int.Parse(strValues[5], CultureInfo.InvariantCulture);
        int unitCount = int.Parse(strValues[6], CultureInfo.InvariantCulture);
        for(int i = 0; i < unitCount; i++)
        {
            userInfo.myOwnUnit.Add(int.Parse(strValues[7 + i], CultureInfo.InvariantCulture));
        }
        // Sorts ascending except that 16 goes before 15: [16, 3, 15] becomes [3, 16, 15]. AddUnit
        // uses the same comparison.
        userInfo.myOwnUnit.Sort((a, b) =>
        {
            int aNum = 0;
            if (a > b)
            {
                aNum = 1;
            }
            else
            {
                aNum = -1;
            }

            if (a == 15 && b == 16)
            {
                aNum = 1;
            }
            else if (a == 16 && b == 15)
            {
                aNum = -1;
            }
            return aNum;
        });

        // Reading the element after the last field throws IndexOutOfRangeException when the string
        // is short. In a complete record it is the empty element after the trailing '_': with two
        // units, indices 0 to 8 hold values and index 9 is that empty element.
        int nextNum = 7 + unitCount;
        _ = strValues[nextNum];
    }

    /// <summary>
    /// Writes the fields in the order the decoder reads them, each ended by '_'; floats use the
    /// current culture's format.
    /// </summary>
    private string SetUserDataStringEncoding()
    {
        string strValues = "";
        strValues += userInfo.lv.ToString() + "_";
        strValues += userInfo.exp.ToString() + "_";
        strValues += userInfo.moveAbleDis.ToString() + "_";
        strValues += userInfo.myOwnItemCount.ToString() + "_";
        strValues += userInfo.userPosition.x.ToString() + "_";
        strValues += userInfo.userPosition.y.ToString() + "_";
        strValues += userInfo.myOwnUnit.Count.ToString() + "_";

        for (int i = 0; i < userInfo.myOwnUnit.Count; i++)
        {
            strValues += userInfo.myOwnUnit[i].ToString() + "_";
        }

        return strValues;
    }

    /// <summary>
    /// Layout: gold, then five material counts; index 6 is checked the same way as in the user
    /// decoder. myGoods.materials must have at least five entries.
    /// </summary>
    private void SetGoodsDataStringDecoding(string dataStr)
    {
        if (dataStr.Length == 0)
        {
            return;
        }

        char cDivision = '_';
        string[] strValues = dataStr.Split(cDivision);
        strValues[0] = strValues[0].Replace(",",".");
        myGoods.gold = float.Parse(strValues[0], CultureInfo.InvariantCulture);

        for (int i = 0; i < 5; i++)
        {
            myGoods.materials[i] = int.Parse(strValues[1+i], CultureInfo.InvariantCulture);
        }

        int nextNum = 6;
        _ = strValues[nextNum];
    }

    /// <summary>
    /// Always writes exactly five materials, which is the count the decoder reads.
    /// </summary>
    private string SetGoodsDataStringEncoding()
    {
        string strValues = "";
        strValues += myGoods.gold.ToString() + "_";

        for (int i = 0; i < 5; i++)
        {
            strValues += myGoods.materials[i].ToString() + "_";
        }

        return strValues;
    }

    /// <summary>
    /// Eleven fields per unit for unitSize slots, written into existing UnitInfo objects. After
    /// each unit, the loop stops when too few fields remain for the next one, so a save made with
    /// fewer units leaves the later slots at their SetUnit defaults. Saved units beyond unitSize
    /// are ignored.
    /// </summary>
    private void SetUnitDataStringDecoding(string dataStr)
    {
        if (dataStr.Length == 0)
        {
            return;
        }
        
        char cDivision = '_';
        string[] strValues = dataStr.Split(cDivision);
        int arrNum = 0;
        for (int i = 0; i < unitSize; i++)
        {
            unitInfos[i].unitIndex = int.Parse(strValues[arrNum], CultureInfo.InvariantCulture);
            unitInfos[i].tier = int.Parse(strValues[1 + arrNum], CultureInfo.InvariantCulture);
            unitInfos[i].lv = int.Parse(strValues[2 + arrNum], CultureInfo.InvariantCulture);
            unitInfos[i].swordItemIndex = int.Parse(strValues[3 + arrNum], CultureInfo.InvariantCulture);
            unitInfos[i].armorItemIndex = int.Parse(strValues[4 + arrNum], CultureInfo.InvariantCulture);
            // bool.Parse accepts the True and False text that bool.ToString writes.
            unitInfos[i].metallurgy = bool.Parse(strValues[5 + arrNum]);
            strValues[6 + arrNum] = strValues[6 + arrNum].Replace(",",".");
            unitInfos[i].exp = float.Parse(strValues[6 + arrNum], CultureInfo.InvariantCulture);
            unitInfos[i].cotinueGameCount = int.Parse(strValues[7 + arrNum], CultureInfo.InvariantCulture);
            unitInfos[i].ownCheck = bool.Parse(strValues[8 + arrNum]);
            unitInfos[i].useGame = bool.Parse(strValues[9 + arrNum]);
            unitInfos[i].thisEnterGame = int.Parse(strValues[10 + arrNum], CultureInfo.InvariantCulture);
            arrNum = (i+1) * 11;
            // Example: 18 saved units give 198 fields plus one trailing empty element, 199 in all.
            // After unit 17, arrNum is 198, and 199 < 208 stops the loop.
            if (strValues.Length < arrNum + 10)
                break;
        }
    }

    /// <summary>
    /// Writes unitSize blocks of eleven fields in the decoder's order, for owned and unowned units
    /// alike.
    /// </summary>
    private string SetUnitDataStringEncoding()
    {
        string strValues = "";
        for (int i = 0; i < unitSize; i++)
        {
            strValues += unitInfos[i].unitIndex.ToString() + "_";
            strValues += unitInfos[i].tier.ToString() + "_";
            strValues += unitInfos[i].lv.ToString() + "_";
            strValues += unitInfos[i].swordItemIndex.ToString() + "_";
            strValues += unitInfos[i].armorItemIndex.ToString() + "_";
            strValues += unitInfos[i].metallurgy.ToString() + "_";
            strValues += unitInfos[i].exp.ToString() + "_";
            strValues += unitInfos[i].cotinueGameCount.ToString() + "_";
            strValues += unitInfos[i].ownCheck.ToString() + "_";
            strValues += unitInfos[i].useGame.ToString() + "_";
            strValues += unitInfos[i].thisEnterGame.ToString() + "_";
        }
        return strValues;
    }

    /// <summary>
    /// Nine fields per item. How many items are read comes from userInfo.myOwnItemCount, so the
    /// user record must be decoded first. An item is built only when all nine of its fields are
    /// present. If the count then differs from myItems.Count, the count is corrected and the user
    /// record is saved again.
    /// </summary>
    private void SetItemDataStringDecoding(string dataStr)
    {
        if (dataStr.Length == 0)
        {
            return;
        }

        char cDivision = '_';
        string[] strValues = dataStr.Split(cDivision);
        int myOwnItemCount = userInfo.myOwnItemCount;
        for (int i = 0; i < myOwnItemCount; i++)
        {
            int arrNum = i * 9;
            if (arrNum + 8 < strValues.Length)
            {
                ItemInfo item = new ItemInfo(null);
                myItems.Add(item);
                myItems[i].myIndex = int.Parse(strValues[arrNum], CultureInfo.InvariantCulture);
                myItems[i].itemIndex = int.Parse(strValues[1 + arrNum], CultureInfo.InvariantCulture);
                // itemType is stored as its enum name, as ToString writes it, and parsed back by
                // name.
                myItems[i].itemType = (ItemType)System.Enum.Parse(typeof(ItemType), strValues[2 + arrNum]);
                // Names and info text are stored as they are, so they must contain no '_' or every
                // later field shifts.
                myItems[i].itemName = strValues[3 + arrNum];
                myItems[i].itemInfo = strValues[4 + arrNum];
                strValues[5 + arrNum] = strValues[5 + arrNum].Replace(",",".");
                myItems[i].value = float.Parse(strValues[5 + arrNum], CultureInfo.InvariantCulture);
                myItems[i].tier = int.Parse(strValues[6 + arrNum], CultureInfo.InvariantCulture);
                myItems[i].itemImageNum = int.Parse(strValues[7 + arrNum], CultureInfo.InvariantCulture);
                myItems[i].currentStateItemNum = int.Parse(strValues[8 + arrNum], CultureInfo.InvariantCulture);
            }
        }
        if (userInfo.myOwnItemCount != myItems.Count)
        {
            userInfo.myOwnItemCount = myItems.Count;
            BaseSave.SaveBinary<string>("user", SetUserDataStringEncoding());
        }
    }

    /// <summary>
    /// Writes myOwnItemCount items, not myItems.Count, so the count must not exceed the list
    /// length.
    /// </summary>
    private string SetItemDataStringEncoding()
    {
        string strValues = "";
        int myOwnItemCount = userInfo.myOwnItemCount;
        for (int i = 0; i < myOwnItemCount; i++)
        {
            strValues += myItems[i].myIndex.ToString() + "_";
            strValues += myItems[i].itemIndex.ToString() + "_";
            strValues += myItems[i].itemType.ToString() + "_";
            strValues += myItems[i].itemName.ToString() + "_";
            strValues += myItems[i].itemInfo.ToString() + "_";
            strValues += myItems[i].value.ToString() + "_";
            strValues += myItems[i].tier.ToString() + "_";
            strValues += myItems[i].itemImageNum.ToString() + "_";
            strValues += myItems[i].currentStateItemNum.ToString() + "_";
        }
        return strValues;
    }

    /// <summary>
    /// Layout: the quest count, then questDel, questNumber, questPositionArr and questLifeCount for
    /// each quest; quests are appended to the list. The final check reads index count*4+1, the
    /// trailing empty element, which is index 9 for two quests.
    /// </summary>
    private void SetQuestDataStringDecoding(string dataStr)
    {
        if (dataStr.Length == 0)
        {
            return;
        }

        char cDivision = '_';
        string[] strValues = dataStr.Split(cDivision);
        int questSize = int.Parse(strValues[0]);
        for (int i = 0; i < questSize; i++)
        {
            Quest quest = new Quest(0, 0, 0);

            int arrNum = i * 4;
            quest.questDel = bool.Parse(strValues[1 + arrNum]);
            quest.questNumber = int.Parse(strValues[2 + arrNum], CultureInfo.InvariantCulture);
            quest.questPositionArr = int.Parse(strValues[3 + arrNum], CultureInfo.InvariantCulture);
            quest.questLifeCount = int.Parse(strValues[4 + arrNum], CultureInfo.InvariantCulture);
            this.quest.Add(quest);
        }
        int nextNum = questSize * 4 + 1;
        _ = strValues[nextNum];
    }

    private string SetQuestDataStringEncoding()
    {
        string strValues = "";
        strValues += quest.Count.ToString() + "_";
        for (int i = 0; i < quest.Count; i++)
        {
            strValues += quest[i].questDel.ToString() + "_";
            strValues += quest[i].questNumber.ToString() + "_";
            strValues += quest[i].questPositionArr.ToString() + "_";
            strValues += quest[i].questLifeCount.ToString() + "_";
        }
        return strValues;
    }

    /// <summary>
    /// Layout: the marker count, then type, value, arrNumber, unitNumber and checkQuest for each
    /// marker, appended to showInfos. For three markers the check reads index 3*5+1 = 16.
    /// </summary>
    private void SetWorldDataStringDecoding(string dataStr)
    {
        if (dataStr.Length == 0)
        {
            return;
        }

        char cDivision = '_';
        string[] strValues = dataStr.Split(cDivision);
        int worldSize = int.Parse(strValues[0], CultureInfo.InvariantCulture);
        for (int i = 0; i < worldSize; i++)
        {
            ShowInfos showInfos = new ShowInfos(0, 0, 0, 0, false);
            int arrNum = i * 5;
            showInfos.type = int.Parse(strValues[1 + arrNum], CultureInfo.InvariantCulture);
            showInfos.value = int.Parse(strValues[2 + arrNum], CultureInfo.InvariantCulture);
            showInfos.arrNumber = int.Parse(strValues[3 + arrNum], CultureInfo.InvariantCulture);
            showInfos.unitNumber = int.Parse(strValues[4 + arrNum], CultureInfo.InvariantCulture);
            showInfos.checkQuest = bool.Parse(strValues[5 + arrNum]);
            this.showInfos.Add(showInfos);
        }
        int nextNum = worldSize * 5 + 1;
        _ = strValues[nextNum];
    }

    private string SetWorldDataStringEncoding()
    {
        string strValues = "";
        strValues += showInfos.Count.ToString() + "_";
        for (int i = 0; i < showInfos.Count; i++)
        {
            strValues += showInfos[i].type.ToString() + "_";
            strValues += showInfos[i].value.ToString() + "_";
            strValues += showInfos[i].arrNumber.ToString() + "_";
            strValues += showInfos[i].unitNumber.ToString() + "_";
            strValues += showInfos[i].checkQuest.ToString() + "_";
        }
        return strValues;
    }

    /// <summary>
    /// Reads nine integers in a fixed order into a new TrainingDataValue, which replaces the one
    /// held by DataManager's training data. The trainingData field refers to that same object after
    /// Start. Index 9 is the trailing empty element.
    /// </summary>
    private void SetTrainingDataStringDecoding(string dataStr)
    {
        if (dataStr.Length == 0)
        {
            return;
        }

        char cDivision = '_';
        string[] strValues = dataStr.Split(cDivision);

        TrainingDataValue trainingDataValue = new TrainingDataValue();
        trainingDataValue.moveDis = int.Parse(strValues[0], CultureInfo.InvariantCulture);
        trainingDataValue.productionProbability = int.Parse(strValues[1], CultureInfo.InvariantCulture);
        trainingDataValue.composeProbability = int.Parse(strValues[2], CultureInfo.InvariantCulture);
        trainingDataValue.blackSmithLv = int.Parse(strValues[3], CultureInfo.InvariantCulture);
        trainingDataValue.rescueUnitgentime = int.Parse(strValues[4], CultureInfo.InvariantCulture);
        trainingDataValue.plusEnterHeroUnit = int.Parse(strValues[5], CultureInfo.InvariantCulture);
        trainingDataValue.sideMoveSpeed = int.Parse(strValues[6], CultureInfo.InvariantCulture);
        trainingDataValue.dashGuage = int.Parse(strValues[7], CultureInfo.InvariantCulture);
        trainingDataValue.enemyReward = int.Parse(strValues[8], CultureInfo.InvariantCulture);
        Singleton<DataManager>.instence.trainingData.trainingDataValue = trainingDataValue;
        int nextNum = 9;
        _ = strValues[nextNum];
    }

    /// <summary>
    /// Reads the values from DataManager at save time, in the decoder's order.
    /// </summary>
    private string SetTrainingDataStringEncoding()
    {
        string strValues = "";
        TrainingDataValue trainingDataValue = Singleton<DataManager>.instence.trainingData.trainingDataValue;
        strValues += trainingDataValue.moveDis.ToString() + "_";
        strValues += trainingDataValue.productionProbability.ToString() + "_";
        strValues += trainingDataValue.composeProbability.ToString() + "_";
        strValues += trainingDataValue.blackSmithLv.ToString() + "_";
        strValues += trainingDataValue.rescueUnitgentime.ToString() + "_";
        strValues += trainingDataValue.plusEnterHeroUnit.ToString() + "_";
        strValues += trainingDataValue.sideMoveSpeed.ToString() + "_";
        strValues += trainingDataValue.dashGuage.ToString() + "_";
        strValues += trainingDataValue.enemyReward.ToString() + "_";
        return strValues;
    }

    /// <summary>
    /// Reads six flags, the size villageTalk is created with; index 6 is the trailing empty
    /// element.
    /// </summary>
    private void SetVillageDataStringDecoding(string dataStr)
    {
        if (dataStr.Length == 0)
        {
            return;
        }

        char cDivision = '_';
        string[] strValues = dataStr.Split(cDivision);
        for (int i = 0; i < 6; i++)
        {
            villageTalk[i] = bool.Parse(strValues[i]);
        }
        int nextNum = 6;
        _ = strValues[nextNum];
    }

    /// <summary>
    /// Writes villageTalk.Length flags, while the decoder reads exactly six.
    /// </summary>
    private string SetVillageDataStringEncoding()
    {
        string strValues = "";
        int villageTalkSize = villageTalk.Length;
        for (int i = 0; i < villageTalkSize; i++)
        {
            strValues += villageTalk[i].ToString() + "_";
        }
        return strValues;
    }

    /// <summary>
    /// Reads one flag per entry of enemyCollectionActives, whose length comes from the enemy stat
    /// table in Awake. Empty fields, such as the one after the trailing '_', are skipped and leave
    /// the entry unchanged, so a table one entry longer than the save still loads.
    /// </summary>
    private void SetEnemyCollectionDataStringDecoding(string dataStr)
    {
        if (dataStr.Length == 0)
        {
            return;
        }

        char cDivision = '_';
        string[] strValues = dataStr.Split(cDivision);
        for (int i = 0; i < enemyCollectionActives.Length; i++)
        {
            if (strValues[i] != "")
            {
                enemyCollectionActives[i] = bool.Parse(strValues[i]);
            }
        }
    }

    private string SetEnemyCollectionDataStringEncoding()
    {
        string strValues = "";
        int enemyCollectionSize = enemyCollectionActives.Length;
        for (int i = 0; i < enemyCollectionSize; i++)
        {
            strValues += enemyCollectionActives[i].ToString() + "_";
        }
        return strValues;
    }

    /// <summary>
    /// Reads the string stored under the record's key and hands it to the matching decoder; the
    /// keys match SaveData. The user, item, quest and world decoders append to lists, so loading
    /// one of them twice without clearing first duplicates its entries.
    /// </summary>
    public void LoadData(SaveType saveType, int unitNum = -1, int itemNum = -1)
    {
        string savePath = "";
        switch (saveType)
        {
            case SaveType.User:
                savePath = "user";
                SetUserDataStringDecoding(BaseSave.LoadBinary<string>(savePath));
                break;
            case SaveType.Goods:
                savePath = "goods";
                SetGoodsDataStringDecoding(BaseSave.LoadBinary<string>(savePath));
                break;
            case SaveType.Unit:
                savePath = "unit";
                SetUnitDataStringDecoding(BaseSave.LoadBinary<string>(savePath));
                break;
            case SaveType.Item:
                savePath = "equipment";
                SetItemDataStringDecoding(BaseSave.LoadBinary<string>(savePath));
                break;
            case SaveType.Quest:
                savePath = "quest";
                SetQuestDataStringDecoding(BaseSave.LoadBinary<string>(savePath));
                break;
            case SaveType.World:
                savePath = "world";
                SetWorldDataStringDecoding(BaseSave.LoadBinary<string>(savePath));
                break;
            case SaveType.Training:
                savePath = "training";
                SetTrainingDataStringDecoding(BaseSave.LoadBinary<string>(savePath));
                break;
            case SaveType.Village:
                savePath = "village";
                SetVillageDataStringDecoding(BaseSave.LoadBinary<string>(savePath));
                break;
            case SaveType.EnemyCollection:
                savePath = "collection";
                SetEnemyCollectionDataStringDecoding(BaseSave.LoadBinary<string>(savePath));
                break;
        }
    }

    /// <summary>
    /// Updates play streaks after a game. cotinueGameCount counts consecutive games played when
    /// positive and consecutive games missed when negative. Each of the ten party slots in
    /// GameData.unitNumber that is not -1 records a played game, then each owned unit whose useGame
    /// is still false records a missed one. Nothing is saved here.
    /// </summary>
    public void UnitPlayCheck()
    {
        for (int i = 0; i < 10; i++)
        {
            if (Singleton<GameData>.instence.unitNumber[i] != -1)
            {
                // A played unit goes from 2 to 3, but from a miss streak such as -3 straight to 1.
                unitInfos[Singleton<GameData>.instence.unitNumber[i]].cotinueGameCount = 
                    unitInfos[Singleton<GameData>.instence.unitNumber[i]].cotinueGameCount >= 0 ?
                    unitInfos[Singleton<GameData>.instence.unitNumber[i]].cotinueGameCount + 1
                    : 1;
                unitInfos[Singleton<GameData>.instence.unitNumber[i]].useGame = true;
                unitInfos[Singleton<GameData>.instence.unitNumber[i]].thisEnterGame = 0;
            }
        }
        for(int i = 0; i < unitSize; i++)
        {
            if (unitInfos[i].ownCheck == true && unitInfos[i].useGame == false)
            {
                // A unit that sat out goes from -2 to -3, and from any count above 0, such as 4,
                // straight to -1.
                unitInfos[i].cotinueGameCount = unitInfos[i].cotinueGameCount <= 0 ? unitInfos[i].cotinueGameCount + (-1) : -1;
            }
        }
    }

    /// <summary>
    /// Puts a fresh, unowned UnitInfo in slot num, with level 0, no equipment (indices -1) and
    /// metallurgy taken from the unit's player stat; num must be below unitSize. AddUnit treats
    /// level 0 as a unit that has never had a level.
    /// </summary>
    public void SetUnit(int num)
    {
        unitInfos[num] = new UnitInfo();
        unitInfos[num].unitIndex = num;
        unitInfos[num].lv = 0;
        unitInfos[num].tier = 0;
        unitInfos[num].swordItemIndex = -1;
        unitInfos[num].armorItemIndex = -1;
        unitInfos[num].metallurgy = Singleton<DataManager>.instence.unitData.friendlyStat[0].playerStats[num].metallurgy;
        unitInfos[num].cotinueGameCount = 0;
        unitInfos[num].ownCheck = false;
        unitInfos[num].useGame = false;
    }

    /// <summary>
    /// Takes ownership of unit num if it is not already owned. The unit is inserted into myOwnUnit
    /// in sorted order, gets level 1 when the_Load_Of_The_Parties_Clear is 0 or its level is 0, and
    /// receives new starting sword and armor items. The user and unit records are saved even when
    /// the unit was already owned.
    /// </summary>
    public void AddUnit(int num)
    {
        if (!userInfo.myOwnUnit.Contains(num))
        {
            userInfo.myOwnUnit.Add(num);
            userInfo.myOwnUnit.Sort((a, b) =>
            {
                int aNum = 0;
                if (a > b)
                {
                    aNum = 1;
                }
                else
                {
                    aNum = -1;
                }

                if (a == 15 && b == 16)
                {
                    aNum = 1;
                }
                else if (a == 16 && b == 15)
                {
                    aNum = -1;
                }
                return aNum;
            });

            unitInfos[num].unitIndex = num;
            if (the_Load_Of_The_Parties_Clear == 0 || unitInfos[num].lv == 0)
            {
                unitInfos[num].lv = 1;
            }
            unitInfos[num].ownCheck = true;
            unitInfos[num].metallurgy = Singleton<DataManager>.instence.unitData.friendlyStat[0].playerStats[num].metallurgy;
            // AddItem sorts and renumbers myItems, so the equipped position is found afterwards
            // with GetUnitItem rather than taken from the end of the list.
            AddItem(num, Singleton<DataManager>.instence.unitData.friendlyStat[0].playerStats[num].useAbleAttItemIndex);
            unitInfos[num].swordItemIndex = GetUnitItem(num, ItemType.Sword);
            AddItem(num, Singleton<DataManager>.instence.unitData.friendlyStat[0].playerStats[num].useAbleDefItemIndex);
            unitInfos[num].armorItemIndex = GetUnitItem(num, ItemType.Armor);
            unitInfos[num].tier = 0;
        }

        SaveData(SaveType.User);
        SaveData(SaveType.Unit);
    }

    /// <summary>
    /// Creates an item from an item index and tier and assigns it to unit currentStateItemUnit,
    /// where -1 means unequipped. Indices below 1000 are swords named from itemWeaponWord, and 1000
    /// and up are armor named from itemArmorWord at index % 1000. Example: index 1003 at tier 2
    /// gets armor word 3 plus "+3", info text uiWord[46] followed by 30, and image number 1003*6+2
    /// = 6020.
    /// </summary>
    public void AddItem(int currentStateItemUnit = -1, int _itemIndex = 1, int _tier = 0)
    {
        ItemInfo item = new ItemInfo(null);
        item.myIndex = myItems.Count;
        item.itemIndex = _itemIndex;
        if (item.itemIndex < 1000)
        {
            item.itemType = ItemType.Sword;
        }
        else
        {
            item.itemType = ItemType.Armor;
        }
        int itemIndex = _itemIndex;
        if (itemIndex < 1000)
        {
            item.itemName = Singleton<GlobalData>.instence.itemWeaponWord[itemIndex] + "+" + (_tier + 1);
        }
        else
        {
            item.itemName = Singleton<GlobalData>.instence.itemArmorWord[itemIndex % 1000] + "+" + (_tier + 1);
        }

        item.itemInfo = Singleton<GlobalData>.instence.uiWord[_itemIndex < 1000 ? 45 : 46] + ((_tier + 1) * 10);

        item.tier = _tier;
        item.currentStateItemNum = currentStateItemUnit;
        item.itemImageNum = item.itemIndex * 6 + item.tier;

        myItems.Add(item);
        userInfo.myOwnItemCount++;

        // Sorting moves items, so every myIndex is renumbered to its new position and
        // CheckItemIndex then refreshes the owned units' sword and armor indices. Skipping either
        // step leaves units pointing at the wrong items.
        SortItemTier();
        for(int i = 0; i < myItems.Count; i++)
        {
            myItems[i].myIndex = i;
        }
        CheckItemIndex();

        SaveData(SaveType.Unit);
        SaveData(SaveType.Item);
    }

    /// <summary>
    /// Appends an existing item at the end without sorting, and its myIndex becomes its position.
    /// Only the equipment record is saved, and unit indices are not refreshed.
    /// </summary>
    public void AddItem(ItemInfo item)
    {
        myItems.Add(item);
        userInfo.myOwnItemCount++;
        item.myIndex = myItems.Count - 1;

        SaveData(SaveType.Item);
    }

    /// <summary>
    /// Removes the item at list position num and renumbers the rest. Unit sword and armor indices
    /// are not updated and nothing is saved, so the caller has to handle both.
    /// </summary>
    public void DelItemIndex(int num)
    {
        myItems.RemoveAt(num);
        userInfo.myOwnItemCount--;
        for (int i = 0; i < myItems.Count; i++)
        {
            myItems[i].myIndex = i;
        }
    }

    /// <summary>
    /// Removes the entry whose myIndex matches the item's, renumbers the list, and points each
    /// equipped item's owner to the item's new position by type, then saves units and items.
    /// Example: deleting position 2 moves the armor at position 5, worn by unit 3, to position 4
    /// and sets that unit's armorItemIndex to 4.
    /// </summary>
    public void DelItem(ItemInfo item)
    {
        for (int i = 0; i < myItems.Count; i++)
        {
            if (item.myIndex == myItems[i].myIndex)
            {
                myItems.RemoveAt(i);
                userInfo.myOwnItemCount--;
            }
        }

        for (int i = 0; i < myItems.Count; i++)
        {
            myItems[i].myIndex = i;
            if(myItems[i].currentStateItemNum > -1)
            {
                if (myItems[i].itemType == ItemType.Sword)
                {
                    unitInfos[myItems[i].currentStateItemNum].swordItemIndex = myItems[i].myIndex;
                }
                else if (myItems[i].itemType == ItemType.Armor)
                {
                    unitInfos[myItems[i].currentStateItemNum].armorItemIndex = myItems[i].myIndex;
                }
            }
        }

        SaveData(SaveType.Unit);
        SaveData(SaveType.Item);
    }

    /// <summary>
    /// Returns the list position of the first item of the given type assigned to unitIndex, or -1
    /// when the unit wears none.
    /// </summary>
    public int GetUnitItem(int unitIndex, ItemType itemType)
    {
        int myItemIndex = -1;
        for (int i = 0; i < myItems.Count; i++)
        {
            if (myItems[i].currentStateItemNum == unitIndex &&
                myItems[i].itemType == itemType)
            {
                myItemIndex = i;
                break;
            }
        }

        return myItemIndex;
    }

    /// <summary>
    /// Finds the slot whose unitIndex field matches, or returns null; slot i holds unitIndex i as
    /// long as SetUnit and AddUnit were the ones that set it.
    /// </summary>
    public UnitInfo GetUnitToIndexInfo(int unitIndex)
    {
        UnitInfo unitInfo = null;
        for (int i = 0; i < unitSize; i++)
        {
            if (unitInfos[i].unitIndex == unitIndex)
            {
                unitInfo = unitInfos[i];
                break;
            }
        }

        return unitInfo;
    }

    /// <summary>
    /// Changes list membership only: the new item goes to the end, and no myIndex, unit index or
    /// saved record is updated.
    /// </summary>
    public void ChangeItem(ItemInfo addItem, ItemInfo delItem) {
        myItems.Remove(delItem);
        myItems.Add(addItem);
    }

    /// <summary>
    /// Equips the item shown in _myItemSlot to unit currentUnit for the given type and puts the
    /// item the unit was wearing into that inventory slot. Items are matched by myIndex, and the
    /// later myItems[...] lookups use those indices as list positions. The unit's tier becomes the
    /// lower of its sword and armor tiers, and a tier of 5 or more runs the Steam tier achievement
    /// check. Returns the new item's list position, or -1 if it was not found.
    /// </summary>
    public int ChangeUnitItem(int currentUnit, MyItemSlot _myItemSlot, ItemType itemType)
    {
        int wornItemIndex = -1;
        int changeItemIndex = -1;
        int delItemIndex = -1;
        
        if(itemType == ItemType.Sword)
        {
            wornItemIndex = unitInfos[currentUnit].swordItemIndex;
        }
        else if(itemType == ItemType.Armor)
        {
            wornItemIndex = unitInfos[currentUnit].armorItemIndex;
        }

        for (int i = 0; i < myItems.Count; i++)
        {
            if (myItems[i].myIndex == wornItemIndex)
            {
                myItems[i].currentStateItemNum = -1;
                delItemIndex = i;
            }

            if (myItems[i].myIndex == _myItemSlot.itemInfo.myIndex)
            {
                if (itemType == ItemType.Sword)
                {
                    unitInfos[currentUnit].swordItemIndex = myItems[i].myIndex;
                }
                else if (itemType == ItemType.Armor)
                {
                    unitInfos[currentUnit].armorItemIndex = myItems[i].myIndex;
                }

                myItems[i].currentStateItemNum = currentUnit;
                changeItemIndex = i;
            }
        }

        int minValue = 0;
        // The unit must already wear an item of this type, since that item is handed to the slot.
        // Its image comes from the weapon table when the image number is below 1000, and from the
        // armor table at image % 1000 otherwise.
        int imageNum = myItems[delItemIndex].itemImageNum;
        _myItemSlot.SetMyItem(imageNum < 1000 ? Singleton<UIImageZip>.instence.itemWeapon[imageNum] : Singleton<UIImageZip>.instence.itemArmor[imageNum % 1000], myItems[delItemIndex]);
        // Example: sword tier 3 and armor tier 1 give unit tier 1; with equal tiers the sword's
        // tier is taken, which is the same value.
        if (myItems[unitInfos[currentUnit].swordItemIndex].tier > myItems[unitInfos[currentUnit].armorItemIndex].tier)
        {
            minValue = myItems[unitInfos[currentUnit].armorItemIndex].tier;
            unitInfos[currentUnit].tier = minValue;
        }
        else
        {
            minValue = myItems[unitInfos[currentUnit].swordItemIndex].tier;
            unitInfos[currentUnit].tier = minValue;
        }
        if(minValue >= 5)
        {
            Singleton<SteamAchievement>.instence.CheckTierAchiveMent();
        }

        SaveData(SaveType.Unit);
        SaveData(SaveType.Item);
        return changeItemIndex;
    }

    /// <summary>
    /// True when gold covers basePrice for each owned unit: basePrice 100 with four owned units
    /// needs at least 400 gold. No gold is spent here.
    /// </summary>
    public bool GetPriceMenu(int basePrice)
    {
        if(myGoods.gold >= basePrice * userInfo.myOwnUnit.Count)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Counts 1 if any owned unit has metallurgy in its player stats, however many do, and adds the
    /// current BlackSmithLv training level: two such units and training level 2 give 3.
    /// </summary>
    public int GetSmith()
    {
        int smith = 0;
        List<PlayerStat> plyerStat = Singleton<DataManager>.instence.unitData.friendlyStat[0].playerStats;
        for (int i = 0; i < userInfo.myOwnUnit.Count; i++)
        {
            if (plyerStat[userInfo.myOwnUnit[i]].metallurgy == true)
            {
                smith = 1;
            }
        }
        return smith + Singleton<DataManager>.instence.trainingData.GetCurrentTrainingLv((int)TrainingName.BlackSmithLv);
    }

    /// <summary>
    /// The image number is unitIndex*6 + tier, so unit 3 at tier 2 gives 20.
    /// </summary>
    public int GetUnitImageNum(int num)
    {
        return unitInfos[num].unitIndex * 6 + unitInfos[num].tier;
    }

    /// <summary>
    /// Base move distance plus the MoveDis training level.
    /// </summary>
    public int UserMoveDis()
    {
        return userInfo.moveAbleDis + Singleton<DataManager>.instence.trainingData.GetCurrentTrainingLv((int)TrainingName.MoveDis);
    }

    /// <summary>
    /// Any quest marked Accept in the condition data that has no entry in the active quest list is
    /// set back to BeforAcceptance; other states are left alone. Needs qqq, which is set in Start.
    /// </summary>
    public void QuestCheck()
    {
        for(int i = 0; i < qqq.questState.Length; i++)
        {
            bool questIngCheck = false;
            if(qqq.questState[i] == QuestState.Accept)
            {
                for (int j = 0; j < quest.Count; j++)
                {
                    if(quest[j].questNumber == i)
                    {
                        questIngCheck = true;
                    }
                }
                if(questIngCheck == false)
                {
                    qqq.questState[i] = QuestState.BeforAcceptance;
                }
            }
        }
    }

    /// <summary>
    /// Acts on the first active quest with this number. Quests 40 to 71 are set back to
    /// BeforAcceptance and removed either way. Other numbers become Clear or Fail, and only a
    /// cleared quest is removed, so a failed one stays in the list. CreateDataFile.SaveData runs
    /// only when a quest is removed, but the quest record is saved in every case.
    /// </summary>
    public void RemoveQuest(int questNumber, bool clearCheck)
    {
        for (int i = 0; i < quest.Count; i++)
        {
            if (quest[i].questNumber == questNumber)
            {
                if (questNumber < 40 || questNumber >= 72)
                {
                    Singleton<DataManager>.instence.questData.conditionData.questState[questNumber] = clearCheck ? QuestState.Clear : QuestState.Fail;
                    if (clearCheck)
                    {
                        quest.RemoveAt(i);
                        SingletonObj<CreateDataFile>.instence.SaveData();
                    }
                    break;
                }
                if (questNumber >= 40 && questNumber < 72)
                {
                    Singleton<DataManager>.instence.questData.conditionData.questState[questNumber] = QuestState.BeforAcceptance;
                    quest.RemoveAt(i);
                    SingletonObj<CreateDataFile>.instence.SaveData();
                    break;
                }
            }
        }

        SaveData(SaveType.Quest);
    }

    /// <summary>
    /// Picks uniformly among owned units 0 to 14 that have metallurgy; Random.Range with int
    /// arguments excludes the upper bound, so every candidate can come up. Returns -1 when no unit
    /// qualifies.
    /// </summary>
    public int RandMetallurgyUnit()
    {
        List<int> rand = new List<int>();
        for (int i = 0; i < 15; i++)
        {
            if (unitInfos[i].ownCheck == true && unitInfos[i].metallurgy == true)
            {
                rand.Add(i);
            }
        }
        if (rand.Count != 0)
        {
            return rand[UnityEngine.Random.Range(0, rand.Count)];
        }
        return -1;
    }

    /// <summary>
    /// Sets one village talk flag and saves the village record; num must be 0 to 5.
    /// </summary>
    public void SaveVillageTalk(int num, bool talkUse)
    {
        villageTalk[num] = talkUse;
        SaveData(SaveType.Village);
    }

    /// <summary>
    /// Returns a random owned unit from 0 to 14 that differs from currentTalkUnit and from delUnit.
    /// Inserting each candidate at a random position from 0 to Count builds a shuffled list.
    /// delUnit is excluded only when it lies between 0 and 998, so -1 or 999 excludes nothing. If
    /// no other unit remains, currentTalkUnit comes back unchanged.
    /// </summary>
    public int RandOwnUnit(int currentTalkUnit, int delUnit)
    {
        List<int> rand = new List<int>();
        for (int i = 0; i < 15; i++)
        {
            if (unitInfos[i].ownCheck == true)
            {
                rand.Insert(UnityEngine.Random.Range(0, rand.Count + 1), i);
            }
        }
        if (delUnit < 999 && delUnit > -1)
        {
            rand.Remove(delUnit);
        }
        for (int i = 0; i < rand.Count; i++)
        {
            if (currentTalkUnit != rand[i])
            {
                currentTalkUnit = rand[i];
                break;
            }
        }
        return currentTalkUnit;
    }

    /// <summary>
    /// Adds GameData.exp, which may be negative, to one unit, with the total floored at 0, but only
    /// while the unit's level is below the player's. Each level needs 150*(1 + 0.2*lv), and
    /// leftover exp carries over only while the unit stays below the player level; otherwise exp
    /// drops to 0. Example: level 2 needs 210, so 200 plus 50 gives level 3 with 40 left, and level
    /// 3 needs 240. Returns whether any level was gained, and the unit record is saved even when
    /// nothing changed.
    /// </summary>
    public bool UnitGetExp(int unitNumber)
    {
        bool lvUpEvent = false;

        float maxExp = 150f * (1f + unitInfos[unitNumber].lv * 0.2f);
        float returnVal = 0f;

        if (unitInfos[unitNumber].lv < userInfo.lv)
        {
            unitInfos[unitNumber].exp += Singleton<GameData>.instence.exp;
            if (unitInfos[unitNumber].exp < 0)
            {
                unitInfos[unitNumber].exp = 0;
            }
            while (unitInfos[unitNumber].exp >= maxExp)
            {
                // The sound plays once for each level gained, not once per call.
                SingletonObj<SoundSystem>.instence.PlayUISound("lvup");
                lvUpEvent = true;
                unitInfos[unitNumber].lv++;
                returnVal = unitInfos[unitNumber].exp - maxExp;
                unitInfos[unitNumber].exp = 0;
                if (unitInfos[unitNumber].lv < userInfo.lv)
                {
                    unitInfos[unitNumber].exp += returnVal;
                }
                maxExp = 150f * (1f + unitInfos[unitNumber].lv * 0.2f);
            }
        }

        SaveData(SaveType.Unit, unitNumber);

        return lvUpEvent;
    }

    /// <summary>
    /// Adds _exp to the player, floored at 0, and levels up while the threshold 200*(1 + 0.2*lv) is
    /// met, with no level cap. Example: at level 1, 230 plus 30 reaches 240, giving level 2 with 20
    /// carried over and a next threshold of 280.
    /// </summary>
    public void SetLvUp(float _exp)
    {
        float maxExp = 200f * (1f + userInfo.lv * 0.2f);
        float returnVal = 0f;

        userInfo.exp += _exp;
        if(userInfo.exp < 0)
        {
            userInfo.exp = 0;
        }
        while (userInfo.exp >= maxExp)
        {
            userInfo.lv++;
            returnVal = userInfo.exp - maxExp;
            userInfo.exp = returnVal;
            maxExp = 200f * (1f + userInfo.lv * 0.2f);
        }

        // Units are checked against the player level as it stands after this gain. A player
        // level-up in the same call therefore lets units that were capped start earning again.
        // The units of the party got theirs already, through their result cards (UnitGetExp).
        for (int i = 0; i < unitSize; i++)
        {
            // Array.IndexOf returns -1 for a unit not in GameData.unitNumber; any index of 0 or
            // more means the unit was in the party, and it is skipped.
            if(unitInfos[i].lv < userInfo.lv && unitInfos[i].ownCheck == true && Array.IndexOf(Singleton<GameData>.instence.unitNumber, i) < 0)
            {
                unitInfos[i].exp += _exp;
                if (unitInfos[i].exp < 0)
                {
                    unitInfos[i].exp = 0;
                }
                maxExp = 150f * (1f + unitInfos[i].lv * 0.2f);
                while (unitInfos[i].exp >= maxExp)
                {
                    unitInfos[i].lv++;
                    returnVal = unitInfos[i].exp - maxExp;
                    unitInfos[i].exp = 0;
                    if (unitInfos[i].lv < userInfo.lv)
                    {
                        unitInfos[i].exp += returnVal;
                    }
                    maxExp = 150f * (1f + unitInfos[i].lv * 0.2f);
                }
                SaveData(SaveType.Unit, i);
            }
        }

        SaveData(SaveType.User);
    }

    /// <summary>
    /// Follows the same player and unit exp rules as SetLvUp, but party units are not skipped, and
    /// the result reports level-ups. Element 0 is 1 if the player leveled and -1 otherwise,
    /// followed by each unit that leveled, once. Example: the player and units 1 and 4 level up,
    /// giving [1, 1, 4].
    /// </summary>
    public List<int> GetMyOwnCharExp(float _exp)
    {
        float maxExp = 200f * (1f + userInfo.lv * 0.2f);
        float returnVal = 0f;

        List<int> lvUnit = new List<int>();
        lvUnit.Add(-1);

        userInfo.exp += _exp;
        if (userInfo.exp < 0)
        {
            userInfo.exp = 0;
        }
        while (userInfo.exp >= maxExp)
        {
            userInfo.lv++;
            lvUnit[0] = 1;
            returnVal = userInfo.exp - maxExp;
            userInfo.exp = returnVal;
            maxExp = 200f * (1f + userInfo.lv * 0.2f);
        }

        for (int i = 0; i < unitSize; i++)
        {
            if (unitInfos[i].lv < userInfo.lv && unitInfos[i].ownCheck == true)
            {
                unitInfos[i].exp += _exp;
                if (unitInfos[i].exp < 0)
                {
                    unitInfos[i].exp = 0;
                }
                maxExp = 150f * (1f + unitInfos[i].lv * 0.2f);
                while (unitInfos[i].exp >= maxExp)
                {
                    unitInfos[i].lv++;
                    // The search starts at position 1, so the flag in element 0 is never mistaken
                    // for unit 1.
                    if (lvUnit.IndexOf(i, 1) == -1)
                    {
                        lvUnit.Add(i);
                    }
                    returnVal = unitInfos[i].exp - maxExp;
                    unitInfos[i].exp = 0;
                    if (unitInfos[i].lv < userInfo.lv)
                    {
                        unitInfos[i].exp += returnVal;
                    }
                    maxExp = 150f * (1f + unitInfos[i].lv * 0.2f);
                }
                SaveData(SaveType.Unit, i);
            }
        }

        SaveData(SaveType.User);
        return lvUnit;
    }

    /// <summary>
    /// Takes one life from every active quest. A quest numbered 40 to 71 whose count falls below 0
    /// is set back to BeforAcceptance and flagged; other quests keep counting down and are not
    /// removed here. All flagged quests, including any loaded with questDel already true, are then
    /// removed and the quest record is saved.
    /// </summary>
    public void DecreaseQuestLife()
    {
        for (int i = 0; i < quest.Count; i++)
        {
            quest[i].questLifeCount--;
            if (quest[i].questLifeCount < 0 && quest[i].questNumber > 39 && quest[i].questNumber < 72)
            {
                Singleton<DataManager>.instence.questData.conditionData.questState[quest[i].questNumber] = QuestState.BeforAcceptance;
                quest[i].questDel = true;                
            }
        }

        // Walking backwards means each removal shifts only entries that were already checked.
        for(int i = quest.Count - 1; i >= 0; i--)
        {
            if (quest[i].questDel == true)
            {
                quest.Remove(quest[i]);
            }
        }

        SaveData(SaveType.Quest);
    }

    /// <summary>
    /// For each owned unit, every item assigned to that unit sets the unit's sword index (itemIndex
    /// below 1000) or armor index to the item's myIndex. If a unit holds several items of one type,
    /// the last one in list order wins. Run it after myIndex has been renumbered.
    /// </summary>
    public void CheckItemIndex()
    {
        for(int i = 0; i < userInfo.myOwnUnit.Count; i++)
        {
            for(int j = 0; j < myItems.Count; j++)
            {
                if(userInfo.myOwnUnit[i] == myItems[j].currentStateItemNum)
                {
                    if(myItems[j].itemIndex < 1000)
                    {
                        unitInfos[userInfo.myOwnUnit[i]].swordItemIndex = myItems[j].myIndex;
                    }
                    else
                    {
                        unitInfos[userInfo.myOwnUnit[i]].armorItemIndex = myItems[j].myIndex;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sorts descending by tier*18 + itemIndex. A sword of index 3 at tier 1 scores 21 and comes
    /// before a sword of index 20 at tier 0, which scores 20. An armor of index 1002 at tier 0
    /// scores 1002, ahead of a sword of index 5 at tier 2, which scores 41.
    /// </summary>
    public void SortItemTier()
    {
        myItems.Sort((a, b) =>
        {
            int num = 0;
            if ((a.tier * 18) + a.itemIndex < (b.tier * 18) + b.itemIndex)
            {
                num = 1;
            }
            else if ((a.tier * 18) + a.itemIndex > (b.tier * 18) + b.itemIndex)
            {
                num = -1;
            }

            return num;
        });
    }

    /// <summary>
    /// True only when every tutorial step is true; an empty array would also give true.
    /// </summary>
    public bool TutorialEndCheck()
    {
        bool endTut = true;

        for (int i = 0; i < tutorial_PlayCheck.Length; i++)
        {
            if (tutorial_PlayCheck[i] == false)
            {
                endTut = false;
                break;
            }
        }

        return endTut;
    }

    /// <summary>
    /// For each owned unit, counts items whose itemIndex equals the unit number or that unit's
    /// useAbleDefItemIndex in the player stats. Returns true as soon as any unit reaches three such
    /// items.
    /// </summary>
    public bool CheckWaerItem()
    {
        bool warChoice = false;
        {
            int myItem;
            for (int i = 0; i < userInfo.myOwnUnit.Count; i++)
            {
                myItem = 0;
                for (int j = 0; j < myItems.Count; j++)
                {
                    if (myItems[j].itemIndex == userInfo.myOwnUnit[i] ||
                        myItems[j].itemIndex == Singleton<DataManager>.instence.unitData.friendlyStat[0].playerStats[userInfo.myOwnUnit[i]].useAbleDefItemIndex)
                    {
                        myItem++;
                        if (myItem > 2)
                        {
                            warChoice = true;
                            break;
                        }
                    }
                }
                if (warChoice == true)
                {
                    break;
                }
            }
        }

        return warChoice;
    }

    /// <summary>
    /// Sorts quest numbers into groups. 0 covers numbers below 13, negatives included, plus 72, 73
    /// and the even numbers 76 to 84. 1 covers 13 to 39, 74 and the odd numbers 75 to 85. 2 covers
    /// 40 to 71, the range RemoveQuest and DecreaseQuestLife set back to BeforAcceptance. Anything
    /// else, such as 86, gives -1.
    /// </summary>
    public int QuestTypeCheck(int questNumber)
    {
        int val = -1;
        if(
            questNumber < 13 ||
            questNumber == 72 ||
            questNumber == 73 ||
            questNumber == 76 ||
            questNumber == 78 ||
            questNumber == 80 ||
            questNumber == 82 ||
            questNumber == 84
            )
        {
            val = 0;
        }
        else if(
            (questNumber >= 13 && questNumber < 40) ||
            questNumber == 74 ||
            questNumber == 75 ||
            questNumber == 77 ||
            questNumber == 79 ||
            questNumber == 81 ||
            questNumber == 83 ||
            questNumber == 85
            )
        {
            val = 1;
        }
        else if(questNumber >= 40 && questNumber < 72)
        {
            val = 2;
        }

        return val;
    }
}
