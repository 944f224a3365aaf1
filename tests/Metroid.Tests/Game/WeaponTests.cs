/*
 * Checks the player's weapons and gear on states run alone with GameFixture.Run: aiming the beam,
 * charging, beam upgrades, the morph ball and bombs, cycling weapons and their ammunition, jump
 * upgrades, speed boost and the screw attack. Most cases begin with Standing, which gives a player
 * on the floor in the open, and switch gear on by setting Inventory flags directly. Some inputs
 * are held for only one frame with an idle frame between them, so that each one is a separate
 * press.
 */
using System.Linq;
using GameResources.Models.Game;
using GameResources.Models.Samus;
using GameResources.Models.Weapons;
using RawResources.Models;
using Xunit;

namespace Metroid.Tests.Game
{
    [Collection("Game")]
    public class WeaponTests
    {
        private readonly GameFixture game;

        public WeaponTests(GameFixture game)
        {
            this.game = game;
        }

        // A new game at the crash site, the player standing in the open at x 400.
        private GameState Standing()
        {
            // x 400 is clear of the rock over the tunnel, and three frames let the new player land
            // before any input.
            var gameState = game.NewGame();
            gameState.Player.Position.PositionX = 400;
            GameFixture.Run(gameState, 3);
            return gameState;
        }

        /// <summary>
        /// Each row is an aim input and the expected signs of the shot's X and Y velocity; with no
        /// aim the new player shoots right, and a negative Y is upward.
        /// </summary>
        [Theory]
        [InlineData(false, false, false, 1, 0)]
        [InlineData(true, false, false, 0, -1)]
        [InlineData(false, true, false, 1, -1)]
        [InlineData(false, false, true, 1, 1)]
        public void ShootFiresABeamInTheAimedDirection(bool up, bool angleUp, bool angleDown, int directionX, int directionY)
        {
            var gameState = Standing();
            GameFixture.Run(gameState, 1, new InputMap { Shoot = true, Up = up, AngleUp = angleUp, AngleDown = angleDown });

            // One press gives exactly one shot, a BasicShot doing MinorBeam damage.
            var shot = Assert.IsType<BasicShot>(Assert.Single(gameState.ActiveWeaponSprites));
            Assert.Equal(directionX, System.Math.Sign(shot.Motion.VelocityX));
            Assert.Equal(directionY, System.Math.Sign(shot.Motion.VelocityY));
            Assert.Equal(DamageType.MinorBeam, shot.DamageType);
        }

        [Fact]
        public void HoldingShootWithTheChargeBeamFiresAChargedShotOnRelease()
        {
            var gameState = Standing();
            gameState.Player.Inventory.HasChargeBeam = true;
            // Shoot held for 70 frames reaches the Charged state; shots fired while it was held
            // are then cleared, so only the shot on release is counted.
            GameFixture.Run(gameState, 70, new InputMap { Shoot = true });
            Assert.Equal(PlayerAttackState.State.Charged, gameState.Player.AttackState.Current);
            gameState.ActiveWeaponSprites.Clear();

            // Releasing Shoot for one frame fires one shot, charged and doing MajorBeam damage.
            GameFixture.Run(gameState, 1);
            var shot = Assert.Single(gameState.ActiveWeaponSprites);
            Assert.True(shot.WeaponModifier.IsCharged);
            Assert.Equal(DamageType.MajorBeam, shot.DamageType);
        }

        [Fact]
        public void AChargedShotIsDrawnLarger()
        {
            var gameState = Standing();
            // The shot is built and drawn directly at (100, 100) with no offset, and its width is
            // the number of pixels in row 100 whose alpha is over 127.
            int DrawnWidth(bool charged)
            {
                var shot = new BasicShot(gameState, game.Engine.GameContentManager, gameState.Player, new WeaponModifier { IsPlasma = true, IsCharged = charged });
                shot.Position.PositionX = shot.Position.PositionY = 100;
                var pixels = game.Render(spriteBatch => shot.Draw(spriteBatch, 0, 0));
                return Enumerable.Range(0, 1024).Count(x => pixels[100 * 1024 + x].A > 127);
            }

            // Without the charge the shot is 16 px wide; with it, 24.
            Assert.Equal((16, 24), (DrawnWidth(false), DrawnWidth(true)));
        }

        [Fact]
        public void FoundBeamsChangeTheShot()
        {
            var gameState = Standing();
            var inventory = gameState.Player.Inventory;
            inventory.HasWaveBeam = inventory.HasSpazerBeam = inventory.HasIceBeam = inventory.HasPlasmaBeam = true;
            // With all four beams, one press gives three sprites, and the first carries every
            // beam's flag.
            GameFixture.Run(gameState, 1, new InputMap { Shoot = true });

            Assert.Equal(3, gameState.ActiveWeaponSprites.Count);
            var modifier = gameState.ActiveWeaponSprites[0].WeaponModifier;
            Assert.True(modifier.IsWave && modifier.IsSpazer && modifier.IsIce && modifier.IsPlasma);
        }

