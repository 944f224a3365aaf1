/*
 * Checks the screens on the shared engine: the window and theme on start, a new game in slot two
 * through the story screen, and the HUD's energy tanks read from rendered pixels. The constructor
 * brings the engine back to the main menu with no keys held before each case.
 */
using GameResources.Models.Samus;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using UserInterface.Control;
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
            // No keys held, no game state and ten frames on the main menu, whatever an earlier
            // case left behind.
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
            // Down moves the main menu's choice to slot two before X starts the new game there.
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

        [Fact]
        public void TheHudDrawsSixEnergyTanksARow()
        {
            var player = game.NewGame().Player;
            // 1399 maximum health is enough for the 13 tanks the next comment counts.
            player.CharacterStats.MaximumHealth = player.CharacterStats.Health = 1399;
            var contentManager = game.Engine.GameContentManager;
            var hud = new PlayerHud(contentManager.TextureRepository, contentManager.FontRepository) { Location = new Rectangle(10, 10, 1, 1), Player = player };
            var pixels = game.Render(hud.Draw);

            // The middle of the tank at a column and row (16 px, 4 px apart): 13 tanks fill two rows and one on the third.
            byte Tank(int column, int row) => pixels[(10 + 4 + (row - 1) * 20 + 8) * 1024 + 10 + 4 + (column - 1) * 20 + 8].A;
            // Tank(7, 2) reads the pixel at x 142, y 42 and must be clear; Tank(1, 3) reads x 22,
            // y 62 and must be opaque.
            Assert.Equal((0, 255), (Tank(7, 2), Tank(1, 3)));
        }
    }
}
