/*
 * An ending screen that types out a victory message one character at a time above a single Main
 * Menu button. Update accepts Up/Down and Jump at the same limited rate as the main menu and
 * reveals one more character every 500,000 ticks, stopping at the full length. Init runs only in
 * the constructor, so a later ActivateScreen only restarts the music and input counters; the
 * revealed text and the button are left as they were.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using UserInterface.Control;

namespace UserInterface.Screen
{
    public class VictoryScreen : IScreen
    {
        private readonly IScreenController screenController;
        /// <summary>
        /// Ticks since the selection last moved.
        /// </summary>
        private long lastMovementInput;
        /// <summary>
        /// Ticks since a Jump press was last accepted.
        /// </summary>
        private long lastActionInput;
        /// <summary>
        /// Ticks since the last character was revealed.
        /// </summary>
        private long lastStoryUpdate;
        private string storyString;
        /// <summary>
        /// How many characters of storyString are shown; it stays between 0 and storyString.Length.
        /// </summary>
        private int character;
        private SpriteFont storyFont;

        public ControlCollection Controls { get; }

        public VictoryScreen(IScreenController screenController)
        {
            Controls = new ControlCollection();
            this.screenController = screenController;
            Init();
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            for(int i=0; i<Controls.Count; i++)
            {
                var control = Controls[i];
                control.Draw(spriteBatch);
            }

            // Substring with the current count keeps the text from growing past what has been
            // revealed, and the count never goes past the length.
            spriteBatch.DrawString(storyFont, storyString.Substring(0, character), new Vector2(40, 40), Color.White);
        }

        public void Update(long ticks)
        {
            var input = screenController.GetInputMap();

            lastMovementInput += ticks;
            lastActionInput += ticks;
            lastStoryUpdate += ticks;

            if(lastMovementInput >= 1200000)
            {
                if(input.Up)
                {
                    Controls.SelectPrev();
                    lastMovementInput = 0;
                }
                else if(input.Down)
                {
                    Controls.SelectNext();
                    lastMovementInput = 0;
                }
            }

            if(lastActionInput >= 1200000)
            {
                if(input.Jump)
                {
                    if(Controls.IndexOfSelected() != -1)
                    {
                        lastActionInput = 0;
                        // ActivateScreen copies LastKeyboardInputTicks into its counters, so
                        // zeroing it here makes a screen activated by this press start with both
                        // counters at 0.
                        screenController.LastKeyboardInputTicks = 0;
                        Controls[Controls.IndexOfSelected()].Press();
                    }
                }
            }

            // At most one character is added per Update, so a frame longer than 500,000 ticks
            // still reveals only one; this also resets the counter and drops any extra ticks.
            if(lastStoryUpdate >= 500000)
            {
                character++;
                // Keeps the count capped so Substring stays inside the string once the whole text
                // is shown.
                if (character > storyString.Length)
                    character = storyString.Length;
                lastStoryUpdate = 0;
            }

            // This is where the button's press delay runs out and its OnClick fires.
            foreach (var control in Controls)
            {
                control.Update(ticks);
            }
        }

        public void ActivateScreen()
        {
            Song backgroundMusic = screenController.GameContentManager.SongRepository.GetContentByName("music\\sm-victory");

            if(MediaPlayer.State == MediaState.Playing)
            {
                MediaPlayer.Stop();
            }
            screenController.BackgroundMusic = backgroundMusic;
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Play(backgroundMusic);

            // The reveal position is not reset here, so showing the screen again continues from
            // where the text stood.
            lastMovementInput = screenController.LastKeyboardInputTicks;
            lastActionInput = screenController.LastKeyboardInputTicks;
        }

        private void Init()
        {
            var gameContentManager = screenController.GameContentManager;

            var buttonWidth = 220;
            var buttonHeight = 32;
            var gameWidth = screenController.Resolution.GameWidth;
            var gameHeight = screenController.Resolution.GameHeight;

            // Sits 40 px in from the bottom-right corner; for a 1024x576 game it lands at (764,
            // 504). Its CommandText is left at the empty default.
            Controls.Add(new Button()
            {
                Text = "Main Menu",
                Location = new Rectangle(gameWidth -buttonWidth - 40, gameHeight - buttonHeight - 40, buttonWidth, buttonHeight),
                TextureNormal = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button"),
                TextureSelected = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-select"),
                TexturePressed = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-press"),
                Font = gameContentManager.FontRepository.GetContentByName("fonts\\Normal"),
                PressSound = gameContentManager.SoundEffectRepository.GetContentByName("soundeffects\\Samus Land"),
                IsSelected = true
            });
            ((Button)Controls[Controls.Count-1]).OnClick += MainMenu;

            // The story text starts fully hidden, at character 0.
            storyFont = gameContentManager.FontRepository.GetContentByName("fonts\\Normal");
            character = 0;
            storyString = "";
            storyString += "YOU DID IT! CONGRATULATIONS!\n\n";
            storyString += "SAMUS RETURNED BACK TO GALACTIC CIVILIZATION!\n\n";
            // Extra blank lines push the closing message further down the screen.
            storyString += "\n\n";
            storyString += "\n\n";
            storyString += "MISSION SUCCESSFUL! SEE YOU NEXT TIME!\n\n";
        }

        private void MainMenu(object sender)
        {
            // Handler for the Main Menu button; it fires from the control update loop once the
            // press delay has passed.
            screenController.ChangeScreen(ScreenType.MainMenu);
        }
    }
}