        [Fact]
        public void DownTwiceRollsIntoTheBallWhereBombsAreLaidAndUpStandsAgain()
        {
            var gameState = Standing();
            var player = gameState.Player;
            player.Inventory.HasMorphBall = true;
            player.Inventory.HasBombs = true;
            // Down, an idle frame, then Down again makes the double press that rolls into the
            // ball; holding Down for two frames would not.
            GameFixture.Run(gameState, 1, new InputMap { Down = true });
            GameFixture.Run(gameState, 1);
            GameFixture.Run(gameState, 1, new InputMap { Down = true });
            Assert.True(player.MotionState.IsBall());
            // As a ball the collision area shrinks to BALL_HEIGHT.
            Assert.Equal(Player.BALL_HEIGHT, player.GetCurrentCollisionArea().Height);

            GameFixture.Run(gameState, 1, new InputMap { Shoot = true });
            Assert.IsType<Bomb>(Assert.Single(gameState.ActiveWeaponSprites));
            // After 61 more frames the bomb has become an explosion, which is then the only
            // sprite.
            GameFixture.Run(gameState, 61);
            Assert.IsType<BombExplosion>(Assert.Single(gameState.ActiveWeaponSprites));

            GameFixture.Run(gameState, 1, new InputMap { Up = true });
            Assert.False(player.MotionState.IsBall());
        }

        [Fact]
        public void TheBallStaysABallUnderALowCeilingAndJumpsOnlyWithTheSpringBall()
        {
            var gameState = Standing();
            var player = gameState.Player;
            player.Inventory.HasMorphBall = true;
            GameFixture.Run(gameState, 1, new InputMap { Down = true });
            GameFixture.Run(gameState, 1);
            GameFixture.Run(gameState, 1, new InputMap { Down = true });

            // Inside the crash site's tunnel, one tile high.
            player.Position.PositionX = 600;
            // Two frames under the one-tile ceiling, then Up, and the player is still a ball.
            GameFixture.Run(gameState, 2);
            GameFixture.Run(gameState, 1, new InputMap { Up = true });
            Assert.True(player.MotionState.IsBall());

            player.Position.PositionX = 400;
            GameFixture.Run(gameState, 1, new InputMap { Jump = true });
            // Back in the open at x 400, Jump without the spring ball leaves the ball on the
            // ground.
            Assert.True(player.Motion.IsOnGround);
            player.Inventory.HasSpringBall = true;
            // An idle frame releases Jump, so the next Jump is a new press.
            GameFixture.Run(gameState, 1);
            GameFixture.Run(gameState, 1, new InputMap { Jump = true });
            Assert.True(player.Motion.VelocityY < 0);
        }

        [Fact]
        public void ChangeItemCyclesTheOwnedWeaponsAndShootUsesTheirAmmunition()
        {
            var gameState = Standing();
            var inventory = gameState.Player.Inventory;
            // Five missiles and two super bombs, with no super missiles, set which weapons
            // ChangeItem can reach.
            inventory.Missiles = inventory.MissilesMax = 5;
            inventory.SuperBombs = inventory.SuperBombsMax = 2;

            GameFixture.Run(gameState, 1, new InputMap { ChangeItem = true });
            Assert.Equal(PlayerInventory.Weapons.Missile, inventory.SelectedWeapon);
            GameFixture.Run(gameState, 1, new InputMap { Shoot = true });
            Assert.IsType<MissileShot>(Assert.Single(gameState.ActiveWeaponSprites));
            // Each shot takes one from the count: 5 becomes 4.
            Assert.Equal(4, inventory.Missiles);

            // No super missiles owned: skipped.
            GameFixture.Run(gameState, 1, new InputMap { ChangeItem = true });
            Assert.Equal(PlayerInventory.Weapons.SuperBomb, inventory.SelectedWeapon);
            GameFixture.Run(gameState, 1, new InputMap { Shoot = true });
            Assert.Equal(DamageType.SuperBomb, gameState.ActiveWeaponSprites.Last().DamageType);
            Assert.Equal(1, inventory.SuperBombs);

            GameFixture.Run(gameState, 1, new InputMap { ChangeItem = true });
            // After the last owned weapon, ChangeItem wraps around to the beam.
            Assert.Equal(PlayerInventory.Weapons.Beam, inventory.SelectedWeapon);
        }

