using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace UserInterface.Control
{
    /// <summary>
    /// A drawable, updatable element of the user interface that may hold child controls. Whether it
    /// can be selected is read-only to callers, while its selected state and draw bounds can be set
    /// from outside.
    /// </summary>
    public interface IControl
    {
        /// <summary>
        ///     Updates the control
        /// </summary>
        /// <param name="ticks">Number of ticks since last execution</param>
        void Update(long ticks);

        /// <summary>
        ///     Draws the control
        /// </summary>
        /// <param name="spriteBatch">sprite batch for drawing</param>
        void Draw(SpriteBatch spriteBatch);

        /// <summary>
        ///     Child controls
        /// </summary>
        IList<IControl> Controls { get; }

        /// <summary>
        ///     Target draw bounds
        /// </summary>
        Rectangle Location { get; set; }

        /// <summary>
        ///     True if the control is selected false otherwise
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        ///     True if this is selectable false otherwise
        /// </summary>
        public bool IsSelectable { get; }

        /// <summary>
        ///     A method that is invoked when this control is pressed
        /// </summary>
        public void Press();
    }
}
