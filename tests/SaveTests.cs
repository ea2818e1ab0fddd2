using System.IO;
using Xunit;

namespace Tests
{
    public class SaveTests : Run
    {
        [Fact]
        public void SlotValueIsSavedAndReadBackFromItsOwnFile()
        {
            BaseSave.CheckFileList();
            Singleton<GameData>.instence.slotNum = 2;
            BaseSave.SaveBinary("difficult", 3);
            Assert.Equal(3, BaseSave.LoadBinary<int>("difficult"));
            Assert.True(File.Exists(Path.Combine(Saves, "1", "Data", "difficult2_.dat")));
            Assert.Equal(0, BaseSave.LoadBinary<int>("difficult", 1));
        }
    }
}
