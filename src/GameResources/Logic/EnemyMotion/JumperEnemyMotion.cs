/*
 * Makes an enemy jump straight up on a timer, never moving it horizontally. jumpEnd counts ticks
 * since the last jump ended. Once it passes 10,000,000, a jump begins and holds VelocityY at -12
 * until jumpStart passes 2,500,000.
 */
using GameResources.Logic.Physics;
using GameResources.Models.Game;
using GameResources.Models.Physics;
using GameResources.Models.World;

namespace GameResources.Logic.EnemyMotion
{
    public class JumperEnemyMotion : IEnemyMotion
    {
        private Enemy enemy;
        private long jumpStart;
        private long jumpEnd;
        private bool isJumping;

        public JumperEnemyMotion(Enemy enemy)
        {
            this.enemy = enemy;
            isJumping = false;
            jumpStart = 0;
            jumpEnd = 0;
        }

        public void Do(long ticks, GameState gameState)
        {
            jumpStart += ticks;
            jumpEnd += ticks;

            // Unlike the hop motions, the jump starts without checking whether the enemy is on
            // ground.
            if (!isJumping && jumpEnd > 10L * 1000L * 1000L)
            {
                isJumping = true;
                jumpStart = 0;
            }
            else if (isJumping && jumpStart > 2500L * 1000L)
            {
                isJumping = false;
                jumpEnd = 0;
            }

            if (isJumping)
            {
                enemy.Motion.VelocityX = 0;
                enemy.Motion.VelocityY = -12f;
            }
            else
            {
                enemy.Motion.VelocityX = 0;
                // Between jumps VelocityY gains 1 per call, capped at 10.
                enemy.Motion.VelocityY += 1f;
                if (enemy.Motion.VelocityY > 10f) enemy.Motion.VelocityY = 10f;
            }

            var physicsEngine = new PhysicsEngine(enemy, gameState.GetActiveWorldMapCell(), gameState, false);
            physicsEngine.IgnoreObjects.Add(gameState.Player);
            physicsEngine.Update();
        }
    }
}
