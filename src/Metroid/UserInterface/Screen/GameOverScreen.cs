/*
 * Shows the game-over screen: a title and one Main Menu button, with the theme song started on
 * repeat whenever the screen opens. Update uses the same timed Up/Down selection and Jump press as
 * the other menus, here with a 0.12 s delay for both. Pressing the button clears the shared
 * GameState and returns to the main menu.
 */
using GameResources.Manager;
using GameResources.Models.Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using UserInterface.Control;

namespace UserInterface.Screen
{
    public class GameOverScreen : IScreen
    {
        private readonly IScreenController screenController;

        /// <summary>
        /// Ticks since the last Up/Down move. A new move needs 1,200,000 ticks (0.12 s).
        /// </summary>
        private long lastMovementInput;
        /// <summary>
        /// Ticks since the last Jump press. This screen also uses 1,200,000 ticks here, not the 0.3
        /// s that the pause menu uses.
        /// </summary>
        private long lastActionInput;

        public ControlCollection Controls { get; }

        public GameOverScreen(IScreenController screenController)
        {
            Controls = new ControlCollection();

            this.screenController = screenController;
            Init();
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
            var inputMap = screenController.GetInputMap();

            lastMovementInput += ticks;
            lastActionInput += ticks;

            if (lastMovementInput >= 1200000)
            {
                if (inputMap.Up)
                {
                    Controls.SelectPrev();
                    lastMovementInput = 0;
                }
                else if (inputMap.Down)
                {
                    Controls.SelectNext();
                    lastMovementInput = 0;
                }
            }

            if (lastActionInput >= 1200000)
            {
                if (inputMap.Jump)
                {
                    // Presses only when some control is selected. An index of -1 leaves the timers
                    // running.
                    if (Controls.IndexOfSelected() != -1)
                    {
                        lastActionInput = 0;
                        // Zeroing the shared counter makes the next screen seed its timers from
                        // zero and wait its full delay.
                        screenController.LastKeyboardInputTicks = 0;

                        Controls[Controls.IndexOfSelected()].Press();
                    }
                }
            }

            foreach (IControl control in Controls)
            {
                control.Update(ticks);
            }
        }

        public void ActivateScreen()
        {
            // Any song already playing is stopped first. The theme then loops, and it is stored as
            // BackgroundMusic so other code can see what is playing.
            Song song = screenController.GameContentManager.SongRepository.GetContentByName("music\\theme");

            if (MediaPlayer.State == MediaState.Playing)
            {
                MediaPlayer.Stop();
            }

            screenController.BackgroundMusic = song;
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Play(song);

            // Seeding from the shared counter delays input after arrival by however much of the
            // threshold is still left.
            lastMovementInput = screenController.LastKeyboardInputTicks;
            lastActionInput = screenController.LastKeyboardInputTicks;
        }

        private void Init()
        {
            var gameContentManager = screenController.GameContentManager;

            var buttonWidth = 220;
            var buttonHeight = 32;
            var buttonY = -32;
            var buttonOffsetY = 48;
            var screenWidth = screenController.Resolution.GameWidth;
            var screenHeight = screenController.Resolution.GameHeight;
            // The button's y is GameHeight / 2 − 32 + 48. For a game height of 720 that gives 360
            // − 32 + 48 = 376.
            var buttonOffsetScreenY = (screenHeight / 2);

            Controls.Add(new Label()
            {
                Text = "Game Over",
                Font = gameContentManager.FontRepository.GetContentByName("fonts\\Title"),
                Location = new Rectangle((screenWidth - 400) / 2, 40, 400, 100),
            });

            Controls.Add(new Button()
            {
                Text = "Main Menu",
                Location = new Rectangle((screenWidth - buttonWidth) / 2, buttonOffsetScreenY + buttonY + buttonOffsetY, buttonWidth, buttonHeight),
                TextureNormal = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button"),
                TextureSelected = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-select"),
                TexturePressed = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-press"),
                Font = gameContentManager.FontRepository.GetContentByName("fonts\\Normal"),
                PressSound = gameContentManager.SoundEffectRepository.GetContentByName("soundeffects\\Samus Land"),
                IsSelected = true,

                CommandText = "2"
            });

            ((Button)Controls[^1]).OnClick += MainMenu;
        }

        private void MainMenu(object sender)
        {
            // Dropping the state ends the lost game before the main menu opens.
            screenController.GameState = null;
            screenController.ChangeScreen(ScreenType.MainMenu);
        }
    }
}
