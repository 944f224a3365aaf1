/*
 * Flies an enemy diagonally, 4 horizontally and 3 vertically per call. After each physics step, a
 * VelocityX of zero flips xDirection. lastYDirectionChange collects ticks; once it passes
 * 5,000,000 it flips yDirection and starts again from zero.
 */
using GameResources.Logic.Physics;
using GameResources.Models.Game;
using GameResources.Models.Physics;
using GameResources.Models.World;

namespace GameResources.Logic.EnemyMotion
{
    public class WobblyFlyingEnemyMotion : IEnemyMotion
    {
        private Enemy enemy;
        private int xDirection;
        private int yDirection;
        private long lastYDirectionChange;

        public WobblyFlyingEnemyMotion(Enemy enemy)
        {
            this.enemy = enemy;
            xDirection = 1;
            yDirection = 1;
            lastYDirectionChange = 0L;
        }

        public void Do(long ticks, GameState gameState)
        {
            // Ticks are added before moving, so this call's time counts toward the vertical flip
            // check below.
            lastYDirectionChange += ticks;
            enemy.Motion.VelocityX = 4 * xDirection;
            enemy.Motion.VelocityY = 3 * yDirection;
            var physicsEngine = new PhysicsEngine(enemy, gameState.GetActiveWorldMapCell(), gameState, false);
            physicsEngine.IgnoreObjects.Add(gameState.Player);
            physicsEngine.Update();

            if (enemy.Motion.VelocityX == 0) xDirection *= -1;
            if (lastYDirectionChange > 5L * 1000L * 1000L)
            {
                yDirection *= -1;
                lastYDirectionChange = 0L;
            }
        }
    }
}
