using System.Linq;
using Xunit;

namespace Tests
{
    public class BootTests : Run
    {
        [Fact]
        public void BootReachesTheTitleScreenWithItsWords()
        {
            Boot();
            Assert.Equal("MainScene", Scene);
            string shown = Do("show");
            Assert.Contains("TittleManager/Title0: " + Words.uiWord[0], shown);
            Assert.Contains("TittleManager/Title1: " + Words.uiWord[1], shown);
            Assert.Contains("TittleManager/Title2: " + Words.uiWord[4], shown);
        }

        [Theory]
        [InlineData(GlobalData.LANGUAGETYPE.lng_en)]
        [InlineData(GlobalData.LANGUAGETYPE.lng_kr)]
        [InlineData(GlobalData.LANGUAGETYPE.lng_jp)]
        [InlineData(GlobalData.LANGUAGETYPE.lng_cn)]
        [InlineData(GlobalData.LANGUAGETYPE.lng_tc)]
        public void TheDataLoadFillsTheWordListsAndTablesInEachLanguage(GlobalData.LANGUAGETYPE language)
        {
            SaveCommon("Language", (int)language);
            Boot();
            Assert.Equal(language, Words.ltype);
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
        }
    }
}
