/// <summary>
/// Turns game events into Steam achievements through Steamworks SteamUserStats. Each check reads an
/// achievement's earned flag and, only if it is not yet earned, sets it and stores stats. Hero
/// ownership, enemy kills, training levels, endless scores and difficulty clears each map to fixed
/// achievement IDs. CheckAchievement is the generic read-then-unlock step that the endless and
/// clear methods reuse.
/// </summary>
public class SteamAchievement : Singleton<SteamAchievement>
{
    /// <summary>
    /// Ordered by rising score threshold: index 0 for 1,000,000, 1 for 3,000,000, 2 for 10,000,000
    /// and 3 for 20,000,000.
    /// </summary>
    private string[] endlessAchiveMentName = { "LOP_Endless_1", "LOP_Endless_2", "LOP_Endless_3", "LOP_Endless_4" };

    /// <summary>
    /// SetAchievement changes the local stats, and StoreStats sends them to Steam; both run on
    /// every unlock.
    /// </summary>
    public void UnlockSteamAchievement(string ID)
    {
        Steamworks.SteamUserStats.SetAchievement(ID);
        Steamworks.SteamUserStats.StoreStats();
    }

    /// <summary>
    /// questNum 0 to 16 each map to one fixed ID, and any other value does nothing. Reading the
    /// flag first skips the set-and-store step for achievements already earned.
    /// </summary>
    public void CheckHeroAchiveMent(int questNum)
    {
        bool isSuccess = false;

        switch (questNum)
        {
            case 0:
                Steamworks.SteamUserStats.GetAchievement("LOP_Magician", out isSuccess);
                if (!isSuccess)
                    UnlockSteamAchievement("LOP_Magician");
                break;
            case 1:
                Steamworks.SteamUserStats.GetAchievement("LOP_Spearman", out isSuccess);
                if (!isSuccess)
                    UnlockSteamAchievement("LOP_Spearman");
                break;
            case 2:
                Steamworks.SteamUserStats.GetAchievement("LOP_Wizard", out isSuccess);
                if (!isSuccess)
                    UnlockSteamAchievement("LOP_Wizard");
                break;
            case 3:
                Steamworks.SteamUserStats.GetAchievement("LOP_Crossbowman", out isSuccess);
                if (!isSuccess)
                    UnlockSteamAchievement("LOP_Crossbowman");
                break;
            case 4:
                Steamworks.SteamUserStats.GetAchievement("LOP_Bard", out isSuccess);
                if (!isSuccess)
                    UnlockSteamAchievement("LOP_Bard");
                break;
            case 5:
                Steamworks.SteamUserStats.GetAchievement("LOP_Sorcerer", out isSuccess);
                if (!isSuccess)
                    UnlockSteamAchievement("LOP_Sorcerer");
                break;
            case 6:
                Steamworks.SteamUserStats.GetAchievement("LOP_Paladin", out isSuccess);
                if (!isSuccess)
                    UnlockSteamAchievement("LOP_Paladin");
                break;
            case 7:
                Steamworks.SteamUserStats.GetAchievement("LOP_Warlock", out isSuccess);
                if (!isSuccess)
                    UnlockSteamAchievement("LOP_Warlock");
                break;
            case 8:
                Steamworks.SteamUserStats.GetAchievement("LOP_Gladiator", out isSuccess);
                if (!isSuccess)
                    UnlockSteamAchievement("LOP_Gladiator");
                break;
            case 9:
                Steamworks.SteamUserStats.GetAchievement("LOP_Druid", out isSuccess);
                if (!isSuccess)
                    UnlockSteamAchievement("LOP_Druid");
                break;
            case 10:
                Steamworks.SteamUserStats.GetAchievement("LOP_Priest", out isSuccess);
                if (!isSuccess)
                    UnlockSteamAchievement("LOP_Priest");
                break;
            case 11:
                Steamworks.SteamUserStats.GetAchievement("LOP_Shaman", out isSuccess);
                if (!isSuccess)
                    UnlockSteamAchievement("LOP_Shaman");
                break;
            case 12:
                Steamworks.SteamUserStats.GetAchievement("LOP_Berserker", out isSuccess);
                if (!isSuccess)
                    UnlockSteamAchievement("LOP_Berserker");
                break;
            case 13:
                Steamworks.SteamUserStats.GetAchievement("LOP_QuonTama", out isSuccess);
                if (!isSuccess)
                    UnlockSteamAchievement("LOP_QuonTama");
                break;
            case 14:
                Steamworks.SteamUserStats.GetAchievement("LOP_HimekumaRibon", out isSuccess);
                if (!isSuccess)
                    UnlockSteamAchievement("LOP_HimekumaRibon");
                break;
            case 15:
                Steamworks.SteamUserStats.GetAchievement("LOP_AmaneMomo", out isSuccess);
                if (!isSuccess)
                    UnlockSteamAchievement("LOP_AmaneMomo");
                break;
            case 16:
                Steamworks.SteamUserStats.GetAchievement("LOP_AmamaNia", out isSuccess);
                if (!isSuccess)
                    UnlockSteamAchievement("LOP_AmamaNia");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Species 2 needs killThe_GoblinSpecies and species 3 killThe_OrcSpecies at 500 or more;
    /// species 8 counts only enemyIndex 14. Other species do nothing.
    /// </summary>
    public void CheckEnemyKillAchiveMent(int species, int enemyIndex)
    {
        // The kill counters are read from questData, not passed in, so they must already include
        // the current kill when this is called.
        bool isSuccess = false;

        switch (species)
        {
            case (int)EnemyType.Goblin:
                if (Singleton<DataManager>.instence.questData.conditionData.killThe_GoblinSpecies >= 500)
                {
                    Steamworks.SteamUserStats.GetAchievement("LOP_Goblin_Slayer", out isSuccess);
                    if (!isSuccess) UnlockSteamAchievement("LOP_Goblin_Slayer");
                }
                break;
            case (int)EnemyType.Orc:
                if (Singleton<DataManager>.instence.questData.conditionData.killThe_OrcSpecies >= 500)
                {
                    Steamworks.SteamUserStats.GetAchievement("LOP_Ork_Hunter", out isSuccess);
                    if (!isSuccess) UnlockSteamAchievement("LOP_Ork_Hunter");
                }
                break;
            case (int)EnemyType.Etc:
                if (enemyIndex == 14)
                {
                    Steamworks.SteamUserStats.GetAchievement("LOP_Dragon_Slayer", out isSuccess);
                    if (!isSuccess) UnlockSteamAchievement("LOP_Dragon_Slayer");
                }
                break;
            default:
                break;
        }        
    }

    /// <summary>
    /// MoveDis and BlackSmithLv need lv 5 or more, and PlusEnterHeroUnit needs 8 or more. For
    /// example, BlackSmithLv at lv 4 reads the flag and unlocks nothing.
    /// </summary>
    public void CheckTrainingAchiveMent(int num, int lv)
    {
        bool isSuccess = false;

        switch (num)
        {
            case (int)TrainingName.MoveDis:
                Steamworks.SteamUserStats.GetAchievement("LOP_Marathon_runner", out isSuccess);
                if (!isSuccess)
                {
                    if (lv >= 5) UnlockSteamAchievement("LOP_Marathon_runner");
                }
                break;
            case (int)TrainingName.BlackSmithLv:
                Steamworks.SteamUserStats.GetAchievement("LOP_Blacksmith", out isSuccess);
                if (!isSuccess)
                {
                    if (lv >= 5) UnlockSteamAchievement("LOP_Blacksmith");
                }
                break;
            case (int)TrainingName.PlusEnterHeroUnit:
                Steamworks.SteamUserStats.GetAchievement("LOP_Full_Party", out isSuccess);
                if (!isSuccess)
                {
                    if (lv >= 8) UnlockSteamAchievement("LOP_Full_Party");
                }
                break;         
            default:
                break;
        }
    }

    /// <summary>
    /// Applies no condition of its own; calling it unlocks LOP_Hero unless it is already earned.
    /// </summary>
    public void CheckTierAchiveMent()
    {
        bool isSuccess = false;
        Steamworks.SteamUserStats.GetAchievement("LOP_Hero", out isSuccess);
        if (!isSuccess)
            UnlockSteamAchievement("LOP_Hero");
    }

    public void CheckAchievement(string name)
    {
        bool isSuccess = false;
        Steamworks.SteamUserStats.GetAchievement(name, out isSuccess);
        if (!isSuccess)
            UnlockSteamAchievement(name);
    }

    /// <summary>
    /// The first two unitInfos entries are skipped, and entry i + 2 is tested as hero quest i. With
    /// 19 entries the loop covers quests 0 to 16, so owning unitInfos[5] checks quest 3.
    /// </summary>
    public void CheckAchiveMent()
    {
        UnitInfo[] _info = SingletonObj<UserData>.instence.unitInfos;
        // With fewer than two entries this count is zero or negative, and the loop does not run.
        int _infoLen = _info.Length - 2;

        for (int i = 0; i < _infoLen; i++)
        {
            if (_info[i + 2].ownCheck)
            {
                CheckHeroAchiveMent(i);
            }
        }
    }

    /// <summary>
    /// Only reads the top endless flag and never unlocks anything.
    /// </summary>
    public bool GetEndlessAchive()
    {
        bool isSuccess = false;
        Steamworks.SteamUserStats.GetAchievement("LOP_Endless_4", out isSuccess);
        return isSuccess;
    }

    /// <summary>
    /// Unlocks only the highest tier the score reaches and then returns. For example, 12,000,000
    /// checks only index 2, leaving lower tiers to CheckAllEndlessAchiveMent.
    /// </summary>
    public void CheckEndlessAchiveMent(int score)
    {
        if (score >= 20000000)
        {
            CheckAchievement(endlessAchiveMentName[3]);
            return;
        }
        if (score >= 10000000)
        {
            CheckAchievement(endlessAchiveMentName[2]);
            return;
        }

        if (score >= 3000000)
        {
            CheckAchievement(endlessAchiveMentName[1]);
            return;
        }

        if (score >= 1000000)
        {
            CheckAchievement(endlessAchiveMentName[0]);
            return;
        }
    }

    /// <summary>
    /// Checks every tier at or below the score. For example, 12,000,000 checks indices 2, 1 and 0,
    /// and a score under 1,000,000 checks none.
    /// </summary>
    public void CheckAllEndlessAchiveMent(int score) //1 3 10 20
    {
        if (score >= 20000000)
            CheckAchievement(endlessAchiveMentName[3]);

        if (score >= 10000000)
            CheckAchievement(endlessAchiveMentName[2]);

        if (score >= 3000000)
            CheckAchievement(endlessAchiveMentName[1]);

        if (score >= 1000000)
            CheckAchievement(endlessAchiveMentName[0]);
    }

    public void GameClearAchivement() //전업적
    {
        // A clear count of 0 unlocks nothing, 1 unlocks the plain clear achievements, and 2 or
        // more unlocks only the Plus variants.
        int clearCheck = SingletonObj<UserData>.instence.the_Load_Of_The_Parties_Clear;
        
        // Order is Hard, Hard Plus, Easy, Easy Plus, Normal, Normal Plus, which is why the loop
        // indexes 2/3, 4/5 and 0/1.
        string[] achiveMents = { "LOP_Hard_Clear", "LOP_Hard_Clear_Plus", "LOP_Easy_Clear", "LOP_Easy_Clear_Plus", "LOP_Normar_Clear", "LOP_Normar_Clear_Plus" };
        bool[] isSuccess = new bool[6];
        int num;

        // Loop index 0 is Easy, 1 is Normal and 2 is Hard (difficultNum 1/2/3), so a clear also
        // unlocks every easier difficulty; indices above 2 do nothing.
        for (int i = 0; i < Singleton<GameData>.instence.difficultNum; i++)
        {
            if (i == 0)
            {
                // For example, difficultNum 2 with clearCheck 2 unlocks Easy_Clear_Plus and
                // Normar_Clear_Plus but not their plain forms.
                if (clearCheck == 1)
                    CheckAchievement(achiveMents[2]);
                else if (clearCheck >= 2)
                    CheckAchievement(achiveMents[3]);
            }
            else if (i == 1)
            {
                if (clearCheck == 1)
                    CheckAchievement(achiveMents[4]);
                else if (clearCheck >= 2)
                    CheckAchievement(achiveMents[5]);
            }
            else if (i == 2)
            {
                if (clearCheck == 1)
                    CheckAchievement(achiveMents[0]);
                else if (clearCheck >= 2)
                    CheckAchievement(achiveMents[1]);
            }
        }

        // Re-reads all six flags after the unlocks above; LOP_All_Clear follows only when every
        // one reports earned.
        num = 0;
        for (int i = 0; i < 6; i++)
        {
            Steamworks.SteamUserStats.GetAchievement(achiveMents[i], out isSuccess[i]);
            if (isSuccess[i])
                num++;
        }
        if (num == 6)
            CheckAchievement("LOP_All_Clear");
    }
}
