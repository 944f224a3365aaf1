using GameResources.Manager;
using GameResources.Models.Game;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using UserInterface.Core;

namespace UserInterface.Screen
{
    /// <summary>
    ///     Controls which screen is displayed at which time
    /// </summary>
    public interface IScreenController
    {
        /// <summary>
        ///     Sprite batch for rendering
        /// </summary>
        SpriteBatch SpriteBatch { get; }

        /// <summary>
        ///     Current resolution
        /// </summary>
        IResolution Resolution { get; }

        /// <summary>
        ///     Current background music
        /// </summary>
        Song BackgroundMusic { get; set; }

        /// <summary>
        ///     Last time an input was registered from the user
        /// </summary>
        long LastKeyboardInputTicks { get; set; }

        /// <summary>
        ///     Content manager
        /// </summary>
        IGameContentManager GameContentManager { get; set; }

        /// <summary>
        ///     Global game state
        /// </summary>
        GameState GameState { get; set; }

        /// <summary>
        ///     Exits the game
        /// </summary>
        void Exit();

        /// <summary>
        ///     Changes the screen to the type specified
        /// </summary>
        /// <param name="screenType">new screen</param>
        void ChangeScreen(ScreenType screenType);

        /// <summary>
        ///     Gets the key map
        /// </summary>
        /// <returns>key map</returns>
        InputMap GetInputMap();
    }
}
