/*
 * Checks which Steam achievements the game unlocks, reading each one back from SteamUserStats
 * through the Unlocked list. The endless tests drive the title scene with Do commands and a fixed
 * random seed. The kill, training, item and clear tests instead set saved counters on the data
 * singletons and call the SteamAchievement checks directly. Slot and Title prepare the save around
 * Boot. Most assertions compare the whole unlocked set after each step, so an achievement that
 * appears early or late fails the test.
 */
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Steam achievements through the stand-in. Where the endless scenes reach a check it runs from
    /// the scene; the checks that run in the world map and battles are called as their callers call them.
    /// </summary>
    public class AchievementTests : Run
    {
        /// <summary>
        /// Unlocked yields names in this order, so each Assert.Equal below lists its names in this
        /// order, whatever order they were unlocked in.
        /// </summary>
        static readonly string[] All =
        {
            "LOP_Magician", "LOP_Spearman", "LOP_Wizard", "LOP_Crossbowman", "LOP_Bard", "LOP_Sorcerer", "LOP_Paladin", "LOP_Warlock",
            "LOP_Gladiator", "LOP_Druid", "LOP_Priest", "LOP_Shaman", "LOP_Berserker", "LOP_QuonTama", "LOP_HimekumaRibon", "LOP_AmaneMomo",
            "LOP_AmamaNia", "LOP_Goblin_Slayer", "LOP_Ork_Hunter", "LOP_Dragon_Slayer", "LOP_Marathon_runner", "LOP_Blacksmith",
            "LOP_Full_Party", "LOP_Hero", "LOP_Easy_Clear", "LOP_Easy_Clear_Plus", "LOP_Normar_Clear", "LOP_Normar_Clear_Plus",
            "LOP_Hard_Clear", "LOP_Hard_Clear_Plus", "LOP_All_Clear", "LOP_Endless_1", "LOP_Endless_2", "LOP_Endless_3", "LOP_Endless_4",
        };

        /// <summary>
        /// The Where is lazy, so SteamUserStats is queried again on every enumeration and each
        /// assertion sees the state at that moment, not a snapshot.
        /// </summary>
        static IEnumerable<string> Unlocked => All.Where(a => SteamUserStats.GetAchievement(a, out bool got) && got);
        static SteamAchievement Steam => Singleton<SteamAchievement>.instence;

        /// <summary>The title screen with save slot 1 loaded, as the world map loads it.</summary>
        UserData Slot()
        {
            Boot();
            Game.slotNum = 1;
            return SingletonObj<UserData>.instence;
        }

        /// <summary>The title screen, with the endless tower open (slot 1 has passed the result tutorial).</summary>
        void Title()
        {
            FinishedTutorial(1);
            Boot();
        }

        [Fact]
        public void TheRankingUnlocksEveryEndlessTierTheBestScoreReached()
        {
            Title();
            // A best score of 12,000,000 is in place before the tower opens; entering it must
            // unlock tiers one to three and not LOP_Endless_4.
            Singleton<SteamLeaderBoard>.instence.UpdateScore(12000000, 1);
            Do("click EndlessTower");
            Assert.Equal(new[] { "LOP_Endless_1", "LOP_Endless_2", "LOP_Endless_3" }, Unlocked);
        }

        [Fact]
        public void TheRunUnlocksTheHighestEndlessTierItsScoreReaches()
        {
            Title();
            Do("click EndlessTower");
            Do("click Heroes/3");
            // Seeded just before OKBtn so the run starts the same way every time the test runs.
            UnityEngine.Random.InitState(1);
            Do("click OKBtn");
            CreateEnemy enemies = UnityEngine.Object.FindObjectOfType<CreateEnemy>();
            int bosses = enemies.BossMaxCount;
            // The points of a long run, brought in by a score pop-up as a shot enemy brings its own.
            SingletonObj<EndlessPool>.instence.PopScore().SetScore(Vector3.zero, 3000000);
            Do("wait 3");
            Assert.Equal(new[] { "LOP_Endless_2" }, Unlocked);
            Assert.Equal(bosses + 1, enemies.BossMaxCount);

            // Escape, Retreat and a 2.5 second wait end the run; after ReStartBtn the lower tier
            // must be unlocked as well.
            Do("key Escape");
            Do("click Retreat");
            Do("wait 2.5");
            Do("click ReStartBtn");
            Assert.Equal(new[] { "LOP_Endless_1", "LOP_Endless_2" }, Unlocked);
        }

        [Fact]
        public void TheWorldMapUnlocksTheOwnedHeroesAndTheClearedDifficulty()
        {
            Boot();
            UserData user = NewGame(1, "Easy");
            // What playing on leaves saved: past the first lesson, two heroes recruited, the trial cleared.
            PlayedOn(user, user.userInfo.lv);
            user.AddUnit(2);
            user.AddUnit(18);
            TrialCleared(user);
            Assert.Empty(Unlocked);

            Boot();
            Do("click Campaign");
            // The three achievements are expected right after save slot 1 opens WorldScene, with
            // no further step.
            Assert.Contains("scene: WorldScene", Do("click SaveSlot1"));
            Assert.Equal(new[] { "LOP_Magician", "LOP_AmamaNia", "LOP_Easy_Clear" }, Unlocked);
        }

        [Fact]
        public void KillsUnlockTheSpeciesAchievementsAtFiveHundred()
        {
            Boot();
            QuestData quests = Data.questData;
            // Goblins reach 500 and orcs stop one short at 499, so the orc check below must unlock
            // nothing while the goblin check unlocks only its own.
            for (int i = 0; i < 500; i++) quests.AddConditionValue((int)EnemyType.Goblin);
            for (int i = 0; i < 499; i++) quests.AddConditionValue((int)EnemyType.Orc);
            Steam.CheckEnemyKillAchiveMent((int)EnemyType.Orc, 5);
            Assert.Empty(Unlocked);
            Steam.CheckEnemyKillAchiveMent((int)EnemyType.Goblin, 5);
            Assert.Equal(new[] { "LOP_Goblin_Slayer" }, Unlocked);

            // The 500th orc brings LOP_Ork_Hunter; the call with 8 and 13 adds nothing, and only
            // the call with 14 adds LOP_Dragon_Slayer.
            quests.AddConditionValue((int)EnemyType.Orc);
            Steam.CheckEnemyKillAchiveMent((int)EnemyType.Orc, 5);
            Steam.CheckEnemyKillAchiveMent(8, 13);
            Assert.Equal(new[] { "LOP_Goblin_Slayer", "LOP_Ork_Hunter" }, Unlocked);
            Steam.CheckEnemyKillAchiveMent(8, 14);
            Assert.Contains("LOP_Dragon_Slayer", Unlocked);
        }

        [Fact]
        public void TrainingUnlocksLeadershipAtEightAndSmithingAtItsTop()
        {
            Slot();
            TrainingData training = Data.trainingData;
            // Each pass calls SetTrainingAbility(5) once and checks with the resulting level;
            // after the seventh pass nothing is unlocked, after the eighth LOP_Full_Party is.
            for (int lv = 1; lv <= 8; lv++)
            {
                training.SetTrainingAbility(5);
                Steam.CheckTrainingAchiveMent(5, training.GetTrainingLv(5));
                if (lv == 7) Assert.Empty(Unlocked);
            }
            Assert.Equal(new[] { "LOP_Full_Party" }, Unlocked);
            // Training 3 is checked at its TrainingMaxLevel directly, without training it, and
            // that alone is enough for LOP_Blacksmith.
            Steam.CheckTrainingAchiveMent(3, training.trainingInfos[3].TrainingMaxLevel);
            Assert.Contains("LOP_Blacksmith", Unlocked);
        }

        [Fact]
        public void AUnitReachesTierFiveOnlyWithBothItemsAtTierFive()
        {
            UserData user = Slot();
            // SetMyItem and ChangeUnitItem both receive this slot, so the item equipped on unit 0
            // is the one put into it.
            MyItemSlot slot = Host.Build.AddUI<MyItemSlot>("Item");
            slot.images = new[] { Host.Build.Image("Icon", slot.transform) };
            PlayerStat hero = Data.unitData.friendlyStat[0].playerStats[0];

            // A tier-5 sword alone must leave unit 0 at tier 0; the tier-5 armor below completes
            // the pair and lifts the unit to tier 5.
            user.AddItem(-1, hero.useAbleAttItemIndex, 5);
            user.CheckItemIndex();
            slot.SetMyItem(null, user.myItems.First(i => i.tier == 5 && i.itemType == ItemType.Sword));
            user.ChangeUnitItem(0, slot, ItemType.Sword);
            Assert.Equal(0, user.unitInfos[0].tier);
            Assert.Empty(Unlocked);

            user.AddItem(-1, hero.useAbleDefItemIndex, 5);
            user.CheckItemIndex();
            slot.SetMyItem(null, user.myItems.First(i => i.tier == 5 && i.itemType == ItemType.Armor));
            user.ChangeUnitItem(0, slot, ItemType.Armor);
            Assert.Equal(5, user.unitInfos[0].tier);
            Assert.Equal(new[] { "LOP_Hero" }, Unlocked);
        }

        [Fact]
        public void ALaterClearUnlocksThePlusOfItsDifficultyAndTheEasierOnesThenAllClearOnceEveryClearIsHeld()
        {
            UserData user = Slot();
            // Clear value 2 on difficulty 2 must give the Plus of Easy and of Normal, but neither
            // plain clear.
            user.the_Load_Of_The_Parties_Clear = 2;
            Game.difficultNum = 2;
            Steam.GameClearAchivement();
            Assert.Equal(new[] { "LOP_Easy_Clear_Plus", "LOP_Normar_Clear_Plus" }, Unlocked);
            Game.difficultNum = 3;
            Steam.GameClearAchivement();
            Assert.DoesNotContain("LOP_All_Clear", Unlocked);

            // Checking again at difficulty 3 with the clear value at 1 brings the count to seven,
            // LOP_All_Clear among them.
            user.the_Load_Of_The_Parties_Clear = 1;
            Steam.GameClearAchivement();
            Assert.Equal(7, Unlocked.Count());
            Assert.Contains("LOP_All_Clear", Unlocked);
        }
    }
}
