using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace UserInterface.Core
{
    /// <summary>
    ///     Controls how the screen is viewed
    /// </summary>
    public interface IResolution
    {
        /// <summary>
        ///     Current width of the window
        /// </summary>
        int ActualWidth { get; set; }

        /// <summary>
        ///     Current height of the window
        /// </summary>
        int ActualHeight { get; set; }

        /// <summary>
        ///     Width of the game screen
        /// </summary>
        int GameWidth { get; set; }

        /// <summary>
        ///     Height of the game screen
        /// </summary>
        int GameHeight { get; set; }

        /// <summary>
        ///     Gets the viewport defining the drawable area of the game
        /// </summary>
        Viewport Viewport { get; }

        /// <summary>
        ///     Matrix used to invert the coordinates of forming the screen
        /// </summary>
        Matrix InvertMatrix { get; }

        /// <summary>
        ///     Transformation matrix
        /// </summary>
        Matrix TransformationMatrix { get; }

        /// <summary>
        ///     Updates the transformation matrix
        /// </summary>
        void Update();
    }
}
