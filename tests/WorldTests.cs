/*
 * Drives the game's world map in xUnit tests by sending text commands through Do and checking the
 * reply text, the game singletons and the saved files. The shared Run helpers build slot 1 with
 * the game's own save code, change its state and save it, and then boot again so the map loads
 * that state. The order matters: NewGame must come first, changes must be saved, and Continue must
 * run last. Seeding Unity's random makes bubbles and travel targets repeatable. Tiles are numbered
 * row by row on a 20 by 20 grid, so tile = y*20 + x, and the party starts on 357 (x 17, y 17).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // Shared by the world-map and village tests, and by the battle's trip from the map and back.
    public abstract partial class Run
    {
        /// <summary>
        /// A new game in slot 1, reached as a started slot is: Campaign, the slot, a difficulty, then
        /// WorldScene with the world-map tutorial (the slot is marked started first, as the opening
        /// leaves it).
        /// </summary>
        protected void NewGame()
        {
            // The started flag is saved before Boot so that the boot already reads the slot as
            // started.
            SaveCommon("InitStart1", true);
            Boot();
            Do("click Campaign");
            Do("click SaveSlot1");
            Do("click EasyBtn");
        }

        /// <summary>A later start of the program that continues slot 1 (its difficulty is saved, so it opens the map).</summary>
        protected void Continue()
        {
            Boot();
            Do("click Campaign");
            Do("click SaveSlot1");
        }

        /// <summary>
        /// Slot 1 with the tutorials whose flags are listed done (digits 0-6) and the given number of
        /// map moves, plus any other state, all saved through the game's own save code; then continued.
        /// </summary>
        protected void Tutorials(string done, int moves, Action prepare = null)
        {
            NewGame();
            // Each flag index i is set when its digit appears in done. For example, "0126" sets
            // flags 0, 1, 2 and 6 and clears 3, 4 and 5.
            for (int i = 0; i < User.tutorial_PlayCheck.Length; i++) User.tutorial_PlayCheck[i] = done.Contains(i.ToString());
            BaseSave.SaveBinary("tutorial", User.tutorial_PlayCheck);
            // The move count is saved along with the quest conditions. The tutorial tests use 3
            // for a trip that was made and 0 for a lost first trip.
            Data.questData.conditionData.moveWorldCount = moves;
            SingletonObj<CreateDataFile>.instence.SaveData();
            // prepare runs after the saves above, so any state it changes has to be saved by
            // prepare itself, as every caller here does; otherwise Continue would not see it.
            prepare?.Invoke();
            // Continue boots again, so the map is built only from what was saved, not from the
            // objects changed in memory.
            Continue();
        }

        /// <summary>Slot 1 as a player who has done every tutorial leaves it, plus the state given.</summary>
        protected void Village(Action prepare = null) => Tutorials("0123456", 0, prepare);

        /// <summary>Clicks OK until the talk is over (the button goes or is locked); returns the clicks that went through.</summary>
        protected int Talk()
        {
            // Only clicks whose reply lacks "button OK" are counted. The limit of 12 keeps a talk
            // that never ends from hanging the test, and in that case the method returns 12.
            int n = 0;
            while (n < 12 && !Do("click OK").Contains("button OK")) n++;
            return n;
        }

        /// <summary>A night at the village inn: open it, its talk, Rest, the rest talk; the last OK ends the day.</summary>
        protected void Rest()
        {
            // The inn is opened with a toggle, while Rest is a button inside its popup. The wait
            // gives the rest's fade time to run before the second talk.
            Do("toggle Inn");
            Talk();
            Do("click Rest");
            Do("wait 2.5");
            Talk();
        }

        /// <summary>The hero bubbles on the map: each bubble's button is named after its tile ("Bubble356").</summary>
        protected static List<string> Bubbles() =>
            UnityEngine.Object.FindObjectsOfType<Button>().Select(b => b.name).Where(n => n.StartsWith("Bubble") && n.Length > 6).OrderBy(n => n).ToList();

        /// <summary>A word as `show` prints it (a line break as \n).</summary>
        protected static string Shown(string word) => word.Replace("\n", "\\n");

        /// <summary>
        /// GameObject.Find only finds active objects, so this is false both for a hidden object and
        /// for one that does not exist.
        /// </summary>
        protected static bool Active(string name) => GameObject.Find(name) != null;
        /// <summary>
        /// Unlike Active, this checks the popup's inner panel. The popup object itself has to be
        /// found, or the GetComponent call on null throws.
        /// </summary>
        protected static bool Open(string popup) => GameObject.Find(popup).GetComponent<baseui>().popuppanel.activeSelf;

        protected static UserData User => SingletonObj<UserData>.instence;
        protected static WorldSystem World => SingletonObj<WorldSystem>.instence;

        /// <summary>The slot's quest condition file as saved.</summary>
        protected QuestConditionData SavedQuestData()
        {
            // Reads the quest condition file straight from the slot's save folder, so the checks
            // test what reached disk and not the in-memory data.
            using (FileStream s = File.OpenRead(Path.Combine(Saves, "1", "Data", "QuestData1.dat")))
                return (QuestConditionData)new BinaryFormatter().Deserialize(s);
        }
    }

    public class WorldTests : Run
    {

        [Fact]
        public void ANewGameArrivesOnTheMapWithItsTilesTheHudAndTheTutorial()
        {
            NewGame();
            Assert.Equal("WorldScene", Scene);
            string shown = Do("show");
            Assert.Contains("WorldManager/Level: 1", shown);
            Assert.Contains("WorldManager/Gold: 500", shown);
            Assert.Contains("WorldManager/Day: Day 0", shown);
            Assert.Contains("TutorialManager/Panel/Text: " + Shown(Words.tutorialWord[0]), shown);
            // Each starting hero wears its own sword and armour.
            foreach (int u in new[] { 0, 1 })
            {
                // A pair value of (u, Sword) means that hero u's sword item is worn by hero u
                // itself (currentStateItemNum equals u) and really is a sword. The armour is
                // checked the same way.
                Assert.Equal((u, ItemType.Sword), (User.myItems[User.unitInfos[u].swordItemIndex].currentStateItemNum, User.myItems[User.unitInfos[u].swordItemIndex].itemType));
                Assert.Equal((u, ItemType.Armor), (User.myItems[User.unitInfos[u].armorItemIndex].currentStateItemNum, User.myItems[User.unitInfos[u].armorItemIndex].itemType));
            }

            // 400 pieces make up the 20 by 20 grid. Each piece shares its worldInfo object with
            // the data and reports its own index.
            Assert.Equal(400, World.worldPieces.Count);
            for (int i = 0; i < 400; i++)
            {
                Assert.Same(Data.worldData.worldInfo[i], World.worldPieces[i].worldInfo);
                Assert.Equal(i, World.worldPieces[i].GetMyArrNum());
            }
            // The hero marker sits over tile 357, at column 17 and row 17.
            Assert.Equal(World.worldPieces[357].GetMyRectTrans().anchoredPosition, ((RectTransform)GameObject.Find("UserUnit").transform).anchoredPosition);
            // These are the tiles at a grid distance of 1 or 2 from (17, 17): 4 at distance 1 and
            // 8 at distance 2, which all fit inside the grid, so 12 in total. For example, 356 is
            // (16, 17), at distance 1, and 397 is (17, 19), at distance 2. Only those pieces show
            // both themselves and their first child.
            int[] reachable = Enumerable.Range(0, 400).Where(i => Math.Abs(i % 20 - 17) + Math.Abs(i / 20 - 17) is 1 or 2).ToArray();
            Assert.Equal(reachable, Enumerable.Range(0, 400).Where(i => World.worldPieces[i].gameObject.activeSelf && World.worldPieces[i].transform.GetChild(0).gameObject.activeSelf));

            // The tutorial opens the pub first.
            Assert.Contains("toggle Inn is not interactable", Do("toggle Inn"));
            Do("toggle Pub");
            Assert.True(Open("PubPopup"));
        }

        [Fact]
        public void TheTownMenuFollowsTheGoldTheTileAndAHeroSmith()
        {
            // 20 gold is not more than 10 a hero: the inn becomes a camp.
            Village(() => { User.myGoods.gold = 20; User.SaveData(SaveType.Goods); });
            Assert.Contains("Menu/Inn/Label: " + Words.uiWord[11], Do("show"));
            Do("toggle Pub");
            Assert.True(Open("PubPopup"));

            // Tile 355 has no inn, pub or smith.
            User.userInfo.userPosition.Set(15, 17);
            User.SaveData(SaveType.User);
            Continue();
            Assert.Contains("no active toggle Pub", Do("toggle Pub"));
            Assert.Contains("no active toggle Blacksmith", Do("toggle Blacksmith"));

            // A hero who knows metalwork opens the forge there, with its guide shown once.
            User.AddUnit(8);
            // Clearing flag 5 and saving it makes the smith guide show again after the next start.
            User.tutorial_PlayCheck[5] = false;
            BaseSave.SaveBinary("tutorial", User.tutorial_PlayCheck);
            Continue();
            Assert.Contains("UserSmithGuide/Text: " + Shown(Words.tutorialWord[19]), Do("show"));
            Do("click UserSmithGuideBtn");
            Assert.False(Active("UserSmithGuide"));
            // Closing the guide saves flag 5 as done.
            Assert.True(BaseSave.LoadBinary<bool[]>("tutorial")[5]);
            Do("toggle Blacksmith");
            Assert.Contains("BlacksmithPopup/Panel/Talk/Talk: " + Data.eventData.eventInfos[21].contents[0], Do("show"));
        }

        [Fact]
        public void TheWorldMapTutorialLeadsFromThePubToTheFirstDepartureAndSavesItsFlag()
        {
            NewGame();
            // The seed fixes which hero is put on each bubble, so the choice of other below is
            // repeatable.
            UnityEngine.Random.InitState(3);
            // Returns the tutorial text line, or null if the tutorial panel shows no text.
            string Step() => Do("show").Split('\n').FirstOrDefault(l => l.StartsWith("Canvas/TutorialManager/Panel/Text: "));
            Do("toggle Pub");
            Talk();
            Assert.Equal("Canvas/TutorialManager/Panel/Text: " + Shown(Words.tutorialWord[1]), Step());
            // Drink stays locked until Eat has been done. The steps then go through words 1, 2, 3,
            // 4, 18, 6 and 7, in that order.
            Assert.Contains("button Drink is not interactable", Do("click Drink"));
            Do("click Eat");
            Do("wait 2.5");
            Talk();
            Assert.Equal("Canvas/TutorialManager/Panel/Text: " + Shown(Words.tutorialWord[2]), Step());
            Do("click Drink");
            Do("wait 2.5");
            Talk();
            Assert.Equal("Canvas/TutorialManager/Panel/Text: " + Shown(Words.tutorialWord[3]), Step());
            Assert.Contains("toggle Training is not interactable", Do("toggle Training"));

            Do("toggle Inn");
            Talk();
            Assert.Equal("Canvas/TutorialManager/Panel/Text: " + Shown(Words.tutorialWord[4]), Step());
            Do("click Rest");
            Do("wait 2.5");
            Talk();
            Assert.Equal("Canvas/TutorialManager/Panel/Text: " + Shown(Words.tutorialWord[18]), Step());
            Assert.Contains("toggle Pub is not interactable", Do("toggle Pub"));

            Do("drag 200 0 1");
            Assert.Equal("Canvas/TutorialManager/Panel/Text: " + Shown(Words.tutorialWord[6]), Step());
            // During this step every bubble except the quest tile 356 is locked.
            foreach (string bubble in Bubbles().Where(b => b != "Bubble356"))
                Assert.Contains("is not interactable", Do("click " + bubble));
            Do("click Bubble356");
            Assert.Equal("Canvas/TutorialManager/Panel/Text: " + Shown(Words.tutorialWord[7]), Step());
            Assert.Contains("button GamePlayButton is not interactable", Do("click GamePlayButton"));
            // With heroes 0 and 1, this picks the hero who is not already on bubble 356.
            int other = 1 - User.showInfos.First(s => s.arrNumber == 356).unitNumber;
            Do("toggle Units/" + other);
            // Flag 0 is saved as soon as the second hero joins, before the party leaves.
            Assert.True(BaseSave.LoadBinary<bool[]>("tutorial")[0]);

            Do("click GamePlayButton");
            Assert.Equal("InGameScene", Scene);
            Assert.Equal(new[] { 356 }, Game.worldInfo.Select(w => w.GetMyArrNum()));
            // The route is just tile 356. The bubble's hero comes first in the party, and the hero
            // who was picked comes second.
            Assert.Equal(new[] { 1 - other, other }, Game.unitNumber.Take(2));
        }

        [Fact]
        public void AfterTheFirstTripTheTrainingTutorialGivesGoldAndSavesItsFlag()
        {
            // Flag 0 done with 3 moves stands for a first trip that has been made.
            Tutorials("0", 3);
            // A short wait lets the tutorial step start before anything is checked.
            Do("wait 0.1");
            Assert.Contains("toggle Inn is not interactable", Do("toggle Inn"));
            string shown = Do("show");
            // The 1500 is 1000 more than the 500 that a new game shows.
            Assert.Contains("WorldManager/Gold: 1500", shown);
            Assert.Contains("TutorialManager/Panel/Text: " + Shown(Words.tutorialWord[8]), shown);
            Do("toggle Training");
            Talk();
            Assert.Contains("TutorialManager/Panel/Text: " + Shown(Words.tutorialWord[17]), Do("show"));
            Do("click SurviveList/1/Training");
            Do("click Done");
            // Flag 2 is saved once hero 1's training is done.
            Assert.True(BaseSave.LoadBinary<bool[]>("tutorial")[2]);
            // With no spare equipment to wear, no step follows: the endless mode is announced.
            Assert.Contains("EndlessOpenPopup/Text: " + Words.uiWord[107], Do("show"));
            Do("wait 0.1");
            Assert.False(Active("TutorialManager"));
            // And the title's endless tower is open.
            Do("click BackTittle");
            Assert.Contains("scene: EndlessChoiceScene", Do("click EndlessTower"));
        }

        [Fact]
        public void AfterALostFirstTripTheTutorialSendsThePartyToTheInn()
        {
            // Flag 0 done with 0 moves makes the game treat the first trip as lost.
            Tutorials("0", 0);
            Assert.Contains("TutorialManager/Panel/Text: " + Shown(Words.tutorialWord[20]), Do("show"));
            Assert.Contains("toggle Pub is not interactable", Do("toggle Pub"));
            Do("toggle Inn");
            Assert.True(Open("InnPopup"));
            // Flag 6 is saved just by opening the inn.
            Assert.True(BaseSave.LoadBinary<bool[]>("tutorial")[6]);
        }

        [Fact]
        public void OnAVillageVisitTheTutorialGivesArmourThatStaysInTheBag()
        {
            // Flags 0, 1, 2 and 6 are done, and one village visit is recorded, which brings up
            // word 9.
            Tutorials("0126", 3, () => { Data.questData.conditionData.visitVilleage = 1; SingletonObj<CreateDataFile>.instence.SaveData(); });
            Do("wait 0.1");
            Assert.Contains("TutorialManager/Panel/Text: " + Shown(Words.tutorialWord[9]), Do("show"));
            Assert.Contains("toggle Inn is not interactable", Do("toggle Inn"));
            // Three pieces of item 1002 are in the bag, none of them worn (-1).
            Assert.Equal(3, User.myItems.Count(i => i.itemIndex == 1002 && i.currentStateItemNum == -1));
            Do("toggle Blacksmith");
            Assert.True(BaseSave.LoadBinary<bool[]>("tutorial")[3]);

            Continue();
            // After a restart there are still exactly three, so the gift is neither lost nor given
            // a second time.
            Assert.Equal(3, User.myItems.Count(i => i.itemIndex == 1002 && i.currentStateItemNum == -1));
            Do("toggle Inn");
            Talk();
            Assert.Contains("InnPopup/Panel/Menu/Stats: ", Do("show"));
        }

        [Fact]
        public void WithSpareEquipmentTheTutorialTeachesWearingThenOpensEndlessMode()
        {
            // One extra item in the bag, with only flag 4 left undone, leads to the wearing step.
            Tutorials("012356", 3, () => { User.AddItem(-1, 0, 1); User.SaveData(SaveType.User); });
            Do("toggle Blacksmith");
            Talk();
            Assert.Contains("TutorialManager/Panel/Text: " + Shown(Words.tutorialWord[10]), Do("show"));
            Assert.Contains("toggle Training is not interactable", Do("toggle Training"));
            Do("toggle Inn");
            Talk();
            Do("toggle Items/0");
            Assert.Contains("TutorialManager/Panel/Text: " + Shown(Words.tutorialWord[22]), Do("show"));
            Do("click WearButton");
            // Wearing the item saves flag 4, and then the endless mode notice opens.
            Assert.True(BaseSave.LoadBinary<bool[]>("tutorial")[4]);
            Assert.Contains("EndlessOpenPopup/Text: " + Words.uiWord[107], Do("show"));
            Do("click EndlessCloseBtn");
            Assert.False(Active("EndlessOpenPopup"));
        }

        [Fact]
        public void TheMenuTogglesOpenOneTownPopupAtATime()
        {
            Village();
            // The two arrays are parallel: the toggle at index i opens the popup at the same
            // index.
            string[] popups = { "InnPopup", "TrainingPopup", "BlacksmithPopup", "PubPopup", "WorldPopup" };
            string[] toggles = { "Inn", "Training", "Blacksmith", "Pub", "World" };
            for (int i = 0; i < popups.Length; i++)
            {
                Do("toggle " + toggles[i]);
                // Exactly one popup is open after each toggle, and it is the one that was toggled.
                Assert.Equal(popups.Select(p => p == popups[i]), popups.Select(Open));
                Talk();
            }
            // After the World toggle the map can be moved again.
            Assert.True(GameObject.Find("WorldMove").GetComponent<WorldMove>().moveOn);
        }

        [Fact]
        public void TheHudButtonsOpenThePartyTheOptionsTheHelpAndTheTitle()
        {
            // A saved GuideQuest value of "1" makes the quest help show on the next visit to the
            // map.
            Village(() => BaseSave.SaveBinary("GuideQuest", "1"));
            Do("click Qust");
            Assert.True(Open("MyUnitPopup"));
            Do("click BackButton");
            Do("click OptionBtn");
            Assert.True(Open("OptionPopup"));
            // Escape closes the options popup just as a button would.
            Do("key Escape");
            Assert.False(Open("OptionPopup"));

            // The first time on the map after a main quest, the quest help shows.
            Do("toggle Inn");
            Do("toggle World");
            Assert.Contains("HeroQuestPopup/Text: " + Shown(Words.tutorialWord[16]), Do("show"));
            // Showing the help saves "2", so the help does not show again.
            Assert.Equal("2", BaseSave.LoadBinary<string>("GuideQuest"));
            Do("click QuestHelp");
            Assert.False(Active("HeroQuestPopup"));

            Do("click BackTittle");
            Assert.Equal("MainScene", Scene);
            Do("click Campaign");
            Do("click SaveSlot1");
            // The demo choice leads back to MainScene instead of the map.
            Do("click DemoBtn");
            Assert.Equal("MainScene", Scene);
        }

        [Fact]
        public void TheNightEndsWithTheRestAndTheDayCountIsKept()
        {
            Village();
            Do("wait 2");
            NightEffect night = UnityEngine.Object.FindObjectOfType<NightEffect>();
            // Before the rest, the night effect is fully faded in (FadeFX 1).
            Assert.True(night != null && night.preFilters.FadeFX == 1f);
            Rest();
            Do("wait 2");
            Assert.False(Active("NightEffect"));
            Assert.Contains("WorldManager/Day: Day 1", Do("show"));
            // The day count is saved as playday, which is why it survives the restart below.
            Assert.Equal(1, BaseSave.LoadBinary<int>("playday"));

            Continue();
            Do("wait 2");
            Assert.False(Active("NightEffect"));
            Assert.Contains("WorldManager/Day: Day 1", Do("show"));
        }

        [Fact]
        public void ARestShowsTheTravelTargetsWithHeroBubblesAndEdgeArrows()
        {
            Village(() => User.AddUnit(2));
            // This seed fixes the target order and the hero placement that are checked below.
            UnityEngine.Random.InitState(5);
            Do("toggle Inn");
            Talk();
            Do("click Rest");

            // Quest 13 (offered by the inn) first, then the other inns, the dungeon and the
            // straight-line tiles two steps away, the bottom row's 397 among them; the three heroes
            // go to the first three.
            List<ShowInfos> targets = User.showInfos;
            // Types 1, 2, 3 and 4 come in this order: one quest tile, three inns, one dungeon and
            // four straight-line tiles.
            Assert.Equal(new[] { 1, 2, 2, 2, 3, 4, 4, 4, 4 }, targets.Select(t => t.type));
            Assert.Equal(356, targets[0].arrNumber);
            Assert.Equal(new[] { 337, 358, 377 }, targets.Where(t => t.type == 2).Select(t => t.arrNumber).OrderBy(n => n));
            Assert.Equal(378, targets[4].arrNumber);
            // Each of these tiles is two steps straight from (17, 17): 317 is (17, 15), 355 is
            // (15, 17), 359 is (19, 17) and 397 is (17, 19).
            Assert.Equal(new[] { 317, 355, 359, 397 }, targets.Where(t => t.type == 4).Select(t => t.arrNumber).OrderBy(n => n));
            List<string> bubbles = targets.Take(3).Select(t => "Bubble" + t.arrNumber).OrderBy(n => n).ToList();
            Assert.Equal(bubbles, Bubbles());
            Assert.Equal(new[] { 0, 1, 2 }, targets.Take(3).Select(t => t.unitNumber).OrderBy(u => u));
            // The saved world string starts with 9, the same as the count of targets above.
            Assert.StartsWith("9_", BaseSave.LoadBinary<string>("world"));

            // The arrows point at the targets away from the screen's centre.
            Do("wait 0.1");
            // The arrows only appear after a short wait.
            Assert.True(UnityEngine.Object.FindObjectsOfType<PointQuest>().Length > 0);

            // Stopped mid-rest, the next start shows the same targets.
            Continue();
            Assert.Equal(bubbles, Bubbles());
        }

        [Fact]
        public void QuestsAreOfferedAtThePubAndTheInnPlacedCountedAndSaved()
        {
            Village();
            Do("toggle Pub");
            // Opening the pub is enough to save the village visit count as 1.
            Assert.Equal(1, SavedQuestData().visitVilleage);
            Talk();
            Do("toggle Inn");
            Talk();

            Assert.Equal(new[] { 13, 40 }, User.quest.Select(q => q.questNumber));
            // The saved quest string starts with the count 2 and then lists quest 13 at tile 356
            // and quest 40 at tile 376.
            Assert.Equal("2_False_13_356_-1_False_40_376_5_", BaseSave.LoadBinary<string>("quest"));
            QuestConditionData saved = SavedQuestData();
            Assert.Equal(QuestState.Accept, saved.questState[13]);
            Assert.Equal(QuestState.Accept, saved.questState[40]);
            // The one inn visit has also been counted in the saved conditions.
            Assert.Equal(1, saved.visitInnCount);
            // A sub quest shows its mark (child 4), a repeatable one its mark (child 5) and its days left.
            Assert.True(World.worldPieces[356].transform.GetChild(4).gameObject.activeSelf);
            Assert.True(World.worldPieces[376].transform.GetChild(5).gameObject.activeSelf);
            Assert.Contains("WorldMap/1816/Life: 5", Do("show"));
        }

        [Fact]
        public void ABubbleOpensThePartyPickWithinTheCapAndTheCarriageLeavesForGold()
        {
            Village(() => User.AddUnit(2));
            UnityEngine.Random.InitState(5);
            Rest();
            // The first bubble other than the quest tile 356, which the Destination check below
            // shows to be an inn.
            string inn = Bubbles().First(b => b != "Bubble356");
            // Substring(6) strips the "Bubble" prefix and leaves the tile number.
            int tile = int.Parse(inn.Substring(6));
            int hero = User.showInfos.First(s => s.arrNumber == tile).unitNumber;
            int[] others = new[] { 0, 1, 2 }.Where(u => u != hero).ToArray();
            Do("click " + inn);
            string shown = Do("show");
            Assert.Contains("MyUnitPopup/Panel/Destination: " + Words.uiWord[80], shown);
            // The bubble's hero already fills one of the two places in the party.
            Assert.Contains("MyUnitPopup/Panel/Count: 1/2", shown);
            Assert.Contains("CarriageBtn/Fare: 15", shown);
            // The hero on that bubble cannot be taken out of the party.
            Assert.Contains("is not interactable", Do("toggle Units/" + hero));

            Do("toggle Units/" + others[0]);
            Do("toggle Units/" + others[1]);
            Assert.Contains("MyUnitPopup/Panel/Count: 2/2", Do("show"));
            // The party keeps the order in which heroes joined, and -1 marks an empty slot.
            Assert.Equal(new[] { hero, others[0], -1 }, Game.unitNumber.Take(3));
            // Toggling a picked hero a second time takes that hero out again.
            Do("toggle Units/" + others[0]);
            Assert.Contains("MyUnitPopup/Panel/Count: 1/2", Do("show"));
            Do("click BackButton");
            Assert.False(Open("MyUnitPopup"));

            Do("click " + inn);
            Do("click CarriageBtn");
            Assert.Equal("InGameScene", Scene);
            // The saved gold, 455, is now below the village's starting 500 because of the rest and
            // the fare.
            Assert.StartsWith("455_", BaseSave.LoadBinary<string>("goods"));
            Assert.True(Game.fastMoveOn);
            // A carriage trip turns on fast movement and ends its route on the chosen tile.
            Assert.Equal(tile, Game.worldInfo.Last().GetMyArrNum());
        }

        [Fact]
        public void AHeroTooTiredToEnterStaysOutWhenTheHeroesCalledToEnterFillTheCap()
        {
            // Hero 0 and 1 are called to enter (the cap of 2 drops the second call); hero 2 is too tired.
            Village(() =>
            {
                User.AddUnit(2);
                // The chained assignment sets both heroes to 1 in one line.
                User.unitInfos[0].thisEnterGame = User.unitInfos[1].thisEnterGame = 1;
                User.unitInfos[2].thisEnterGame = -1;
                for (int u = 0; u < 3; u++) User.SaveData(SaveType.Unit, u);
            });
            Rest();
            Do("click Bubble356");
            // Hero 2's toggle has no effect, so the party stays as hero 0 and one empty place.
            Do("toggle Units/2");
            Assert.Equal(new[] { 0, -1 }, Game.unitNumber.Take(2));
        }

        [Fact]
        public void TheCollectionsShowOwnedHeroesAndSeenMonstersWithTheirWords()
        {
            // Marks monster 3 as seen and saves it, so its name shows in the collection.
            Village(() => { User.enemyCollectionActives[3] = true; User.SaveData(SaveType.EnemyCollection); });
            Do("click CollectionBtn");
            Do("click HeroList/1");
            string shown = Do("show");
            Assert.Contains("HeroInfo/Name: " + Words.heroWord[1], shown);
            Assert.Contains("HeroInfo/Skill: " + Words.skillExplanation[1], shown);
            // Hero 2 is not owned, so its entry cannot be opened.
            Assert.Contains("is not interactable", Do("click HeroList/2"));
            Do("click OkBtn");

            Do("toggle MonsterToggle");
            shown = Do("show");
            Assert.Contains("/Name: " + Words.monsterWord[3], shown);
            // The number of entries still shown as "?" is two less than the number of enemy stats.
            Assert.Equal(Data.unitData.enemyStat.Length - 2, shown.Split('\n').Count(l => l.EndsWith("/Info: ?")));
            Do("click DoneBtn");
            Assert.False(Open("CollectionPopup"));
        }

        [Fact]
        public void DraggingPansTheMapUpToItsEdgeExceptUnderTheCollections()
        {
            Village();
            RectTransform map = (RectTransform)GameObject.Find("WorldMap").transform;
            // The map's starting offset. The right edge turns out to be its mirror, at x 288.
            Assert.Equal(new Vector2(-288, 708), map.anchoredPosition);
            Do("drag 300 0 1");
            // A drag of 300 stops at the edge, 288.
            Assert.Equal(288f, map.anchoredPosition.x);
            Do("drag -100 0 0.5");
            Assert.InRange(map.anchoredPosition.x, 180f, 196f);
            Do("click CollectionBtn");
            float x = map.anchoredPosition.x;
            Do("drag -100 0 0.5");
            // While the collection is open, dragging does not move the map.
            Assert.Equal(x, map.anchoredPosition.x);
        }

        [Fact]
        public void F1GivesTenLevelsGoldAndMaterials()
        {
            Village();
            Do("key F1");
            string shown = Do("show");
            // F1 takes the level from 1 to 11 and adds 150000 gold to the 500.
            Assert.Contains("WorldManager/Level: 11", shown);
            Assert.Contains("WorldManager/Gold: 150500", shown);
            // The goods save holds the gold followed by five materials at 99 each.
            Assert.Equal("150500_99_99_99_99_99_", BaseSave.LoadBinary<string>("goods"));
            Assert.StartsWith("11_", BaseSave.LoadBinary<string>("user"));
        }

        [Fact]
        public void BackFromABattleThePartyWalksTheRouteThenTheResultShows()
        {
            // A third hero, a seeded random and a visit to the pub before the rest give quest 40
            // and a fixed set of targets.
            Village(() => User.AddUnit(2));
            UnityEngine.Random.InitState(5);
            Do("toggle Pub");
            Talk();
            Rest();
            // Quest tiles 356 and 376 are skipped, so the trip goes to some other target.
            string target = Bubbles().First(b => b != "Bubble356" && b != "Bubble376");
            Do("click " + target);
            Do("click CarriageBtn");
            Assert.Equal("InGameScene", Scene);

            // The carriage reaches the end of the route, then the party walks it on the map.
            for (int t = 0; t < 100 && Scene == "InGameScene"; t++) Do("wait 0.1");
            Assert.Equal("WorldScene", Scene);
            Assert.True(World.userMove.userMoveOn);
            Assert.Contains("toggle Inn is not interactable", Do("toggle Inn"));
            // Quest 40's days left drop from 5 to 4 after the trip.
            Assert.Equal(4, User.quest.First(q => q.questNumber == 40).questLifeCount);

            Do("wait 1.5");
            Vector2 end = World.worldPieces[int.Parse(target.Substring(6))].GetMyRectTrans().anchoredPosition;
            // After 1.5 more seconds the hero marker stands on the target tile.
            Assert.Equal(end, World.userImage.anchoredPosition);
            Assert.True(Open("ResultPopup"));
            Do("wait 1.5");
            Do("click Done");
            Assert.False(Open("ResultPopup"));
            Assert.Equal(int.Parse(target.Substring(6)), User.userInfo.GetUserPosition());
            // The user save stores the position as x = tile % 20 and y = tile / 20. For example,
            // tile 378 is saved as _18_18_.
            Assert.Contains("_" + (User.userInfo.GetUserPosition() % 20) + "_" + (User.userInfo.GetUserPosition() / 20) + "_", BaseSave.LoadBinary<string>("user"));
            Do("toggle Inn");
            // When the walk ends, the inn can be opened again.
            Assert.True(Open("InnPopup"));
        }
    }
}
