using Microsoft.Xna.Framework.Graphics;
using UserInterface.Control;

namespace UserInterface.Screen
{
    /// <summary>
    ///     Defines a screen
    /// </summary>
    public interface IScreen
    {
        /// <summary>
        ///     A collection of controls contained within this screen
        /// </summary>
        ControlCollection Controls { get; }

        /// <summary>
        ///     Draws the screen
        /// </summary>
        /// <param name="spriteBatch">sprite batch for drawing</param>
        void Draw(SpriteBatch spriteBatch);

        /// <summary>
        ///     Updates the screen
        /// </summary>
        /// <param name="ticks">the number of ticks since the last execution of ths method</param>
        void Update(long ticks);

        /// <summary>
        ///     Makes this screen the active screen
        /// </summary>
        void ActivateScreen();
    }
}
