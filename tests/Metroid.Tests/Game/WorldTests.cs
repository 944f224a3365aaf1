/*
 * Tests world gameplay end to end through a shared GameFixture. Each test builds a fresh game
 * state from the fixture, places the player in a chosen cell of the loaded game data, steps the
 * simulation a set number of frames with given input, and then checks the state. The At helper
 * handles that placement and the settling frames, so most tests depend on the layout of the world
 * data: which items, doors, blocks, water and teleporters sit in which cells. The damage-type
 * theory calls WeaponCollisionDetection.CanOpen directly with no game state. The victory test
 * drives real screens by key presses instead of GameFixture.Run.
 */
using System.Linq;
using GameResources.Logic.Weapons;
using GameResources.Models.Effects;
using GameResources.Models.Game;
using GameResources.Models.Weapons;
using GameResources.Models.World;
using Microsoft.Xna.Framework.Input;
using RawResources.Models;
using UserInterface.Screen;
using Xunit;

namespace Metroid.Tests.Game
{
    /// <summary>
    /// xUnit runs the classes of one collection one at a time, which matters because these tests
    /// share the fixture's engine, its GameState and its active screen.
    /// </summary>
    [Collection("Game")]
    public class WorldTests
    {
        private readonly GameFixture game;

        public WorldTests(GameFixture game)
        {
            this.game = game;
        }

        // A new game with the player standing at tile column x, on the floor of a cell of the data.
        private GameState At(int cellX, int cellY, int x)
        {
            var gameState = game.NewGame();
            gameState.Player.Position.WorldCellX = cellX;
            gameState.Player.Position.WorldCellY = cellY;
            // Centres the player on tile column x with 32-pixel tiles, so x = 12 gives 12 * 32 +
            // 16 = 400.
            gameState.Player.Position.PositionX = x * 32 + 16;
            // Reloads the cell's items, doors and blocks for the new position; without it the old
            // cell's contents would stay active.
            gameState.ActivateWorldMapCell();
            // The two frames let the game settle the player and handle contact with whatever is at
            // that spot; the first test relies on the pickup happening within them.
            GameFixture.Run(gameState, 2);
            return gameState;
        }

        [Fact]
        public void TouchingAnItemAddsItShowsItsMessageAndItStaysTaken()
        {
            var gameState = At(0, 0, 12);
            Assert.True(gameState.Player.Inventory.HasMorphBall);
            Assert.Contains(gameState.ActiveEffects, x => x is MessageEffect);
            Assert.DoesNotContain(gameState.ActiveItems, x => x.ItemType == ItemType.MorphBall);

            // Reloading the cell shows that a taken item does not come back while the cell's other
            // items still appear.
            gameState.ActivateWorldMapCell();
            Assert.DoesNotContain(gameState.ActiveItems, x => x.ItemType == ItemType.MorphBall);
            Assert.Contains(gameState.ActiveItems, x => x.ItemType == ItemType.Missiles);
        }

        [Fact]
        public void TanksRaiseTheMaximumAndPickupsRefillUpToIt()
        {
            var gameState = At(0, 0, 4);
            var stats = gameState.Player.CharacterStats;
            var inventory = gameState.Player.Inventory;

            void Take(ItemType itemType)
            {
                // The item is placed over the player at tile 4, so the single frame that follows
                // picks it up.
                gameState.ActiveItems.Add(new Item(itemType, game.Engine.GameContentManager, 128, 460));
                GameFixture.Run(gameState, 1);
            }

            // From 50, the tank lifts the maximum to 199 and refills to it; a large pickup from
            // 180 then stops at 199 instead of going over.
            stats.Health = 50;
            Take(ItemType.EnergyTank);
            Assert.Equal((199, 199), (stats.Health, stats.MaximumHealth));
            stats.Health = 180;
            Take(ItemType.PickupHealthLarge);
            Assert.Equal(199, stats.Health);

            Take(ItemType.Missiles);
            Assert.Equal((5, 5), (inventory.Missiles, inventory.MissilesMax));
            inventory.Missiles = 4;
            Take(ItemType.PickupMissile);
            Assert.Equal(5, inventory.Missiles);
        }

        [Fact]
        public void ADoorStopsThePlayerUntilAShotOpensIt()
        {
            var gameState = At(0, 0, 27);
            // From x 880 at tile 27, walking right stops 12 pixels before x 960 however many
            // frames are spent, because the closed door blocks the way.
            GameFixture.Run(gameState, 20, new InputMap { Right = true });
            Assert.Equal(960 - 12, gameState.Player.Position.PositionX);

            // One frame fires the shot; the five frames after it let the shot reach the door and
            // remove it.
            GameFixture.Run(gameState, 1, new InputMap { Shoot = true });
            GameFixture.Run(gameState, 5);
            Assert.Empty(gameState.ActiveDoors);
            // With the door gone, forty frames carry the player across the cell edge into the cell
            // at map column 1.
            GameFixture.Run(gameState, 40, new InputMap { Right = true });
            Assert.Equal(1, gameState.GetActiveWorldMapCell().WorldMapX);
        }

