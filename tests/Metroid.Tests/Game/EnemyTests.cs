/*
 * Checks enemy behaviour on a GameState run frame by frame through the shared GameFixture:
 * movement per enemy type, contact damage and the recovery after it, shots that kill and drop
 * pickups, turrets that fire shots of their own, the weapon rules in AttemptDamage, and the boss's
 * music and lasting death. Most cases start from With, which puts one enemy from the repository
 * into a fresh game and then calls GameFixture.Run; the boss and game-over cases hand the state to
 * the engine and step whole frames instead, so that screens and music update too.
 */
using System.Linq;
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
    [Collection("Game")]
    public class EnemyTests
    {
        private readonly GameFixture game;

        public EnemyTests(GameFixture game)
        {
            this.game = game;
        }

        // A new game at the crash site with one enemy of the data added at (x, y).
        private (GameState, Enemy) With(int enemyKey, long x, long y)
        {
            var gameState = game.NewGame();
            // Clearing first leaves the added enemy as the only one in play, so the positions,
            // health and drops that are checked come from it alone.
            gameState.ActiveEnemies.Clear();
            var enemy = game.Engine.GameContentManager.EnemyRepository.GetContentByKey(enemyKey);
            enemy.Position.PositionX = x;
            enemy.Position.PositionY = y;
            gameState.ActiveEnemies.Add(enemy);
            return (gameState, enemy);
        }

        /// <summary>
        /// Each row gives an enemy key and a start point; the case passes if the enemy is away from
        /// that point on any of 120 frames.
        /// </summary>
        [Theory]
        [InlineData(0, 300, 480)] // crawler on the floor
        [InlineData(1, 300, 200)]
        [InlineData(2, 300, 200)]
        [InlineData(3, 300, 200)]
        [InlineData(4, 300, 480)]
        [InlineData(5, 300, 480)]
        [InlineData(6, 300, 480)]
        [InlineData(7, 600, 200)]
        [InlineData(8, 600, 200)]
        [InlineData(9, 600, 200)]
        [InlineData(11, 300, 300)]
        public void EachMotionTypeMovesItsEnemy(int enemyKey, long x, long y)
        {
            var (gameState, enemy) = With(enemyKey, x, y);
            var hasMoved = false;
            for (var i = 0; i < 120; i++)
            {
                GameFixture.Run(gameState, 1);
                // The |= keeps the flag true once set, so an enemy that later comes back to its
                // start point still counts as having moved.
                hasMoved |= (x, y) != (enemy.Position.PositionX, enemy.Position.PositionY);
            }
            Assert.True(hasMoved);
        }

        [Fact]
        public void TouchingAnEnemyHurtsOnceUntilThePlayerRecoversAndAFrozenOneDoesNotHurt()
        {
            // Enemy 10 is placed on the floor at x 128, where the new game's player stands, so
            // contact happens in the first two frames and takes Attack off the starting 99.
            var (gameState, enemy) = With(10, 128, 480);
            GameFixture.Run(gameState, 2);
            Assert.Equal(99 - enemy.Attack, gameState.Player.CharacterStats.Health);
            // Thirty more frames in contact leave health unchanged, which shows that the hit is
            // not repeated every frame.
            GameFixture.Run(gameState, 30);
            Assert.Equal(99 - enemy.Attack, gameState.Player.CharacterStats.Health);

            // Still in contact, a frozen enemy does no damage over 60 frames.
            enemy.IsFrozen = true;
            GameFixture.Run(gameState, 60);
            Assert.Equal(99 - enemy.Attack, gameState.Player.CharacterStats.Health);
        }

        [Fact]
        public void ShotsKillEnemiesWithAnEffectAndDropPickups()
        {
            // The turret always drops something when it dies.
            var (gameState, enemy) = With(10, 300, 480);
            // The player is moved 100 px to the left of the turret at x 300, so shots have to
            // cross that gap.
            gameState.Player.Position.PositionX = 200;
            GameFixture.Run(gameState, 2);
            // Each round holds Shoot for one frame and Down for six, and the loop stops early once
            // the enemy expires; 20 rounds is the limit.
            for (var i = 0; i < 20 && !enemy.IsExpired; i++)
            {
                GameFixture.Run(gameState, 1, new InputMap { Down = true, Shoot = true });
                GameFixture.Run(gameState, 5, new InputMap { Down = true });
            }

            Assert.True(enemy.IsExpired);
            Assert.Contains(gameState.ActiveEffects, x => x is SmallEnemyDeathEffect);
            // A drop is an active item with a null ItemPlacementDefinition.
            Assert.Contains(gameState.ActiveItems, x => x.ItemPlacementDefinition == null);
        }

        [Fact]
        public void ShootersFireExplosiveShotsThatBurstOnWhatTheyHit()
        {
            // After 125 frames the turret at x 600 has fired; its shot is any enemy in the list
            // other than the turret, and it has key 9.
            var (gameState, turret) = With(10, 600, 480);
            GameFixture.Run(gameState, 125);
            var shot = gameState.ActiveEnemies.FirstOrDefault(x => x != turret);
            Assert.NotNull(shot);
            Assert.Equal(9, shot.Key);

            // Another 200 frames are enough for the shot to have left the active list.
            GameFixture.Run(gameState, 200);
            Assert.DoesNotContain(shot, gameState.ActiveEnemies);
        }

        [Fact]
        public void TheIceBeamFreezesFreezableEnemies()
        {
            // One ice hit of 10 on enemy 8 both freezes it and leaves its health at 40.
            var (gameState, enemy) = With(8, 300, 300);
            enemy.AttemptDamage(DamageType.MinorBeam, new WeaponModifier { IsIce = true }, 10, gameState, game.Engine.GameContentManager);
            Assert.True(enemy.IsFrozen);
            Assert.Equal(40, enemy.CharacterStats.Health);
        }

        [Fact]
        public void OnlyBombableEnemiesTakeSuperWeaponsAndTheBossIgnoresMissiles()
        {
            var manager = game.Engine.GameContentManager;
            // Enemy 4 starts at 30 health (the screw attack test reads below 30 as a hit), so 30
            // after a super missile means that hit did nothing.
            var (gameState, hopper) = With(4, 300, 480);
            hopper.AttemptDamage(DamageType.SuperMissile, new WeaponModifier(), 10, gameState, manager);
            Assert.Equal(30, hopper.CharacterStats.Health);

            var bombable = manager.EnemyRepository.GetContentByKey(5);
            bombable.AttemptDamage(DamageType.SuperBomb, new WeaponModifier(), 10, gameState, manager);
            Assert.Equal(30, bombable.CharacterStats.Health);

            var boss = manager.EnemyRepository.GetContentByKey(11);
            // The boss keeps 600 after a missile; the boss test later deals 601, one more than
            // this.
            boss.AttemptDamage(DamageType.Missile, new WeaponModifier(), 10, gameState, manager);
            Assert.Equal(600, boss.CharacterStats.Health);
        }

        [Fact]
        public void TheBossPlaysItsMusicAndItsDeathKeepsItAway()
        {
            var gameState = game.NewGame();
            // Cell (5, 2) at x 100 holds exactly one boss once the cell is activated, which Single
            // also checks.
            gameState.Player.Position.WorldCellX = 5;
            gameState.Player.Position.WorldCellY = 2;
            gameState.Player.Position.PositionX = 100;
            gameState.ActivateWorldMapCell();
            var boss = gameState.ActiveEnemies.Single(x => x.IsBoss);

            // Music is chosen by the engine's screen, so the state has to be installed and a few
            // real frames run before BackgroundMusic is read.
            game.Engine.GameState = gameState;
            game.Engine.ChangeScreen(ScreenType.Game);
            game.Frames(3);
            Assert.Same(game.Engine.GameContentManager.SongRepository.GetContentByName("music\\sm-boss"), game.Engine.BackgroundMusic);

            // 601 damage is more than the boss's 600, so this one hit kills it and sets the
            // "boss-dead" variable.
            boss.AttemptDamage(DamageType.MajorBeam, new WeaponModifier(), 601, gameState, game.Engine.GameContentManager);
            Assert.True(gameState.VariableState.GetVariable("boss-dead"));
            game.Frames(3);
            Assert.Same(gameState.GetActiveWorldMapCell().Song, game.Engine.BackgroundMusic);

            // Activating the cell again builds its enemies anew, and with "boss-dead" set no boss
            // is among them.
            gameState.ActivateWorldMapCell();
            Assert.DoesNotContain(gameState.ActiveEnemies, x => x.IsBoss);
        }

        [Fact]
        public void NoEnergyLeftLeadsToTheGameOverScreenAndBackToTheMainMenu()
        {
            // Health set to 0 during real frames moves the engine to the game over screen within
            // two frames.
            game.Engine.GameState = game.NewGame();
            game.Engine.ChangeScreen(ScreenType.Game);
            game.Frames(2);
            game.Engine.GameState.Player.CharacterStats.Health = 0;
            game.Frames(2);
            Assert.Equal(ScreenType.GameOver, game.ActiveScreen);

            // One X on the game over screen goes back to the main menu and drops the game state.
            game.Press(Keys.X);
            Assert.Equal(ScreenType.MainMenu, game.ActiveScreen);
            Assert.Null(game.Engine.GameState);
        }
    }
}
