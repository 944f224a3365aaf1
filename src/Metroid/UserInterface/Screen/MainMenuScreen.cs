/*
 * A title screen with three save slots. Init rebuilds every control: a background panel, two title
 * labels, one button per slot (new game or load, depending on the slot preview), a half-width
 * Clear button beside each slot that holds a save, an Exit button and a label listing the
 * controls. Update limits how often Up/Down and Jump are accepted using two tick counters, presses
 * the selected button, and then updates every control so a press turns into an OnClick. The slot
 * handlers read the slot number from the button's CommandText. ActivateScreen starts the theme
 * music and calls Init again, so the slot buttons match the current saves.
 */
using GameResources.Factories;
using GameResources.Logic.Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using UserInterface.Control;

namespace UserInterface.Screen
{
    public class MainMenuScreen : IScreen
    {
        private readonly IScreenController screenController;
        /// <summary>
        /// Ticks since the selection last moved; it is reset to 0 only when Up or Down is acted on.
        /// </summary>
        private long lastMovementInput;
        /// <summary>
        /// Ticks since a Jump press was last accepted.
        /// </summary>
        private long lastActionInput;

        public ControlCollection Controls { get; }

        public MainMenuScreen(IScreenController screenController)
        {
            Controls = new ControlCollection();
            this.screenController = screenController;
            // Init needs the controller's GameContentManager and Resolution, so both must be ready
            // before this screen is built.
            Init();
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Draws in list order, so the panel added first ends up behind everything else.
            for(int i=0; i<Controls.Count; i++)
            {
                var control = Controls[i];
                control.Draw(spriteBatch);
            }
        }

        public void Update(long ticks)
        {
            var input = screenController.GetInputMap();

            // Both counters grow every frame whether or not a key is held, so the first input
            // after a pause is handled at once.
            lastActionInput += ticks;
            lastMovementInput += ticks;

            // Holding Up or Down moves the selection at most once every 1,200,000 ticks; Up wins
            // if both are held.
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
                    // IndexOfSelected gives a position in the whole list, so it can index Controls
                    // directly; it returns -1 when no selectable control is selected.
                    if(Controls.IndexOfSelected() != -1)
                    {
                        lastActionInput = 0;
                        // ActivateScreen copies LastKeyboardInputTicks into its counters, so
                        // zeroing it here makes a screen activated by this click start with both
                        // counters at 0.
                        screenController.LastKeyboardInputTicks = 0;
                        Controls[Controls.IndexOfSelected()].Press();
                    }
                }
            }

