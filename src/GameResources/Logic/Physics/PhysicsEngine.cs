/*
 * Moves one object for a frame and resolves its collisions. Update steps the position one pixel at
 * a time, first along X and then along Y. At each step it asks CollisionDetection about the world
 * and checks its own list of character obstacles, and it zeroes the velocity of any axis that gets
 * blocked. Last, it sets IsOnGround by probing one pixel below. A new engine is built for each
 * use, as Player does each frame, and IgnoreAllCollisions and IgnoreObjects are read on every
 * Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameResources.Models.Game;
using GameResources.Models.Physics;
using GameResources.Models.World;

namespace GameResources.Logic.Physics
{
    public class PhysicsEngine
    {
        private readonly IMoveableObject moveableObject;
        private readonly WorldMapCell worldMapCell;
        private readonly GameState gameState;
        /// <summary>
        /// When true, enemies are left out of the obstacles; Player passes true and handles enemy
        /// contact in its own UpdateEnemyContacts.
        /// </summary>
        private readonly bool ignoreEnemies;

        public bool IgnoreAllCollisions { get; set; }
        public IList<IMoveableObject> IgnoreObjects { get; }

        public PhysicsEngine(IMoveableObject moveableObject, WorldMapCell worldMapCell, GameState gameState, bool ignoreEnemies)
        {
            this.moveableObject = moveableObject;
            this.worldMapCell = worldMapCell;
            this.gameState = gameState;
            this.ignoreEnemies = ignoreEnemies;
            IgnoreObjects = new List<IMoveableObject>();
        }

        // Moves the object by its motion, a pixel at a time, and stops it at whatever is solid.
        public void Update()
        {
            var motion = moveableObject.Motion;
            var position = moveableObject.Position;

            if (IgnoreAllCollisions)
            {
                // With collisions off, the object moves by its rounded velocity unchecked, and
                // IsOnGround is left as it was.
                position.PositionX += (long)Math.Round(motion.VelocityX);
                position.PositionY += (long)Math.Round(motion.VelocityY);
                return;
            }

            var collisionDetection = new CollisionDetection(moveableObject, worldMapCell, gameState);
            // Obstacles are gathered once, from the area the object had before this frame's
            // movement.
            var obstacles = GetObstacles();

            bool IsBlocked(long x, long y)
            {
                var area = moveableObject.GetCollisionAreaAtPosition(x, y);
                return collisionDetection.HasCollidedInWorldAtPosition(x, y) || obstacles.Any(o => area.Intersects(o.GetCurrentCollisionArea()));
            }

            // The step count is the rounded speed: a velocity of -3.6 gives 4 one-pixel steps to
            // the left, 0.4 gives none, and the default rounding turns 2.5 into 2.
            var stepsX = (long)Math.Round(Math.Abs(motion.VelocityX));
            for (var i = 0; i < stepsX; i++)
            {
                var x = position.PositionX + Math.Sign(motion.VelocityX);
                if (IsBlocked(x, position.PositionY))
                {
                    // The object stops at the last free pixel, touching the obstacle, and only
                    // this axis's velocity is cleared, so a wall ends sideways travel but not a
                    // fall.
                    motion.VelocityX = 0;
                    break;
                }
                position.PositionX = x;
            }

            var stepsY = (long)Math.Round(Math.Abs(motion.VelocityY));
            // Y is resolved after X, starting from the new X, so a diagonal move into a wall still
            // slides along it vertically.
            for (var i = 0; i < stepsY; i++)
            {
                var y = position.PositionY + Math.Sign(motion.VelocityY);
                if (IsBlocked(position.PositionX, y))
                {
                    motion.VelocityY = 0;
                    break;
                }
                position.PositionY = y;
            }

            // Positive Y points down, so this checks the pixel just under the object; a character
            // in the obstacle list counts as ground too.
            motion.IsOnGround = IsBlocked(position.PositionX, position.PositionY + 1);
        }

        // Other characters block the object, but not those it already overlaps.
        private IList<IMoveableObject> GetObstacles()
        {
            var area = moveableObject.GetCurrentCollisionArea();
            var characters = new List<IMoveableObject>();
            if (!ignoreEnemies) characters.AddRange(gameState.ActiveEnemies.Where(x => !x.IsExpired));
            characters.Add(gameState.Player);

            // Characters the object already overlaps are left out, so it can move away from them
            // instead of being locked in place.
            return characters.Where(x => x != moveableObject && !IgnoreObjects.Contains(x) && !area.Intersects(x.GetCurrentCollisionArea())).ToList();
        }
    }
}
