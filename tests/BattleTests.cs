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
    /// <summary>
    /// Each test starts a battle with Depart and then plays it through text commands to Do, reading
    /// the screen back through show; the fixed seeds keep the waits and ranges below repeatable.
    /// </summary>
    public class BattleTests : Run
    {
        /// <summary>Every owned hero at a level and tier, saved as the game saves units.</summary>
        static void Train(int lv, int tier)
        {
            // Only heroes in myOwnUnit change; a hero outside it keeps its saved level and tier,
            // which the unequipped-hero test depends on.
            foreach (int u in User.userInfo.myOwnUnit)
            {
                User.unitInfos[u].lv = lv;
                User.unitInfos[u].tier = tier;
                User.SaveData(SaveType.Unit, u);
            }
        }

        /// <summary>
        /// A departure as the player makes it on the map: the quest (if any) accepted at the tile as the
        /// pub or the inn leaves it, a night at the inn that shows the travel targets, the tile's bubble
        /// (tile -d: the first bubble d tiles away without a quest), the other owned heroes into the party up to its cap,
        /// then GamePlayButton (or CarriageBtn). The seed is set at the start and again just before the departure.
        /// </summary>
        void Depart(int seed, int tile, int quest = -1, Action prepare = null, string lessons = "0123456", string button = "GamePlayButton")
        {
            // Seeded before the lessons and the map steps so the inn's rest and the offered
            // bubbles come out the same on every run.
            UnityEngine.Random.InitState(seed);
            Tutorials(lessons, 0, () =>
            {
                // The quest is written into the user, the quest data and both saves inside the
                // Tutorials callback, before the inn's rest runs.
                if (quest >= 0)
                {
                    User.quest.Add(new Quest(quest, tile, Data.questData.questinfos[quest].questLifeTime));
                    Data.questData.conditionData.questState[quest] = QuestState.Accept;
                    User.SaveData(SaveType.Quest);
                    SingletonObj<CreateDataFile>.instence.SaveData();
                }
                prepare?.Invoke();
            });
            Rest();
            // Bubble names are Bubble followed by the tile. Tile t is read as column t % 20 and
            // row t / 20, and its steps from 357 (column 17, row 17) are counted. Tile -1 can pick
            // 356: column 16, row 17, one step away. First throws when no bubble at that distance
            // is free of a quest.
            if (tile < 0) tile = Bubbles().Select(b => int.Parse(b.Substring(6))).First(t => Math.Abs(t % 20 - 17) + Math.Abs(t / 20 - 17) == -tile && !World.worldPieces[t].GetQuest());
            Do("click Bubble" + tile);
            // Heroes already in Game.unitNumber are skipped, since toggling them again would flip
            // them back out of the party.
            foreach (int u in User.userInfo.myOwnUnit.ToArray()) if (!Game.unitNumber.Contains(u)) Do("toggle Units/" + u);
            // Seeding again right before the button makes the battle's random draws independent of
            // how many draws the map steps above used.
            UnityEngine.Random.InitState(seed);
            Do("click " + button);
            Assert.Equal("InGameScene", Scene);
        }

        /// <summary>
        /// Each access runs the getter again, so a list taken earlier can miss units spawned or
        /// killed since.
        /// </summary>
        static List<PlayerBase> Party => SingletonObj<UnitManager>.instence.GetPlayerZip();
        static List<EnemyBase> Enemies => SingletonObj<UnitManager>.instence.GetEnemyZip();
        static InGameData Field => SingletonObj<InGameData>.instence;

        [Fact]
        public void DepartureSpawnsThePartyInFormationWithStatsFromLevelTierAndItemsTheGoalAndMusic()
        {
            Depart(3, 356, 0, () => Train(10, 1));
            string shown = Do("show");
            Assert.Contains("Canvas/InGameAchievement/HudText3: " + Words.uiWord[48] + " 0/15", shown);
            Assert.Contains("Canvas/HudText4: " + Words.uiWord[14] + " : " + User.userInfo.lv, shown);
            Assert.Contains("Canvas/InGameUnitPopup/Slot0/Skill: Skill Lv.1", shown);
            Assert.Contains("Canvas/InGameUnitPopup/Slot1/Skill: Skill Lv.1", shown);
            // The music is read from the first child of SoundSystem, and either of two tracks is
            // accepted.
            Assert.Contains(GameObject.Find("SoundSystem").transform.GetChild(0).name, new[] { "bgm2", "bgm3" });

            // Formation of two: side by side on the controller's line.
            Do("wait 1");
            // The indices are sorted because Party's order is not asserted; the two heroes must
            // stand 0.4 to 0.8 either side of x = 0.
            Assert.Equal(new[] { 0, 1 }, Party.Select(h => h.playerStat.playerIndex).OrderBy(i => i));
            Assert.InRange(Party[0].transform.position.x, -0.8f, -0.4f);
            Assert.InRange(Party[1].transform.position.x, 0.4f, 0.8f);

            // Heroes 0 and 1 at level 10, tier 1, with their tier-0 swords: 10 x (0.5 + 0.3 + 1.0) x 1.1 = 19.8.
            SpawnEnemy(0);
            // Seen(4) collects four seconds of screen text; the computed 19.8 must show as 20.
            Assert.Contains(Seen(4), t => t.EndsWith("Damage(Clone): 20"));
        }

        [Fact]
        public void TheCarriageCarriesThePartyHiddenAtFullSpeedToTheEnd()
        {
            Depart(18, -1, button: "CarriageBtn");
            // The carriage shows and every hero is hidden; its scroll speed of 20 is ten times the
            // 2 the dash test returns to, and 3 seconds later the result is a win.
            Assert.True(GameObject.Find("Characters/Carriage").activeSelf);
            Assert.All(Party, h => Assert.False(h.gameObject.activeSelf));
            Assert.Equal(20f, Field.scrollSpeed);
            Do("wait 3");
            Assert.Equal("win", Find<Image>("Result").sprite.name);
        }

        [Fact]
        public void TheRouteScrollsByWithItsDistanceBarWorldsMapArtAndGate()
        {
            Depart(1, 297, -1, EveryHeroAndALongerMove);
            // The worlds run up column 17: 337, 317 and 297 are rows 16, 15 and 14, one world per
            // row.
            Assert.Equal(new[] { 337, 317, 297 }, Game.worldInfo.Select(w => w.GetMyArrNum()));
            MapManager map = Find<MapManager>("MapManager");
            Assert.All(map.GetComponentsInChildren<ScrollMap>(), t => Assert.Equal("map20", Art(t)));
            Do("wait 10");
            // After 10 seconds at 2 a second the distance is 20, shown as 0.2 KM, and the bar
            // holds 20 of 150, three worlds of 50.
            Assert.Contains("Canvas/HudText0: 0.2 KM", Do("show"));
            Assert.Equal(20f / 150, Find<Image>("HudImage3").fillAmount, 2);
            // Each boundary brings the next world's field: 317's (kind 2) at 50, then 297's (kind 5) and the gate at 100.
            Do("wait 36");
            Assert.Equal(1, Game.currentGroundCount);
            Assert.Equal(2, Field.mapKind);
            Assert.Contains(map.GetComponentsInChildren<ScrollMap>(), t => Art(t) == "map8");
            Do("wait 10");
            Assert.Equal(2, Game.currentGroundCount);
            Assert.Equal(5, Field.mapKind);
            SpriteRenderer gate = map.transform.Find("Gate").GetComponent<SpriteRenderer>();
            Assert.True(gate.gameObject.activeSelf);
            Assert.Equal("gate5", gate.sprite.name);
            Do("wait 10");
            Assert.True(gate.transform.position.y < 107);
        }

        /// <summary>Heroes 2-14 owned and the first training (a longer move): the rest then offers tile 297, three worlds away.</summary>
        static void EveryHeroAndALongerMove()
        {
            for (int u = 2; u < 15; u++) User.AddUnit(u);
            Data.trainingData.SetTrainingAbility(0);
            User.SaveData(SaveType.Training);
        }

        [Fact]
        public void AStreetQuestSplitsItsDistanceEvenlyOverTheWorlds()
        {
            // Quest 53 holds out for 250 over the three worlds to 297: a world every 83.
            Depart(1, 297, 53, () => { EveryHeroAndALongerMove(); Train(50, 5); });
            Assert.Equal(new[] { 337, 317, 297 }, Game.worldInfo.Select(w => w.GetMyArrNum()));
            // The boundaries fall at about 83 and 166, a third and two thirds of 250; the counts
            // after 70 and after 85 seconds check that one and then both are crossed.
            Do("wait 70");
            Assert.Equal(1, Game.currentGroundCount);
            Assert.Equal(2, Field.mapKind);
            Do("wait 15");
            Assert.Equal(2, Game.currentGroundCount);
            Assert.Equal(5, Field.mapKind);
        }

        static string Art(ScrollMap tile) => tile.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name;

        [Fact]
        public void WavesSpendTheBudgetOnTheWorldsEnemiesThatMoveAndShootAndTheBossJumps()
        {
            Depart(2, 356, 14);
            // The world's enemy list is read from quest war info 7; enemy 3 is allowed besides it.
            int[] list = Data.questData.questWarInfos[7].enterMonsterNumber;
            HashSet<int> seen = new HashSet<int>();
            bool shot = false, moved = false, jumped = false;
            // Each second snapshots every enemy's height, waits, then compares; the loop ends
            // early once enemy 12 is seen rising, or after 60 seconds.
            for (int t = 0; t < 60 && !jumped; t++)
            {
                Dictionary<EnemyBase, float> before = Enemies.ToDictionary(e => e, e => e.transform.position.y);
                Do("wait 1");
                foreach (EnemyBase e in Enemies) seen.Add(e.enemyStat.enemyIndex);
                shot |= UnityEngine.Object.FindObjectsOfType<GeneralAttack>().Any(a => a.gameObject.layer == (int)LayerName.Enemy);
                // Moving means dropping more than 2 in one second; jumping means enemy 12 ending a
                // second higher than it began. Enemies spawned during that second have no earlier
                // height and count for neither.
                moved |= Enemies.Any(e => before.ContainsKey(e) && e.transform.position.y < before[e] - 2);
                jumped |= Enemies.Any(e => e.enemyStat.enemyIndex == 12 && before.ContainsKey(e) && e.transform.position.y > before[e]);
            }
            // xUnit's Subset checks that the second set lies inside the first: every enemy seen
            // must come from the list or be enemy 3, but not every listed enemy has to appear.
            Assert.Subset(new HashSet<int>(list.Concat(new[] { 3 })), seen);
            Assert.True(shot && moved && jumped);
        }

        [Fact]
        public void AFirstWaveWithNoLuckyRollSpawnsNothingOutsideTheWorldsList()
        {
            // Seed 35: every roll of the first wave fails (the list has no enemy 0).
            Depart(35, 356, 55);
            Do("wait 2.6");
            Assert.False(User.enemyCollectionActives[0]);
        }

        [Fact]
        public void APenaltyBomberComesWhenThePenaltyTimeRunsOut()
        {
            Depart(2, 356, 55, () => Train(50, 5));
            for (int h = 2; h < 10; h++) SpawnUnit(h, 5);
            Func<bool> bomber = () => Enemies.Any(e => e.enemyStat.enemyIndex == 3);
            Do("wait 80");
            float at = 0;
            // Do is called inside the condition so each step waits 0.1 seconds before looking. at
            // keeps the start of the first step with enemy 3 present, and it stays 0, failing the
            // range, if none appears by 95.
            for (float t = 80; t < 95 && at == 0; t += 0.1f) if (Do("wait 0.1") != null && bomber()) at = t;
            Assert.InRange(at, 88.5f, 90.5f);
        }

        /// <summary>Opens the cheat panel (key C), runs the commands, closes it.</summary>
        void Cheat(params string[] commands)
        {
            // Key C opens the panel and Exe runs the entries and closes it, as the cheat panel
            // test below shows.
            Do("key C");
            foreach (string c in commands) Do(c);
            Do("click Exe");
        }

        /// <summary>
        /// The code is an object so a malformed string such as 5a can be typed, as the exception
        /// test does.
        /// </summary>
        void SpawnEnemy(object code) => Cheat("type EnemyCode " + code, "click SetEnemyUnit");
        void SpawnUnit(int index, int tier) => Cheat("type UnitCode " + index, "type UnitTier " + tier, "click SetUnitCol");

        [Fact]
        public void HeroesShootAndCastSkillsKillForExpAndPickUpTheDrops()
        {
            Depart(4, -1, -1, () => Train(1, 1));
            // The skill gauge is the Image on the first child of hero 0's gauge object.
            Image gauge = Party.First(h => h.playerStat.playerIndex == 0).gauge.transform.GetChild(0).GetComponent<Image>();
            Do("wait 1.5");
            Assert.InRange(gauge.fillAmount, 0.4f, 0.7f);
            // The gauge reads 0.4 to 0.7 at 1.5 seconds, then under 0.5 at 3 seconds with a Skill0
            // attack on the Player layer present, a reading that fits a gauge emptied by the cast
            // and filling again.
            Do("wait 1.5");
            Assert.True(gauge.fillAmount < 0.5f);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<GeneralAttack>(), a => a.name == "Skill0(Clone)" && a.gameObject.layer == (int)LayerName.Player);
            SpawnEnemy(5);
            // Twelve seconds of screen text must include a damage of 17 from the level-1, tier-1
            // heroes.
            HashSet<string> seen = Seen(12);
            Assert.Contains(seen, t => t.EndsWith("Damage(Clone): 17"));
            // A count in clearConditions[2], at least 1.5 exp and 15 gold, with the HUD showing
            // the same gold, stand for the kill and the pickup.
            Assert.True(Field.clearConditions[2] >= 1 && Game.exp >= 1.5f && Field.gold >= 15);
            Assert.Contains("Canvas/HudText1: " + Field.gold, Do("show"));
        }

        [Fact]
        public void EqualUnitsMergeAndBuffUnitsRaiseThePartysSpeedRangeAndDamage()
        {
            Depart(6, -1);
            SpawnUnit(1003, 0);
            SpawnUnit(1003, 0);
            // Two equal units stay apart; the third merges them into a single unit of tier 1.
            Assert.Equal(2, Party.Count(h => h.playerStat.playerIndex == 1003));
            SpawnUnit(1003, 0);
            Assert.Equal(new[] { 1 }, Party.Where(h => h.playerStat.playerIndex == 1003).Select(h => h.playerStat.myTier));
            SpawnUnit(1012, 0);
            SpawnUnit(1013, 0);
            SpawnUnit(1014, 0);
            string shown = Do("show");
            // show writes a newline inside a text as the two characters \n, hence the escaped
            // expectations.
            Assert.Contains("Canvas/BuffSystem/SpeedBuff/Text: Speed\\n107%", shown);
            Assert.Contains("Canvas/BuffSystem/RangeBuff/Text: Range\\n105%", shown);
            Assert.Contains("Canvas/BuffSystem/DamageBuff/Text: Damage\\n114%", shown);
        }

        static Transform Controller => GameObject.Find("PlayController").transform;

        /// <summary>Holds left or right until the controller stands at x (it moves 5 a second).</summary>
        void Steer(float x)
        {
            float dx = x - Controller.position.x;
            // Holds the key for |dx| / 5 seconds, so moving from 0 to -3 gives key LeftArrow 0.6,
            // as the dash test does by hand. The invariant culture keeps the decimal point a dot,
            // and a gap of 0.05 or less sends nothing.
            if (Math.Abs(dx) > 0.05f) Do((dx < 0 ? "key LeftArrow " : "key RightArrow ") + (Math.Abs(dx) / 5f).ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>Waits (half a second at a time, up to a limit) until something shows.</summary>
        T WaitFor<T>(Func<T> found, float seconds) where T : class
        {
            // Looks before each half-second wait; when the limit passes with nothing found, the
            // result is null and the caller's next use of it throws.
            for (float t = 0; t < seconds && found() == null; t += 0.5f) Do("wait 0.5");
            return found();
        }

        [Fact]
        public void StrandedSoldiersJoinThePartyAndCaptivesCountForTheMission()
        {
            Depart(17, 356, 47);
            // The soldier's number is read before the rescue; after steering under it and 7
            // seconds, the party must hold a hero with that number and clearConditions[9] must be
            // 1.
            RescuePlayer soldier = WaitFor(() => UnityEngine.Object.FindObjectOfType<RescuePlayer>(), 10);
            int number = soldier.GetNumber();
            Steer(soldier.transform.position.x);
            Do("wait 7");
            Assert.Equal(1, Field.clearConditions[9]);
            Assert.Contains(Party, h => h.playerStat.playerIndex == number);

            // The captive may take up to 30 seconds to appear; rescuing it moves the mission line
            // to 1 of 3.
            RescueNPC captive = WaitFor(() => UnityEngine.Object.FindObjectOfType<RescueNPC>(), 30);
            Steer(captive.transform.position.x);
            Do("wait 7");
            Assert.Contains("Canvas/InGameAchievement/HudText3: " + Words.uiWord[55] + " 1/3", Do("show"));
        }

        [Fact]
        public void EscapePausesUntilResumeAndTheKeysStrafeAndDash()
        {
            Depart(8, -1);
            Do("key Escape");
            string shown = Do("show");
            Assert.Contains("Canvas/OptionPopup/Panel/Text0: " + Words.uiWord[15], shown);
            Assert.Contains("Canvas/OptionPopup/Panel/Text1: " + Words.uiWord[16], shown);
            // Two seconds in the pause leave the distance as it was; one second after Resume adds
            // 2, compared to the nearest whole number.
            float d = Field.moveDistance;
            Do("wait 2");
            Assert.Equal(d, Field.moveDistance);
            Do("click Resume");
            Do("wait 1");
            Assert.Equal(d + 2, Field.moveDistance, 0);

            // 0.6 seconds of LeftArrow at 5 a second puts the controller at -3, and the first hero
            // must follow to within 0.9 of it.
            Do("key LeftArrow 0.6");
            Do("wait 1");
            Assert.Equal(-3f, Controller.position.x, 1);
            Assert.InRange(Party[0].transform.position.x, -3.9f, -2.1f);

            d = Field.moveDistance;
            // A one-second dash covers 5.5 to 6.5, against 2 a second without it, and empties the
            // gauge; 4 seconds later the gauge is full and the speed is back to 2.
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
            Depart(9, -1);
            Do("key C");
            // The panel shows the budget ratio; 2x mode then doubles the distance per second from
            // 2 to 4.
            Assert.Contains("Canvas/SpeedMult/Cheat/Ratio: Total Ratio Value\\n10", Do("show"));
            Do("toggle 2xSpeedMode");
            float d = Field.moveDistance;
            Do("wait 1");
            Assert.Equal(d + 4, Field.moveDistance, 0);
            // Toggling again turns 2x off before the spawns.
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
        public void AScriptsExceptionInAButtonIsLoggedAndThePlayGoesOn()
        {
            Depart(9, -1);
            List<string> log = new List<string>();
            // Only exceptions are kept, and the handler is removed in finally because
            // logMessageReceived is a static event and would otherwise outlive the test.
            Application.LogCallback keep = (m, t, type) => { if (type == LogType.Exception) log.Add(m); };
            Application.logMessageReceived += keep;
            try { SpawnEnemy("5a"); SpawnEnemy("7"); }
            finally { Application.logMessageReceived -= keep; }
            // The bad code ends in a logged FormatException, yet the scene stays, no quit is
            // requested and the next valid spawn still works.
            Assert.Contains(log, m => m.StartsWith("FormatException"));
            Assert.Equal("InGameScene", Scene);
            Assert.False(UnityEngine.Engine.quitRequested);
            Assert.Contains(Enemies, e => e.enemyStat.enemyIndex == 7);
        }

        [Fact]
        public void ANewSlotPlaysTheControlLessonFirst()
        {
            // The lessons string leaves out 1, so that lesson plays in this battle, and its flag
            // at index 1 of the saved tutorial array must be set at the end.
            Depart(10, 356, 13, lessons: "023456");
            string[] keys = { "LeftArrow", "RightArrow", "Space", "LeftArrow" };
            // Each of the four steps waits 3.2 seconds for its prompt, tutorialWord 12 to 15 with
            // newlines written as \n, then holds the asked key for 1.2 seconds.
            for (int step = 0; step < 4; step++)
            {
                Do("wait 3.2");
                Assert.Contains("Canvas/Tutorial/Prompt: " + Words.tutorialWord[12 + step].Replace("\n", "\\n"), Do("show"));
                Do("key " + keys[step] + " 1.2");
            }
            // After the steps a soldier is out but play has not started; 8 seconds later the
            // lesson is gone and play runs.
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<RescuePlayer>());
            Assert.False(SingletonObj<MainGameManager>.instence.playGame);
            Do("wait 8");
            Assert.Null(GameObject.Find("Tutorial"));
            Assert.True(SingletonObj<MainGameManager>.instence.playGame);
            Assert.True(BaseSave.LoadBinary<bool[]>("tutorial")[1]);
        }

        static string Saved(string name) => BaseSave.LoadBinary<string>(name);
        /// <summary>
        /// The invariant culture reads a dot as the decimal point on any locale.
        /// </summary>
        static float Float(string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);

        [Fact]
        public void ReachingTheEndWinsAndPlayOverSavesTheLootExpCollectionAndKills()
        {
            Depart(11, -1, -1, () => Train(50, 5));
            // Gold saved before the battle; the saved gold at the end must be this plus what the
            // battle collected.
            float gold = Float(Saved("goods").Split('_')[0]);
            SpawnEnemy(12);
            Do("wait 20");
            Assert.Equal(4, Field.clearConditions[4]);
            // A treasure drops with reward/100000 % a kill; one falls to the party here as a kill would drop it.
            Find<ItemPool>("ItemPool").Pop_Item(2, 4).SetPosition(Party[0].transform.position + Vector3.up, Vector3.up);
            Do("wait 6");
            Assert.Equal("win", Find<Image>("Result").sprite.name);
            Assert.True(Game.gameClearCheck && Game.gameCheck);
            string[] goods = Saved("goods").Split('_');
            Assert.Equal(gold + Field.gold, Float(goods[0]));
            Assert.Equal("4", goods[1]);
            // Equipment is saved as nine fields per item; some item must have 5 as its second
            // field and -1 as its ninth.
            string[] bag = Saved("equipment").Split('_');
            Assert.Contains(Enumerable.Range(0, bag.Length / 9), k => bag[9 * k + 1] == "5" && bag[9 * k + 8] == "-1");
            // Collection entry 12 matches the enemy 12 spawned above.
            Assert.Equal("True", Saved("collection").Split('_')[12]);
            Assert.True(SavedQuestData().killThe_GoblinSpecies >= 1);
            Assert.True(Game.exp > 50 + 20);
            Assert.Equal(1, Game.currentGroundCount);
            Do("wait 2.5");
            Assert.NotEqual("InGameScene", Scene);
        }

        [Fact]
        public void RetreatLosesTheRun()
        {
            Depart(13, -1);
            Do("wait 3");
            Do("key Escape");
            Do("click Retreat");
            Assert.Equal("lose", Find<Image>("Result").sprite.name);
            Assert.True(Game.gameCheck);
            Assert.False(Game.gameClearCheck);
            // A retreat ends the game as lost with no ground counted, against 1 after the win
            // above.
            Assert.Equal(0, Game.currentGroundCount);
        }

        /// <summary>Plays on until the party is back on the map; returns what shows there in the next seconds (the walk, the result).</summary>
        HashSet<string> BackOnTheMap(float seconds = 6)
        {
            for (int t = 0; t < 60 && Scene == "InGameScene"; t++) Do("wait 1");
            Assert.Equal("WorldScene", Scene);
            HashSet<string> seen = Seen(seconds);
            Assert.True(Open("ResultPopup"));
            return seen;
        }

        /// <summary>Done on the result shows the quest's talk (event number, from 1); its button closes the popup.</summary>
        void QuestTalkAfterTheResult(int talk)
        {
            Do("click Done");
            Assert.Contains("Canvas/ResultPopup/Panel/TalkPage/Talk: " + Shown(Data.eventData.eventInfos[talk - 1].contents[0]), Do("show"));
            Do("click TalkEvent");
            Assert.False(Open("ResultPopup"));
        }

        [Fact]
        public void TheResultShowsEachUnitsExpAndThePlayersBarThatLevelsUp()
        {
            // Level 11 needs 640; the inn's rest before the trip (seed 14) brings 250 to 588, the units (level 10) to 338.
            Depart(14, -1, -1, () => { User.userInfo.lv = 11; User.userInfo.exp = 250; User.SaveData(SaveType.User); Train(10, 0); });
            Assert.Equal("11_588_", Saved("user").Substring(0, 7));
            Do("wait 30");
            Assert.True(Game.gameClearCheck);
            int exp = (int)Game.exp;
            HashSet<string> seen = BackOnTheMap();
            Assert.Contains("Canvas/ResultPopup/Panel/ResultPage/ExpBar/Exp: " + exp, seen);
            Assert.Contains("Canvas/ResultPopup/Panel/ResultPage/ExpBar/Lv: 12", seen);
            Assert.True(GameObject.Find("ExpBar").transform.Find("LvUpEffect").gameObject.activeSelf);
            Assert.Contains("Canvas/ResultPopup/Panel/ResultPage/Cards/ResultUnit(Clone)/Exp: + " + exp, seen);
            // Two cards, one for each hero in the party.
            Assert.Equal(2, GameObject.Find("Cards").transform.childCount);
            string[] user = Saved("user").Split('_');
            Assert.Equal("12", user[0]);
            // Level 12 is reached once, so the saved exp is 588 plus the battle's exp minus the
            // 640 that level 11 needed; a battle worth 100 exp would leave 48.
            Assert.Equal(588 + Game.exp - 640, Float(user[1]), 1);
            // Each unit in the party gets the battle's exp once, as its card shows.
            string[] units = Saved("unit").Split('_');
            // Each unit record has 11 fields: field 2 is the level, still 10, and field 6 the exp,
            // 338 plus the battle's exp, for both heroes.
            Assert.Equal(new[] { "10", "10" }, new[] { units[2], units[11 + 2] });
            Assert.Equal(338 + Game.exp, Float(units[6]), 1);
            Assert.Equal(338 + Game.exp, Float(units[11 + 6]), 1);
            Do("click Done");
            Assert.False(Open("ResultPopup"));
        }

        [Fact]
        public void KillingTheQuestBossClearsTheQuestThenItsRewardAndClearTalkShow()
        {
            Depart(12, 356, 13, () => Train(50, 5));
            // Before it spawns, the mission line already names monster 21, the boss that clears
            // the quest.
            Assert.Contains("Canvas/InGameAchievement/HudText3: " + Words.uiWord[47] + " " + Words.monsterWord[21], Do("show"));
            float gold = Float(Saved("goods").Split('_')[0]);
            SpawnEnemy(21);
            Assert.True(Find<InGameUI>("Canvas").bossShow.activeInHierarchy);
            for (int t = 0; t < 30 && !Game.gameCheck; t++) Do("wait 1");
            Assert.True(Game.gameClearCheck);
            Assert.Equal("win", Find<Image>("Result").sprite.name);
            int battleGold = Field.gold;

            HashSet<string> seen = BackOnTheMap();
            Assert.Contains("Canvas/ResultPopup/Panel/ResultPage/Reward/Amount: 200", seen);
            Assert.Equal(gold + battleGold + 200, Float(Saved("goods").Split('_')[0]));
            Assert.Equal(QuestState.Clear, SavedQuestData().questState[13]);
            // An open quest is saved as _13_356_ (number, then tile, as the failed run below keeps
            // it), so no _13_ means the cleared quest was removed.
            Assert.DoesNotContain("_13_", Saved("quest"));
            QuestTalkAfterTheResult(Data.questData.questinfos[13].clearEvent);
        }

        [Fact]
        public void MonsterShotsAndContactWipeThePartyThenTheResultShowsTheWinnerATipAndAThirdOfTheExp()
        {
            Depart(15, 356, 13);
            SpawnEnemy(14);
            for (int t = 0; t < 30 && Party.Count > 0; t++) Do("wait 1");
            Assert.Empty(Party);
            Assert.Equal(14, Game.killmeEnemyIndex);
            Assert.Equal("lose", Find<Image>("Result").sprite.name);
            Assert.False(Game.gameClearCheck);
            // The exp shown after a loss is 30% of the battle's exp, cut to a whole number: 47.9
            // exp would show 14.
            int exp = (int)(Game.exp * 0.3f);

            HashSet<string> seen = BackOnTheMap();
            // The fail guide gives tip 39 and names monster 14, the enemy that wiped the party.
            Assert.Contains("Canvas/ResultPopup/Panel/ResultPage/FailGuide/Tip: " + Shown(Words.tipsWord[39]), seen);
            Assert.Contains("Canvas/ResultPopup/Panel/ResultPage/FailGuide/EnemyCollectionList/Name: " + Words.monsterWord[14], seen);
            Assert.Contains("Canvas/ResultPopup/Panel/ResultPage/ExpBar/Exp: " + exp, seen);
            // A failed quest stays on the map to be tried again.
            Assert.Contains("_13_356_", Saved("quest"));
            QuestTalkAfterTheResult(Data.questData.questinfos[13].failEvent);
        }

        [Fact]
        public void ClearingTheTrialOfTheDragonEndsTheStory()
        {
            Depart(16, 356, 39, () => Train(100, 5));
            // Eight more tier-5 heroes join before enemy 14, the same enemy that wipes an
            // untrained party in the test above.
            for (int h = 2; h < 10; h++) SpawnUnit(h, 5);
            SpawnEnemy(14);
            for (int t = 0; t < 60 && !Game.gameCheck; t++) Do("wait 1");
            Assert.True(Game.gameClearCheck);
            BackOnTheMap();
            Do("click Done");
            // TalkEvent is clicked up to 10 times, stopping as soon as the scene changes.
            for (int n = 0; n < 10 && Scene == "WorldScene"; n++) Do("click TalkEvent");
            Assert.Equal("EndingMagicCube", Scene);
            Assert.Equal(1, BaseSave.LoadBinary<int>("TLOTP"));
        }

        [Fact]
        public void AHeroWithNothingEquippedGetsNoItemBonus()
        {
            // Hero 5 is not owned, so it wears nothing: level 0, tier 0 gives 10 x (0.5 + 0.5) = 10.
            Depart(3, 356, 0, () => Train(10, 1));
            SpawnUnit(5, 0);
            SpawnEnemy(9);
            HashSet<string> seen = Seen(4);
            // The damage must be exactly 10; the 1.1 an item gives would make it 11.
            Assert.Contains(seen, t => t.EndsWith("Damage(Clone): 10"));
            Assert.DoesNotContain(seen, t => t.EndsWith("Damage(Clone): 11"));
        }

        /// <summary>Every text shown while waiting, looked at each tenth of a second.</summary>
        HashSet<string> Seen(float seconds)
        {
            // Each tenth of a second both the wait's output and the full show listing are split
            // into trimmed lines, so a text that shows only briefly is still caught; the float
            // step gives about ten looks a second, perhaps one more.
            HashSet<string> seen = new HashSet<string>();
            for (float t = 0; t < seconds; t += 0.1f)
                foreach (string l in Do("wait 0.1").Split('\n').Concat(Do("show").Split('\n'))) seen.Add(l.Trim());
            return seen;
        }
    }
}
