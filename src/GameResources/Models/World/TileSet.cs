/*
 * Describes one tile type: a texture, whether it can be passed through, and an optional animation
 * sequence of other TileSet entries. When a sequence exists, each Update call advances to the next
 * entry's texture.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework.Graphics;

namespace GameResources.Models.World
{
    public class TileSet
    {
        private int activeFrame;

        public int Key { get; set; }
        public Texture2D Texture { get; set; }
        public bool Passable { get; set; }
        public IList<TileSet> AnimationSequence { get; private set; }

        /// <summary>
        /// Shared pixel size of one tile, used across the world objects to turn tile coordinates
        /// into pixels.
        /// </summary>
        public static int DRAW_SIZE = 32;

        public TileSet()
        {
            AnimationSequence = new List<TileSet>();
            activeFrame = 0;
        }

        public Texture2D GetActiveTexture()
        {
            if(AnimationSequence.Count == 0)
            {
                return Texture;
            }
            else
            {
                return AnimationSequence[activeFrame].Texture;
            }
        }

        public void Update()
        {
            // Tiles without a sequence never change frame; otherwise the frame wraps to 0 after
            // the last entry.
            if (AnimationSequence.Count == 0) return;
            activeFrame++;
            if (activeFrame >= AnimationSequence.Count) activeFrame = 0;
        }
    }
}
