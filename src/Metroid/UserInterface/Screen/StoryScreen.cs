/*
 * Shows a story that appears one character at a time above a Start button, which switches to the
 * game screen. Update adds the elapsed ticks to two timers: one limits how often a Jump press is
 * accepted, the other paces the text. ActivateScreen restarts the text and seeds the press timer
 * from the controller's last-input ticks, so the press delay carries on from the previous screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using UserInterface.Control;

namespace UserInterface.Screen
{
    public class StoryScreen : IScreen
    {
        private readonly IScreenController screenController;
        /// <summary>
        /// Ticks since the last accepted Jump press, seeded from the controller on activation.
        /// </summary>
        private long lastActionInput;
        private long lastStoryUpdate;
        private string storyString;
        /// <summary>
        /// Number of story characters drawn. It is kept between 0 and the story length so that
        /// Substring in Draw stays in range.
        /// </summary>
        private int character;
        private SpriteFont storyFont;

        public ControlCollection Controls { get; }

        public StoryScreen(IScreenController screenController)
        {
            Controls = new ControlCollection();
            this.screenController = screenController;
            Init();
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            for(int i=0; i<Controls.Count; i++)
            {
                Controls[i].Draw(spriteBatch);
            }

            spriteBatch.DrawString(storyFont, storyString.Substring(0, character), new Vector2(40, 40), Color.White);
        }

        public void Update(long ticks)
        {
            var input = screenController.GetInputMap();

            lastActionInput += ticks;
            lastStoryUpdate += ticks;

            // A Jump press counts only after 1200000 ticks since the last accepted one, and the
            // shared controller timer is zeroed as well.
            if(lastActionInput >= 1200000 && input.Jump)
            {
                lastActionInput = 0;
                screenController.LastKeyboardInputTicks = 0;
                // Presses the selected control, which here is the Start button.
                Controls[Controls.IndexOfSelected()].Press();
            }

            // Resetting to 0 instead of subtracting drops leftover ticks: with 600000 ticks per
            // update, still only one character appears per update.
            if(lastStoryUpdate >= 500000)
            {
                character++;
                if (character > storyString.Length)
                    character = storyString.Length;
                lastStoryUpdate = 0;
            }

            foreach (var control in Controls)
            {
                control.Update(ticks);
            }
        }

        public void ActivateScreen()
        {
            lastActionInput = screenController.LastKeyboardInputTicks;
            character = 0;
        }

        private void Init()
        {
            var gameContentManager = screenController.GameContentManager;

            var buttonWidth = 220;
            var buttonHeight = 32;
            var gameWidth = screenController.Resolution.GameWidth;
            var gameHeight = screenController.Resolution.GameHeight;

            // The button sits 40 pixels from the bottom-right corner; a game width of 1280 gives x
            // = 1280 - 220 - 40 = 1020.
            Controls.Add(new Button()
            {
                Text = "Start",
                Location = new Rectangle(gameWidth - buttonWidth - 40, gameHeight - buttonHeight - 40, buttonWidth, buttonHeight),
                TextureNormal = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button"),
                TextureSelected = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-select"),
                TexturePressed = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-press"),
                Font = gameContentManager.FontRepository.GetContentByName("fonts\\Normal"),
                PressSound = gameContentManager.SoundEffectRepository.GetContentByName("soundeffects\\Samus Land"),
                IsSelected = true
            });
            ((Button)Controls[Controls.Count-1]).OnClick += StartGame;

            storyFont = gameContentManager.FontRepository.GetContentByName("fonts\\Normal");
            storyString = "";
            storyString += "THE LAST METROID WAS IN CAPTIVITY...\n\n";
            storyString += "ON HER WAY BACK TO THE GALACTIC FEDERATION, SAMUS'S\n";
            storyString += "GUNSHIP WAS STRUCK BY A METEOR STORM AND CRASHED\n";
            storyString += "ON AN UNKNOWN PLANET.\n\n";
            storyString += "HER SUIT LOST EVERY UPGRADE IN THE CRASH.\n\n";
            storyString += "FIND THEM AGAIN, DEFEAT WHAT GUARDS THIS PLANET\n";
            storyString += "AND REACH THE WAY HOME!\n\n";
        }

        private void StartGame(object sender)
        {
            screenController.ChangeScreen(ScreenType.Game);
        }
    }
}