            // Updating every control advances the pressed button's timer and fires its OnClick.
            // DeleteGame rebuilds Controls inside this loop, and the index loop then carries on
            // over the rebuilt list.
            for(int i=0; i<Controls.Count; i++)
            {
                Controls[i].Update(ticks);
            }
        }

        public void ActivateScreen()
        {
            Song backgroundMusic = screenController.GameContentManager.SongRepository.GetContentByName("music\\theme");

            // Stops any song that is still playing before the theme replaces it.
            if(MediaPlayer.State == MediaState.Playing)
            {
                MediaPlayer.Stop();
            }
            screenController.BackgroundMusic = backgroundMusic;
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Play(backgroundMusic);

            // Starts both counters from the controller's shared value rather than from 0.
            lastMovementInput = screenController.LastKeyboardInputTicks;
            lastActionInput = screenController.LastKeyboardInputTicks;

            // Rebuilds the controls so slot text and handlers reflect saves made or cleared since
            // the screen was last built.
            Init();
        }

        private void Init()
        {
            var gameContentManager = screenController.GameContentManager;

            var buttonWidth = 220;
            var buttonHeight = 32;
            // The first row sits 32 px above the vertical centre; with a height of 576, startY is
            // 288 and the rows fall at 256, 304 and 352, with Exit at 400.
            var buttonY = -32;
            var buttonMargin = 48;
            var gameWidth = screenController.Resolution.GameWidth;
            var gameHeight = screenController.Resolution.GameHeight;
            var startY = gameHeight / 2;

            // Init runs from the constructor, from ActivateScreen and from DeleteGame, so the old
            // controls and their handlers are dropped first.
            Controls.Clear();

            Controls.Add(new Panel()
            {
                Location = new Rectangle(0, 0, gameWidth, gameHeight),
                Texture = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\bg-title")
            });

            Controls.Add(new Label()
            {
                Text = "Metroid",
                Font = gameContentManager.FontRepository.GetContentByName("fonts\\Title"),
                Location = new Rectangle((gameWidth - 400)/ 2, 40, 400, 100)
            });

            Controls.Add(new Label()
            {
                Text = "Crash Down",
                Font = gameContentManager.FontRepository.GetContentByName("fonts\\Normal"),
                Location = new Rectangle((gameWidth - 400) / 2, 90, 400, 100)
            });

            // A null preview turns the slot into a New Game button wired to NewGame; otherwise the
            // preview's ToString becomes the text and the button is wired to LoadGame.
            var gameLoader = new GameLoader(gameContentManager);
            var stateSlot1 = gameLoader.Preview(1);
            var stateSlot2 = gameLoader.Preview(2);
            var stateSlot3 = gameLoader.Preview(3);

            // This first slot button starts selected, so Jump works right after every rebuild; the
            // other buttons start unselected.
            Controls.Add(new Button()
            {
                Text = stateSlot1 == null ? "1 - New Game" : stateSlot1.ToString(),
                Location = new Rectangle((gameWidth - buttonWidth)/2, startY + buttonY, buttonWidth, buttonHeight),
                TextureNormal = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button"),
                TextureSelected = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-select"),
                TexturePressed = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-press"),
                Font = gameContentManager.FontRepository.GetContentByName("fonts\\Normal"),
                PressSound = gameContentManager.SoundEffectRepository.GetContentByName("soundeffects\\Samus Land"),
                IsSelected = true,
                CommandText = "1"
            });

            // Handlers are attached after Add through the last element of the list, which is the
            // button just added.
            if (stateSlot1 == null)
                ((Button)Controls[Controls.Count-1]).OnClick += NewGame;
            else
                ((Button)Controls[Controls.Count-1]).OnClick += LoadGame;
            
            // Clear buttons are added right after their slot button, so SelectNext visits slot 1,
            // Clear 1, slot 2 and so on through to Exit.
            if (stateSlot1 != null)
            {
                Controls.Add(new Button()
                {
                    Text = "Clear",
                    Location = new Rectangle((gameWidth - buttonWidth) / 2 + buttonWidth + buttonMargin/2, startY + buttonY, buttonWidth/2, buttonHeight),
                    TextureNormal = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button"),
                    TextureSelected = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-select"),
                    TexturePressed = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-press"),
                    Font = gameContentManager.FontRepository.GetContentByName("fonts\\Normal"),
                    PressSound = gameContentManager.SoundEffectRepository.GetContentByName("soundeffects\\Samus Land"),
                    IsSelected = false,
                    CommandText = "1"
                });
                ((Button)Controls[Controls.Count-1]).OnClick += DeleteGame;
            }

            Controls.Add(new Button()
            {
                Text = stateSlot2 == null ? "2 - New Game" : stateSlot2.ToString(),
                Location = new Rectangle((gameWidth - buttonWidth)/2, startY + buttonY + buttonMargin, buttonWidth, buttonHeight),
                TextureNormal = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button"),
                TextureSelected = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-select"),
                TexturePressed = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-press"),
                Font = gameContentManager.FontRepository.GetContentByName("fonts\\Normal"),
                PressSound = gameContentManager.SoundEffectRepository.GetContentByName("soundeffects\\Samus Land"),
                IsSelected = false,
                CommandText = "2"
            });

            if (stateSlot2 == null)
                ((Button)Controls[Controls.Count-1]).OnClick += NewGame;
            else
                ((Button)Controls[Controls.Count-1]).OnClick += LoadGame;
            
            if (stateSlot2 != null)
            {
                Controls.Add(new Button()
                {
                    Text = "Clear",
                    Location = new Rectangle((gameWidth - buttonWidth) / 2 + buttonWidth + buttonMargin / 2, startY + buttonY + buttonMargin, buttonWidth / 2, buttonHeight),
                    TextureNormal = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button"),
                    TextureSelected = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-select"),
                    TexturePressed = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-press"),
                    Font = gameContentManager.FontRepository.GetContentByName("fonts\\Normal"),
                    PressSound = gameContentManager.SoundEffectRepository.GetContentByName("soundeffects\\Samus Land"),
                    IsSelected = false,
                    CommandText = "2"
                });

                ((Button)Controls[Controls.Count-1]).OnClick += DeleteGame;
            }

            Controls.Add(new Button()
            {
                Text = stateSlot3 == null ? "3 - New Game" : stateSlot3.ToString(),
                Location = new Rectangle((gameWidth - buttonWidth)/2, startY + buttonY + buttonMargin*2, buttonWidth, buttonHeight),
                TextureNormal = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button"),
                TextureSelected = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-select"),
                TexturePressed = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-press"),
                Font = gameContentManager.FontRepository.GetContentByName("fonts\\Normal"),
                PressSound = gameContentManager.SoundEffectRepository.GetContentByName("soundeffects\\Samus Land"),
                IsSelected = false,
                CommandText = "3"
            });
            if (stateSlot3 == null)
                ((Button)Controls[Controls.Count-1]).OnClick += NewGame;
            else
                ((Button)Controls[Controls.Count-1]).OnClick += LoadGame;

            if (stateSlot3 != null)
            {
                Controls.Add(new Button()
                {
                    Text = "Clear",
                    Location = new Rectangle((gameWidth - buttonWidth) / 2 + buttonWidth + buttonMargin / 2, startY + buttonY + buttonMargin * 2, buttonWidth/2, buttonHeight),
                    TextureNormal = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button"),
                    TextureSelected = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-select"),
                    TexturePressed = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-press"),
                    Font = gameContentManager.FontRepository.GetContentByName("fonts\\Normal"),
                    PressSound = gameContentManager.SoundEffectRepository.GetContentByName("soundeffects\\Samus Land"),
                    IsSelected = false,
                    CommandText = "3"
                });
                ((Button)Controls[Controls.Count-1]).OnClick += DeleteGame;
            }

            // Exit keeps the constructor's empty CommandText; CloseGame does not read it.
            Controls.Add(new Button()
            {
                Text="Exit",
                Location = new Rectangle((gameWidth-buttonWidth)/2, startY + buttonY + buttonMargin*3, buttonWidth, buttonHeight),
                TextureNormal = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button"),
                TextureSelected = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-select"),
                TexturePressed = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-press"),
                PressSound = gameContentManager.SoundEffectRepository.GetContentByName("soundeffects\\Samus Land"),
                Font = gameContentManager.FontRepository.GetContentByName("fonts\\Normal")
            });
            ((Button)Controls[Controls.Count-1]).OnClick += CloseGame;

            Controls.Add(new Label()
            {
                Font = gameContentManager.FontRepository.GetContentByName("fonts\\Normal"),
                Text = "Controls\n--------\n\nShoot = W\nJump = X\nMove = Arrows\nChange Weapon = A\nAim Up = Z\nAim Down = C\nMenu = Escape\nAccept = X\nToggle Fullscreen = ~",
                Location = new Rectangle(0,350, 350, 200)
            });
        }

        private void NewGame(object sender)
        {
            var button = (Button)sender;
            // Only slot and Clear buttons, whose CommandText is "1", "2" or "3", are wired to
            // handlers that parse it.
            var slot = int.Parse(button.CommandText);

            var gameStateFactory = new GameStateFactory(screenController.GameContentManager);
            screenController.GameState = gameStateFactory.CreateNew();
            // The chosen slot is stored on the fresh state before the Story screen opens.
            screenController.GameState.GameSlot = slot;
            screenController.ChangeScreen(ScreenType.Story);
        }

        private void LoadGame(object sender)
        {
            var button = (Button)sender;
            var slot = int.Parse(button.CommandText);
            var gameLoader = new GameLoader(screenController.GameContentManager);
            // Replaces the controller's state with the slot's saved game and goes straight to the
            // Game screen, without the Story screen.
            screenController.GameState = gameLoader.Load(slot);
            screenController.ChangeScreen(ScreenType.Game);
        }

        private void DeleteGame(object sender)
        {
            var button = (Button)sender;
            var slot = int.Parse(button.CommandText);
            var gameDeleter = new GameDeleter();
            gameDeleter.Delete(slot);
            // The rebuild turns the cleared slot into a New Game button, removes its Clear button
            // and puts the selection back on the first slot.
            Init();
        }

        private void CloseGame(object sender)
        {
            screenController.Exit();
        }
    }
}
