/*
 * Renders the in-game view: the playfield seen through a camera that follows the player, with a
 * player HUD and a minimap drawn over it as child controls. The GameState setter must run before
 * Update is called, because Update uses the state without a null check. Until a state is set, Draw
 * does nothing. The setter also hands the player to the HUD and the whole state to the minimap.
 * Each Update advances the state, then the children, then picks the background music. Draw builds
 * the scene back to front, and every layer uses the camera's draw bounds as a shared pixel offset.
 */
using System.Collections.Generic;
using GameResources.Manager;
using GameResources.Models.Game;
using GameResources.Models.Samus;
using GameResources.Models.World;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using UserInterface.Helper;
using UserInterface.Screen;

namespace UserInterface.Control
{
    public class GameViewer : IControl
    {
        private readonly IGameContentManager gameContentManager;

        private readonly IScreenController screenController;

        /// <summary>
        /// Loaded once in the constructor; CheckForMusicChange compares it with the controller's
        /// current music so the boss track is started only when it is not already playing.
        /// </summary>
        private readonly Song bossSong;

        private GameState gameState;

        private PlayerHud playerHud;

        private MiniMap miniMap;

        /// <summary>
        /// Its cell, position and resolution are set anew at the start of every DrawScreen call,
        /// before its draw bounds are read.
        /// </summary>
        private Camera camera;

        public GameViewer(IGameContentManager gameContentManager, IScreenController screenController)
        {
            Controls = new List<IControl>();
            IsSelectable = false;
            IsSelected = false;

            this.screenController = screenController;
            this.gameContentManager = gameContentManager;
            this.bossSong = gameContentManager.SongRepository.GetContentByName("music\\sm-boss");

            // Init adds to Controls and reads textures through gameContentManager, so both must
            // already be assigned at this point.
            Init();
        }

        public IList<IControl> Controls { get; set; }

        public Rectangle Location { get; set; }

        public bool IsSelected { get; set; }

        public bool IsSelectable { get; }

        private void Init()
        {
            camera = new Camera();
            // Only X and Y of this rectangle matter, because PlayerHud sizes its own backgrounds
            // from them, so the 1x1 size is never used for drawing.
            playerHud = new PlayerHud(gameContentManager.TextureRepository, gameContentManager.FontRepository)
            {
                Location = new Rectangle(10, 10, 1, 1)
            };
            Controls.Add(playerHud);

            // Five cells across on a black background; X is RESOLUTION_X minus the 80-pixel width
            // minus a 10-pixel margin, so the box's right edge sits 10 pixels from the screen's
            // right edge.
            miniMap = new MiniMap(gameContentManager.TextureRepository, gameContentManager.FontRepository, 5, Color.Black)
            {
                Location = new Rectangle(Core.Resolution.RESOLUTION_X - 80 - 10, 10, 80, 80)
            };
            Controls.Add(miniMap);
        }

        public GameState GameState
        {
            get => gameState;
            // A null value clears the field but leaves the HUD and minimap holding the previous
            // player and state; Draw then returns before reaching them.
            set
            {
                gameState = value;
                if (gameState != null)
                {
                    playerHud.Player = gameState.Player;
                }

                if (gameState != null)
                {
                    miniMap.GameState = gameState;
                }
            }
        }

        /// <summary>
        /// The playfield is drawn first so the HUD and minimap, drawn afterwards, sit on top of it.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if (gameState == null)
            {
                return;
            }

            DrawScreen(spriteBatch);

