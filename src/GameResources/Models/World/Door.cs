/*
 * A door placed from a definition given in tile units and converted to world pixels. It is drawn
 * with a texture chosen by its damage type, mirrored when it faces left. It covers one tile in
 * width and two in height. Update is empty, so the door changes only when other code sets
 * IsExpired.
 */
using GameResources.Manager;
using GameResources.Models.Game;
using GameResources.Models.Physics;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using RawResources.Models;

namespace GameResources.Models.World
{
    public class Door : IMoveableObject
    {
        private readonly Texture2D texture;

        public DamageType DamageType { get; private set; }
        public DoorDirection DoorDirection { get; private set; }
        public bool IsExpired { get; set; }

        public WorldPosition Position { get; set; }
        public Motion Motion { get; set; }

        public Door(DoorPlacementDefinition definition, IGameContentManager gameContentManager)
        {
            DamageType = definition.DamageType;
            DoorDirection = definition.DoorDirection;
            IsExpired = false;
            Motion = new Motion();
            // Tile coordinates become pixels, so definition X 3 puts the door at 3 × DRAW_SIZE.
            Position = new WorldPosition { PositionX = definition.X * TileSet.DRAW_SIZE, PositionY = definition.Y * TileSet.DRAW_SIZE };
            // The texture is looked up by the lower-cased damage type name, so each damage type
            // needs a matching asset under textures\doors.
            texture = gameContentManager.TextureRepository.GetContentByName("textures\\doors\\" + DamageType.ToString().ToLower());
        }

        public void Draw(SpriteBatch spriteBatch, long dx, long dy)
        {
            // A left-facing door reuses the same texture, flipped horizontally.
            SpriteEffects effects = DoorDirection == DoorDirection.Left ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            Rectangle area = GetCurrentCollisionArea();
            // Moves the world-space collision area into screen space, so the drawn image matches
            // the area used for collision.
            area.Offset((int)-dx, (int)-dy);
            spriteBatch.Draw(texture, area, null, Color.White, 0.0f, Vector2.Zero, effects, 0.0f);
        }

        public Rectangle GetCollisionAreaAtPosition(long x, long y)
        {
            // Two tiles tall and one tile wide.
            return new Rectangle((int)x, (int)y, TileSet.DRAW_SIZE, TileSet.DRAW_SIZE * 2);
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
