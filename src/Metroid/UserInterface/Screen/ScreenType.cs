namespace UserInterface.Screen
{
    /// <summary>
    ///     Screen types
    /// </summary>
    public enum ScreenType
    {
        /// <summary>
        ///     Screen is the main menu
        /// </summary>
        MainMenu,

        /// <summary>
        ///     Screen is the game
        /// </summary>
        Game,

        /// <summary>
        ///     Screen is the in game menu
        /// </summary>
        GameMenu,

        /// <summary>
        ///     Screen is the game over screen
        /// </summary>
        GameOver,

        /// <summary>
        ///     Screen displays the game story
        /// </summary>
        Story,

        /// <summary>
        ///     Screen is the victory screen
        /// </summary>
        Victory
    }
}