            for (int i = 0; i < Controls.Count; i++)
            {
                IControl control = Controls[i];
                control.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Later calls appear on top when the sprite batch draws in call order, as its default
        /// deferred mode does. The order is: background, tiles the player walks behind, world
        /// objects and the player, passable tiles in front, and finally effects.
        /// </summary>
        private void DrawScreen(SpriteBatch spriteBatch)
        {
            Player player = gameState.Player;
            WorldMapCell worldMapCell = gameState.GetActiveWorldMapCell();
            camera.WorldMapCell = worldMapCell;
            camera.Position = player.Position;
            camera.Resolution = Location;
            // The bounds' X and Y are the world pixel shown at the view's top-left corner;
            // subtracting them turns world pixels into screen pixels for every layer below.
            Rectangle drawBounds = camera.GetDrawBounds();

            int cameraOffsetX = drawBounds.X;
            int cameraOffsetY = drawBounds.Y;

            // draw the parallax background
            if (worldMapCell.ParallaxBackground != null)
            {
                DrawRepeatableParallax(spriteBatch, worldMapCell, player, drawBounds);
            }

            Rectangle drawRect;

            // Every tile in the cell is visited, not only those inside drawBounds, so off-screen
            // tiles are still submitted to the batch.
            for (int x = 0; x < worldMapCell.GetMaxTileX(); x++)
            {
                for (int y = 0; y < worldMapCell.GetMaxTileY(); y++)
                {
                    //// draw the first layer
                    if (worldMapCell.TileSetsLayer1[x][y] != null)
                    {
                        // Tile (x, y) starts at world pixel x*DRAW_SIZE; with the camera's X at
                        // 100, a tile whose world left edge is 128 lands at screen X 28.
                        drawRect = new Rectangle((x * TileSet.DRAW_SIZE) - cameraOffsetX, (y * TileSet.DRAW_SIZE) - cameraOffsetY, TileSet.DRAW_SIZE, TileSet.DRAW_SIZE);
                        spriteBatch.Draw(worldMapCell.TileSetsLayer1[x][y].GetActiveTexture(), drawRect, Color.White);
                    }

                    //// draw the solid second layer
                    if (worldMapCell.TileSetsLayer2[x][y] != null)
                    {
                        // Only solid layer-2 tiles are drawn here, behind the sprites; passable
                        // ones wait for the second pass below so they cover the player.
                        if (!worldMapCell.TileSetsLayer2[x][y].Passable)
                        {
                            drawRect = new Rectangle((x * TileSet.DRAW_SIZE) - cameraOffsetX, (y * TileSet.DRAW_SIZE) - cameraOffsetY, TileSet.DRAW_SIZE, TileSet.DRAW_SIZE);
                            spriteBatch.Draw(worldMapCell.TileSetsLayer2[x][y].GetActiveTexture(), drawRect, Color.White);
                        }
                    }
                }
            }

            // draw all items that can affect samus
            for (int i = 0; i < gameState.ActiveItems.Count; i++)
            {
                gameState.ActiveItems[i].Draw(spriteBatch, cameraOffsetX, cameraOffsetY);
            }

            for (int i = 0; i < gameState.ActiveDestructableBlocks.Count; i++)
            {
                gameState.ActiveDestructableBlocks[i].Draw(spriteBatch, cameraOffsetX, cameraOffsetY);
            }

            // draw samus
            player.Draw(spriteBatch, cameraOffsetX, cameraOffsetY);

            // draw any enemies
            for (int i = 0; i < gameState.ActiveEnemies.Count; i++)
            {
                gameState.ActiveEnemies[i].Draw(spriteBatch, cameraOffsetX, cameraOffsetY);
            }

            for (int i = 0; i < gameState.ActiveTeleporters.Count; i++)
            {
                gameState.ActiveTeleporters[i].Draw(spriteBatch, cameraOffsetX, cameraOffsetY);
            }

            for (int i = 0; i < gameState.ActiveSavers.Count; i++)
            {
                gameState.ActiveSavers[i].Draw(spriteBatch, cameraOffsetX, cameraOffsetY);
            }

            for (int i = 0; i < gameState.ActiveVictories.Count; i++)
            {
                gameState.ActiveVictories[i].Draw(spriteBatch, cameraOffsetX, cameraOffsetY);
            }

            for (int i = 0; i < gameState.ActiveWeaponSprites.Count; i++)
            {
                gameState.ActiveWeaponSprites[i].Draw(spriteBatch, cameraOffsetX, cameraOffsetY);
            }

            for (int i = 0; i < gameState.ActiveDoors.Count; i++)
            {
                gameState.ActiveDoors[i].Draw(spriteBatch, cameraOffsetX, cameraOffsetY);
            }

            // redraw the passable tiles in front of samus
            for (int x = 0; x < worldMapCell.GetMaxTileX(); x++)
            {
                for (int y = 0; y < worldMapCell.GetMaxTileY(); y++)
                {
                    //// draw the passable second layer that samus can travel through
                    if (worldMapCell.TileSetsLayer2[x][y] != null)
                    {
                        // This picks up exactly the layer-2 tiles the first pass skipped, so each
                        // layer-2 tile is drawn once per frame.
                        if (worldMapCell.TileSetsLayer2[x][y].Passable)
                        {
                            drawRect = new Rectangle((x * TileSet.DRAW_SIZE) - cameraOffsetX, (y * TileSet.DRAW_SIZE) - cameraOffsetY, TileSet.DRAW_SIZE, TileSet.DRAW_SIZE);
                            spriteBatch.Draw(worldMapCell.TileSetsLayer2[x][y].GetActiveTexture(), drawRect, Color.White);
                        }
                    }
                }
            }

            // draw animations
            for (int i = 0; i < gameState.ActiveEffects.Count; i++)
            {
                // Effects come last, above every tile and sprite in the scene.
                gameState.ActiveEffects[i].Draw(spriteBatch, cameraOffsetX, cameraOffsetY);
            }
        }

        /// <summary>
        /// The offset starts as the negated camera position. On an axis where the texture does not
        /// match the cell's pixel size, integer division by 4 makes the background scroll at a
        /// quarter of the tile speed; for example, a camera X of 250 gives -62. On an axis where
        /// the sizes match, the background moves with the tiles. The texture is then repeated once
        /// per world map unit the cell spans.
        /// </summary>
        private void DrawRepeatableParallax(SpriteBatch spriteBatch, WorldMapCell worldMapCell, Player player, Rectangle drawBounds)
        {
            Texture2D parallaxTexture = worldMapCell.ParallaxBackground;

            Rectangle backRect;

            // The cell's full size in pixels; an exact match with the texture on an axis keeps
            // full-speed scrolling on that axis.
            int worldMapWidth = worldMapCell.GetMaxTileX() * TileSet.DRAW_SIZE;
            int worldMapHeight = worldMapCell.GetMaxTileY() * TileSet.DRAW_SIZE;

            bool widthSame = worldMapWidth == parallaxTexture.Width;
            bool heightSame = worldMapHeight == parallaxTexture.Height;
            int offsetX = -drawBounds.X;
            int offsetY = -drawBounds.Y;

            if (!widthSame)
            {
                offsetX /= 4;
            }

            if (!heightSame)
            {
                offsetY /= 4;
            }

            for (int i = 0; i < worldMapCell.WorldMapWidth; i++)
            {
                for (int j = 0; j < worldMapCell.WorldMapHeight; j++)
                {
                    backRect = new Rectangle(offsetX + (i * worldMapCell.ParallaxBackground.Width), offsetY + (j * worldMapCell.ParallaxBackground.Height), worldMapCell.ParallaxBackground.Width, worldMapCell.ParallaxBackground.Height);
                    spriteBatch.Draw(worldMapCell.ParallaxBackground, backRect, Color.White);
                }
            }
        }

        public void Press()
        {
        }

        /// <summary>
        /// The state is advanced first, so the children and the music check see this frame's state.
        /// </summary>
        public void Update(long ticks)
        {
            gameState.Update(ticks);

            for (int i = 0; i < Controls.Count; i++)
            {
                IControl control = Controls[i];
                control.Update(ticks);
            }

            CheckForMusicChange();
        }

        /// <summary>
        /// A boss in the room takes precedence over the cell's own song. Playback is restarted only
        /// when the wanted song differs from the controller's BackgroundMusic, so moving between
        /// cells that share a song does not interrupt it. Storing the new song back on the
        /// controller makes the next frame see no change.
        /// </summary>
        private void CheckForMusicChange()
        {
            WorldMapCell worldMapCell = gameState.GetActiveWorldMapCell();
            Song currentSong = worldMapCell.Song;

            if (gameState.IsBossInRoom())
            {
                if (!bossSong.Equals(screenController.BackgroundMusic))
                {
                    MediaPlayer.Stop();
                    MediaPlayer.IsRepeating = true;
                    MediaPlayer.Play(bossSong);
                    screenController.BackgroundMusic = bossSong;
                }
            }
            else
            {
                if (!currentSong.Equals(screenController.BackgroundMusic))
                {
                    MediaPlayer.Stop();
                    MediaPlayer.IsRepeating = true;
                    MediaPlayer.Play(currentSong);
                    screenController.BackgroundMusic = currentSong;
                }
            }
        }
    }
}
