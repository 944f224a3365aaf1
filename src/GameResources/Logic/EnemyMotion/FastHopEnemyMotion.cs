/*
 * Makes an enemy hop in random horizontal directions on a timer. Both counters grow by the ticks
 * of every call: jumpEnd counts from the end of the last jump, jumpStart from the start of the
 * current one. A jump starts once jumpEnd passes 6,000,000 while the enemy is on ground. It lasts
 * until jumpStart passes 1,000,000.
 */
using GameResources.Logic.Physics;
using GameResources.Models.Game;
using GameResources.Models.Physics;
using GameResources.Models.World;
using System;

namespace GameResources.Logic.EnemyMotion
{
    public class FastHopEnemyMotion : IEnemyMotion
    {
        private Enemy enemy;
        private long jumpStart;
        private long jumpEnd;
        private bool isJumping;
        private int xDirection;

        public FastHopEnemyMotion(Enemy enemy)
        {
            this.enemy = enemy;
            isJumping = false;
            xDirection = PickDirection();
            jumpStart = 0;
            jumpEnd = 0;
        }

        public void Do(long ticks, GameState gameState)
        {
            jumpStart += ticks;
            jumpEnd += ticks;

            // If the wait is over but the enemy is airborne, the jump is held back until a call
            // finds it on ground.
            if (!isJumping && jumpEnd > 6000L * 1000L)
            {
                if (enemy.Motion.IsOnGround)
                {
                    isJumping = true;
                    jumpStart = 0;
                }
            }
            else if (isJumping && jumpStart > 1000L * 1000L)
            {
                isJumping = false;
                jumpEnd = 0;
            }

            if (isJumping)
            {
                enemy.Motion.VelocityY = -6f;
            }
            else
            {
                // Outside a jump, VelocityY gains 1 per call up to 10; from -6 it reaches 10 after
                // 16 calls.
                enemy.Motion.VelocityY += 1f;
                if (enemy.Motion.VelocityY > 10f) enemy.Motion.VelocityY = 10f;
            }

            // On ground the enemy stops and re-rolls its direction; in the air it moves 6 units
            // per call that way.
            if (enemy.Motion.IsOnGround)
            {
                enemy.Motion.VelocityX = 0;
                xDirection = PickDirection();
            }
            else enemy.Motion.VelocityX = xDirection * 6;

            var physicsEngine = new PhysicsEngine(enemy, gameState.GetActiveWorldMapCell(), gameState, false);
            physicsEngine.IgnoreObjects.Add(gameState.Player);
            physicsEngine.Update();
        }

        private int PickDirection()
        {
            var random = new Random();
            return random.Next(2) == 0 ? -1 : 1;
        }
    }
}
