/*
 * Contract for objects with a world position and Motion. They report their collision rectangle at
 * the current or any given position, update per tick and draw with dx and dy.
 */
using GameResources.Models.Game;
using GameResources.Manager;
using Microsoft.Xna.Framework;
using RawResources.Models;
using Microsoft.Xna.Framework.Graphics;

namespace GameResources.Models.Physics
{
    public interface IMoveableObject
    {
        public WorldPosition Position { get; set; }
        public Motion Motion { get; set; }
        Rectangle GetCollisionAreaAtPosition(long x, long y);
        Rectangle GetCurrentCollisionArea();
        public void Update(GameState gameState, IGameContentManager gameContentManager, long ticks);
        public void Draw(SpriteBatch spriteBatch, long dx, long dy);
    }
}
