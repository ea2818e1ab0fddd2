/*
 * Exercises the village buildings (inn, pub, blacksmith and training ground) through the same text
 * commands, checking gold, exp, items, talk events and saved strings. Each test starts with
 * Village and may pass a setup action that writes state first; Items and Goods write the bag and
 * the goods the way the game saves them. Talk text is compared through Event, which renders the
 * first page of an event, and Line picks one labelled line out of a screen dump. Several tests
 * seed UnityEngine.Random so that random rolls fall in the ranges being checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class VillageTests : Run
    {
        /// <summary>
        /// The ": " after the path makes the match exact, so a sibling path that shares the prefix
        /// is not picked; returns null when no line matches.
        /// </summary>
        static string Line(string shown, string path) => shown.Split('\n').FirstOrDefault(l => l.StartsWith("Canvas/" + path + ": "));
        /// <summary>
        /// Only contents[0] is rendered, so tests compare against the first page of an event.
        /// </summary>
        static string Event(int i) => Shown(Data.eventData.eventInfos[i].contents[0]);

        /// <summary>Items given to the bag before the slot is continued, saved as the game's callers save them.</summary>
        static void Items(params (int index, int tier)[] items)
        {
            foreach ((int index, int tier) in items) User.AddItem(-1, index, tier);
            // Saved once after all items are added.
            User.SaveData(SaveType.User);
        }

        /// <summary>The slot's gold and materials, saved as the game saves goods.</summary>
        static void Goods(float gold, int materials = 0)
        {
            User.myGoods.gold = gold;
            // All five material kinds get the same count; the production test starts from 10 of
            // each.
            for (int i = 0; i < 5; i++) User.myGoods.materials[i] = materials;
            User.SaveData(SaveType.Goods);
        }

        /// <summary>
        /// Opens the blacksmith, steps through its greeting talk, then picks the tab.
        /// </summary>
        void Smith(string tab)
        {
            Do("toggle Blacksmith");
            Talk();
            Do("toggle " + tab);
        }

        [Fact]
        public void TheInnGreetsPagesItsTalkWithOkAndOffersAQuest()
        {
            Village();
            Do("toggle Inn");
            string talk = Line(Do("show"), "InnPopup/Panel/Talk/Talk");
            // The greeting is either event 24 or event 25, so both are accepted.
            Assert.Contains(talk, new[] { 24, 25 }.Select(e => "Canvas/InnPopup/Panel/Talk/Talk: " + Event(e)));
            Do("click OK");
            Do("click OK");
            // acceptEvent is one-based, hence the minus one, giving the offer event for quest 13.
            int accept = Data.questData.questinfos[13].acceptEvent - 1;
            Assert.Contains("InnPopup/Panel/Talk/Talk: " + Event(accept), Do("show"));
            Assert.False(Active("Canvas/InnPopup/Panel/Talk/GetQuest"));
            Do("click OK");
            // The GetQuest marker appears only on the page after the offer.
            Assert.True(Active("Canvas/InnPopup/Panel/Talk/GetQuest"));
            Do("click OK");
            string shown = Do("show");
            Assert.Contains("InnPopup/Panel/Menu/Kind: " + Words.uiWord[10], shown);
            // Kind uiWord[10] at price 20 is the paid inn, in contrast to the free camp below.
            Assert.Contains("InnPopup/Panel/Menu/Price: 20", shown);
            Assert.Equal(new[] { 13 }, User.quest.Select(q => q.questNumber));
            Assert.StartsWith("True_", BaseSave.LoadBinary<string>("village"));
            // Accepting stores quest 13, saves a village string that begins with True_ and counts
            // one inn visit.
            Assert.Equal(1, SavedQuestData().visitInnCount);
        }

        [Fact]
        public void WithLittleGoldTheInnIsACampThatCostsNothingAndLosesExp()
        {
            Village(() => Goods(20));
            Do("toggle Inn");
            // With only 20 gold the greeting is event 28 or 29 and the menu offers the camp: kind
            // uiWord[11], price 0 and no quest.
            Assert.Contains(Line(Do("show"), "InnPopup/Panel/Talk/Talk"), new[] { 28, 29 }.Select(e => "Canvas/InnPopup/Panel/Talk/Talk: " + Event(e)));
            Talk();
            string shown = Do("show");
            Assert.Contains("InnPopup/Panel/Menu/Kind: " + Words.uiWord[11], shown);
            Assert.Contains("InnPopup/Panel/Menu/Price: 0", shown);
            Assert.Empty(User.quest);

            Do("click Rest");
            shown = Do("show");
            Assert.Contains("WorldManager/Gold: 20", shown);
            // The camp leaves gold at 20 and shows a red exp loss of 5 to 10.
            Assert.Matches("InnPopup/Panel/Exp/Exp: " + Words.uiWord[74] + @" <color=#FF0000>-([5-9]|10)</color>", shown);
            Assert.True(SavedQuestData().visitInnOut);
            Do("wait 2.5");
            Talk();
            // After the 2.5-second result, one more talk records the camp in encampmentCount.
            Assert.Equal(1, SavedQuestData().encampmentCount);
        }

        [Fact]
        public void RestPaysGivesExpShowsWhoLevelledAndTheNextOkEndsTheDay()
        {
            Village(() => UnityEngine.Random.InitState(1));
            Do("toggle Inn");
            Talk();
            Do("click Rest");
            string shown = Do("show");
            // From the slot's 500 gold, the 20-gold rest leaves 480.
            Assert.Contains("WorldManager/Gold: 480", shown);
            // An inn night gives 201-400 exp; from 240 the player rises to level 2, then the heroes
            // below that level gain it too (180 to their level 2).
            int exp = int.Parse(Line(shown, "InnPopup/Panel/Exp/Exp").Split(' ').Last());
            Assert.InRange(exp, 240, 400);
            Assert.Contains("WorldManager/Level: 2", shown);
            // Both owned heroes reach level 2, and the party level-up panel shows both of them.
            Assert.Equal(new[] { 2, 2 }, User.userInfo.myOwnUnit.Select(u => User.unitInfos[u].lv));
            PartyLvUp lvUp = UnityEngine.Object.FindObjectOfType<PartyLvUp>();
            Assert.NotNull(lvUp);
            Assert.Equal(2, lvUp.resultUnits.Count(u => u.gameObject.activeSelf));
            // The goods string begins with the gold.
            Assert.StartsWith("480_", BaseSave.LoadBinary<string>("goods"));

            Do("wait 2.5");
            Assert.Contains(Line(Do("show"), "InnPopup/Panel/Talk/Talk"), new[] { 26, 27 }.Select(e => "Canvas/InnPopup/Panel/Talk/Talk: " + Event(e)));
            Do("click OK");
            Assert.False(Open("InnPopup"));
            Assert.True(Open("WorldPopup"));
            Assert.False(lvUp.gameObject.activeSelf);
            // The evening talk (26 or 27) follows the result, and its OK closes the inn, returns
            // to the world popup and hides the level-up panel.
            Assert.Contains("WorldManager/Day: Day 1", Do("show"));

            // One rest a day.
            Do("toggle Inn");
            Talk();
            Assert.Contains("InnPopup/Panel/Menu/RestState: " + Words.uiWord[95], Do("show"));
            // A second visit on the same day shows uiWord[95], and Rest cannot be pressed.
            Assert.Contains("button Rest is not interactable", Do("click Rest"));
        }

        [Fact]
        public void EquippingAHeroChangesItsStatsAndItsTierFollowsTheItems()
        {
            Village(() => Items((0, 1), (1002, 1)));
            Do("toggle Inn");
            Talk();
            Do("click RightArrow");
            Assert.Contains("InnPopup/Panel/Menu/Hero: " + Words.heroWord[1], Do("show"));
            Do("click LeftArrow");
            // The arrows cycle through the heroes; hero 0 is selected again before equipping.
            Assert.Contains("InnPopup/Panel/Menu/Hero: " + Words.heroWord[0], Do("show"));

            // The armour first: its bonus shows, the tier stays the lower of the two.
            Do("toggle Items/0");
            Assert.Contains("InnPopup/Panel/Menu/Wear/ItemName: " + Words.itemArmorWord[2], Do("show"));
            Do("click WearButton");
            // The stats text holds literal \n sequences rather than line breaks, hence the escaped
            // backslash.
            Assert.Contains("InnPopup/Panel/Menu/Stats: Skille LV 0\\n" + Words.uiWord[45] + " 10%\\n" + Words.uiWord[46] + " 6%", Do("show"));
            Assert.Equal(0, User.unitInfos[0].tier);

            Do("toggle Items/1");
            Do("click WearButton");
            Assert.Contains("InnPopup/Panel/Menu/Stats: Skille LV 1\\n" + Words.uiWord[45] + " 20%\\n" + Words.uiWord[46] + " 6%", Do("show"));
            // With both pieces at tier 1, the hero's tier rises to 1 and the tier effect shows.
            Assert.Equal(1, User.unitInfos[0].tier);
            Assert.True(Active("Canvas/InnPopup/Panel/Menu/TierEffect"));
            Assert.StartsWith("0_1_", BaseSave.LoadBinary<string>("unit"));
            // Both tier-1 items are now worn by hero 0.
            Assert.Equal(new[] { 0, 0 }, User.myItems.Where(i => i.tier == 1).Select(i => i.currentStateItemNum));
        }

        [Fact]
        public void ThePubOffersAQuestOnTheFirstVisitDrinksPayAndGiveExpAndAMealIsOncePerStay()
        {
            Village();
            Do("toggle Pub");
            // The greeting is event 17 or 18, and while it is up the other buildings cannot be
            // entered.
            Assert.Contains(Line(Do("show"), "PubPopup/Panel/Talk/Talk"), new[] { 17, 18 }.Select(e => "Canvas/PubPopup/Panel/Talk/Talk: " + Event(e)));
            Assert.Contains("toggle Inn is not interactable", Do("toggle Inn"));
            Talk();
            Assert.Equal(new[] { 13 }, User.quest.Select(q => q.questNumber));
            // On the first visit the talk gives quest 13; the second field of the village string
            // turns True, while the first field, which the inn test turned True, stays False.
            Assert.Equal("False_True_", BaseSave.LoadBinary<string>("village").Substring(0, 11));

            Do("click Drink");
            // A drink costs 10 gold: 500 becomes 490, saved right away.
            Assert.Contains("WorldManager/Gold: 490", Do("show"));
            Assert.StartsWith("490_", BaseSave.LoadBinary<string>("goods"));
            // After the drink, a quest offer (sometimes) and then the exp.
            Do("wait 2.5");
            string shown;
            // Clicks OK up to six times until the exp line shows, because a quest offer may come
            // first.
            for (int i = 0; !(shown = Do("show")).Contains("PubPopup/Panel/Exp/Exp") && i < 6; i++) Do("click OK");
            Assert.Matches("PubPopup/Panel/Exp/Exp: " + Words.uiWord[74] + " ([5-7][0-9]|80)", shown);
            Talk();
            Do("click Eat");
            // The meal costs 40 gold: 490 becomes 450.
            Assert.Contains("WorldManager/Gold: 450", Do("show"));
            Do("wait 2.5");
            Talk();
            Assert.Contains("button Eat is not interactable", Do("click Eat"));
            // After one meal Eat is disabled, and villageTalk[5] records it.
            Assert.True(User.villageTalk[5]);

            Do("toggle World");
            Do("toggle Pub");
            Talk();
            Assert.Contains("button Eat is not interactable", Do("click Eat"));
            // Leaving for the world and coming back keeps Eat disabled, while Drink is still
            // available.
            Assert.DoesNotContain("is not interactable", Do("click Drink"));
        }

        [Fact]
        public void WithNoQuestLeftToOfferThePubAndTheInnPutNoneOnTheMapAndCloseTheirTalk()
        {
            Village(() =>
            {
                // Marking all 86 quests as failed and saving the data file leaves no quest to
                // offer.
                for (int i = 0; i < 86; i++) Data.questData.conditionData.questState[i] = QuestState.Fail;
                SingletonObj<CreateDataFile>.instence.SaveData();
            });
            Do("toggle Pub");
            // Talk's returned count stays between 1 and 3 here.
            Assert.InRange(Talk(), 1, 3);
            Assert.Contains("PubPopup/Panel/Menu/Drink/Label", Do("show"));
            Do("toggle Inn");
            Assert.InRange(Talk(), 1, 3);
            Assert.Contains("InnPopup/Panel/Menu/Kind: " + Words.uiWord[10], Do("show"));
            // Even with no offer, the inn still shows the paid kind, and the quest list stays
            // empty.
            Assert.Empty(User.quest);
        }

        [Fact]
        public void TheBlacksmithTalksOnceThenItsTabsSwitchItsPages()
        {
            Village();
            Do("toggle Blacksmith");
            // The first visit opens with event 20, and other buildings are locked until the talk
            // ends.
            Assert.Contains("BlacksmithPopup/Panel/Talk/Talk: " + Event(20), Do("show"));
            Assert.Contains("toggle Inn is not interactable", Do("toggle Inn"));
            Talk();
            Assert.True(User.villageTalk[2]);
            string[] tabs = { "Compose", "Production", "Buy", "Sell" };
            Assert.True(Open("Compose"));
            // Visits Production, Buy and Sell, then Compose; after each toggle, exactly the chosen
            // tab's page is open.
            foreach (string tab in tabs.Skip(1).Concat(tabs.Take(1)))
            {
                Do("toggle " + tab);
                Assert.Equal(tabs.Select(t => t == tab), tabs.Select(Open));
            }
            Do("toggle Inn");
            Assert.False(Open("BlacksmithPopup"));
            Do("toggle Blacksmith");
            // On a later entry the talk is skipped and the menu is active at once.
            Assert.True(Active("Canvas/BlacksmithPopup/Panel/Menu"));
        }

        [Fact]
        public void ComposeMergesThreeSameItemsIntoOneOfTheNextTierForGold()
        {
            Village(() => Items((0, 0), (0, 0), (0, 0)));
            UnityEngine.Random.InitState(1);
            Smith("Compose");
            // Each of the three identical items gets its own entry.
            Assert.Equal(3, GameObject.Find("ComposeItems").transform.childCount);
            Do("toggle ComposeItems/0");
            Assert.Contains("ComposePanel/Price: 100", Do("show"));
            Do("click ComposeButton");
            string shown = Do("show");
            // Three tier-0 items merge into one tier-1 item, shown as "+2"; the name suffix is the
            // tier plus one.
            Assert.Contains("BlacksmithPopup/Panel/Result/Item: " + Words.itemWeaponWord[0] + "+2", shown);
            // The merge costs 100 gold, so 500 becomes 400.
            Assert.Contains("WorldManager/Gold: 400", shown);
            Assert.StartsWith("400_", BaseSave.LoadBinary<string>("goods"));
            Assert.Equal(new[] { 1 }, User.myItems.Where(i => i.currentStateItemNum == -1).Select(i => i.tier));

            // The new item sorts before the worn ones; the heroes' sword and armour indexes follow.
            foreach (int unit in User.userInfo.myOwnUnit)
            {
                Assert.Equal(unit, User.myItems[User.unitInfos[unit].swordItemIndex].currentStateItemNum);
                Assert.Equal(unit, User.myItems[User.unitInfos[unit].armorItemIndex].currentStateItemNum);
            }
            Do("click Done");
            // Done hides the result panel.
            Assert.False(Active("Canvas/BlacksmithPopup/Panel/Result"));
        }

        [Fact]
        public void ComposeAllMergesEverySetAndListsWhatItMade()
        {
            Village(() => Items((0, 0), (0, 0), (0, 0), (1001, 0), (1001, 0), (1001, 0)));
            Smith("Compose");
            // Two full sets at 100 each give a merge-all price of 200.
            Assert.Contains("MergeAll: " + Words.uiWord[89] + " 200", Do("show"));
            Do("click ComposeAllButton");
            // The 1.5-second wait lets the forge finish before its result list opens.
            Do("wait 1.5");
            Assert.True(Open("ComposeAllResult"));
            Assert.Equal(2, GameObject.Find("ResultItems").transform.childCount);
            string shown = Do("show");
            Assert.Contains("WorldManager/Gold: 300", shown);
            // With no sets left, the merge-all price falls to 0.
            Assert.Contains("MergeAll: " + Words.uiWord[89] + " 0", shown);
            Assert.Equal(new[] { 0, 1001 }, User.myItems.Where(i => i.currentStateItemNum == -1 && i.tier == 1).Select(i => i.itemIndex).OrderBy(i => i));
            Assert.StartsWith("300_", BaseSave.LoadBinary<string>("goods"));
            Do("click ComposeAllResult/Panel/Done");
            Assert.False(Open("ComposeAllResult"));
        }

        [Fact]
        public void ComposeAllStoppedDuringTheForgeKeepsTheGoldItPaidForWhatItMade()
        {
            Village(() => Items((0, 0), (0, 0), (0, 0)));
            Smith("Compose");
            Do("click ComposeAllButton");
            // Continuing right after the click, without the wait, still leaves the 100 gold paid
            // and the merged item saved.
            Continue();
            Assert.Contains("WorldManager/Gold: 400", Do("show"));
            Assert.Equal(new[] { 1 }, User.myItems.Where(i => i.currentStateItemNum == -1).Select(i => i.tier));
        }

        [Fact]
        public void ComposeAllAfterASingleMergeMergesOnlyWhatIsLeft()
        {
            Village(() => Items(Enumerable.Repeat((1002, 0), 9).ToArray()));
            UnityEngine.Random.InitState(1);
            Smith("Compose");
            // Nine identical items make three sets, priced at 300.
            Assert.Contains("MergeAll: " + Words.uiWord[89] + " 300", Do("show"));
            Do("toggle ComposeItems/0");
            Do("click ComposeButton");
            Do("click Done");
            Assert.Contains("MergeAll: " + Words.uiWord[89] + " 200", Do("show"));
            Do("click ComposeAllButton");
            Do("wait 1.5");
            Assert.Contains("WorldManager/Gold: 200", Do("show"));
            // One single merge and one merge-all of the two remaining sets cost 100 + 200, leaving
            // 200 gold and three tier-1 items.
            Assert.Equal(new[] { (1002, 1), (1002, 1), (1002, 1) }, User.myItems.Where(i => i.currentStateItemNum == -1).Select(i => (i.itemIndex, i.tier)));
        }

        [Fact]
        public void ComposeAllWithTheHerosOwnSmithLeavesTopTierItemsAlone()
        {
            Village(() =>
            {
                // Three tier-5 and three tier-4 copies of item 0, with 5000 gold and smith level
                // 5.
                Items((0, 5), (0, 5), (0, 5), (0, 4), (0, 4), (0, 4));
                Goods(5000);
                User.userInfo.userPosition.x = 18;
                User.userInfo.userPosition.y = 18;
                User.SaveData(SaveType.User);
                Data.trainingData.trainingDataValue.blackSmithLv = 5;
                User.SaveData(SaveType.Training);
            });
            Smith("Compose");
            Do("click ComposeAllButton");
            Do("wait 1.5");
            Assert.Equal(4, User.myItems.Count(i => i.itemIndex == 0 && i.tier == 5));
            // Only the tier-4 set merges, adding a fourth tier-5 item; the tier-5 set is left
            // alone and nothing goes above tier 5.
            Assert.DoesNotContain(User.myItems, i => i.tier > 5);
        }

        [Fact]
        public void ProductionCraftsTheHeroesItemsFromMaterials()
        {
            Village(() => Goods(500, 10));
            UnityEngine.Random.InitState(1);
            Smith("Production");
            string shown = Do("show");
            Assert.Contains("Recipes/0/Name: " + Words.itemWeaponWord[0] + "+1", shown);
            // Recipe 0 makes item 0 at tier 0, shown as "+1", and starts at a count of 1.
            Assert.Contains("Recipes/0/Count: 1", shown);
            Do("click Recipes/0/Right");
            Do("click Recipes/0/Right");
            Do("click Recipes/0/Left");
            // Right twice and Left once: 1 to 2 to 3 to 2.
            Assert.Contains("Recipes/0/Count: 2", Do("show"));
            Do("click Recipes/0/Product");
            Do("wait 1.5");
            shown = Do("show");
            Assert.Contains("BlacksmithPopup/Panel/Result/Item: " + Words.itemWeaponWord[0] + "+1", shown);
            Assert.Contains("ProductionPanel/Material0: 6", shown);
            Assert.Contains("ProductionPanel/Material3: 8", shown);
            // Two crafts use 4 of material 0 (10 to 6) and 2 of material 3 (10 to 8) and cost no
            // gold; the goods string holds the gold followed by the five materials.
            Assert.Equal("500_6_10_10_8_10_", BaseSave.LoadBinary<string>("goods"));
            Assert.Equal(2, User.myItems.Count(i => i.itemIndex == 0 && i.currentStateItemNum == -1));
        }

        [Fact]
        public void TheShopRollsItsStockUnderTheSmithLevelAndKeepsIt()
        {
            Village();
            string stock = BaseSave.LoadBinary<string>("shop");
            string[] f = stock.Split('_');
            // The shop string starts with the item count 10, then three fields per item.
            Assert.Equal("10", f[0]);
            for (int i = 0; i < 10; i++)
            {
                Assert.InRange(int.Parse(f[2 + 3 * i]), 0, 1);
                // In each item's fields, the second is a tier of 0 or 1 and the third is a bought
                // flag that starts False.
                Assert.Equal("False", f[3 + 3 * i]);
            }
            Smith("Buy");
            Assert.Equal(10, GameObject.Find("ShopItems").transform.childCount);
            string total = Line(Do("show"), "BlacksmithPopup/Panel/Menu/BuyPanel/AllBuyButton/Total");

            Continue();
            Assert.Equal(stock, BaseSave.LoadBinary<string>("shop"));
            Smith("Buy");
            // After continuing, the saved stock is loaded again instead of being rolled anew, so
            // the buy-all total is unchanged.
            Assert.Equal(total, Line(Do("show"), "BlacksmithPopup/Panel/Menu/BuyPanel/AllBuyButton/Total"));
        }

        [Fact]
        public void BuyingPaysAndFillsTheBagAndBuyAllTakesWhatTheGoldCovers()
        {
            Village(() => Goods(1000));
            Smith("Buy");
            int bag = User.myItems.Count;
            Do("toggle ShopItems/0");
            // The price is the last word of the detail line.
            int price = int.Parse(Line(Do("show"), "BlacksmithPopup/Panel/Menu/BuyPanel/Detail/Price").Split(' ').Last());
            Do("click BuyButton");
            Assert.Contains("WorldManager/Gold: " + (1000 - price), Do("show"));
            Assert.Equal(bag + 1, User.myItems.Count);
            Assert.Equal(9, GameObject.Find("ShopItems").transform.childCount);
            // The bought item leaves the list and its bought flag in the saved shop string turns
            // True.
            Assert.Equal(1, BaseSave.LoadBinary<string>("shop").Split('_').Count(s => s == "True"));

            Do("click AllBuyButton");
            float gold = User.myGoods.gold;
            int left = GameObject.Find("ShopItems").transform.childCount;
            Assert.True(left < 9);
            Assert.Equal(bag + 1 + 9 - left, User.myItems.Count);
            Assert.Equal(10 - left, BaseSave.LoadBinary<string>("shop").Split('_').Count(s => s == "True"));
            // Buy-all takes what the gold covers: each item bought leaves the list, joins the bag
            // and sets its flag, and the saved goods begin with the remaining gold.
            Assert.StartsWith(gold + "_", BaseSave.LoadBinary<string>("goods"));
        }

        [Fact]
        public void SellingAnUnwornItemPaysItsSellValue()
        {
            Village(() => Items((1001, 1)));
            Smith("Sell");
            Assert.Equal(1, GameObject.Find("BagItems").transform.childCount);
            Do("toggle BagItems/0");
            int price = (int)Data.itemData.itemPrice[1].sellValue;
            // For this tier-1 item the listed price is itemPrice[1].sellValue truncated to an int.
            Assert.Contains("SellPanel/Detail/Price: " + price, Do("show"));
            Do("click SellButton");
            Assert.Contains("WorldManager/Gold: " + (500 + price), Do("show"));
            Assert.DoesNotContain(User.myItems, i => i.currentStateItemNum == -1);
            Assert.Equal(0, GameObject.Find("BagItems").transform.childCount);
            // The item leaves the bag, and the gold, now higher by the price, is saved.
            Assert.StartsWith((500 + price) + "_", BaseSave.LoadBinary<string>("goods"));
        }

        [Fact]
        public void TheTrainingGroundTalksOnceThenListsWhatTheLevelAllows()
        {
            Village();
            Do("toggle Training");
            // The greeting is event 22 or 23; villageTalk[3] then records that the talk is done.
            Assert.Contains(Line(Do("show"), "TrainingPopup/Panel/Talk/Talk"), new[] { 22, 23 }.Select(e => "Canvas/TrainingPopup/Panel/Talk/Talk: " + Event(e)));
            Assert.Contains("toggle Inn is not interactable", Do("toggle Inn"));
            Talk();
            Assert.True(User.villageTalk[3]);
            string shown = Do("show");
            string[] survival = shown.Split('\n').Where(l => l.Contains("/SurviveList/") && l.Contains("/Name: ")).Select(l => l.Split(": ")[1]).ToArray();
            // The survival list shows uiWord 26, 27 and 28 by name.
            Assert.Equal(new[] { 26, 27, 28 }.Select(i => Words.uiWord[i]), survival);
            Assert.DoesNotContain("/CombatList/", shown);
            Do("toggle CombatToggle on");
            // The combat list appears only after its toggle is turned on.
            Assert.Contains("CombatList/0/Name: " + Words.uiWord[21], Do("show"));
        }

        [Fact]
        public void TrainingBuysALevelThatTakesEffectAndCountsForTheAchievement()
        {
            // Sets 5000 gold and player level 10 before continuing.
            Village(() => { Goods(5000); User.userInfo.lv = 10; User.SaveData(SaveType.User); });
            Do("toggle Training");
            Talk();
            Do("toggle CombatToggle on");
            for (int i = 0; i < 5; i++)
            {
                Do("click CombatList/0/Training");
                // Each purchase shows its new value in red, 3 through 7 over the five buys.
                Assert.Contains("TrainingPopup/Panel/Result/Info: " + Shown(Words.uiWord[62]) + "\\n<color=#d80000>" + (3 + i) + "</color>", Do("show"));
                Do("click Done");
            }
            // The five levels cost 3957 in total, leaving 1043 of the 5000.
            Assert.Contains("WorldManager/Gold: 1043", Do("show"));
            Assert.Equal("5_0_0_0_0_0_0_0_0_", BaseSave.LoadBinary<string>("training"));
            bool unlocked;
            // Five levels of the first combat training unlock this achievement.
            Steamworks.SteamUserStats.GetAchievement("LOP_Marathon_runner", out unlocked);
            Assert.True(unlocked);
            // The entry leaves the combat list after its fifth level.
            Assert.DoesNotContain("CombatList/0/Name: " + Words.uiWord[21], Do("show"));

            // The march now reaches eight: a rest marks every tile within seven steps.
            Do("toggle Inn");
            Talk();
            Do("click Rest");
            // Counts the tiles of the 20-by-20 grid at a Manhattan distance of 1 to 7 from column
            // 17, row 17; i % 20 is the column and i / 20 the row.
            int reachable = Enumerable.Range(0, 400).Count(i => Math.Abs(i % 20 - 17) + Math.Abs(i / 20 - 17) is >= 1 and <= 7);
            // A tile counts as marked when it and its first child are both active.
            Assert.Equal(reachable, World.worldPieces.Count(p => p.gameObject.activeSelf && p.transform.GetChild(0).gameObject.activeSelf));
        }
    }
}
