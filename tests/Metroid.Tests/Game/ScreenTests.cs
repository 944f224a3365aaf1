using GameResources.Models.Samus;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using UserInterface.Screen;
using Xunit;

namespace Metroid.Tests.Game
{
    [Collection("Game")]
    public class ScreenTests
    {
        private readonly GameFixture game;

        public ScreenTests(GameFixture game)
        {
            this.game = game;
            GameFixture.Hold();
            game.Engine.GameState = null;
            game.Engine.ChangeScreen(ScreenType.MainMenu);
            game.Frames(10);
        }

        [Fact]
        public void StartShowsTheMainMenuWithTheTheme()
        {
            Assert.Equal("Metroid", game.Engine.Window.Title);
            Assert.Equal(1024, game.Engine.graphics.PreferredBackBufferWidth);
            Assert.Equal(ScreenType.MainMenu, game.ActiveScreen);
            Assert.Same(game.Engine.GameContentManager.SongRepository.GetContentByName("music\\theme"), game.Engine.BackgroundMusic);
        }

        [Fact]
        public void NewGameInSlotTwoGoesThroughTheStoryToTheGame()
        {
            game.Press(Keys.Down);
            game.Press(Keys.X);
            Assert.Equal(ScreenType.Story, game.ActiveScreen);
            Assert.Equal(2, game.Engine.GameState.GameSlot);

            game.Press(Keys.X);
            Assert.Equal(ScreenType.Game, game.ActiveScreen);
            var player = game.Engine.GameState.Player;
            Assert.True(player.Motion.IsOnGround);
            Assert.True(game.Engine.GameState.MapHistory.HasVisitedCell(game.Engine.GameState.GetActiveWorldMapCell()));
        }
    }
}
