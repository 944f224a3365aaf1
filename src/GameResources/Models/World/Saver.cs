/*
 * Save point placed from a SaverDefinition at tile coordinates scaled by TileSet.DRAW_SIZE. Each
 * Update tests whether the player's collision area overlaps its one-tile square. While they
 * overlap, Draw shows a prompt above it, and pressing Up saves once through GameSaver with the
 * player repositioned onto the save point, then shows a confirmation message. The isSaved latch
 * blocks further saves until the player steps off.
 */
using GameResources.Logic.Game;
using GameResources.Logic.Physics;
using GameResources.Manager;
using GameResources.Models.Effects;
using GameResources.Models.Game;
using GameResources.Models.Physics;
using GameResources.Repository;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

using RawResources.Models;

namespace GameResources.Models.World
{
    public class Saver : IMoveableObject
    {
        private readonly Texture2D backgroundTexture;
        private readonly SpriteFont font;
        /// <summary>
        /// Set after a save and cleared when the player leaves, so holding Up or standing still
        /// saves only once.
        /// </summary>
        private bool isSaved;

        public WorldPosition Position { get; set; }
        public Motion Motion { get; set; }

        public bool IsPlayerOn { get; set; }

        public Saver(SaverDefinition definition, IGameContentManager gameContentManager)
        {
            Motion = new Motion();
            Position = new WorldPosition { PositionX = definition.X * TileSet.DRAW_SIZE, PositionY = definition.Y * TileSet.DRAW_SIZE };
            IsPlayerOn = false;
            backgroundTexture = gameContentManager.TextureRepository.GetContentByName("textures\\white");
            font = gameContentManager.FontRepository.GetContentByName("fonts\\Normal");
        }

        public void Draw(SpriteBatch spriteBatch, long dx, long dy)
		{
            if (IsPlayerOn)
            {
                string displayText = "Press Up to save";
                int textSize = (int)font.MeasureString(displayText).X;
                // The dark box pads the text by 8 pixels on each side, is 36 pixels tall and
                // starts 104 pixels above the tile's top. For example, text 100 wide over X 320
                // gives a box at X 262 that is 116 wide.
                Rectangle background = new Rectangle((int)(Position.PositionX - dx - textSize / 2 - 8), (int)(Position.PositionY - dy - 96 - 8), textSize + 8 + 8, 36);
                spriteBatch.Draw(backgroundTexture, background, Color.Black);
                Vector2 coords = new Vector2((int)(Position.PositionX - dx - textSize / 2), (int)(Position.PositionY - dy - 96));
                spriteBatch.DrawString(font, displayText, coords, Color.White);
            }
        }

        public Rectangle GetCollisionAreaAtPosition(long x, long y)
		{
			return new Rectangle((int)x, (int)y, TileSet.DRAW_SIZE, TileSet.DRAW_SIZE);
		}

		public Rectangle GetCurrentCollisionArea()
		{
            return GetCollisionAreaAtPosition(Position.PositionX, Position.PositionY);
		}

        public void Update(GameState gameState, IGameContentManager gameContentManager, long ticks)
        {
            IsPlayerOn = gameState.Player.GetCurrentCollisionArea().Intersects(GetCurrentCollisionArea());

            if (!IsPlayerOn) isSaved = false;
            else if (gameState.Player.InputMap.Up && !isSaved)
            {
                // A copy keeps the player's other position fields while X and Y are moved to the
                // tile's horizontal centre and bottom pixel row. For example, a tile at (64,64)
                // saves the player at (80,95).
                WorldPosition position = gameState.Player.Position.Copy();
                position.PositionX = Position.PositionX + TileSet.DRAW_SIZE / 2;
                position.PositionY = Position.PositionY + TileSet.DRAW_SIZE - 1;
                new GameSaver().Save(gameState, position);
                gameState.ActiveEffects.Add(new MessageEffect(gameContentManager, "Game saved", null));
                isSaved = true;
            }
        }
    }
}
