/*
 * Checks, through the shared game host, that starting the game first shows the splash screen and
 * finally the background screen with the image main menu.
 */
using System.Linq;
using Xunit;

namespace Balls.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        private readonly GameHost host;

        public StartTests(GameHost host)
        {
            this.host = host;
        }

        [Fact]
        public void StartShowsTheSplashThenTheBackgroundAndMainMenu()
        {
            Assert.Equal("SplashScreen", host.StartScreens.First());
            Assert.Equal("BackgroundScreen ImageMainMenuScreen", host.StartScreens.Last());
        }
    }
}
