/*
 * Boots the player and checks that it reaches MainScene and that the show command prints the three
 * title texts with their expected word-table entries.
 */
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
    }
}
