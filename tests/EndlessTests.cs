/*
 * Drives the endless mode through the Run host: each test seeds save files or leaderboard entries
 * before Boot, then types clicks, keys and waits with Do and checks the printed text and the
 * game's singletons. FinishedTutorial must run before Boot, because the title screen reads the
 * tutorial flags of the saved slots when it decides whether the tower is locked. The usual path is
 * ToChoice, then StartRun. Runs and WaitUntil advance play in half-second steps and give up when
 * the run ends. Runs retries with seeds 1 to 5, so an unlucky run that loses its party does not
 * fail a test on its own.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Host;
using Steamworks;
using UnityEngine;
using Xunit;

namespace Tests
{
    public abstract partial class Run
    {
        /// <summary>A save slot (2 unless given) as a game that has passed the result tutorial would have left it.</summary>
        protected static void FinishedTutorial(int slot = 2, bool result = true)
        {
            // SaveCommon calls this check before writing too; the binary below goes to whichever
            // slot Game.slotNum names at that moment.
            BaseSave.CheckFileList();
            Game.slotNum = slot;
            // Seven flags with only RESULT possibly set; passing result false writes a slot that
            // has not passed, which is how the locked case is built.
            bool[] flags = new bool[7];
            flags[(int)TutorialType.RESULT] = result;
            BaseSave.SaveBinary("tutorial", flags);
            // Reset so the booted game starts with no slot chosen; the unlock test asserts -1
            // after Boot.
            Game.slotNum = -1;
        }
    }

    public class EndlessTests : Run
    {
        /// <summary>Another player's best on the board, as that player's game uploads it.</summary>
        static void OtherPlayer(ulong id, int score)
        {
            // The variable picks whose score UpdateScore posts, which is why these entries rank as
            // "Player 7" and so on. Clearing it afterwards makes later uploads, like the one in
            // the retreat test, count for the test's own player.
            Environment.SetEnvironmentVariable("STEAM_USER_ID", id.ToString());
            Singleton<SteamLeaderBoard>.instence.UpdateScore(score, 1);
            Environment.SetEnvironmentVariable("STEAM_USER_ID", null);
        }

        /// <summary>From the title screen to the hero choice.</summary>
        void ToChoice()
        {
            FinishedTutorial();
            Boot();
            Assert.Contains("scene: EndlessChoiceScene", Do("click EndlessTower"));
        }

        [Fact]
        public void TheEndlessTowerOpensOnceASlotHasPassedTheResultTutorial()
        {
            // Slot 2 has not passed the result tutorial, so the tower stays locked and its Lock
            // object stays visible.
            FinishedTutorial(2, false);
            Boot();
            Assert.Contains("not interactable", Do("click EndlessTower"));
            Assert.True(GameObject.Find("Lock").activeSelf);

            // Slot 2 still holds its false flag, so one passed slot (3) is enough to open the
            // tower after the next Boot.
            FinishedTutorial(3);
            Boot();
            Assert.False(GameObject.Find("EndlessManager").transform.Find("Lock").gameObject.activeSelf);
            Assert.Equal(-1, Game.slotNum);
            Assert.Contains("scene: EndlessChoiceScene", Do("click EndlessTower"));
            Assert.Contains("EndlessTowerPopup/Title: " + Words.uiWord[92], Do("show"));
        }

        [Fact]
        public void TheChoiceListsTheHeroesPicksOneAndShowsTheRanking()
        {
            FinishedTutorial();
            Boot();
            OtherPlayer(7, 5000);
            OtherPlayer(8, 1200);
            Do("click EndlessTower");

            // One child per hero, HeroCount being 22.
            Assert.Equal(HeroCount, GameObject.Find("Heroes").transform.childCount);
            // Hero 15 stays locked while its DLC is not installed; the DLC test below shows the
            // other case.
            Assert.Contains("no active button", Do("click Heroes/15"));
            Assert.True(GameObject.Find("Heroes").transform.Find("15/Lock").gameObject.activeSelf);

            string shown = Do("show");
            // The ranking is sorted by score: 5000 before 1200, with the local player third.
            // Scores are printed with thousands separators.
            Assert.Contains("Ranking/0/Name: Player 7", shown);
            Assert.Contains("Ranking/0/Score: 5,000", shown);
            Assert.Contains("Ranking/1/Score: 1,200", shown);
            Assert.Contains("Ranking/2/Name: Player 1", shown);
            Assert.Contains("Ranking/2/Rank: 3", shown);

            Do("click OKBtn");
            Assert.Equal("EndlessChoiceScene", Scene);
            // Clicking the same hero twice toggles it: unitNumber[0] goes to 3 and then back to
            // -1, and the detail panel disappears.
            Do("click Heroes/3");
            Assert.Equal(3, Game.unitNumber[0]);
            shown = Do("show");
            Assert.Contains("Panel/Name: " + Words.heroWord[3], shown);
            Assert.Contains("Panel/Skill: " + Words.skillExplanation[3], shown);
            Do("click Heroes/3");
            Assert.Equal(-1, Game.unitNumber[0]);
            Assert.DoesNotContain("Panel/Name:", Do("show"));

            Do("click EndlessTipBtn");
            Assert.Contains("EndlessTip/Title: " + Words.uiWord[108], Do("show"));
            Do("click EndlessTipCloseBtn");
            Assert.DoesNotContain("EndlessTip/Title", Do("show"));
            // Exit opens the ESC popup. NoButton closes it and leaves you on the choice, and only
            // CancelBtn goes back to MainScene.
            Do("click Exit");
            Assert.Contains("ESCPopup/Panel/Text0: " + Words.uiWord[61], Do("show"));
            Do("click NoButton");
            Assert.Contains("scene: MainScene", Do("click CancelBtn"));
        }

        [Fact]
        public void AnInstalledDlcHeroCanBePicked()
        {
            // The finally block clears the flag again, so later tests see hero 15 locked.
            SteamApps.SetDlcInstalledForTest(new AppId_t(0), true);
            try
            {
                ToChoice();
                Do("click Heroes/15");
                Assert.Equal(15, Game.unitNumber[0]);
                Assert.False(GameObject.Find("Heroes").transform.Find("15/Lock").gameObject.activeSelf);
            }
            finally { SteamApps.SetDlcInstalledForTest(new AppId_t(0), false); }
        }

        /// <summary>From the hero choice into a run with hero 3.</summary>
        void StartRun()
        {
            Do("click Heroes/3");
            // OKBtn only leads into the run once a hero is picked, and it switches the game into
            // infinite mode.
            Assert.Contains("scene: EndlessScene", Do("click OKBtn"));
            Assert.True(Game.infiniteMode);
        }

        /// <summary>The number shown in the text at path.</summary>
        static int Number(string path) =>
            int.Parse(Shell.Texts().First(l => l.Contains(path + ": ")).Split(": ")[1], System.Globalization.NumberStyles.AllowThousands);

        /// <summary>
        /// Both are expression-bodied, so they are looked up again on every access and always
        /// reflect the current scene.
        /// </summary>
        static CharacterManager Party => Find<CharacterManager>("Characters");
        static InGameData Clock => SingletonObj<InGameData>.instence;

        /// <summary>Waits (at most limit seconds) until the condition holds; false if the run ends first.</summary>
        bool WaitUntil(Func<bool> done, float limit)
        {
            // Each step advances 0.5 s of game time, so a limit of 30 allows at most 60 waits. The
            // loop stops as soon as the condition holds, the run ends, or the limit is reached.
            // The condition is checked again at the end, so a run that ended before it held
            // returns false.
            for (float t = 0; !done() && Clock.playGame && t < limit; t += 0.5f) Do("wait 0.5");
            return done();
        }

        /// <summary>
        /// Plays seeded runs until one gets through play (true); a run that ends first, its party shot
        /// down, is played again from the result popup's ReStartBtn, as a player would.
        /// </summary>
        void Runs(Func<bool> play)
        {
            // At most five attempts. Reseeding Unity's random before each start makes every
            // attempt repeatable.
            for (int seed = 1; seed <= 5; seed++)
            {
                UnityEngine.Random.InitState(seed);
                StartRun();
                if (play()) return;
                // If play gave up while the run was still going, for example after a WaitUntil
                // timeout, the test retreats through the Escape menu so that the result popup
                // appears just as it does after a wipe-out.
                if (Clock.playGame)
                {
                    Do("key Escape");
                    Do("click Retreat");
                }
                // The result popup only shows its buttons after this delay; the retreat test
                // asserts that the score panel is absent right after Retreat.
                Do("wait 2.5");
                Assert.Contains("scene: EndlessChoiceScene", Do("click ReStartBtn"));
            }
            // Reached only when all five seeds failed.
            Assert.Fail("every run ended early");
        }

        [Fact]
        public void TheRunCountsDistanceAndPointsAndLevelsUpEveryHalfKilometre()
        {
            ToChoice();
            Runs(() =>
            {
                string shown = Do("show");
                // A fresh run starts at 0.0 KM and level 1, with the chosen hero 3 as the only
                // party member.
                Assert.Contains("EndlessGameManager/Distance: 0.0 KM", shown);
                Assert.Contains("EndlessGameManager/Level: 1", shown);
                Assert.Equal(3, Party.playerZip.Single().playerStat.playerIndex);

                // An enemy shot down shows its points, which count once they have flown to the score.
                string points = null;
                // The assignment inside the condition keeps the matching line, so it can still be
                // read after the wait ends.
                if (!WaitUntil(() => (points = Shell.Texts().FirstOrDefault(l => l.Contains("Points(Clone): + "))) != null, 30)) return false;
                // Takes the text after "+ " up to the next space, so "+ 150" gives 150.
                int value = int.Parse(points.Split("+ ")[1].Split(' ')[0]);
                Do("wait 2.5");
                // At least the value, not exactly it, because other points may reach the score
                // during the same 2.5 s.
                Assert.True(Clock.itemScore >= value);
                // The score text uses the n0 format, which adds group separators.
                Assert.Contains("EndlessGameManager/Score: " + string.Format("{0:n0}", Clock.GetEndlessScore), Do("show"));

                // A copy is needed because a level-up may change the array in place; without it,
                // the NotEqual check below would compare the array with itself.
                int[] world = (int[])Game.worldInfo[0].enterMonsterNumber.Clone();
                Dictionary<PlayerBase, float> damage = Party.playerZip.ToDictionary(p => p, p => p.playerStat.attackDamage);
                if (!WaitUntil(() => Game.infiniteModeLv == 2, 30)) return false;
                // Only members that already existed before the level-up have a baseline. If all of
                // them fell, the attempt counts as failed and is retried.
                PlayerBase hero = Party.playerZip.FirstOrDefault(damage.ContainsKey);
                if (hero == null) return false;
                shown = Do("show");
                Assert.Contains("EndlessGameManager/Level: 2", shown);
                // Level 2 arrives at 0.5 KM, which is the half-kilometre step in the test's name.
                Assert.Contains("EndlessGameManager/Distance: 0.5 KM", shown);
                Assert.NotEqual(world, Game.worldInfo[0].enterMonsterNumber);
                Assert.True(hero.playerStat.attackDamage > damage[hero]);
                Assert.True(hero.transform.Find("LvUpEffect(Clone)").gameObject.activeSelf);
                return true;
            });
        }

        [Fact]
        public void RescuedSoldiersAndHeroesJoinTheParty()
        {
            ToChoice();
            Runs(() =>
            {
                bool soldier = false, hero = false;
                // At most 240 s of game time, in half-second steps, until both kinds of member
                // have joined.
                for (float t = 0; !(soldier && hero) && Clock.playGame && t < 240; t += 0.5f)
                {
                    // Steer under the lowest soldier or hero still coming down.
                    RescuePlayer next = UnityEngine.Object.FindObjectsOfType<RescuePlayer>()
                        .Where(r => r.transform.position.y > -2f).OrderBy(r => r.transform.position.y).FirstOrDefault();
                    if (next == null) { Do("wait 0.5"); continue; }
                    float dx = next.transform.position.x - Find<PlayController>("PlayController").transform.position.x;
                    // The number is read before the catch, because afterwards the object may be
                    // inactive.
                    int joined = next.GetNumber();
                    // Holds the arrow for |dx|/6 seconds, so dx = 3 gives 0.5 s. The invariant
                    // culture keeps a '.' decimal point in the command. Within 0.3 units the test
                    // just waits under the rescue.
                    if (Math.Abs(dx) > 0.3f) Do("key " + (dx > 0 ? "RightArrow " : "LeftArrow ") + (Math.Abs(dx) / 6f).ToString(System.Globalization.CultureInfo.InvariantCulture));
                    else Do("wait 0.5");
                    // A rescue counts only when the object is gone, the run is still on, and a
                    // party member carries its number; an object that fell off-screen does not
                    // count.
                    if (!next.gameObject.activeSelf && Clock.playGame && Party.playerZip.Any(m => m.playerStat.playerIndex == joined))
                    {
                        // Numbers 1000 and above are counted as soldiers, lower numbers as heroes.
                        if (joined >= 1000) soldier = true;
                        else hero = true;
                    }
                }
                return soldier && hero;
            });
        }

        [Fact]
        public void RetreatEndsTheRunKeepsTheBestScoreAndShowsTheRanking()
        {
            FinishedTutorial();
            Boot();
            // Player 7 at 60,000 and the own best at 50,000. A short retreated run scores below
            // 50,000, so the best stays 50,000 and the run ranks second.
            OtherPlayer(7, 60000);
            Singleton<SteamLeaderBoard>.instence.UpdateScore(50000, 1);
            Do("click EndlessTower");
            UnityEngine.Random.InitState(1);
            StartRun();
            Assert.Contains("EndlessGameManager/BestScore: 50,000", Do("show"));
            Do("wait 3");
            Do("key Escape");
            Do("click Retreat");
            // Right after Retreat the score is not shown yet; it appears after the 2.5 s wait.
            Assert.DoesNotContain("EndlessGamePopup/Panel/Score", Do("show"));
            Do("wait 2.5");

            string shown = Do("show");
            Assert.InRange(Number("EndlessGamePopup/Panel/Score"), 600, 49999);
            Assert.Contains("EndlessGamePopup/Panel/BestScore: 50,000", shown);
            // The cast applies to moveDistance alone, before the multiplication, so 3.7 is printed
            // as 30.
            Assert.Contains("EndlessGamePopup/Panel/Distance: " + (int)Clock.moveDistance * 10, shown);
            Assert.Contains("EndlessGamePopup/Panel/Rank: 2", shown);
            Assert.Contains("Ranking/0/Name: Player 7", shown);
            Assert.Contains("Ranking/1/Score: 50,000", shown);
            // The retreat removes the party object and clears the hero choice.
            Assert.Null(GameObject.Find("Characters"));
            Assert.Equal(-1, Game.unitNumber[0]);

            Assert.Contains("scene: EndlessChoiceScene", Do("click ReStartBtn"));
            Assert.Contains("Ranking/1/Name: Player", Do("show"));
            StartRun();
            Do("key Escape");
            Do("click Retreat");
            Do("wait 2.5");
            // DoneBtn leaves for MainScene, and time runs at normal speed again.
            Assert.Contains("scene: MainScene", Do("click DoneBtn"));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void TheBestScoreAndTheAchievementsOutliveALaunch()
        {
            ToChoice();
            StartRun();
            Do("wait 3");
            Do("key Escape");
            Do("click Retreat");
            Do("wait 2.5");
            // This first run's score becomes the own best, because no earlier score was posted.
            int score = Number("EndlessGamePopup/Panel/Score");
            Singleton<SteamAchievement>.instence.UnlockSteamAchievement("LOP_Magician");

            // Booting again keeps the same save folder, so the ranking and the best score must
            // come back from what the first launch stored.
            Boot();
            Do("click EndlessTower");
            Assert.Equal(score, Number("Ranking/0/Score"));
            Assert.Contains("Ranking/0/Rank: 1", Do("show"));
            StartRun();
            Assert.Equal(score, Number("EndlessGameManager/BestScore"));
            Assert.True(SteamUserStats.GetAchievement("LOP_Magician", out bool held) && held);
        }

        [Fact]
        public void AWipedOutPartyEndsTheRunWithANewBest()
        {
            ToChoice();
            UnityEngine.Random.InitState(2);
            StartRun();
            // Seed 2 is left to play for up to 600 s, one second per step, until the run ends by
            // itself.
            for (float t = 0; Clock.playGame && t < 600; t += 1) Do("wait 1");
            // An empty party tells a wipe-out apart from a timeout.
            Assert.Empty(Party.playerZip);
            Do("wait 2.5");
            int score = Number("EndlessGamePopup/Panel/Score");
            Assert.True(score > 0);
            // With no earlier best, the run's score becomes the best score and the top of the
            // ranking.
            Assert.Equal(score, Number("EndlessGamePopup/Panel/BestScore"));
            Assert.Equal(score, Number("Ranking/0/Score"));
            Assert.Contains("EndlessGamePopup/Panel/Rank: 1", Do("show"));
        }

        /// <summary>
        /// Number of children the hero list is expected to have.
        /// </summary>
        const int HeroCount = 22;
    }
}
