/*
 * Plays a new player's first session end to end: start screen, one key typed in level 1, quit,
 * reboot from the same data and check the letter came back. It then boots with the reminder word
 * list emptied and checks that reminders still initialise and the start screen still appears.
 */
using UnityStandIn;
using Xunit;

namespace BrivaRix.Tests
{
    public class StartTests
    {
        [Fact]
        public void NewUserSeesStartScreenThenPlaysLevelOneAndResumesAfterQuit()
        {
            string data = Game.Boot();
            Assert.Equal("Play", Game.Text("StartUI/LevelText"));
            Assert.Equal("200", Game.Text("GoleCountTxt"));

            Driver.Tap("LevelBtn");
            Assert.Equal("It has a trunk and leaves(4)", Game.Text("PlayUI/ThemeLabel"));
            Assert.Equal("T", Game.Text("KeyboardCell[0]/BackgroundImage/InfoLabel"));
            Assert.True(Game.Shows("NowLevelParent/400/BackgroundImage"));
            Driver.Tap("HideButton");
            // The typed T lands in cell 400, which the reboot must show again.
            Driver.Tap("KeyboardCell[0]/BackgroundImage");
            Driver.Quit();

            Game.Boot(data);
            Driver.Tap("LevelBtn");
            Assert.Equal("T", Game.Text("NowLevelParent/400/InfoLabel"));
            Game.NoErrors();

            // With no reminder texts among the remote parameters the game still starts, reminders included.
            Assert.Contains("notify: init", Game.Logged(() => Game.Boot(Game.NewData(), Game.ParamsWith("BrivaRix_PushWordList", _ => ""))));
            Assert.Equal("Play", Game.Text("StartUI/LevelText"));
            Game.NoErrors();
        }
    }
}
