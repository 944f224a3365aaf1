/*
 * Drives the main menu and the in-game menu through real key presses on the shared engine: saving
 * at a station and loading or clearing the slot, opening the game menu and leaving it, how a Label
 * places text, and the full-screen toggle. Each case starts from the constructor's reset, and
 * GameFixture.Press holds a key for three frames and then idles, so a press is seen once and
 * released before the next step.
 */
using GameResources.Logic.Game;
using GameResources.Models.Samus;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using RawResources.Models;
using UserInterface.Control;
using UserInterface.Screen;
using Xunit;

namespace Metroid.Tests.Game
{
    [Collection("Game")]
    public class MenuTests
    {
        private readonly GameFixture game;

        public MenuTests(GameFixture game)
        {
            this.game = game;
            // The engine is shared, so keys left held, a game state or another screen from an
            // earlier case are cleared, and ten frames let the main menu settle.
            GameFixture.Hold();
            game.Engine.GameState = null;
            game.Engine.ChangeScreen(ScreenType.MainMenu);
            game.Frames(10);
        }

        private void StartNewGameInSlotOne()
        {
            // From the main menu, the first X starts a new game in slot one and shows the story
            // screen, and the second X leaves the story for the game.
            game.Press(Keys.X);
            game.Press(Keys.X);
            Assert.Equal(ScreenType.Game, game.ActiveScreen);
        }

        [Fact]
        public void SavingAtTheStationFillsTheSlotWhichLoadsBackAndClears()
        {
            var loader = new GameLoader(game.Engine.GameContentManager);
            // A null preview means slot one is empty before the case begins.
            Assert.Null(loader.Preview(1));
            StartNewGameInSlotOne();

            // Take the morph ball, then stand on the save station at tile 8 and press Up.
            var gameState = game.Engine.GameState;
            gameState.Player.Position.PositionX = 12 * 32 + 16;
            game.Frames(2);
            // 8 * 32 + 16 = 272 is the middle of tile 8 with 32 px tiles; the previous frames at
            // 12 * 32 + 16 = 400 were spent picking up the item there.
            gameState.Player.Position.PositionX = 8 * 32 + 16;
            gameState.Player.CharacterStats.Health = 42;
            gameState.VariableState.SetVariable("boss-dead", true);
            // Up held for three frames with three idle frames after it saves; the preview then
            // shows the slot number and the current health of 42.
            game.Press(Keys.Up, 3);

            Assert.Equal("1 - Energy 42", loader.Preview(1).ToString());
            game.Engine.ChangeScreen(ScreenType.MainMenu);
            game.Frames(10);

            // With slot one saved, X on the main menu loads it straight into the game, with no
            // story screen in between.
            game.Press(Keys.X);
            Assert.Equal(ScreenType.Game, game.ActiveScreen);
            var loaded = game.Engine.GameState;
            Assert.NotSame(gameState, loaded);
            // The loaded state is a new object, yet the player is back at 272 and the item taken
            // before saving is neither placed again nor missing from TakenItems.
            Assert.Equal((8 * 32 + 16, 8 * 32 + 16), (loaded.Player.Position.PositionX, gameState.Player.Position.PositionX));
            Assert.Equal((42, 99), (loaded.Player.CharacterStats.Health, loaded.Player.CharacterStats.MaximumHealth));
            Assert.True(loaded.Player.Inventory.HasMorphBall);
            Assert.True(loaded.VariableState.GetVariable("boss-dead"));
            Assert.True(loaded.MapHistory.HasVisitedCell(loaded.GetActiveWorldMapCell()));
            Assert.Single(loaded.TakenItems);
            Assert.DoesNotContain(loaded.ActiveItems, x => x.ItemType == ItemType.MorphBall);

            game.Engine.GameState = null;
            game.Engine.ChangeScreen(ScreenType.MainMenu);
            game.Frames(10);
            // Down then X on the main menu empties slot one again, so its preview turns null.
            game.Press(Keys.Down);
            game.Press(Keys.X);
            Assert.Null(loader.Preview(1));
        }

        [Fact]
        public void EscapeOpensTheGameMenuWhichGoesBackToTheGameOrToTheMainMenu()
        {
            StartNewGameInSlotOne();
            var player = game.Engine.GameState.Player;
            // Five missiles give the player a second weapon, so a stray weapon change would show
            // in SelectedWeapon.
            player.Inventory.Missiles = player.Inventory.MissilesMax = 5;
            game.Press(Keys.Escape, 20);
            Assert.Equal(ScreenType.GameMenu, game.ActiveScreen);
            // A closes the game menu, and the same A still down when the game resumes must not
            // change the weapon.
            game.Press(Keys.A, 20);
            Assert.Equal(ScreenType.Game, game.ActiveScreen);
            // A key held over from the menu is not a new press in the game.
            Assert.Equal(PlayerInventory.Weapons.Beam, player.Inventory.SelectedWeapon);

            game.Press(Keys.Escape, 20);
            // X held for 40 frames with the game menu open ends on the game screen with the player
            // still on the ground, so the held X was not taken as a jump.
            GameFixture.Hold(Keys.X);
            game.Frames(40);
            Assert.Equal(ScreenType.Game, game.ActiveScreen);
            Assert.True(player.Motion.IsOnGround);
            GameFixture.Hold();

            game.Press(Keys.Escape, 20);
            // Down then X in the game menu goes to the main menu and drops the game state.
            game.Press(Keys.Down);
            game.Press(Keys.X);
            Assert.Equal(ScreenType.MainMenu, game.ActiveScreen);
            Assert.Null(game.Engine.GameState);
        }

        [Fact]
        public void ALabelCentresTextSetAfterItsPlaceAsTheGameMenusInventory()
        {
            var font = game.Engine.GameContentManager.FontRepository.GetContentByName("fonts\\Normal");
            // Text is set after Location here, while in the next label it is set before, because
            // object initializers assign in written order; both must draw the same pixels.
            var placedFirst = new Label { Font = font, Location = new Rectangle(10, 120, 600, 400) };
            placedFirst.Text = "Weapons:";
            var textFirst = new Label { Font = font, Text = "Weapons:", Location = new Rectangle(10, 120, 600, 400) };

            Assert.Equal(game.Render(textFirst.Draw), game.Render(placedFirst.Draw));
        }

        [Fact]
        public void TildeTogglesFullScreenAndThePictureStaysScaledToTheWindow()
        {
            // Tilde switches to full screen, and the scale on each axis must match the viewport
            // against the 1024 x 576 picture, to three decimals.
            game.Press(Keys.OemTilde, 5);
            Assert.True(game.Engine.graphics.IsFullScreen);
            var viewport = game.Engine.Resolution.Viewport;
            Assert.Equal(viewport.Width / 1024f, game.Engine.Resolution.TransformationMatrix.M11, 3);
            Assert.Equal(viewport.Height / 576f, game.Engine.Resolution.TransformationMatrix.M22, 3);

            game.Frames(60);
            // A second tilde press returns to windowed mode.
            game.Press(Keys.OemTilde, 5);
            Assert.False(game.Engine.graphics.IsFullScreen);
        }
    }
}
