/*
 * A tile-sized block in the world that draws one tile set, switching to a second one once it is
 * revealed. Its collision area is one square at its position. Update does nothing, so the block
 * changes only when other code sets IsRevealed or IsExpired. The damage type and the two variable
 * names are only stored here.
 */
using GameResources.Manager;
using GameResources.Models.Game;
using GameResources.Models.Physics;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using RawResources.Models;

namespace GameResources.Models.World
{
    public class DestructableBlock : IMoveableObject
    {
        public int Key { get; set; }
        public TileSet TileSet { get; set; }
        public TileSet RevealTileSet { get; set; }
        public DamageType DamageType { get; set; }
        public string OnlyShowIfVariableIsFalse { get; set; }
        public string SetVariableToTrueUponDestruction { get; set; }
        public bool IsRevealed { get; set; }
        public bool IsExpired { get; set; }

        public WorldPosition Position { get; set; }
        public Motion Motion { get; set; }

        public DestructableBlock()
        {
            Motion = new Motion();
            Position = new WorldPosition();
            IsRevealed = false;
            IsExpired = false;
        }

        public void Draw(SpriteBatch spriteBatch, long dx, long dy)
        {
            // RevealTileSet takes over once IsRevealed is set; before that, the normal tile set is
            // drawn.
            TileSet tileSet = IsRevealed ? RevealTileSet : TileSet;
            // dx and dy shift world coordinates to the screen, so a block at x 320 with dx 300 is
            // drawn at x 20.
            spriteBatch.Draw(tileSet.GetActiveTexture(), new Rectangle((int)(Position.PositionX - dx), (int)(Position.PositionY - dy), TileSet.DRAW_SIZE, TileSet.DRAW_SIZE), Color.White);
        }

        public Rectangle GetCollisionAreaAtPosition(long x, long y)
        {
            // A square of DRAW_SIZE per side with its top-left corner at (x, y); the long
            // coordinates are cut down to int.
            return new Rectangle((int)x, (int)y, TileSet.DRAW_SIZE, TileSet.DRAW_SIZE);
        }

        public Rectangle GetCurrentCollisionArea()
        {
            return GetCollisionAreaAtPosition(Position.PositionX, Position.PositionY);
        }

        public void Update(GameState gameState, IGameContentManager gameContentManager, long ticks)
        {
        }
    }
}
