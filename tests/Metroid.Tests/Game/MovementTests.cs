/*
 * Checks player movement and the camera on the shared GameFixture: running, jumping and crouching
 * through real key presses on the game screen, and, on states run alone with GameFixture.Run,
 * stopping at solid tiles, jumping into a ceiling, crossing into neighbouring cells, and where the
 * camera draws inside cells larger than the screen. At places a player anywhere in the world and
 * activates that cell, which the cell and camera cases need before they read the cell.
 */
using GameResources.Models.Game;
using GameResources.Models.Samus;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using RawResources.Models;
using UserInterface.Helper;
using UserInterface.Screen;
using Xunit;

namespace Metroid.Tests.Game
{
    [Collection("Game")]
    public class MovementTests
    {
        private readonly GameFixture game;

        public MovementTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// The position is set before ActivateWorldMapCell, so the cell that is activated is the
        /// one at cellX, cellY.
        /// </summary>
        private GameState At(int cellX, int cellY, long x, long y)
        {
            var gameState = game.NewGame();
            gameState.Player.Position.WorldCellX = cellX;
            gameState.Player.Position.WorldCellY = cellY;
            gameState.Player.Position.PositionX = x;
            gameState.Player.Position.PositionY = y;
            gameState.ActivateWorldMapCell();
            return gameState;
        }

        [Fact]
        public void ArrowsRunXJumpsAndDownCrouchesOnTheGameScreen()
        {
            game.Engine.GameState = game.NewGame();
            game.Engine.ChangeScreen(ScreenType.Game);
            game.Frames(5);
            var player = game.Engine.GameState.Player;
            var startX = player.Position.PositionX;

            // Hold goes through the engine's keyboard, so the key stays down for every real frame
            // until the next Hold call.
            GameFixture.Hold(Keys.Right);
            game.Frames(10);
            Assert.Equal(PlayerMotionState.State.Run_Right, player.MotionState.Current);
            Assert.True(player.Position.PositionX > startX);

            GameFixture.Hold(Keys.X);
            game.Frames(5);
            Assert.Equal(PlayerMotionState.State.Jump_Right, player.MotionState.Current);
            // A smaller y is higher: the floor here is at 480.
            Assert.True(player.Position.PositionY < 480);
            GameFixture.Hold();
            game.Frames(40);
            Assert.Equal(480, player.Position.PositionY);
            Assert.Equal(PlayerMotionState.State.Stand_Right, player.MotionState.Current);

            // Down is released after three frames with only two idle frames after it, so the
            // crouch is read before anything else happens.
            game.Press(Keys.Down, 2);
            Assert.Equal(PlayerMotionState.State.Crouch_Right, player.MotionState.Current);
        }

        /// <summary>
        /// Both expected values sit 12 px outside the rock's span: 512 - 12 = 500 when running
        /// right, 800 + 12 = 812 when running left.
        /// </summary>
        [Theory]
        [InlineData(400, true, 500)] // the rock over the crash site's tunnel spans x 512..800
        [InlineData(900, false, 812)]
        public void RunningStopsAtTheEdgeOfASolidTile(long x, bool right, long expectedX)
        {
            var gameState = At(0, 0, x, 480);
            GameFixture.Run(gameState, 60, new InputMap { Right = right, Left = !right });
            Assert.Equal(expectedX, gameState.Player.Position.PositionX);
            Assert.Equal(0, gameState.Player.Motion.VelocityX);
        }

        [Fact]
        public void AJumpStopsUnderACeilingAndFallsBackToLandOnTheFloor()
        {
            // The corridor's ledge above x 1248..1568 has its underside at y 320.
            var gameState = At(1, 0, 1300, 480);
            // Super jump lets the jump reach the ledge above, and two idle frames let the player
            // land before Jump is held.
            gameState.Player.Inventory.HasSuperJump = true;
            GameFixture.Run(gameState, 2);
            gameState.Player.InputMap = new InputMap { Jump = true };
            var highest = 480L;
            for (var i = 0; i < 60; i++)
            {
                gameState.Update(GameFixture.FRAME);
                highest = System.Math.Min(highest, gameState.Player.Position.PositionY);
            }
            // The player's y is at the feet, so the highest point is the ledge's underside at 320
            // plus the standing height.
            Assert.Equal(320 + Player.STANDING_HEIGHT, highest);
            Assert.Equal(480, gameState.Player.Position.PositionY);
            Assert.True(gameState.Player.Motion.IsOnGround);
        }

        /// <summary>
        /// Each row gives a start cell and point, a starting vertical speed and an arrow key; after
        /// 8 frames the player must be in the expected cell, and falling out of (3, 0) leads to (3,
        /// 2), not (3, 1).
        /// </summary>
        [Theory]
        [InlineData(0, 0, 1020, 479, 0, "right", 1, 0)]
        [InlineData(1, 0, 10, 479, 0, "left", 0, 0)]
        [InlineData(3, 0, 848, 1140, 0, "", 3, 2)]
        [InlineData(3, 2, 848, 20, -12, "", 3, 0)]
        public void LeavingACellsEdgeEntersTheNeighbouringCell(int cellX, int cellY, long x, long y, float velocityY, string key, int expectedCellX, int expectedCellY)
        {
            var gameState = At(cellX, cellY, x, y);
            gameState.Player.Motion.VelocityY = velocityY;
            GameFixture.Run(gameState, 8, new InputMap { Left = key == "left", Right = key == "right" });

            var cell = gameState.GetActiveWorldMapCell();
            Assert.Equal((expectedCellX, expectedCellY), (cell.WorldMapX, cell.WorldMapY));
            Assert.Equal((expectedCellX, expectedCellY), (gameState.Player.Position.WorldCellX, gameState.Player.Position.WorldCellY));
            // After the move the position is inside the new cell's pixel size, its tile count
            // times 32.
            Assert.InRange(gameState.Player.Position.PositionX, 0, cell.GetMaxTileX() * 32 - 1);
            Assert.InRange(gameState.Player.Position.PositionY, 0, cell.GetMaxTileY() * 32 - 1);
            // Entering a cell marks it visited in MapHistory.
            Assert.True(gameState.MapHistory.HasVisitedCell(cell));
        }

        [Fact]
        public void TheCameraFollowsThePlayerInsideCellsLargerThanTheScreen()
        {
            // With a 1024 x 576 view in cell (1, 0), x 1500 gives a left edge of 988 = 1500 - 512,
            // the player centred across, while the top stays at 0.
            var camera = new Camera { Resolution = new Rectangle(0, 0, 1024, 576) };
            camera.WorldMapCell = At(1, 0, 1500, 480).GetActiveWorldMapCell();
            camera.Position = new WorldPosition { PositionX = 1500, PositionY = 480 };
            Assert.Equal(new Rectangle(988, 0, 1024, 576), camera.GetDrawBounds());

            camera.WorldMapCell = At(3, 0, 500, 900).GetActiveWorldMapCell();
            camera.Position = new WorldPosition { PositionX = 500, PositionY = 900 };
            // In cell (3, 0) the top edge is 576, where centring on y 900 would give 900 - 288 =
            // 612.
            Assert.Equal(new Rectangle(0, 576, 1024, 576), camera.GetDrawBounds());
        }
    }
}