        [Fact]
        public void TheBombBlockIsRevealedByABeamDestroyedByABombAndStaysOpen()
        {
            var gameState = At(1, 0, 22);
            var block = Assert.Single(gameState.ActiveDestructableBlocks);
            // Adds 16 to each axis to reach the middle of the block's 32-pixel square, so both
            // weapons overlap it on the next frame.
            var center = new WorldPosition { PositionX = block.Position.PositionX + 16, PositionY = block.Position.PositionY + 16 };

            // A beam shot only reveals the block; the block must still be active afterwards.
            var shot = new BasicShot(gameState, game.Engine.GameContentManager, gameState.Player, new WeaponModifier()) { Position = center.Copy() };
            gameState.ActiveWeaponSprites.Add(shot);
            GameFixture.Run(gameState, 1);
            Assert.True(block.IsRevealed);
            Assert.False(block.IsExpired);

            // The bomb explosion destroys the revealed block and sets the variable that records
            // the opening.
            gameState.ActiveWeaponSprites.Add(new BombExplosion(gameState, game.Engine.GameContentManager, gameState.Player) { Position = center.Copy() });
            GameFixture.Run(gameState, 1);
            Assert.Empty(gameState.ActiveDestructableBlocks);
            Assert.True(gameState.VariableState.GetVariable("bomb-passage-open"));

            // After the cell reloads, the block stays gone, together with the recorded variable.
            gameState.ActivateWorldMapCell();
            Assert.Empty(gameState.ActiveDestructableBlocks);
        }

        [Theory]
        [InlineData(DamageType.SuperBomb, DamageType.MinorBeam, true)]
        [InlineData(DamageType.MinorBeam, DamageType.MajorBeam, false)]
        [InlineData(DamageType.SuperMissile, DamageType.MajorBeam, true)]
        [InlineData(DamageType.MajorBeam, DamageType.StandardShot, false)]
        [InlineData(DamageType.SuperBomb, DamageType.StandardShot, true)]
        [InlineData(DamageType.MajorExplosion, DamageType.MajorExplosion, true)]
        [InlineData(DamageType.SuperMissile, DamageType.Missile, true)]
        [InlineData(DamageType.SuperMissile, DamageType.SuperMissile, true)]
        [InlineData(DamageType.SuperMissile, DamageType.SuperBomb, false)]
        public void EachDamageTypeIsMetByItsWeapons(DamageType weapon, DamageType required, bool expected)
        {
            // A stronger weapon meets weaker requirements but not stronger ones: SuperMissile
            // meets Missile and MajorBeam, yet not SuperBomb, and MinorBeam fails against
            // MajorBeam.
            Assert.Equal(expected, WeaponCollisionDetection.CanOpen(weapon, required));
        }

        [Fact]
        public void AHeatedCellDrainsEnergyWithoutTheVariaSuit()
        {
            var gameState = At(3, 2, 10);
            GameFixture.Run(gameState, 60);
            // Sixty frames in the heated cell must lower the health into 80–92.
            Assert.InRange(gameState.Player.CharacterStats.Health, 80, 92);

            // Once the Varia Suit is set, a further sixty frames leave the health exactly where it
            // was.
            gameState.Player.Inventory.HasVariaSuit = true;
            var health = gameState.Player.CharacterStats.Health;
            GameFixture.Run(gameState, 60);
            Assert.Equal(health, gameState.Player.CharacterStats.Health);
        }

        [Fact]
        public void WaterSlowsThePlayerWithoutTheGravitySuit()
        {
            var gameState = At(4, 2, 6);
            GameFixture.Run(gameState, 3, new InputMap { Right = true });
            // After three frames held right in water, the speed is only 2.
            Assert.Equal(2, gameState.Player.Motion.VelocityX);

            gameState.Player.Inventory.HasGravitySuit = true;
            GameFixture.Run(gameState, 1, new InputMap { Left = true });
            // With the Gravity Suit, one frame of left input already reaches full speed −4 in the
            // other direction.
            Assert.Equal(-4, gameState.Player.Motion.VelocityX);
        }

        [Fact]
        public void UpOnTheTeleporterMovesThePlayerToItsDestination()
        {
            var gameState = At(3, 2, 23);
            GameFixture.Run(gameState, 1, new InputMap { Up = true });

            Assert.Equal((0, 0), (gameState.GetActiveWorldMapCell().WorldMapX, gameState.GetActiveWorldMapCell().WorldMapY));
            // The destination places the player at x 6 * 32 = 192 and y 14 * 32 + 31 = 479, the
            // bottom pixel of tile row 14.
            Assert.Equal((6 * 32, 14 * 32 + 31), (gameState.Player.Position.PositionX, gameState.Player.Position.PositionY));
        }

        [Fact]
        public void UpOnTheVictoryPointShowsTheVictoryScreenThenTheMainMenu()
        {
            var gameState = game.NewGame();
            // The victory point is tested with the boss-dead variable already set.
            gameState.VariableState.SetVariable("boss-dead", true);
            gameState.Player.Position = new WorldPosition { WorldCellX = 5, WorldCellY = 2, PositionX = 28 * 32 + 16, PositionY = 479 };
            gameState.ActivateWorldMapCell();
            // The engine is handed this state and switched to the game screen, so the key presses
            // below pass through the real screen loop.
            game.Engine.GameState = gameState;
            game.Engine.ChangeScreen(ScreenType.Game);

            game.Press(Keys.Up, 3);
            Assert.Equal(ScreenType.Victory, game.ActiveScreen);
            // Pressing X on the victory screen returns to the main menu.
            game.Press(Keys.X);
            Assert.Equal(ScreenType.MainMenu, game.ActiveScreen);
        }
    }
}
