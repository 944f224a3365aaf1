/*
 * Creates a GameEngine and passes control to its Run method, with the main thread marked
 * single-threaded apartment.
 */
using System;

namespace Metroid
{
    public static class Program
    {
        /// <summary>
        /// Main entry point.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            GameEngine gameEngine = new GameEngine();
            gameEngine.Run();
        }
    }
}
