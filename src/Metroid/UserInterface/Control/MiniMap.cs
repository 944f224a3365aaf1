/*
 * Draws a square minimap of world map positions centred on the player's position, over a
 * background tinted with backgroundMask. Each visited cell at a position gets a room tile, border
 * lines on the edges that form that cell's outer boundary, and an "S" when it has a save. The
 * player marker is drawn in the centre square. The owner assigns GameState, and nothing is drawn
 * until both it and Location are set.
 */
using System.Collections.Generic;
using GameResources.Models.Game;
using GameResources.Models.Samus;
using GameResources.Models.World;
using GameResources.Repository;
using RawResources.Models;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace UserInterface.Control
{
    public class MiniMap : IControl
    {
        private Texture2D mapCell;

        private Texture2D mapPlayer;

        private Texture2D background;

        private SpriteFont font;

        /// <summary>
        /// The grid spans 2*(numCells/2)+1 squares on each side, which equals numCells only when
        /// numCells is odd.
        /// </summary>
        private int numCells;

        private Color backgroundMask;

        public MiniMap(IGameNamedContentRepository<Texture2D> textureRepository, IGameNamedContentRepository<SpriteFont> fontRepository, int numCells, Color backgroundMask)
        {
            this.backgroundMask = backgroundMask;

            Controls = new List<IControl>();
            this.numCells = numCells;

            mapCell = textureRepository.GetContentByName("textures\\ui\\minimap-room");
            mapPlayer = textureRepository.GetContentByName("textures\\ui\\minimap-player");
            background = textureRepository.GetContentByName("textures\\white");
            font = fontRepository.GetContentByName("fonts\\Normal");
        }

        public IList<IControl> Controls { get; set; }

        public bool IsSelected { get; set; }

        public bool IsSelectable { get; set; }

        public Rectangle Location { get; set; }

        public GameState GameState { get; set; }

        public void Update(long ticks)
        {
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (Location == default)
            {
                return;
            }

            if (GameState == null)
            {
                return;
            }

            // With numCells 5 and an 80-wide Location: middle is 2, each square is 16 pixels, and
            // the player marker is 8.
            int middle = numCells / 2;
            int sectorSize = Location.Width / numCells;

            int playerSize = sectorSize / 2;

            spriteBatch.Draw(background, Location, backgroundMask);

            Player player = GameState.Player;
            // Treating PositionX and PositionY as offsets inside the active cell, dividing by one
            // screen's pixel size gives the world map unit of a multi-unit cell the player stands
            // in. The cast truncates, so 1.5 screens in gives 1. That unit is then added to the
            // cell's origin.
            int playerWorldX = (int)(player.Position.PositionX / (WorldMapCellDefinition.NUM_TILES_WIDE * TileSet.DRAW_SIZE));
            int playerWorldY = (int)(player.Position.PositionY / (WorldMapCellDefinition.NUM_TILES_HIGH * TileSet.DRAW_SIZE));
            int wx = player.Position.WorldCellX + playerWorldX;
            int wy = player.Position.WorldCellY + playerWorldY;

            int xCount = 0;
            int yCount = 0;

            // i and j walk world map columns and rows; xCount and yCount track the matching square
            // on screen, and yCount resets for each new column.
            for (int i = wx - middle; i <= wx + middle; i++)
            {
                for (int j = wy - middle; j <= wy + middle; j++)
                {
                    WorldMapCell cell = GetCellAtPosition(i, j);

                    if (cell != null)
                    {
                        // Cells the player has not visited stay blank, showing only the
                        // background.
                        if (GameState.MapHistory.HasVisitedCell(cell))
                        {
                            Rectangle rect = new Rectangle(Location.X + (xCount * sectorSize), Location.Y + (yCount * sectorSize), sectorSize, sectorSize);
                            spriteBatch.Draw(mapCell, rect, Color.White);
                            DrawSides(spriteBatch, cell, i, j, rect);
                            if (cell.HasSave())
                            {
                                spriteBatch.DrawString(font, "S", new Vector2(rect.X, rect.Y), Color.White);
                            }
                        }
                    }

                    // The marker is drawn whether or not a visited cell exists there, inset by
                    // playerSize/2 so that an 8-pixel marker is centred in a 16-pixel square.
                    if (i == wx && j == wy)
                    {
                        Rectangle playerRect = new Rectangle(Location.X + (xCount * sectorSize) + (playerSize / 2), Location.Y + (yCount * sectorSize) + (playerSize / 2), playerSize, playerSize);
                        spriteBatch.Draw(mapPlayer, playerRect, Color.White);
                    }

                    yCount += 1;
                }

                yCount = 0;
                xCount += 1;
            }
        }

        /// <summary>
        /// A cell can span several world map units, so only the edges lying on its outer boundary
        /// get a line; a two-high room at WorldMapY 3 gets its top line at row 3 and its bottom
        /// line at row 4. Lines are drawn as one-pixel draws of the background texture.
        /// </summary>
        private void DrawSides(SpriteBatch spriteBatch, WorldMapCell cell, int wx, int wy, Rectangle rect)
        {
            if (cell.WorldMapY == wy)
            {
                for (int i = rect.X; i < rect.X + rect.Width; i++)
                {
                    spriteBatch.Draw(background, new Rectangle(i, rect.Y, 1, 1), Color.White);
                }
            }

            int bottomY = cell.WorldMapHeight == 1 ? cell.WorldMapY : cell.WorldMapY + cell.WorldMapHeight - 1;
            if (bottomY == wy)
            {
                for (int i = rect.X; i < rect.X + rect.Width; i++)
                {
                    spriteBatch.Draw(background, new Rectangle(i, rect.Y + rect.Height - 1, 1, 1), Color.White);
                }
            }

            if (cell.WorldMapX == wx)
            {
                for (int i = rect.Y; i < rect.Y + rect.Height; i++)
                {
                    spriteBatch.Draw(background, new Rectangle(rect.X, i, 1, 1), Color.White);
                }
            }

            int rightX = cell.WorldMapWidth == 1 ? cell.WorldMapX : cell.WorldMapX + cell.WorldMapWidth - 1;
            if (rightX == wx)
            {
                for (int i = rect.Y; i < rect.Y + rect.Height; i++)
                {
                    spriteBatch.Draw(background, new Rectangle(rect.X + rect.Width - 1, i, 1, 1), Color.White);
                }
            }
        }

        /// <summary>
        /// Returns null when there is no active map, which the caller treats as an empty square.
        /// </summary>
        private WorldMapCell GetCellAtPosition(int wx, int wy)
        {
            WorldMap map = GameState.GetActiveWorldMap();

            if (map == null)
            {
                return null;
            }

            return map.GetCellAtLocation(wx, wy);
        }

        public void Press()
        {
        }
    }
}
