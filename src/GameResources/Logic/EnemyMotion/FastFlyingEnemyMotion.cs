/*
 * Flies an enemy back and forth horizontally at 6 units per call, running a physics step with the
 * player added to IgnoreObjects.
 */
using GameResources.Logic.Physics;
using GameResources.Models.Game;
using GameResources.Models.Physics;
using GameResources.Models.World;

namespace GameResources.Logic.EnemyMotion
{
    public class FastFlyingEnemyMotion : IEnemyMotion
    {
        private Enemy enemy;
        private int xDirection;

        public FastFlyingEnemyMotion(Enemy enemy)
        {
            this.enemy = enemy;
            xDirection = 1;
        }

        public void Do(long ticks, GameState gameState)
        {
            enemy.Motion.VelocityX = 6 * xDirection;
            var physicsEngine = new PhysicsEngine(enemy, gameState.GetActiveWorldMapCell(), gameState, false);
            physicsEngine.IgnoreObjects.Add(gameState.Player);
            physicsEngine.Update();

            // A VelocityX of zero after the step counts as blocked, so the next call moves at 6 in
            // the opposite direction.
            if (enemy.Motion.VelocityX == 0) xDirection *= -1;
        }
    }
}
