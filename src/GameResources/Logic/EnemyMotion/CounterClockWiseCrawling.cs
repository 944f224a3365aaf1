/*
 * Moves an enemy around solid world tiles by checking its eight neighbouring positions and
 * choosing a unit step. Each Do call builds one collision detector for the active map cell. It
 * then twice picks a direction from the neighbours, sets velocity to that direction at speed 1,
 * and runs a physics step with the player added to IgnoreObjects. Direction is worked out afresh
 * at every step, so no earlier choice affects the next one.
 */
using GameResources.Logic.Physics;
using GameResources.Models.Game;
using GameResources.Models.Physics;
using GameResources.Models.World;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace GameResources.Logic.EnemyMotion
{
    public class CounterClockWiseCrawling : IEnemyMotion
    {
        private readonly Enemy enemy;
        private readonly int speed;
        private int xDirection;
        private int yDirection;

        public CounterClockWiseCrawling(Enemy enemy)
        {
            this.enemy = enemy;
            speed = 1;
            xDirection = 0;
            yDirection = 0;
        }

        public void Do(long ticks, GameState gameState)
        {
            var worldMapCell = gameState.GetActiveWorldMapCell();
            var collisionDetection = new CollisionDetection(enemy, worldMapCell, gameState);

            // Two physics steps per call, each at speed 1, let the enemy cover up to 2 units per
            // call while re-checking its neighbours after the first unit.
            for (var i = 0; i < 2; i++)
            {
                UpdateDirection(collisionDetection);
                enemy.Motion.VelocityX = xDirection * speed;
                enemy.Motion.VelocityY = yDirection * speed;

                var physicsEngine = new PhysicsEngine(enemy, worldMapCell, gameState, false);
                physicsEngine.IgnoreObjects.Add(gameState.Player);
                physicsEngine.Update();
            }
        }

        private void UpdateDirection(CollisionDetection collisionDetection)
        {
            var direction = new Point(0, 0);
            // Neighbours are scanned row by row: 0 (-1,-1), 1 (0,-1), 2 (1,-1), 3 (-1,0), 4 (1,0),
            // 5 (-1,1), 6 (0,1), 7 (1,1). The rules below refer to these indices.
            var directions = new List<Point>();
            directions.Add(new Point(-1, -1));
            directions.Add(new Point(0, -1));
            directions.Add(new Point(1, -1));
            directions.Add(new Point(-1, 0));
            directions.Add(new Point(1, 0));
            directions.Add(new Point(-1, 1));
            directions.Add(new Point(0, 1));
            directions.Add(new Point(1, 1));
            var hasCollidedInDirection = new List<bool>();
            foreach (var p in directions)
            {
                // Reads the enemy's current position, which the previous physics step in the same
                // Do call may have moved.
                var hasCollided = collisionDetection.HasCollidedInWorldAtPosition(
                    enemy.Position.PositionX + p.X,
                    enemy.Position.PositionY + p.Y);
                hasCollidedInDirection.Add(hasCollided);
            }

            // The first four rules cover two solid orthogonal neighbours with the next side open.
            // For example, solid at 6 (0,1) and 4 (1,0) but open at 3 (-1,0) gives a step of
            // (-1,0).
            if (hasCollidedInDirection[6] && hasCollidedInDirection[4] && !hasCollidedInDirection[3])
            {
                direction = new Point(-1, 0);
            }
            else if (hasCollidedInDirection[3] && hasCollidedInDirection[6] && !hasCollidedInDirection[1])
            {
                direction = new Point(0, -1);
            }
            else if (hasCollidedInDirection[1] && hasCollidedInDirection[3] && !hasCollidedInDirection[4])
            {
                direction = new Point(1, 0);
            }
            else if (hasCollidedInDirection[4] && hasCollidedInDirection[1] && !hasCollidedInDirection[6])
            {
                direction = new Point(0, 1);
            }
            else if (hasCollidedInDirection[5] && hasCollidedInDirection[6])
            {
                direction = new Point(-1, 0);
            }
            else if (hasCollidedInDirection[1] && hasCollidedInDirection[2])
            {
                direction = new Point(1, 0);
            }
            else if (hasCollidedInDirection[3] && hasCollidedInDirection[0])
            {
                direction = new Point(0, -1);
            }
            else if (hasCollidedInDirection[7] && hasCollidedInDirection[4])
            {
                direction = new Point(0, 1);
            }
            else if (hasCollidedInDirection[0] && hasCollidedInDirection[1])
            {
                direction = new Point(1, 0);
            }
            else if (hasCollidedInDirection[3] && hasCollidedInDirection[5])
            {
                direction = new Point(0, -1);
            }
            else if (hasCollidedInDirection[6] && hasCollidedInDirection[7])
            {
                direction = new Point(-1, 0);
            }
            else if (hasCollidedInDirection[2] && hasCollidedInDirection[4])
            {
                direction = new Point(0, 1);
            }
            else if (hasCollidedInDirection[0])
            {
                direction = new Point(0, -1);
            }
            else if (hasCollidedInDirection[2])
            {
                direction = new Point(1, 0);
            }
            else if (hasCollidedInDirection[5])
            {
                direction = new Point(-1, 0);
            }
            else if (hasCollidedInDirection[7])
            {
                direction = new Point(0, 1);
            }

            // If no rule matched, direction stays (0,0), so this step sets zero velocity.
            xDirection = direction.X;
            yDirection = direction.Y;
        }
    }
}
