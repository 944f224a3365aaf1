/*
 * Draws a container control that stretches its Texture over Location; Texture must be set before
 * Draw. Draw and Update do not visit the Controls list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace UserInterface.Control
{
    /// <summary>
    ///     Panel that can contain other controls
    /// </summary>
    public class Panel : IControl
    {
        public Panel()
        {
            Controls = new List<IControl>();
            IsSelectable = false;
        }

        public IList<IControl> Controls { get; }

        public Texture2D Texture { get; set; }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Texture, Location, Color.White);
        }

        public void Update(long ticks)
        {
        }

        public bool IsSelected { get; set; }
        public bool IsSelectable { get; }

        public Rectangle Location { get; set; }

        public void Press()
        {
        }
    }
}
