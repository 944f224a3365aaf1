/*
 * Tests whether one moveable object's collision rectangle overlaps the solid parts of the active
 * cell, either where the object is or at a trial place. The rectangle becomes a range of tile
 * indices that is checked in both tile layers. Then the live destructable blocks and doors in the
 * shared GameState are tested rectangle by rectangle. PhysicsEngine asks this for each pixel it
 * tries, and Player asks it whether there is room to stand up.
 */
using System;
using System.Collections.Generic;
using GameResources.Models.Game;
using GameResources.Models.Physics;
using GameResources.Models.Samus;
using GameResources.Models.World;
using Microsoft.Xna.Framework;

namespace GameResources.Logic.Physics
{
    public class CollisionDetection
    {
        private readonly IMoveableObject moveableObject;
        private readonly WorldMapCell worldMapCell;
        private readonly GameState gameState;

        public CollisionDetection(IMoveableObject moveableObject, WorldMapCell worldMapCell, GameState gameState)
        {
            this.moveableObject = moveableObject;
            this.worldMapCell = worldMapCell;
            this.gameState = gameState;
        }

        public bool HasCollidedInWorld()
        {
            return HasCollidedInWorldAtPosition(moveableObject.Position.PositionX, moveableObject.Position.PositionY);
        }

        // The world is made of the solid tiles, the destructable blocks and the closed doors.
        public bool HasCollidedInWorldAtPosition(long x, long y)
        {
            var area = moveableObject.GetCollisionAreaAtPosition(x, y);

            return HasCollidedWithTiles(area) ||
                HasCollidedWithObjects(area, gameState.ActiveDestructableBlocks) ||
                HasCollidedWithObjects(area, gameState.ActiveDoors);
        }

        private bool HasCollidedWithTiles(Rectangle area)
        {
            // Floor on doubles keeps negative coordinates negative: -5 over a tile size of 32
            // gives -1, where integer division would give 0, so the bounds check catches it. Right
            // and Bottom are exclusive edges, hence the 1 taken off: an area with Left 30 and
            // Right 64 covers tiles 0 and 1, not 2.
            var left = (int)Math.Floor((double)area.Left / TileSet.DRAW_SIZE);
            var right = (int)Math.Floor((double)(area.Right - 1) / TileSet.DRAW_SIZE);
            var top = (int)Math.Floor((double)area.Top / TileSet.DRAW_SIZE);
            var bottom = (int)Math.Floor((double)(area.Bottom - 1) / TileSet.DRAW_SIZE);

            for (var x = left; x <= right; x++)
            {
                for (var y = top; y <= bottom; y++)
                {
                    // Indices outside the grid are handled before any array access, and every
                    // object except the player treats them as solid.
                    if (x < 0 || y < 0 || x >= worldMapCell.GetMaxTileX() || y >= worldMapCell.GetMaxTileY())
                    {
                        // Only the player leaves a cell, into the neighbouring one.
                        if (moveableObject is Player) continue;
                        return true;
                    }

                    if (IsSolid(worldMapCell.TileSetsLayer1[x][y]) || IsSolid(worldMapCell.TileSetsLayer2[x][y]))
                        return true;
                }
            }

            return false;
        }

        private static bool IsSolid(TileSet tileSet)
        {
            // A null entry is an empty place in the layer and never blocks.
            return tileSet != null && !tileSet.Passable;
        }

        private bool HasCollidedWithObjects<T>(Rectangle area, IList<T> objects) where T : IMoveableObject
        {
            for (var i = 0; i < objects.Count; i++)
            {
                // An object is skipped in its own list, so a block or door never collides with
                // itself.
                if (!ReferenceEquals(objects[i], moveableObject) && area.Intersects(objects[i].GetCurrentCollisionArea()))
                    return true;
            }

            return false;
        }
    }
}
