using System;
using System.Linq;
using Host;
using Steamworks;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EndlessTests : Run
    {
        /// <summary>Save slot 2 as a game that has passed the result tutorial would have left it.</summary>
        static void FinishedTutorial(int slot = 2, bool result = true)
        {
            BaseSave.CheckFileList();
            Game.slotNum = slot;
            bool[] flags = new bool[7];
            flags[(int)TutorialType.RESULT] = result;
            BaseSave.SaveBinary("tutorial", flags);
            Game.slotNum = -1;
        }

        /// <summary>Another player's best on the board, as that player's game uploads it.</summary>
        static void OtherPlayer(ulong id, int score)
        {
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
            FinishedTutorial(2, false);
            Boot();
            Assert.Contains("not interactable", Do("click EndlessTower"));
            Assert.True(GameObject.Find("Lock").activeSelf);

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

            Assert.Equal(HeroCount, GameObject.Find("Heroes").transform.childCount);
            Assert.Contains("no active button", Do("click Heroes/15"));
            Assert.True(GameObject.Find("Heroes").transform.Find("15/Lock").gameObject.activeSelf);

            string shown = Do("show");
            Assert.Contains("Ranking/0/Name: Player 7", shown);
            Assert.Contains("Ranking/0/Score: 5,000", shown);
            Assert.Contains("Ranking/1/Score: 1,200", shown);
            Assert.Contains("Ranking/2/Name: Player", shown);
            Assert.Contains("Ranking/2/Rank: 3", shown);

            Do("click OKBtn");
            Assert.Equal("EndlessChoiceScene", Scene);
            shown = Do("click Heroes/3");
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
            Do("click Exit");
            Assert.Contains("ESCPopup/Panel/Text0: " + Words.uiWord[61], Do("show"));
            Do("click NoButton");
            Assert.Contains("scene: MainScene", Do("click CancelBtn"));
        }

        const int HeroCount = 22;
    }
}
