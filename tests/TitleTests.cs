/*
 * Drives the title scene through text commands and checks what the screen shows, which scenes load
 * and what ends up in the save files. The partial Run class adds helpers for this. NewGame walks
 * from the title into a fresh slot and returns the UserData singleton. PlayedOn and TrialCleared
 * write the same saves the game would, so a later Boot finds a slot that looks played. Tests call
 * Boot again to restart, so each state checked after that point is read back from disk rather than
 * held in memory.
 */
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
        /// <summary>
        /// Tests below treat channel 0 as music, 1 as effects (where button sounds play) and 2 as
        /// voice.
        /// </summary>
        protected static AudioSource SoundChannel(int n) => SingletonObj<SoundSystem>.instence.sound[n];

        /// <summary>Starts a new game in an empty slot from the title; returns the slot's data, loaded as the next scene loads it.</summary>
        protected UserData NewGame(int slot, string difficulty)
        {
            Do("click Campaign");
            Do("click SaveSlot" + slot);
            // The difficulty button must lead to the opening scene, which a started slot skips, so
            // callers pass a slot that is still empty.
            Assert.Contains("scene: OpeingMagicCube", Do("click " + difficulty + "Btn"));
            // Read after the scene change, so the singleton holds the slot as the opening scene
            // loaded it.
            return SingletonObj<UserData>.instence;
        }

        /// <summary>What playing the slot past the world-map tutorial leaves saved.</summary>
        protected static void PlayedOn(UserData slot, int level)
        {
            // Marking tutorial step 0 as played makes the slot count as past the world-map
            // tutorial; the flag array is saved on its own before the user data.
            slot.tutorial_PlayCheck[0] = true;
            BaseSave.SaveBinary("tutorial", slot.tutorial_PlayCheck);
            slot.userInfo.lv = level;
            slot.SaveData(SaveType.User);
        }

        /// <summary>What the trial boss's result leaves saved (ResultPopup "TalkEvent").</summary>
        protected static void TrialCleared(UserData slot)
        {
            // Incremented rather than set, so two calls record two clears; the saved count is what
            // the slot label shows as a star.
            slot.the_Load_Of_The_Parties_Clear++;
            BaseSave.SaveBinary("TLOTP", slot.the_Load_Of_The_Parties_Clear);
        }

        /// <summary>
        /// Substring(7) drops the seven-character "scene: " prefix and Trim removes a trailing
        /// carriage return, so "scene: LoadingScene\nscene: MainScene" gives { "LoadingScene",
        /// "MainScene" } in output order.
        /// </summary>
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
            // While the slot panel is open, the menu buttons under it cannot be clicked.
            Assert.Contains("no active button", Do("click CreditBtn"));
            Do("click BackTittle");
            Assert.DoesNotContain("TittlePopup", Do("show"));
            // After BackTittle the menu buttons respond again.
            Assert.DoesNotContain("no active button", Do("click Campaign"));
        }

        [Fact]
        public void ArcadeOnlyPlaysItsSound()
        {
            Boot();
            string before = Do("show");
            Do("click Arcade");
            Assert.Equal("button2", SoundChannel(1).lastOneShot.name);
            // The whole screen dump is compared, so any popup opened by Arcade would fail the
            // test.
            Assert.Equal(before, Do("show"));
        }

        [Fact]
        public void SlotLabelsShowDateDifficultyLevelAndStar()
        {
            Boot();
            UserData slot = NewGame(2, "Hard");
            PlayedOn(slot, 7);
            TrialCleared(slot);
            // The second Boot makes the title rebuild its slot labels from the saved files.
            Boot();
            Do("click Campaign");
            string shown = Do("show");
            // Slot n is labelled Text(n-1). The label holds a two-digit date in three parts, two
            // spaces, the difficulty, "Lv" with the level and a star for the cleared trial; \r?
            // accepts either line ending.
            Assert.Matches(@"Panel/Text1: \d\d/\d\d/\d\d  Hard Lv 7 ★\r?\n", shown);
            // Untouched slot 1 keeps uiWord[5] followed by two spaces when the labels are built at
            // boot.
            Assert.Contains("Panel/Text0: " + Words.uiWord[5] + "  \n", shown);
        }

        [Fact]
        public void AnEmptySlotAsksTheDifficultyAndPlaysTheOpeningAStartedOneGoesToTheWorld()
        {
            Boot();
            Do("click Campaign");
            Do("click SaveSlot3");
            Assert.Contains("Difficult/Text6: " + Words.uiWord[85], Do("show"));
            // An empty slot asks for a difficulty first, and NoBtn closes that panel without
            // starting anything.
            Do("click NoBtn");
            Assert.DoesNotContain("Difficult", Do("show"));
            Do("click SaveSlot3");
            Assert.Equal(new[] { "LoadingScene", "OpeingMagicCube" }, ScenesIn(Do("click NormalBtn")));
            // Normal is saved as difficulty 2 for slot 3, and InitStart3 marks the slot as
            // started.
            Assert.Equal(2, BaseSave.LoadBinary<int>("difficult", 3));
            Assert.True(BaseSave.CommonLoadBinary<bool>("InitStart3"));

            Boot();
            Do("click Campaign");
            Assert.Contains("  Normal", Do("show"));
            // Once started, the slot shows its difficulty and loads the world scene instead of the
            // opening.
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
            // Reset asks for confirmation first, and SaveDeleteNo leaves the slot unchanged.
            Do("click SaveDeleteNo");
            Assert.Contains("Easy Lv 7", Do("show"));
            Do("click SaveSlot_Reset1");
            Do("click SaveDeleteYes");
            string shown = Do("show");
            // The label written right after deletion has no trailing spaces, unlike the one built
            // at boot.
            Assert.Contains("Panel/Text0: " + Words.uiWord[5] + "\n", shown);
            Assert.DoesNotContain("DeleteSave", shown);
            Assert.False(BaseSave.CommonLoadBinary<bool>("InitStart1"));
            Assert.Equal(0, BaseSave.LoadBinary<int>("difficult", 1));
            // Deletion clears the start flag and the difficulty and rewrites the user file so it
            // begins with "1_".
            Assert.StartsWith("1_", BaseSave.LoadBinary<string>("user", 1));
            Do("click SaveSlot1");
            // A reset slot counts as empty again and asks for a difficulty.
            Assert.Contains("Difficult/Text6", Do("show"));
        }

        [Fact]
        public void EachLanguageChoiceIsSavedLoadsItsWordsAndTablesAndComesBackAfterARestart()
        {
            // Indexed by language number 0 to 4, the order in which Right steps through the
            // languages.
            string[] campaign = { "Campaign", "캠페인", "キャンペーン", "战役", "戰役" };
            Boot();
            Assert.Contains("TittleManager/Title0: Campaign\n", Do("show"));
            Do("click Option");
            Do("click Left");
            // Left from language 0 wraps to language 4; the Right that follows wraps back to 0
            // before the loop.
            Assert.Equal("language4", Find<OptionPopup>("OptionPopup").images[0].sprite.name);
            Do("click Right");
            // Each pass presses Right once more, so the order 1, 2, 3, 4, 0 visits every language
            // and ends on 0.
            foreach (int language in new[] { 1, 2, 3, 4, 0 })
            {
                Do("click Right");
                // Done after a language change reloads through IntroScene to MainScene and saves
                // the choice under "Language".
                Assert.Equal(new[] { "IntroScene", "MainScene" }, ScenesIn(Do("click Done")));
                Assert.Equal(language, BaseSave.CommonLoadBinary<int>("Language"));
                Assert.Contains("TittleManager/Title0: " + campaign[language] + "\n", Do("show"));

                Boot();
                Assert.Equal((GlobalData.LANGUAGETYPE)language, Words.ltype);
                // Only language 2 uses the title_jp sprite; every other language uses title.
                Assert.Equal(language == 2 ? "title_jp" : "title", Find<TittleManager>("TittleManager").images[1].sprite.name);
                Assert.Equal("language" + language, Find<OptionPopup>("OptionPopup").images[0].sprite.name);
                Assert.Contains("TittleManager/Title0: " + campaign[language] + "\n", Do("show"));
                // These counts check that each language's word tables and the shared data tables
                // loaded in full after the restart.
                Assert.True(Words.uiWord.Count >= 116 && Words.tipsWord.Count >= 40 && Words.tutorialWord.Count >= 23);
                Assert.Equal(86, Words.questWord.Count);
                Assert.Equal(Words.heroWord.Count, Data.unitData.friendlyStat[0].playerStats.Count);
                Assert.Equal(15, Data.unitData.friendlyStat[1].playerStats.Count);
                Assert.True(Data.unitData.enemyStat.Length >= 46 && Words.monsterWord.Count >= Data.unitData.enemyStat.Length);
                Assert.Equal(400, Data.worldData.worldInfo.Length);
                Assert.Equal(86, Data.questData.questinfos.Length);
                Assert.All(Data.questData.questinfos, q => Assert.InRange(q.acceptEvent, 1, Data.eventData.eventInfos.Length));
                Assert.Equal(9, Data.trainingData.trainingInfos.Length);
                Assert.True(Data.itemData.itemPrice.Length >= 6);
                Assert.True(Data.loadCheck.All(loaded => loaded));
                Assert.Contains("bgm5", Data.bgmSound.Keys);
                Assert.Contains("button1", Data.efcSound.Keys);
                // Boot leaves the title without the option popup, so it is reopened for the next
                // Right.
                Do("click Option");
            }
        }

        [Fact]
        public void VolumeButtonsApplyAtOnceAndDoneSavesThem()
        {
            Boot();
            Do("click Option");
            Do("click PlusBGM");
            Do("click MinusSound");
            Do("click MinusVoice");
            // Each button changes its channel at once, before Done is pressed.
            Assert.Equal(0.15f, SoundChannel(0).volume, 3);
            Assert.Equal(0.1f, SoundChannel(1).volume, 3);
            Assert.Equal(0.9f, SoundChannel(2).volume, 3);
            // Until Done, the saved music volume is still 0.125, not the 0.15 that is playing.
            Assert.Equal(0.125f, BaseSave.CommonLoadBinary<float>("bgmVolume"));
            // Done without a language change loads no scene; it closes the popup and saves all
            // three volumes.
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
            // The label names the mode the button leads to: it reads Full Screen once the screen
            // has left full screen, and switchOn is saved false.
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
            // Key C followed by ControllerYes selects control mode 1.
            Assert.Equal(1, Game.controlMode);
            string saved = Path.Combine(Saves, "1", "Data", "ControlMode_.dat");
            // The slot-1 control file is deleted, so its return shows that the fallback saved
            // again.
            File.Delete(saved);
            Do("toggle JoyStick on");
            // With no pad attached, turning JoyStick on flips both toggles back to Keyboard and
            // sets mode 0.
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
            // Return closes the tip panel.
            Do("key Return");
            Assert.DoesNotContain("Text8", Do("show"));
            foreach (string help in new[] { "KeyHelp", "PadHelp" })
            {
                Do("click " + help + "Btn");
                // GameObject.Find returns only active objects, so each help panel is found while
                // open and null once closed.
                Assert.NotNull(GameObject.Find(help));
                Do("click " + help + "Done");
                Assert.Null(GameObject.Find(help));
            }
            // The option popup stays open through all of the panels.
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
            // The third Escape opens the popup again without quitting; only YesButton sets Quit.
            Assert.False(Shell.Quit);
            Do("click YesButton");
            Assert.True(Shell.Quit);
        }

        [Fact]
        public void SceneChangesGoThroughTheLoadingScene()
        {
            Boot();
            Assert.Equal(new[] { "LoadingScene", "CreditScene" }, ScenesIn(Do("click CreditBtn")));
            // The credit button and Escape from the credits both pass through LoadingScene before
            // their target.
            Assert.Equal(new[] { "LoadingScene", "MainScene" }, ScenesIn(Do("key Escape")));
        }
    }
}
