/*
 * Defines a one-tile goal placed from a VictoryDefinition's tile coordinates. Each Update checks
 * whether the player's collision area overlaps the tile, and Draw shows a "Press Up" prompt while
 * it does. Pressing Up while overlapping sets the game state's IsVictory flag.
 */
using GameResources.Models.Game;
using GameResources.Models.Physics;
using GameResources.Models.World;
using GameResources.Logic.Weapons;
using GameResources.Manager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using RawResources.Models;

namespace GameResources.Models.World
{
    public class Victory : IMoveableObject
    {
        private readonly Texture2D backgroundTexture;
        private readonly SpriteFont font;

        public WorldPosition Position { get; set; }
        public Motion Motion { get; set; }

        public bool IsPlayerOn { get; set; }

        public Victory(VictoryDefinition definition, IGameContentManager gameContentManager)
        {
            Motion = new Motion();

            // Tile coordinates are turned into pixel coordinates by multiplying by
            // TileSet.DRAW_SIZE.
            Position = new WorldPosition
            {
                PositionX = definition.X * TileSet.DRAW_SIZE,
                PositionY = definition.Y * TileSet.DRAW_SIZE
            };

            IsPlayerOn = false;

            backgroundTexture =
                gameContentManager.TextureRepository.GetContentByName("textures\\white");

            font = gameContentManager.FontRepository.GetContentByName("fonts\\Normal");
        }

        public void Draw(SpriteBatch spriteBatch, long dx, long dy)
        {
            if (IsPlayerOn)
            {
                var message = "Press Up";

                var textWidth = (int)font.MeasureString(message).X;

                // Black box with 8 px padding on each side, drawn 104 px above the position; the
                // text starts 8 px inside it, 96 px above, and is centred on PositionX.
                var messageBackgroundRectangle = new Rectangle(
                    (int)(Position.PositionX - dx - (textWidth / 2) - 8),
                    (int)(Position.PositionY - dy - 96 - 8),
                    textWidth + 8 + 8,
                    36);

                spriteBatch.Draw(backgroundTexture, messageBackgroundRectangle, Color.Black);

                var messagePosition = new Vector2(
                    (int) (Position.PositionX - dx - (textWidth / 2)),
                    (int)(Position.PositionY - dy - 96));

                spriteBatch.DrawString(font, message, messagePosition, Color.White);
            }
        }

        public Rectangle GetCollisionAreaAtPosition(long x, long y)
        {
            // Unlike the weapons' centred boxes, this area starts at (x, y) and covers one whole
            // tile to the right and down.
            return new Rectangle(
                (int)x,
                (int)y,
                TileSet.DRAW_SIZE,
                TileSet.DRAW_SIZE);
        }

        public Rectangle GetCurrentCollisionArea()
        {
            return GetCollisionAreaAtPosition(Position.PositionX, Position.PositionY);
        }

        public void Update(GameState gameState, IGameContentManager gameContentManager, long ticks)
        {
            // Recomputed on every update, so the prompt disappears as soon as the player steps
            // off.
            IsPlayerOn = gameState.Player.GetCurrentCollisionArea().Intersects(GetCurrentCollisionArea());

            // Victory needs the overlap and the Up input in the same update.
            if (IsPlayerOn && gameState.Player.InputMap.Up) gameState.IsVictory = true;
        }
    }
}