        [Fact]
        public void WithoutAmmunitionNothingIsFired()
        {
            var gameState = Standing();
            var inventory = gameState.Player.Inventory;
            inventory.SuperMissilesMax = 2;
            // A capacity of 2 with a count of 0 selects super missiles with nothing to fire.
            inventory.SelectedWeapon = PlayerInventory.Weapons.SuperMissile;
            GameFixture.Run(gameState, 1, new InputMap { Shoot = true });
            Assert.Empty(gameState.ActiveWeaponSprites);

            inventory.SuperMissiles = 1;
            // An idle frame releases Shoot before the next press, now that one super missile is
            // owned.
            GameFixture.Run(gameState, 1);
            GameFixture.Run(gameState, 1, new InputMap { Shoot = true });
            Assert.Equal(DamageType.SuperMissile, Assert.Single(gameState.ActiveWeaponSprites).DamageType);
        }

        /// <summary>
        /// Applies the given input for one frame, then holds Jump for the given number of frames,
        /// and returns the greatest height above the floor at 480; a lowest y of 380 returns 100.
        /// </summary>
        private static long HighestJump(GameState gameState, InputMap input, int frames)
        {
            var highest = gameState.Player.Position.PositionY;
            GameFixture.Run(gameState, 1, input);
            for (var i = 0; i < frames; i++)
            {
                GameFixture.Run(gameState, 1, new InputMap { Jump = true });
                highest = System.Math.Min(highest, gameState.Player.Position.PositionY);
            }
            return 480 - highest;
        }

        [Fact]
        public void SuperJumpJumpsHigherAndSpaceJumpJumpsAgainInTheAir()
        {
            var gameState = Standing();
            var normal = HighestJump(gameState, new InputMap { Jump = true }, 40);
            gameState.Player.Inventory.HasSuperJump = true;
            // An idle frame between the two jumps releases Jump so the second starts a new jump.
            GameFixture.Run(gameState, 1);
            var super = HighestJump(gameState, new InputMap { Jump = true }, 40);
            Assert.True(super > normal);

            gameState.Player.Inventory.HasSuperJump = false;
            GameFixture.Run(gameState, 1);
            GameFixture.Run(gameState, 1, new InputMap { Jump = true });
            // Fourteen frames without Jump bring the jump to its top or into the fall.
            GameFixture.Run(gameState, 14);
            Assert.True(gameState.Player.Motion.VelocityY >= 0);
            // Without space jump a second press in the air gives no upward speed.
            GameFixture.Run(gameState, 1, new InputMap { Jump = true });
            Assert.True(gameState.Player.Motion.VelocityY >= 0);

            gameState.Player.Inventory.HasSpaceJump = true;
            GameFixture.Run(gameState, 1);
            // With space jump the same press sends the player up again.
            GameFixture.Run(gameState, 1, new InputMap { Jump = true });
            Assert.True(gameState.Player.Motion.VelocityY < 0);
        }

        [Fact]
        public void SpeedBoostDoublesTheRunningSpeedAfterAWhile()
        {
            var gameState = game.NewGame();
            // Cell (1, 0) from x 64 gives room to run right for 95 frames.
            gameState.Player.Position.WorldCellX = 1;
            gameState.Player.Position.PositionX = 64;
            gameState.ActivateWorldMapCell();
            gameState.Player.Inventory.HasSpeedBoost = true;
            GameFixture.Run(gameState, 3);
            GameFixture.Run(gameState, 85, new InputMap { Right = true });
            // 85 frames in, the speed is the normal 4; ten frames later it is 8.
            Assert.Equal(4, gameState.Player.Motion.VelocityX);
            GameFixture.Run(gameState, 10, new InputMap { Right = true });
            Assert.Equal(8, gameState.Player.Motion.VelocityX);
        }

        [Fact]
        public void AScrewAttackJumpDamagesScrewableEnemiesWithoutHurtingThePlayer()
        {
            var gameState = Standing();
            gameState.Player.Inventory.HasScrewAttack = true;
            var enemy = game.Engine.GameContentManager.EnemyRepository.GetContentByKey(4);
            enemy.Position.PositionX = 400;
            enemy.Position.PositionY = 400;
            // NoEnemyMotion keeps enemy 4 at (400, 400), above the player at x 400, so the jump
            // passes through it.
            enemy.MotionType = new GameResources.Logic.EnemyMotion.NoEnemyMotion(enemy);
            gameState.ActiveEnemies.Add(enemy);

            GameFixture.Run(gameState, 10, new InputMap { Jump = true });
            // Enemy 4 starts at 30, so either it died or it lost health, while the player keeps
            // all 99.
            Assert.True(enemy.IsExpired || enemy.CharacterStats.Health < 30);
            Assert.Equal(99, gameState.Player.CharacterStats.Health);
        }
    }
}
