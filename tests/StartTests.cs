using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void StartReachesMainScene()
        {
            var game = new Game().ToMainMenu();
            Assert.Equal("MainScene", game.Scene);
        }
    }
}
