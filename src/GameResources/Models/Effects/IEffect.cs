/*
 * Visual effect contract: advanced by ticks, drawn with dx and dy, and flagged once expired.
 */
using Microsoft.Xna.Framework.Graphics;

namespace GameResources.Models.Effects
{
    public interface IEffect
    {
        void Update(long ticks);
        void Draw(SpriteBatch spriteBatch, long dx, long dy);
        bool IsExpired { get; set; }
    }
}
