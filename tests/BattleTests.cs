// The battle (InGameScene): departure, travel, waves, the fight, rescues, the controls and the
// cheat panel, the end of a run and what it saves.
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class BattleTests : Run
    {
        /// <summary>A slot as the game leaves it: the lessons done unless asked, then the unit edits saved.</summary>
        void Slot(bool lessonDone = true, Action<UserData> edit = null)
        {
            Boot();
            Game.slotNum = 1;
            BaseSave.SaveBinary("difficult", 2);
            if (lessonDone) BaseSave.SaveBinary("tutorial", new bool[7] { true, true, true, false, false, false, false });
            UserData user = SingletonObj<UserData>.instence;
            if (edit == null) return;
            edit(user);
            for (int i = 0; i < user.unitInfos.Length; i++) if (user.unitInfos[i].ownCheck) user.SaveData(SaveType.Unit, i);
            user.SaveData(SaveType.User);
        }

        /// <summary>Temporary departure: what MyUnitPopup's GamePlayButton sets, then its scene change.</summary>
        void Depart(int[] route, int quest = -1, params int[] party)
        {
            Game.difficultNum = 2;
            Game.InitGameData();
            foreach (int w in route) Game.worldInfo.Add(Data.worldData.worldInfo[w]);
            Game.InitEnterUnits();
            for (int i = 0; i < party.Length; i++) Game.unitNumber[i] = party[i];
            Game.questCheck = quest >= 0;
            if (quest >= 0)
            {
                Game.questinfos = Data.questData.questinfos[quest];
                Game.questWarInfo = Data.questData.questWarInfos[Game.questinfos.warNumber];
                Game.currentQuestNumber = quest;
            }
            SingletonObj<UserData>.instence.UnitPlayCheck();
            SingletonObj<SceneSystem>.instence.SetSceneName("InGameScene");
            Do("wait 0.02");
            Assert.Equal("InGameScene", Scene);
        }

        static List<PlayerBase> Party => SingletonObj<UnitManager>.instence.GetPlayerZip();
        static List<EnemyBase> Enemies => SingletonObj<UnitManager>.instence.GetEnemyZip();
        static InGameData Field => SingletonObj<InGameData>.instence;

        [Fact]
        public void DepartureSpawnsThePartyInFormationWithStatsFromLevelTierAndItemsTheGoalAndMusic()
        {
            UnityEngine.Random.InitState(3);
            Slot(edit: u => { u.unitInfos[0].lv = 10; u.unitInfos[0].tier = 1; });
            Depart(new[] { 356 }, 0, 0, 1);
            string shown = Do("show");
            Assert.Contains("Canvas/InGameAchievement/HudText3: " + Words.uiWord[48] + " 0/15", shown);
            Assert.Contains("Canvas/HudText4: " + Words.uiWord[14] + " : 1", shown);
            Assert.Contains("Canvas/InGameUnitPopup/Slot0/Skill: Skill Lv.1", shown);
            Assert.Contains("/Skill: Skill Lv.0", shown);
            Assert.Contains(GameObject.Find("SoundSystem").transform.GetChild(0).name, new[] { "bgm2", "bgm3" });

            // Formation of two: side by side on the controller's line, the shorter range first.
            Do("wait 1");
            Assert.Equal(new[] { 1, 0 }, Party.Select(h => h.playerStat.playerIndex));
            Assert.InRange(Party[0].transform.position.x, -0.8f, -0.4f);
            Assert.InRange(Party[1].transform.position.x, 0.4f, 0.8f);

            // Hero 0 at level 10, tier 1, with its tier-0 sword: 10 x (0.5 + 0.3 + 1.0) x 1.1 = 19.8.
            Do("key C");
            Do("type EnemyCode 0");
            Do("click SetEnemyUnit");
            Do("key C");
            Assert.Contains(Seen(4), t => t.EndsWith("Damage(Clone): 20"));
        }

        [Fact]
        public void TheRouteScrollsByWithItsDistanceBarWorldsMapArtAndGate()
        {
            UnityEngine.Random.InitState(1);
            Slot();
            Depart(new[] { 337, 317, 297 }, -1, 0);
            MapManager map = Find<MapManager>("MapManager");
            Assert.All(map.GetComponentsInChildren<ScrollMap>(), t => Assert.Equal("map20", Art(t)));
            Do("wait 10");
            Assert.Contains("Canvas/HudText0: 0.2 KM", Do("show"));
            Assert.Equal(20f / 150, Find<Image>("HudImage3").fillAmount, 2);
            Do("wait 46");
            Assert.Equal(2, Game.currentGroundCount);
            Assert.Equal(2, Field.mapKind);
            SpriteRenderer gate = map.transform.Find("Gate").GetComponent<SpriteRenderer>();
            Assert.True(gate.gameObject.activeSelf);
            Assert.Equal("gate2", gate.sprite.name);
            Do("wait 10");
            Assert.Contains(map.GetComponentsInChildren<ScrollMap>(), t => Art(t) == "map8");
            Assert.True(gate.transform.position.y < 107);
        }

        static string Art(ScrollMap tile) => tile.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name;

        [Fact]
        public void WavesSpendTheBudgetOnTheWorldsEnemiesThatMoveAndShootAndTheBossJumps()
        {
            UnityEngine.Random.InitState(2);
            Slot();
            Depart(new[] { 356 }, 14, 0);
            int[] list = Data.questData.questWarInfos[7].enterMonsterNumber;
            HashSet<int> seen = new HashSet<int>();
            bool shot = false, moved = false, jumped = false;
            for (int t = 0; t < 60 && !jumped; t++)
            {
                Dictionary<EnemyBase, float> before = Enemies.ToDictionary(e => e, e => e.transform.position.y);
                Do("wait 1");
                foreach (EnemyBase e in Enemies) seen.Add(e.enemyStat.enemyIndex);
                shot |= UnityEngine.Object.FindObjectsOfType<GeneralAttack>().Any(a => a.gameObject.layer == (int)LayerName.Enemy);
                moved |= Enemies.Any(e => before.ContainsKey(e) && e.transform.position.y < before[e] - 2);
                jumped |= Enemies.Any(e => e.enemyStat.enemyIndex == 12 && before.ContainsKey(e) && e.transform.position.y > before[e]);
            }
            Assert.Subset(new HashSet<int>(list.Concat(new[] { 3 })), seen);
            Assert.True(shot && moved && jumped);
        }

        [Fact]
        public void APenaltyBomberComesWhenThePenaltyTimeRunsOut()
        {
            UnityEngine.Random.InitState(2);
            Slot(edit: u => { for (int i = 0; i < 2; i++) { u.unitInfos[i].lv = 50; u.unitInfos[i].tier = 5; } });
            Depart(new[] { 356 }, 55, 0, 1);
            for (int h = 2; h < 10; h++) SpawnUnit(h, 5);
            Func<bool> bomber = () => Enemies.Any(e => e.enemyStat.enemyIndex == 3);
            Do("wait 80");
            float at = 0;
            for (float t = 80; t < 95 && at == 0; t += 0.1f) if (Do("wait 0.1") != null && bomber()) at = t;
            Assert.InRange(at, 88.5f, 90.5f);
        }

        /// <summary>Opens the cheat panel (key C), runs the commands, closes it.</summary>
        void Cheat(params string[] commands)
        {
            Do("key C");
            foreach (string c in commands) Do(c);
            Do("click Exe");
        }

        void SpawnEnemy(int index) => Cheat("type EnemyCode " + index, "click SetEnemyUnit");
        void SpawnUnit(int index, int tier) => Cheat("type UnitCode " + index, "type UnitTier " + tier, "click SetUnitCol");

        [Fact]
        public void HeroesShootAndCastSkillsKillForExpAndPickUpTheDrops()
        {
            UnityEngine.Random.InitState(4);
            Slot(edit: u => u.unitInfos[0].tier = 1);
            Depart(new[] { 356 }, -1, 0);
            Image gauge = Party[0].gauge.transform.GetChild(0).GetComponent<Image>();
            Do("wait 1.5");
            Assert.InRange(gauge.fillAmount, 0.4f, 0.7f);
            Do("wait 1.5");
            Assert.True(gauge.fillAmount < 0.5f);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<GeneralAttack>(), a => a.name == "Skill0(Clone)" && a.gameObject.layer == (int)LayerName.Player);
            SpawnEnemy(5);
            HashSet<string> seen = Seen(12);
            Assert.Contains(seen, t => t.EndsWith("Damage(Clone): 17"));
            Assert.True(Field.clearConditions[2] >= 1 && Game.exp >= 1.5f && Field.gold >= 15);
            Assert.Contains("Canvas/HudText1: " + Field.gold, Do("show"));
        }

        [Fact]
        public void EnemyShotsAndContactKillHeroesAndAWipeLosesTheRun()
        {
            UnityEngine.Random.InitState(5);
            Slot();
            Depart(new[] { 356 }, -1, 0, 1);
            SpawnEnemy(14);
            for (int t = 0; t < 30 && Party.Count > 0; t++) Do("wait 1");
            Assert.Empty(Party);
            Assert.Equal(14, Game.killmeEnemyIndex);
            Assert.Equal("lose", Find<Image>("Result").sprite.name);
            Assert.False(Game.gameClearCheck);
        }

        [Fact]
        public void EqualUnitsMergeAndBuffUnitsRaiseThePartysSpeedRangeAndDamage()
        {
            UnityEngine.Random.InitState(6);
            Slot();
            Depart(new[] { 356 }, -1, 0);
            SpawnUnit(1003, 0);
            SpawnUnit(1003, 0);
            Assert.Equal(2, Party.Count(h => h.playerStat.playerIndex == 1003));
            SpawnUnit(1003, 0);
            Assert.Equal(new[] { 1 }, Party.Where(h => h.playerStat.playerIndex == 1003).Select(h => h.playerStat.myTier));
            SpawnUnit(1012, 0);
            SpawnUnit(1013, 0);
            SpawnUnit(1014, 0);
            string shown = Do("show");
            Assert.Contains("Canvas/BuffSystem/SpeedBuff/Text: Speed\\n107%", shown);
            Assert.Contains("Canvas/BuffSystem/RangeBuff/Text: Range\\n105%", shown);
            Assert.Contains("Canvas/BuffSystem/DamageBuff/Text: Damage\\n114%", shown);
        }

        static Transform Controller => GameObject.Find("PlayController").transform;

        /// <summary>Holds left or right until the controller stands at x (it moves 5 a second).</summary>
        void Steer(float x)
        {
            float dx = x - Controller.position.x;
            if (Math.Abs(dx) > 0.05f) Do((dx < 0 ? "key LeftArrow " : "key RightArrow ") + (Math.Abs(dx) / 5f).ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>Waits (half a second at a time, up to a limit) until something shows.</summary>
        T WaitFor<T>(Func<T> found, float seconds) where T : class
        {
            for (float t = 0; t < seconds && found() == null; t += 0.5f) Do("wait 0.5");
            return found();
        }

        [Fact]
        public void StrandedSoldiersJoinThePartyAndCaptivesCountForTheMission()
        {
            UnityEngine.Random.InitState(17);
            Slot();
            Depart(new[] { 356 }, 47, 0);
            RescuePlayer soldier = WaitFor(() => UnityEngine.Object.FindObjectOfType<RescuePlayer>(), 10);
            int number = soldier.GetNumber();
            Steer(soldier.transform.position.x);
            Do("wait 7");
            Assert.Equal(1, Field.clearConditions[9]);
            Assert.Contains(Party, h => h.playerStat.playerIndex == number);

            RescueNPC captive = WaitFor(() => UnityEngine.Object.FindObjectOfType<RescueNPC>(), 30);
            Steer(captive.transform.position.x);
            Do("wait 7");
            Assert.Contains("Canvas/InGameAchievement/HudText3: " + Words.uiWord[55] + " 1/3", Do("show"));
        }

        [Fact]
        public void EscapePausesUntilResumeAndTheKeysStrafeAndDash()
        {
            UnityEngine.Random.InitState(8);
            Slot();
            Depart(new[] { 356 }, -1, 0);
            Do("key Escape");
            string shown = Do("show");
            Assert.Contains("Canvas/OptionPopup/Panel/Text0: " + Words.uiWord[15], shown);
            Assert.Contains("Canvas/OptionPopup/Panel/Text1: " + Words.uiWord[16], shown);
            float d = Field.moveDistance;
            Do("wait 2");
            Assert.Equal(d, Field.moveDistance);
            Do("click Resume");
            Do("wait 1");
            Assert.Equal(d + 2, Field.moveDistance, 0);

            Do("key LeftArrow 0.6");
            Do("wait 1");
            Assert.Equal(-3f, Controller.position.x, 1);
            Assert.InRange(Party[0].transform.position.x, -3.3f, -2.7f);

            d = Field.moveDistance;
            Do("key Space 1");
            Assert.InRange(Field.moveDistance - d, 5.5f, 6.5f);
            Assert.True(Find<Image>("DashGauge").fillAmount < 0.05f);
            Do("wait 4");
            Assert.Equal(1f, Find<Image>("DashGauge").fillAmount);
            Assert.Equal(2f, Field.scrollSpeed);
        }

        [Fact]
        public void CheatPanelShowsTheBudgetDoublesTheSpeedAndSpawnsEnemiesAndUnits()
        {
            UnityEngine.Random.InitState(9);
            Slot();
            Depart(new[] { 356 }, -1, 0);
            Do("key C");
            Assert.Contains("Canvas/SpeedMult/Cheat/Ratio: Total Ratio Value\\n10", Do("show"));
            Do("toggle 2xSpeedMode");
            float d = Field.moveDistance;
            Do("wait 1");
            Assert.Equal(d + 4, Field.moveDistance, 0);
            Do("toggle 2xSpeedMode");
            Do("type EnemyCode 7");
            Do("click SetEnemyUnit");
            Assert.Contains(Enemies, e => e.enemyStat.enemyIndex == 7);
            Do("type UnitCode 5");
            Do("type UnitTier 2");
            Do("click SetUnitCol");
            Assert.Contains(Party, h => h.playerStat.playerIndex == 5 && h.playerStat.myTier == 2);
            Do("click Exe");
            Assert.DoesNotContain("Total Ratio Value", Do("show"));
        }

        [Fact]
        public void ANewSlotPlaysTheControlLessonFirst()
        {
            UnityEngine.Random.InitState(10);
            Slot(lessonDone: false);
            Depart(new[] { 356 }, 13, 0);
            string[] keys = { "LeftArrow", "RightArrow", "Space", "LeftArrow" };
            for (int step = 0; step < 4; step++)
            {
                Do("wait 3.2");
                Assert.Contains("Canvas/Tutorial/Prompt: " + Words.tutorialWord[12 + step].Replace("\n", "\\n"), Do("show"));
                Do("key " + keys[step] + " 1.2");
            }
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<RescuePlayer>());
            Assert.False(SingletonObj<MainGameManager>.instence.playGame);
            Do("wait 8");
            Assert.Null(GameObject.Find("Tutorial"));
            Assert.True(SingletonObj<MainGameManager>.instence.playGame);
            Assert.True(BaseSave.LoadBinary<bool[]>("tutorial")[1]);
        }

        static string Saved(string name) => BaseSave.LoadBinary<string>(name);

        [Fact]
        public void ReachingTheEndWinsAndPlayOverSavesTheLootExpAndCollection()
        {
            UnityEngine.Random.InitState(11);
            Slot(edit: u => { for (int i = 0; i < 2; i++) { u.unitInfos[i].lv = 50; u.unitInfos[i].tier = 5; } });
            Depart(new[] { 356 }, -1, 0, 1);
            SpawnEnemy(12);
            Do("wait 20");
            Assert.Equal(4, Field.clearConditions[4]);
            Do("wait 6");
            Assert.Equal("win", Find<Image>("Result").sprite.name);
            Assert.True(Game.gameClearCheck && Game.gameCheck);
            string[] goods = Saved("goods").Split('_');
            Assert.Equal(500 + Field.gold, float.Parse(goods[0], System.Globalization.CultureInfo.InvariantCulture));
            Assert.Equal("4", goods[1]);
            Assert.Equal("True", Saved("collection").Split('_')[12]);
            Assert.True(Game.exp > 50 + 20);
            Assert.Equal(1, Game.currentGroundCount);
            Do("wait 2.5");
            Assert.NotEqual("InGameScene", Scene);
        }

        [Fact]
        public void KillingTheQuestBossClearsTheQuest()
        {
            UnityEngine.Random.InitState(12);
            Slot(edit: u => { for (int i = 0; i < 2; i++) { u.unitInfos[i].lv = 50; u.unitInfos[i].tier = 5; } });
            Depart(new[] { 356 }, 13, 0, 1);
            Assert.Contains("Canvas/InGameAchievement/HudText3: " + Words.uiWord[47] + " " + Words.monsterWord[21], Do("show"));
            SpawnEnemy(21);
            Assert.True(Find<InGameUI>("Canvas").bossShow.activeInHierarchy);
            for (int t = 0; t < 30 && !Game.gameCheck; t++) Do("wait 1");
            Assert.True(Game.gameClearCheck);
            Assert.Equal(QuestState.Clear, Data.questData.conditionData.questState[13]);
            Assert.Equal("win", Find<Image>("Result").sprite.name);
        }

        [Fact]
        public void RetreatLosesTheRun()
        {
            UnityEngine.Random.InitState(13);
            Slot();
            Depart(new[] { 356 }, -1, 0);
            Do("wait 3");
            Do("key Escape");
            Do("click Retreat");
            Assert.Equal("lose", Find<Image>("Result").sprite.name);
            Assert.True(Game.gameCheck);
            Assert.False(Game.gameClearCheck);
            Assert.Equal(0, Game.currentGroundCount);
        }

        /// <summary>Every text shown while waiting, looked at each tenth of a second.</summary>
        HashSet<string> Seen(float seconds)
        {
            HashSet<string> seen = new HashSet<string>();
            for (float t = 0; t < seconds; t += 0.1f)
                foreach (string l in Do("wait 0.1").Split('\n').Concat(Do("show").Split('\n'))) seen.Add(l.Trim());
            return seen;
        }
    }
}
