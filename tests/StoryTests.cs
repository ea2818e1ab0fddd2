/*
 * Covers the story scenes: the opening's two NextBtn steps, the ending reached from a finished
 * slot, and the credits' timing. FinishTheGame builds a level-12 slot that owns unit 5 and has the
 * trial cleared. It then sets the next scene directly and returns the printed output, from which
 * ScenesIn reads the loaded scenes. The Boot and word tables come from the shared Run base.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class StoryTests : Run
    {
        [Fact]
        public void OpeningArmsNextWithItsClipThenFadesToTheWorld()
        {
            Boot();
            NewGame(1, "Easy");
            // show prints line breaks as a backslash followed by n, so the expected word gets the
            // same escaping.
            Assert.Contains("OpeningManager/Story: " + Words.uiWord[83].Replace("\n", "\\n"), Do("show"));
            Image cover = Find<Image>("FadeOut");
            // The first NextBtn plays the "paper" clip on sound channel 1 and leaves the fade
            // cover clear.
            Do("click NextBtn");
            Do("wait 1");
            Assert.Equal("paper", SoundChannel(1).lastOneShot.name);
            Assert.Equal(0f, cover.color.a);
            Do("wait 3");
            // After three more seconds, the second NextBtn fades the cover fully in. The scene
            // only changes, through LoadingScene to WorldScene, in the following half second.
            Do("click NextBtn");
            Do("wait 1");
            Assert.True(cover.color.a >= 1f);
            Assert.Equal("OpeingMagicCube", Scene);
            Assert.Equal(new[] { "LoadingScene", "WorldScene" }, ScenesIn(Do("wait 0.5")));
        }

        /// <summary>A slot played up to the trial boss's clear, left as the result screen leaves it; then the game goes to the ending.</summary>
        string FinishTheGame(string difficulty)
        {
            Boot();
            UserData slot = NewGame(1, difficulty);
            PlayedOn(slot, 12);
            slot.AddUnit(5);
            TrialCleared(slot);
            // Sets the scene directly instead of going through the result screen; the short wait
            // lets the switch happen and print its scenes.
            SingletonObj<SceneSystem>.instence.SetSceneName("EndingMagicCube");
            return Do("wait 0.1");
        }

        [Fact]
        public void EndingShowsTheLetterThenTheCreditsAndResetsTheSlot()
        {
            Assert.Equal(new[] { "LoadingScene", "EndingMagicCube" }, ScenesIn(FinishTheGame("Hard")));
            // FinalBtn does not respond until the letter has been shown, which the 5 s wait
            // allows.
            Assert.Contains("no active button", Do("click FinalBtn"));
            Do("wait 5");
            Assert.Contains("EndingManager/Letter/Words: " + Words.uiWord[94].Replace("\n", "\\n"), Do("show"));
            Assert.Equal(new[] { "LoadingScene", "CreditScene" }, ScenesIn(Do("click FinalBtn")));

            // Clearing on Hard grants the Easy and Normal clear achievements as well.
            foreach (string clear in new[] { "LOP_Easy_Clear", "LOP_Normar_Clear", "LOP_Hard_Clear" })
            {
                bool got;
                Steamworks.SteamUserStats.GetAchievement(clear, out got);
                Assert.True(got, clear);
            }
            // The slot is reset: its start flag is cleared, its label becomes the word with a "+",
            // the difficulty goes back to 0, and the user string gets the tail checked below.
            Assert.False(BaseSave.CommonLoadBinary<bool>("InitStart1"));
            Assert.Equal(Words.uiWord[5] + "+", BaseSave.CommonLoadBinary<string>("SaveSlotDay1"));
            Assert.Equal(0, BaseSave.LoadBinary<int>("difficult", 1));
            Assert.EndsWith("_2_0_1_", BaseSave.LoadBinary<string>("user", 1));
        }

        [Fact]
        public void AClearedSlotStartsANewAdventureWithTheOpening()
        {
            // Boot reuses the save folder that FinishTheGame wrote.
            FinishTheGame("Normal");
            Boot();
            Do("click Campaign");
            // A cleared slot shows a star after its label.
            Assert.Contains("Panel/Text0: " + Words.uiWord[5] + "+  ★", Do("show"));
            Do("click SaveSlot1");
            Assert.Contains("Difficult/Text6", Do("show"));
            // With a cleared slot, choosing a difficulty leads to the opening again rather than
            // the world.
            Assert.Equal(new[] { "LoadingScene", "OpeingMagicCube" }, ScenesIn(Do("click HardBtn")));
            UserData slot = SingletonObj<UserData>.instence;
            // The new adventure keeps level 12, but the owned units go back to 0 and 1, so unit 5
            // is lost.
            Assert.Equal(12, slot.userInfo.lv);
            Assert.Equal(new[] { 0, 1 }, slot.userInfo.myOwnUnit);
            Assert.False(slot.unitInfos[5].ownCheck);
        }

        [Fact]
        public void CreditsScrollFasterWhileAKeyIsHeldAndEndAfterTheirTime()
        {
            Boot();
            Do("click CreditBtn");
            RectTransform list = (RectTransform)GameObject.Find("CreditPeople").transform;
            float start = list.anchoredPosition.y;
            Do("wait 1");
            // Scroll distance during the first second, expected to be between 200 and 225 units.
            float second = list.anchoredPosition.y - start;
            Assert.InRange(second, 200f, 225f);
            Do("key Space 1");
            // While Space is held for one second, the list moves about three times as far as in a
            // normal second.
            Assert.InRange(list.anchoredPosition.y - start - second, 3 * 200f, 3 * 225f);
            // After 26 more seconds the credits are still running; within the next 3 s they return
            // to MainScene.
            Do("wait 26");
            Assert.Equal("CreditScene", Scene);
            Assert.Equal(new[] { "LoadingScene", "MainScene" }, ScenesIn(Do("wait 3")));
        }
    }
}
