/*
 * Tracks quest progress and picks the next quest to hand out. conditionData holds each quest's
 * state along with the kill, visit and travel counters, and AddConditionValue raises those
 * counters one step at a time. GetAbleQuestNumber first runs QuestUnlockCheck on every quest still
 * in its default state, moving those whose condition holds to BeforAcceptance. It then walks a
 * fixed priority list, marks the first eligible quest as Accept and saves. Unlocks depend on
 * counters, player level, position, owned units, enabled DLC and on earlier quests reaching Clear,
 * so several quests form chains that open one link per clear. Questinfos and QuestWarInfo are
 * serializable records of per-quest and per-battle settings.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestData 
{
    /// <summary>
    /// Shared quest state: questState is indexed by quest number (the QuestName value cast to int),
    /// and the counters are what the unlock checks compare against. AddConditionValue writes the
    /// counters, while GetAbleQuestNumber and QuestUnlockCheck write questState.
    /// </summary>
    public QuestConditionData conditionData = new QuestConditionData();
    /// <summary>
    /// Upper bound for both loops in GetAbleQuestNumber. The priority list built there holds
    /// exactly the indices 0 to 85, so this must stay equal to that list's length and to
    /// questState's length, or the walk indexes past the end.
    /// </summary>
    int questSize = 86;
    /// <summary>
    /// Per-quest settings indexed by quest number.
    /// </summary>
    public Questinfos[] questinfos;
    public QuestWarInfo[] questWarInfos;
    /// <summary>
    /// Order in which quests are offered; it is cleared and refilled on every GetAbleQuestNumber
    /// call.
    /// </summary>
    private List<int> randSubQuestNumber = new List<int>();
    /// <summary>
    /// Unlocks any quests whose conditions are now met, then accepts the first available quest in a
    /// fixed priority order and saves. It returns the index of the accepted quest, or -1 when no
    /// quest was accepted.
    /// </summary>
    public int GetAbleQuestNumber()
    {
        // The list is rebuilt from scratch each call; without clearing, the inserts below would
        // add a second set of 86 indices after the first.
        randSubQuestNumber.Clear();
        // Each index goes to a random slot from 0 to Count, since the int overload of Random.Range
        // excludes its upper bound, so 40 to 71 come out in a new random order on each call. For
        // example, after 40 and 41 the list is [40,41] or [41,40], and 42 can then land in any of
        // three slots.
        for (int i = 40; i < 72; i++)
        {
            randSubQuestNumber.Insert(Random.Range(0, randSubQuestNumber.Count + 1) , i);
        }
        // The remaining groups are pushed onto the front, so a later push comes earlier and each
        // group ends up in descending order. After all three loops the order is 12..0, then
        // 85..72, then 39..13, then the shuffled 40..71, which is 13 + 14 + 27 + 32 = 86 entries.
        for (int i = 13; i < 40; i++)
        {
            randSubQuestNumber.Insert(0, i);
        }
        // These land ahead of 39..13, so indices 85 down to 72 have the second highest priority.
        for (int i = 72; i < 86; i++)
        {
            randSubQuestNumber.Insert(0, i);
        }
        // Pushed last, so indices 12 down to 0 are offered before every other quest.
        for (int i = 0; i < 13; i++)
        {
            randSubQuestNumber.Insert(0, i);
        }
        // With a questSize of zero the acceptance loop never runs and -1 is returned.
        int resultNum = -1;
        // The unlock pass runs over quest indices in plain numeric order before any acceptance, so
        // a quest unlocked here can be accepted in the same call.
        for (int i = 0; i < questSize; i++)
        {
            // Only quests whose state still equals the enum's default value are checked. Once a
            // quest has moved to any other state it is never re-evaluated here, even if the level
            // window or count that opened it later stops holding. Each index is cast to QuestName,
            // so the enum's values must line up with questState's indices.
            if (conditionData.questState[i] == default(QuestState)) QuestUnlockCheck((QuestName)i);
        }

        // Quests are walked in priority order. The first one still waiting for acceptance is
        // taken, and the loop stops with break; a quest that is passed over sets resultNum back to -1.
        for(int i = 0; i < questSize; i++, resultNum = -1)
        {
            // Turns the position in the priority list into a quest index; questState, questinfos
            // and the return value all use that quest index, not i.
            resultNum = randSubQuestNumber[i];

            // Quests in any other state, including ones already accepted, are passed over.
            if(conditionData.questState[resultNum] == QuestState.BeforAcceptance)
            {
                // Settings are read through DataManager's questData, not through this object's
                // questinfos field.
                Questinfos questinfos = Singleton<DataManager>.instence.questData.questinfos[resultNum];
                //  던전탐사 퀘스트 일 경우
                if (questinfos.groundType == 8)
                {
                    //  던전의 미션을 발생 시킬 수 없다면 건너뜀
                    if (SingletonObj<WorldSystem>.instence.worldPieces[questinfos.moveQuestDis].GetQuest()) continue;
                    else
                    {
                        // A dungeon quest is accepted only when GetQuest on the world piece at
                        // index moveQuestDis returns false; a true result moves the loop on to the
                        // next quest in priority order.
                        conditionData.questState[resultNum] = QuestState.Accept;
                        break;
                    }
                }
                else
                {
                    // A non-dungeon quest waiting for acceptance is taken at once, so at most one
                    // quest changes to Accept per call.
                    conditionData.questState[resultNum] = QuestState.Accept;
                    break;
                }
            }
        }

        // Saves on every call, including when -1 is returned, because the unlock pass may have
        // changed questState even when nothing was accepted.
        SingletonObj<CreateDataFile>.instence.SaveData();
        return resultNum;
    }

    /// <summary>
    /// Moves one quest to BeforAcceptance when its condition holds and otherwise leaves its state
    /// untouched, so it never locks a quest. A QuestName with no case here is not unlocked by this
    /// method. Conditions read conditionData counters plus UserData level, position, owned units
    /// and unit count, and the GameData DLC flags.
    /// </summary>
    void QuestUnlockCheck(QuestName questNum)
    {
        switch (questNum)
        {
            case QuestName.Meilin_Recruitment_Quest:
                // Counter thresholds include the limit: two inn visits (visitInnCount of 2) unlock
                // this quest, one does not.
                if (conditionData.visitInnCount >= 2)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Tristan_recruitment_quest:
                if (conditionData.visitInnOut == true)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Priscilla_recruitment_quest:
                if (conditionData.killThe_DarkElfSpecies >= 20)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Lewis_recruitment_quest:
                // Position checks need exact equality with GetUserPosition, so the quest opens
                // only if the player is at that one position when GetAbleQuestNumber runs.
                if (
                    SingletonObj<UserData>.instence.userInfo.GetUserPosition() == 254
                    )
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Theodor_Recruitment_Quest:
                // Unlocks on the third bar visit counted by AddConditionValue type 14.
                if (conditionData.visitBarCount >= 3)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Peter_recruitment_quest:
                if (
                    SingletonObj<UserData>.instence.userInfo.GetUserPosition() == 57
                    )
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Hubert_recruitment_quest:
                if (
                    SingletonObj<UserData>.instence.userInfo.GetUserPosition() == 189
                    )
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Leah_recruitment_quest:
                // Both parts must hold: 40 or more world moves and the visitInn flag set.
                if (conditionData.moveWorldCount >= 40 &&
                    conditionData.visitInn == true)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Zeke_recruitment_quest:
                if (
                    SingletonObj<UserData>.instence.userInfo.GetUserPosition() == 116
                    )
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Perda_Recruitment_Quest:
                if (conditionData.killThe_WoodGolemBoss >= 1)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Setia_recruitment_quest:
                // Needs level 20 or higher plus at least one encampment.
                if (SingletonObj<UserData>.instence.userInfo.lv >= 20 &&
                    conditionData.encampmentCount > 0)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Winner_Set_Recruitment_Quest:
                if (conditionData.encampmentCount >= 5)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Hector_recruitment_quest:
                if (conditionData.killThe_GoblinSpecies >= 100)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            // Unconditional: the first unlock pass that finds this quest in its default state
            // makes it available.
            case QuestName.Subdue_King_Slime:
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            // Start of a chain in which each link needs the previous boss quest in Clear: King
            // Slime, Goblin Chiefs, Heroic Orcs, Ogre, Minotaur, Golem, King of Elves, Gargoyle,
            // Dragon. Nothing here sets Clear, so the chain advances one quest per clear made
            // elsewhere.
            case QuestName.Subdue_Goblin_Chiefs:
                if (conditionData.questState[(int)QuestName.Subdue_King_Slime] == QuestState.Clear)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Queen_Slime_Hunt:
                // Both the kill count and ownCheck on the given unitInfos entry must be true.
                if (conditionData.killThe_SlimeSpecies >= 100 && SingletonObj<UserData>.instence.unitInfos[7].ownCheck)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Subdue_Sniper_Goblin:
                // Same goblin threshold as Hector_recruitment_quest, so both unlock on the same
                // kill.
                if (conditionData.killThe_GoblinSpecies >= 100)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Subdue_Heroic_Orcs:
                if (conditionData.questState[(int)QuestName.Subdue_Goblin_Chiefs] == QuestState.Clear)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Double_Sword_Goblin_Subjugation:
                if (conditionData.killThe_GoblinSpecies >= 200 && SingletonObj<UserData>.instence.unitInfos[14].ownCheck)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Subdue_Giant_Orc:
                if (conditionData.killThe_OrcSpecies >= 100 && SingletonObj<UserData>.instence.unitInfos[5].ownCheck)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Subdue_the_night_elf:
                if (conditionData.killThe_ElfSpecies >= 20)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Subdue_Mud_Golem:
                if (conditionData.killThe_GolemSpecies >= 1 && SingletonObj<UserData>.instence.unitInfos[12].ownCheck)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Subdue_Cyclops:
                // Four cyclops kills are needed, counted by AddConditionValue type 8.
                if (conditionData.killThe_CyclopsSpecies >= 4)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Ogre:
                if (conditionData.questState[(int)QuestName.Subdue_Heroic_Orcs] == QuestState.Clear)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Berserker_Oak:
                if (conditionData.killThe_OrcSpecies >= 200 && SingletonObj<UserData>.instence.unitInfos[10].ownCheck)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Troll_Chief:
                if (conditionData.killThe_TrollSpecies >= 10)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Dark_Elf_Female_Warrior:
                if (conditionData.killThe_ElfSpecies >= 20 && SingletonObj<UserData>.instence.unitInfos[4].ownCheck)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Giant_harpy:
                if (conditionData.killThe_HarpySpecies >= 20)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Wood_Golem:
                if (conditionData.killThe_GolemSpecies >= 2 && SingletonObj<UserData>.instence.unitInfos[13].ownCheck)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Golden_goblin:
                if (conditionData.killThe_GoblinSpecies >= 300 && SingletonObj<UserData>.instence.unitInfos[9].ownCheck)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Orc_Chief:
                if (conditionData.killThe_OrcSpecies >= 300 && SingletonObj<UserData>.instence.unitInfos[8].ownCheck)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Tropical_Harpy:
                if (conditionData.killThe_HarpySpecies >= 40 && SingletonObj<UserData>.instence.unitInfos[6].ownCheck)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Lava_Golem:
                if (conditionData.killThe_GolemSpecies >= 5 && SingletonObj<UserData>.instence.unitInfos[2].ownCheck)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Minotaur:
                if (conditionData.questState[(int)QuestName.Ogre] == QuestState.Clear)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Stone_Ogre:
                // Reads the Ogre-only counter (type 12), not a species total.
                if (conditionData.killThe_Ogre >= 3 && SingletonObj<UserData>.instence.unitInfos[11].ownCheck)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.King_of_Elves:
                // Case order in the switch has no effect, since each call evaluates one quest;
                // this case depends on Golem, which is listed below it.
                if (conditionData.questState[(int)QuestName.Golem] == QuestState.Clear)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Golem:
                if (conditionData.questState[(int)QuestName.Minotaur] == QuestState.Clear)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.King_cyclops:
                // Unlocks after two minotaur kills, independent of the boss chain.
                if (conditionData.killThe_MinotaurSpecies >= 2)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Gargoyle:
                if (conditionData.questState[(int)QuestName.King_of_Elves] == QuestState.Clear)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Dragon:
                // Besides Gargoyle in Clear, the player must own 10 or more units according to
                // myOwnUnit.
                if (conditionData.questState[(int)QuestName.Gargoyle] == QuestState.Clear && SingletonObj<UserData>.instence.userInfo.myOwnUnit.Count >= 10 )
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;

            case QuestName.Slime_hunting:
                // Level windows include both ends. Slime_hunting opens for levels 1 through 10, so
                // a player first checked at level 11 never gets it. A player unlocked at level 10
                // keeps it after leveling, because unlocked quests are not checked again.
                if (SingletonObj<UserData>.instence.userInfo.lv >= 1 && SingletonObj<UserData>.instence.userInfo.lv <= 10)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Goblin_hunting:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 2 && SingletonObj<UserData>.instence.userInfo.lv <= 12)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Orc_hunting:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 3 && SingletonObj<UserData>.instence.userInfo.lv <= 16)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Elf_containment:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 4 && SingletonObj<UserData>.instence.userInfo.lv <= 21)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Troll_hunting:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 6 && SingletonObj<UserData>.instence.userInfo.lv <= 24)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Escort_a_junior_merchant_1000:
                // Opens for levels 4 through 20, overlapping the hunting windows above.
                if (SingletonObj<UserData>.instence.userInfo.lv >= 4 && SingletonObj<UserData>.instence.userInfo.lv <= 20)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Dungeon_Exploration_1:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 5 && SingletonObj<UserData>.instence.userInfo.lv <= 15)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Rescue_villager:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 2 && SingletonObj<UserData>.instence.userInfo.lv <= 25)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Subdue_slime_dwellings:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 8 && SingletonObj<UserData>.instence.userInfo.lv <= 20)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Subdue_Goblin_Garrison:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 13 && SingletonObj<UserData>.instence.userInfo.lv <= 30)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Subdue_the_Orc_Garrison:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 17 && SingletonObj<UserData>.instence.userInfo.lv <= 34)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Subdue_Ttol_Garrison:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 21 && SingletonObj<UserData>.instence.userInfo.lv <= 60)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Subdue_the_elf_garrison:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 15 && SingletonObj<UserData>.instence.userInfo.lv <= 40)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Intermediate_merchant_escort_:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 14 && SingletonObj<UserData>.instence.userInfo.lv <= 35)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Dungeon_Exploration_2:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 11 && SingletonObj<UserData>.instence.userInfo.lv <= 30)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Princess_rescue:
                // Level 18 through 100 is the widest window that still has a finite cap below
                // 9999.
                if (SingletonObj<UserData>.instence.userInfo.lv >= 18 && SingletonObj<UserData>.instence.userInfo.lv <= 100)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Ratio_Boss_400_800_DoubleSword_Goblin:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 14 && SingletonObj<UserData>.instence.userInfo.lv <= 40)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Ratio_Boss_400_800_Big_Orc:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 14 && SingletonObj<UserData>.instence.userInfo.lv <= 40)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Ratio_Boss_400_800_Night_Elf:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 14 && SingletonObj<UserData>.instence.userInfo.lv <= 40)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Ratio_Boss_800_2000_Ogre:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 21 && SingletonObj<UserData>.instence.userInfo.lv <= 60)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Ratio_Boss_800_2000_Berserker_Ogre:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 21 && SingletonObj<UserData>.instence.userInfo.lv <= 60)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Ratio_Boss_800_2000_Giant_harpy:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 21 && SingletonObj<UserData>.instence.userInfo.lv <= 60)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Ratio_Boss_2000_3600_Orc_Chief:
                // With an upper bound of 9999, every level from 32 up to 9999 qualifies.
                if (SingletonObj<UserData>.instence.userInfo.lv >= 32 && SingletonObj<UserData>.instence.userInfo.lv <= 9999)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Ratio_Boss_2000_3600_Lava_Golem:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 32 && SingletonObj<UserData>.instence.userInfo.lv <= 9999)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Ratio_Boss_2000_3600_Stone_Ogre:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 32 && SingletonObj<UserData>.instence.userInfo.lv <= 9999)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Escort_a_senior_merchant_:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 22 && SingletonObj<UserData>.instence.userInfo.lv <= 9999)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Advanced_Dungeon_Exploration:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 25 && SingletonObj<UserData>.instence.userInfo.lv <= 9999)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Mineral_gathering:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 5 && SingletonObj<UserData>.instence.userInfo.lv <= 9999)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Leather_gathering:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 5 && SingletonObj<UserData>.instence.userInfo.lv <= 9999)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Cloth_gathering:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 5 && SingletonObj<UserData>.instence.userInfo.lv <= 9999)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Tree_gathering:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 5 && SingletonObj<UserData>.instence.userInfo.lv <= 9999)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Jewelry_collection:
                if (SingletonObj<UserData>.instence.userInfo.lv >= 5 && SingletonObj<UserData>.instence.userInfo.lv <= 9999)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;

            case QuestName.QuonTama_Recruitment_Quest:
                // DLC recruitment quests need the matching DLCMode flag in GameData plus level 5.
                // Each follow-up quest then needs its recruitment quest in Clear and level 15.
                if (Singleton<GameData>.instence.DLCMode[(int)DLCMode.QonTama] && SingletonObj<UserData>.instence.userInfo.lv >= 5)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            
            case QuestName.HimekumaRibon_Recruitment_Quest:
                // Besides the DLC flag and level 10, this requires ownCheck on unitInfos entry 13,
                // the same entry the Wood_Golem case checks.
                if (Singleton<GameData>.instence.DLCMode[(int)DLCMode.HimekumaRibon] && SingletonObj<UserData>.instence.userInfo.lv >= 10 
                    && SingletonObj<UserData>.instence.unitInfos[13].ownCheck == true)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;

            case QuestName.QuonTama_Quest1:
                if (conditionData.questState[(int)QuestName.QuonTama_Recruitment_Quest] == QuestState.Clear &&
                    SingletonObj<UserData>.instence.userInfo.lv >= 15)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.HimekumaRibon_Quest1:
                if (conditionData.questState[(int)QuestName.HimekumaRibon_Recruitment_Quest] == QuestState.Clear &&
                    SingletonObj<UserData>.instence.userInfo.lv >= 15)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;

            case QuestName.AmaneMomo_Recruitment_Quest:
                if (Singleton<GameData>.instence.DLCMode[(int)DLCMode.AmaneMomo] && SingletonObj<UserData>.instence.userInfo.lv >= 5)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.AmaneMomo_Quest1:
                if (conditionData.questState[(int)QuestName.AmaneMomo_Recruitment_Quest] == QuestState.Clear &&
                    SingletonObj<UserData>.instence.userInfo.lv >= 15)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.AmamaNia_Recruitment_Quest:
                if (Singleton<GameData>.instence.DLCMode[(int)DLCMode.AmamaNia] && SingletonObj<UserData>.instence.userInfo.lv >= 5)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.AmamaNia_Quest1:
                if (conditionData.questState[(int)QuestName.AmamaNia_Recruitment_Quest] == QuestState.Clear &&
                    SingletonObj<UserData>.instence.userInfo.lv >= 15)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.ByakkoAkine_Recruitment_Quest:
                if (Singleton<GameData>.instence.DLCMode[(int)DLCMode.ByakkoAkine] && SingletonObj<UserData>.instence.userInfo.lv >= 5)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.ByakkoAkine_Quest1:
                if (conditionData.questState[(int)QuestName.ByakkoAkine_Recruitment_Quest] == QuestState.Clear &&
                    SingletonObj<UserData>.instence.userInfo.lv >= 15)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Rona_Recruitment_Quest:
                if (Singleton<GameData>.instence.DLCMode[(int)DLCMode.Rona] && SingletonObj<UserData>.instence.userInfo.lv >= 5)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
            case QuestName.Rona_Quest1:
                // Rona's follow-up asks for level 25, above the 15 used by the other DLC
                // follow-ups.
                if (conditionData.questState[(int)QuestName.Rona_Recruitment_Quest] == QuestState.Clear &&
                    SingletonObj<UserData>.instence.userInfo.lv >= 25)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;

            case QuestName.KokonoeYukari_Recruitment_Quest:
                if (Singleton<GameData>.instence.DLCMode[(int)DLCMode.KokonoeYukari] && SingletonObj<UserData>.instence.userInfo.lv >= 5)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;

            case QuestName.KokonoeYukari_Quest1:
                if (conditionData.questState[(int)QuestName.KokonoeYukari_Recruitment_Quest] == QuestState.Clear &&
                    SingletonObj<UserData>.instence.userInfo.lv >= 15)
                    conditionData.questState[(int)questNum] = QuestState.BeforAcceptance;
                break;
        }
    }

    /// <summary>
    /// 타입에 따라 누적시킬 퀘스트 조건 변수 값 목표 값을 적용시킵니다.
    /// </summary>
    /// <param name="type"> 누적시킬 퀘스트 조건 타입 /n
    /// 현재 사용 가능한 타입 목록 /n
    /// 1.슬라임 종류 처치수 /n
    /// 2.고블린 종류 처치수 /n
    /// 3.오크 종류 처치수 /n
    /// 4.트롤 종류 처치수 /n
    /// 5.엘프 종류 처치수 /n
    /// 6.하피 종류 처치수 /n
    /// 7.골렘 종류 처치수 /n
    /// 8.키클롭스 종류 처치수 /n
    /// 9.미노타우르스 종류 처치수 /n
    /// 10.다크엘프 종류 처치수 /n 
    /// 11.나무고렘 처치 /n 
    /// 12.오우거 처치 /n
    /// 13.여관방문 횟수 / n
    /// 14.술집방문 횟수 / n
    /// 15.월드 이동 횟수 / n
    /// 16.야영 횟수 / n
    /// 17.마을 방문 횟수 </param>
    public void AddConditionValue(int type)
    {
        // Each type adds exactly one to a single counter, and a type outside 1 to 17 changes
        // nothing. Types 1 to 12 do not call SaveData, while types 13 to 17 save right after the
        // increment.
        switch (type)
        {
            case 1:
                // Queen_Slime_Hunt unlocks at 100 once this counter and unit ownership both
                // qualify.
                conditionData.killThe_SlimeSpecies += 1;
                break;
            case 2:
                // Compared by the goblin unlocks at 100 (Hector, Sniper Goblin), 200 (Double Sword
                // Goblin) and 300 (Golden goblin).
                conditionData.killThe_GoblinSpecies += 1;
                break;
            case 3:
                // Compared by Giant Orc at 100, Berserker Oak at 200 and Orc Chief at 300.
                conditionData.killThe_OrcSpecies += 1;
                break;
            case 4:
                conditionData.killThe_TrollSpecies += 1;
                break;
            case 5:
                conditionData.killThe_ElfSpecies += 1;
                break;
            case 6:
                conditionData.killThe_HarpySpecies += 1;
                break;
            case 7:
                // Compared by Mud Golem at 1, Wood Golem at 2 and Lava Golem at 5.
                conditionData.killThe_GolemSpecies += 1;
                break;
            case 8:
                conditionData.killThe_CyclopsSpecies += 1;
                break;
            case 9:
                conditionData.killThe_MinotaurSpecies += 1;
                break;
            case 10:
                conditionData.killThe_DarkElfSpecies += 1;
                break;
            case 11:
                conditionData.killThe_WoodGolemBoss += 1;
                break;
            case 12:
                conditionData.killThe_Ogre += 1;
                break;
            case 13:
                // Meilin's recruitment unlocks once this reaches 2.
                conditionData.visitInnCount += 1;
                SingletonObj<CreateDataFile>.instence.SaveData();
                break;
            case 14:
                conditionData.visitBarCount += 1;
                SingletonObj<CreateDataFile>.instence.SaveData();
                break;
            case 15:
                // Leah's recruitment needs 40, together with the visitInn flag.
                conditionData.moveWorldCount += 1;
                SingletonObj<CreateDataFile>.instence.SaveData();
                break;
            case 16:
                // Setia's recruitment needs at least 1, and Winner_Set's needs 5.
                conditionData.encampmentCount += 1;
                SingletonObj<CreateDataFile>.instence.SaveData();
                break;
            case 17:
                conditionData.visitVilleage += 1;
                SingletonObj<CreateDataFile>.instence.SaveData();
                break;
        }
    }
}
/// <summary>
/// Serializable per-quest record. In GetAbleQuestNumber only groundType is read, where 8 marks a
/// dungeon quest, along with moveQuestDis, which indexes WorldSystem's worldPieces for that dungeon
/// check.
/// </summary>
[System.Serializable]
public class Questinfos
{
    public int questNumber;
    public int questType;
    public int warNumber;
    public int acceptEvent;
    public int onGoingEvent;
    public int clearEvent;
    public int failEvent;
    public int questLifeTime;
    public int rewardType;
    public int rewardValue;
    public int exp;
    public int groundType;
    public int moveQuestDis;

}
/// <summary>
/// Serializable per-battle record; enterMonsterNumber starts as 14 zeroed entries.
/// </summary>
[System.Serializable]
public class QuestWarInfo
{
    public int warNumber;
    public int clearCondition;
    public int clearNumber;
    public int[] enterMonsterNumber = new int[14];
}
