using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public abstract partial class Run
    {
        protected static AudioSource SoundChannel(int n) => SingletonObj<SoundSystem>.instence.sound[n];

        /// <summary>Starts a new game in an empty slot from the title; returns the slot's data, loaded as the next scene loads it.</summary>
        protected UserData NewGame(int slot, string difficulty)
        {
            Do("click Campaign");
            Do("click SaveSlot" + slot);
            Assert.Contains("scene: OpeingMagicCube", Do("click " + difficulty + "Btn"));
            return SingletonObj<UserData>.instence;
        }

        /// <summary>What playing the slot past the world-map tutorial leaves saved.</summary>
        protected static void PlayedOn(UserData slot, int level)
        {
            slot.tutorial_PlayCheck[0] = true;
            BaseSave.SaveBinary("tutorial", slot.tutorial_PlayCheck);
            slot.userInfo.lv = level;
            slot.SaveData(SaveType.User);
        }

        /// <summary>What the trial boss's result leaves saved (ResultPopup "TalkEvent").</summary>
        protected static void TrialCleared(UserData slot)
        {
            slot.the_Load_Of_The_Parties_Clear++;
            BaseSave.SaveBinary("TLOTP", slot.the_Load_Of_The_Parties_Clear);
        }

        protected static string[] ScenesIn(string output) =>
            output.Split('\n').Where(l => l.StartsWith("scene: ")).Select(l => l.Substring(7).Trim()).ToArray();
    }

    public class TitleTests : Run
    {
        [Fact]
        public void CampaignOpensTheSlotsAndHidesTheMenuButtonsUntilBack()
        {
            Boot();
            Do("click Campaign");
            Assert.Contains("TittlePopup/Panel/Text3: " + Words.uiWord[76], Do("show"));
            Assert.Contains("no active button", Do("click CreditBtn"));
            Do("click BackTittle");
            Assert.DoesNotContain("TittlePopup", Do("show"));
            Assert.DoesNotContain("no active button", Do("click Campaign"));
        }

        [Fact]
        public void ArcadeOnlyPlaysItsSound()
        {
            Boot();
            string before = Do("show");
            Do("click Arcade");
            Assert.Equal("button2", SoundChannel(1).lastOneShot.name);
            Assert.Equal(before, Do("show"));
        }

        [Fact]
        public void SlotLabelsShowDateDifficultyLevelAndStar()
        {
            Boot();
            UserData slot = NewGame(2, "Hard");
            PlayedOn(slot, 7);
            TrialCleared(slot);
            Boot();
            Do("click Campaign");
            string shown = Do("show");
            Assert.Matches(@"Panel/Text1: \d\d/\d\d/\d\d  Hard Lv 7 ★\r?\n", shown);
            Assert.Contains("Panel/Text0: " + Words.uiWord[5] + "  \n", shown);
        }

        [Fact]
        public void AnEmptySlotAsksTheDifficultyAndPlaysTheOpeningAStartedOneGoesToTheWorld()
        {
            Boot();
            Do("click Campaign");
            Do("click SaveSlot3");
            Assert.Contains("Difficult/Text6: " + Words.uiWord[85], Do("show"));
            Do("click NoBtn");
            Assert.DoesNotContain("Difficult", Do("show"));
            Do("click SaveSlot3");
            Assert.Equal(new[] { "LoadingScene", "OpeingMagicCube" }, ScenesIn(Do("click NormalBtn")));
            Assert.Equal(2, BaseSave.LoadBinary<int>("difficult", 3));
            Assert.True(BaseSave.CommonLoadBinary<bool>("InitStart3"));

            Boot();
            Do("click Campaign");
            Assert.Contains("  Normal", Do("show"));
            Assert.Equal(new[] { "LoadingScene", "WorldScene" }, ScenesIn(Do("click SaveSlot3")));
        }

        [Fact]
        public void DeletingASlotAsksFirstThenResetsItsFiles()
        {
            Boot();
            UserData slot = NewGame(1, "Easy");
            PlayedOn(slot, 7);
            Boot();
            Do("click Campaign");
            Do("click SaveSlot_Reset1");
            Assert.Contains("DeleteSave/Text5: " + Words.uiWord[2], Do("show"));
            Do("click SaveDeleteNo");
            Assert.Contains("Easy Lv 7", Do("show"));
            Do("click SaveSlot_Reset1");
            Do("click SaveDeleteYes");
            string shown = Do("show");
            Assert.Contains("Panel/Text0: " + Words.uiWord[5] + "\n", shown);
            Assert.DoesNotContain("DeleteSave", shown);
            Assert.False(BaseSave.CommonLoadBinary<bool>("InitStart1"));
            Assert.Equal(0, BaseSave.LoadBinary<int>("difficult", 1));
            Assert.StartsWith("1_", BaseSave.LoadBinary<string>("user", 1));
            Do("click SaveSlot1");
            Assert.Contains("Difficult/Text6", Do("show"));
        }

        [Fact]
        public void LanguageChoiceIsSavedAndTheTitleComesBackInIt()
        {
            Boot();
            OptionPopup options = Find<OptionPopup>("OptionPopup");
            Do("click Option");
            Do("click Left");
            Assert.Equal("language4", options.images[0].sprite.name);
            foreach (int i in Enumerable.Range(0, 3)) Do("click Right");
            Assert.Equal(new[] { "IntroScene", "MainScene" }, ScenesIn(Do("click Done")));
            Assert.Equal(2, BaseSave.CommonLoadBinary<int>("Language"));
            Assert.Equal(GlobalData.LANGUAGETYPE.lng_jp, Words.ltype);
            Assert.Equal("title_jp", Find<TittleManager>("TittleManager").images[1].sprite.name);
            Assert.Equal("language2", Find<OptionPopup>("OptionPopup").images[0].sprite.name);
            Assert.Contains("TittleManager/Title0: " + Words.uiWord[0], Do("show"));
        }

        [Fact]
        public void VolumeButtonsApplyAtOnceAndDoneSavesThem()
        {
            Boot();
            Do("click Option");
            Do("click PlusBGM");
            Do("click MinusSound");
            Do("click MinusVoice");
            Assert.Equal(0.15f, SoundChannel(0).volume, 3);
            Assert.Equal(0.1f, SoundChannel(1).volume, 3);
            Assert.Equal(0.9f, SoundChannel(2).volume, 3);
            Assert.Equal(0.125f, BaseSave.CommonLoadBinary<float>("bgmVolume"));
            Assert.Empty(ScenesIn(Do("click Done")));
            Assert.DoesNotContain("OptionPopup", Do("show"));
            Assert.Equal(0.15f, BaseSave.CommonLoadBinary<float>("bgmVolume"), 3);
            Assert.Equal(0.1f, BaseSave.CommonLoadBinary<float>("effVolume"), 3);
            Assert.Equal(0.9f, BaseSave.CommonLoadBinary<float>("voiceVolume"), 3);
        }

        [Fact]
        public void SwitchBtnFlipsTheScreenModeAndSavesIt()
        {
            Boot();
            Do("click Option");
            Assert.Contains("OptionPopup/Panel/Text14: Windows Screen", Do("show"));
            Do("click SwitchBtn");
            Assert.Contains("OptionPopup/Panel/Text14: Full Screen", Do("show"));
            Assert.False(Screen.fullScreen);
            Assert.False(BaseSave.CommonLoadBinary<bool>("switchOn"));
        }

        [Fact]
        public void JoyStickWithoutAPadFallsBackToTheKeyboardAndSavesIt()
        {
            Boot();
            Do("click Option");
            Do("key C");
            Do("click ControllerYes");
            Assert.Equal(1, Game.controlMode);
            string saved = Path.Combine(Saves, "1", "Data", "ControlMode_.dat");
            File.Delete(saved);
            Do("toggle JoyStick on");
            Assert.True(Find<Toggle>("Keyboard").isOn);
            Assert.False(Find<Toggle>("JoyStick").isOn);
            Assert.Equal(0, Game.controlMode);
            Assert.True(File.Exists(saved));
            Assert.Equal(0, BaseSave.CommonLoadBinary<int>("ControlMode"));
        }

        [Fact]
        public void TipsAndHelpPanelsOpenAndClose()
        {
            Boot();
            Do("click Option");
            Do("click TipButton");
            Assert.Contains("Tip/TipContent/Text8: " + Words.tipsWord[0], Do("show"));
            Do("key Return");
            Assert.DoesNotContain("Text8", Do("show"));
            foreach (string help in new[] { "KeyHelp", "PadHelp" })
            {
                Do("click " + help + "Btn");
                Assert.NotNull(GameObject.Find(help));
                Do("click " + help + "Done");
                Assert.Null(GameObject.Find(help));
            }
            Assert.Contains("OptionPopup/Panel/Text0: " + Words.uiWord[40], Do("show"));
        }

        [Fact]
        public void ExitAsksYesQuitsNoAndEscapeClose()
        {
            Boot();
            Do("click Exit");
            Assert.Contains("ESCPopup/Panel/Text0: " + Words.uiWord[61], Do("show"));
            Do("click NoButton");
            Assert.DoesNotContain("ESCPopup", Do("show"));
            Do("key Escape");
            Assert.Contains("ESCPopup", Do("show"));
            Do("key Escape");
            Assert.DoesNotContain("ESCPopup", Do("show"));
            Do("key Escape");
            Assert.False(Shell.Quit);
            Do("click YesButton");
            Assert.True(Shell.Quit);
        }

        [Fact]
        public void SceneChangesGoThroughTheLoadingScene()
        {
            Boot();
            Assert.Equal(new[] { "LoadingScene", "CreditScene" }, ScenesIn(Do("click CreditBtn")));
            Assert.Equal(new[] { "LoadingScene", "MainScene" }, ScenesIn(Do("key Escape")));
        }

        [Fact]
        public void TheDayCountOfASlotComesBackWhenItLoads()
        {
            Boot();
            UserData slot = NewGame(1, "Normal");
            PlayedOn(slot, 3);
            slot.playDay = 4;
            BaseSave.SaveBinary<int>("playday", slot.playDay);
            Boot();
            Do("click Campaign");
            Do("click SaveSlot1");
            Assert.Equal("WorldScene", Scene);
            Assert.Contains("WorldManager/Day: Day 4", Do("show"));
        }
    }
}
