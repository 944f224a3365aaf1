/*
 * Steers an enemy toward the player on every call. The enemy-to-player offset is turned into a
 * UnitVector, velocity is set to 4 times it, and a physics step runs with the player added to
 * IgnoreObjects.
 */
using GameResources.Logic.Physics;
using GameResources.Models.Game;
using GameResources.Models.Physics;
using GameResources.Models.World;
using RawResources.Models;

namespace GameResources.Logic.EnemyMotion
{
    public class SeekerEnemyMotion : IEnemyMotion
    {
        private Enemy enemy;
        private float xDirection;
        private float yDirection;

        public SeekerEnemyMotion(Enemy enemy)
        {
            this.enemy = enemy;
            xDirection = 0;
            yDirection = 0;
        }

        public void Do(long ticks, GameState gameState)
        {
            // The direction comes from current positions on each call, so the enemy follows a
            // moving player.
            var playerPosition = gameState.Player.Position;
            var enemyPosition = enemy.Position;
            var unitMotion = new Motion
            {
                VelocityX = playerPosition.PositionX - enemyPosition.PositionX,
                VelocityY = playerPosition.PositionY - enemyPosition.PositionY
            };
            var unitVector = unitMotion.UnitVector;
            xDirection = unitVector.X;
            yDirection = unitVector.Y;

            enemy.Motion.VelocityX = 4f * xDirection;
            enemy.Motion.VelocityY = 4f * yDirection;

            var physicsEngine = new PhysicsEngine(enemy, gameState.GetActiveWorldMapCell(), gameState, false);
            physicsEngine.IgnoreObjects.Add(gameState.Player);
            physicsEngine.Update();

            // Writing velocity again after the step leaves Motion holding the seeking velocity,
            // whatever Update left in it.
            enemy.Motion.VelocityX = 4f * xDirection;
            enemy.Motion.VelocityY = 4f * yDirection;
        }
    }
}
