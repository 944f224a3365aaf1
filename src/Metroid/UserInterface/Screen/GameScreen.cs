/*
 * Hosts the running game as a single full-area GameViewer that is bound to the shared GameState.
 * Each frame, Update first checks for no state, death, victory and an Escape press. Any of these
 * that applies ends the frame early or switches screens; otherwise the frame's input map goes to
 * the player and the viewer is updated.
 */
using GameResources.Manager;
using Microsoft.Xna.Framework.Graphics;
using UserInterface.Control;

namespace UserInterface.Screen
{
    public class GameScreen : IScreen
    {
        private readonly IScreenController screenController;
        private GameViewer gameViewer;

        public ControlCollection Controls { get; set; }

        public GameScreen(IScreenController screenController)
        {
            Controls = new ControlCollection();

            this.screenController = screenController;
            Init();
        }

        private void Init()
        {
            gameViewer = new GameViewer(screenController.GameContentManager, screenController)
            {
                Location = new Microsoft.Xna.Framework.Rectangle(0, 0, screenController.Resolution.GameWidth, screenController.Resolution.GameHeight)
            };

            Controls.Add(gameViewer);
        }

        /// <summary>
        /// Rebinds the viewer to the current state, because a new game may have replaced it. The
        /// input held at this moment is passed to the player's IgnoreHeldKeys.
        /// </summary>
        public void ActivateScreen()
        {
            gameViewer.GameState = screenController.GameState;
            screenController.GameState?.Player.IgnoreHeldKeys(screenController.GetInputMap());
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < Controls.Count; i++)
            {
                var control = Controls[i];
                control.Draw(spriteBatch);
            }
        }

        public void Update(long ticks)
        {
            // With no GameState, for example after leaving to the main menu, nothing updates.
            if (screenController.GameState is null) return;

            // Checked before input, so a dead or winning game is not advanced for another frame
            // once the switch happens.
            if (screenController.GameState.Player.CharacterStats.Health <= 0)
            {
                screenController.ChangeScreen(ScreenType.GameOver);
                return;
            }

            if (screenController.GameState.IsVictory)
            {
                screenController.ChangeScreen(ScreenType.Victory);
                return;
            }

            var inputMap = screenController.GetInputMap();
            // Uses the engine's shared counter rather than a field of its own. After the menu
            // zeroes it on return, Escape is ignored for 0.3 s.
            if (screenController.LastKeyboardInputTicks >= 3000000)
            {
                if (inputMap.Escape)
                {
                    screenController.LastKeyboardInputTicks = 0;
                    screenController.ChangeScreen(ScreenType.GameMenu);
                    return;
                }
            }

            // The player takes its input from this property. Setting it before the viewer updates
            // means the game logic sees this frame's keys.
            screenController.GameState.Player.InputMap = inputMap;

            for (int i = 0; i < Controls.Count; i++)
            {
                var control = Controls[i];
                control.Update(ticks);
            }
        }
    }
}
