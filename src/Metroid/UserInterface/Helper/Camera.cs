/*
 * Works out which pixel rectangle of the current map cell should be drawn: a screen-sized window
 * centred on Position and pushed back inside the cell's edges. WorldMapCell and Position both
 * start null and must be set before GetDrawBounds is called.
 */
using GameResources.Models.World;
using Microsoft.Xna.Framework;
using RawResources.Models;

namespace UserInterface.Helper
{
    public class Camera
    {
        public WorldMapCell WorldMapCell { get; set; }
        public WorldPosition Position { get; set; }
        public Rectangle Resolution { get; set; }

        public Camera()
        {
            WorldMapCell = null;
            Position = null;
            Resolution = new Rectangle();
        }

        public Rectangle GetDrawBounds()
        {
            var maxWidth = WorldMapCell.GetMaxTileX();
            var maxHeight = WorldMapCell.GetMaxTileY();
            // Tile counts multiplied by TileSet.DRAW_SIZE give the cell's size in pixels.
            var maxWidthDraw = maxWidth * TileSet.DRAW_SIZE;
            var maxHeightDraw = maxHeight * TileSet.DRAW_SIZE;

            // When the cell is exactly screen-sized, the whole cell is the view.
            if (maxWidthDraw == Resolution.Width && maxHeightDraw == Resolution.Height)
            {
                return new Rectangle(0,0,maxWidthDraw,maxHeightDraw);
            } else
            {
                // Calculate Draw Bounds
                var left = (int)Position.PositionX - Resolution.Width / 2;
                var top = (int)Position.PositionY - Resolution.Height / 2;
                var right = left + Resolution.Width;
                var bottom = top + Resolution.Height;

                // Shifts the window back instead of shrinking it, so its size stays equal to
                // Resolution; for example, a 2000-wide cell, a 1024-wide view and X 1900 give left
                // 1388 and right 2412, which shifts to left 976.
                if(right > maxWidthDraw)
                {
                    left -= right - maxWidthDraw;
                    right = maxWidthDraw;
                }
                if(bottom > maxHeightDraw)
                {
                    top -= bottom - maxHeightDraw;
                    bottom = maxHeightDraw;
                }

                // The left clamp runs after the right clamp, so a cell narrower than the view ends
                // up anchored at left 0.
                if(left < 0)
                {
                    right -= left;
                    left = 0;
                }

                if(top < 0)
                {
                    bottom -= top;
                    top = 0;
                }

                // Only left and top are used; right and bottom serve just the clamping, and the
                // size is always the Resolution size.
                return new Rectangle(left, top, Resolution.Width, Resolution.Height);
            }
        }
    }
}
