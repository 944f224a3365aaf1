/*
 * Runs the MonoGame loop at a fixed 60 updates per second, with a window that switches between
 * 1920×1080 full screen and the game's native size. It keeps a Resolution object in step with the
 * window so that everything is drawn through one scaling matrix. Content is loaded first, then
 * every screen is built once and stored by ScreenType; only the active screen gets Update and
 * Draw. Screens call back through IScreenController to switch screens, read merged keyboard and
 * gamepad input, and share GameState and content. They also share LastKeyboardInputTicks, a
 * counter the engine advances each frame, to space out presses across screen changes.
 */
using GameResources.Manager;
using GameResources.Models.Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using RawResources.Manager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UserInterface.Core;
using UserInterface.Screen;

namespace Metroid
{
    public class GameEngine : Game, IScreenController
    {
        public GraphicsDeviceManager graphics;

        /// <summary>
        /// Ticks since the last full-screen toggle; it starts at 0, so the first toggle is accepted
        /// only after more than one second of game time.
        /// </summary>
        private long lastResolutionInputTicks;
        private bool fullScreen;

        /// <summary>
        /// Filled in Initialize. Any ScreenType that is not a key here makes ChangeScreen, Update
        /// and Draw throw.
        /// </summary>
        private IDictionary<ScreenType, IScreen> screens;
        private ScreenType activeScreen;

        public IResolution Resolution { get; }
        public SpriteBatch SpriteBatch { get; private set; }
        public Song BackgroundMusic { get; set; }
        public long LastKeyboardInputTicks { get; set; }

        public IGameContentManager GameContentManager { get; set; }
        public GameState GameState { get; set; }

        public GameEngine()
        {
            fullScreen = false;

            Content.RootDirectory = "Content/bin";
            Window.Title = "Metroid";
            MediaPlayer.Volume = 0.2f;
            SoundEffect.MasterVolume = 0.2f;

            IsFixedTimeStep = true;
            // TicksPerSecond is 10,000,000, so each step is 10,000,000 / 60 = 166,666 ticks
            // (integer division), about 16.7 ms.
            TargetElapsedTime = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);

            Window.AllowUserResizing = true;

            graphics = new GraphicsDeviceManager(this);

            // Game coordinates stay at RESOLUTION_X by RESOLUTION_Y. ChangeResolution later
            // supplies the real window size, and Resolution turns the two into the transform that
            // Draw uses.
            Resolution = new Resolution(graphics)
            {
                GameWidth = UserInterface.Core.Resolution.RESOLUTION_X,
                GameHeight = UserInterface.Core.Resolution.RESOLUTION_Y,
            };

            SetupGraphics();

            Window.ClientSizeChanged += Window_ClientSizeChanged;
        }

        /// <summary>
        /// Reads fullScreen and resizes the back buffer to match. ApplyChanges commits the change
        /// to the device, so callers must set fullScreen before calling this.
        /// </summary>
        private void SetupGraphics()
        {
            graphics.IsFullScreen = fullScreen;

            if (fullScreen)
            {
                graphics.PreferredBackBufferWidth = 1920;
                graphics.PreferredBackBufferHeight = 1080;
            }
            else
            {
                graphics.PreferredBackBufferWidth = UserInterface.Core.Resolution.RESOLUTION_X;
                graphics.PreferredBackBufferHeight = UserInterface.Core.Resolution.RESOLUTION_Y;
            }

            graphics.ApplyChanges();
        }

        private void Window_ClientSizeChanged(object sender, EventArgs e)
        {
            ChangeResolution();
        }

        /// <summary>
        /// base.Initialize runs LoadContent, so GameContentManager and SpriteBatch exist before the
        /// screens below are built. Each screen's constructor reads that content manager.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            screens = new Dictionary<ScreenType, IScreen>
            {
                [ScreenType.MainMenu] = new MainMenuScreen(this),
                [ScreenType.Game] = new GameScreen(this),
                [ScreenType.GameMenu] = new GameMenuScreen(this),
                [ScreenType.GameOver] = new GameOverScreen(this),
                [ScreenType.Story] = new StoryScreen(this),
                [ScreenType.Victory] = new VictoryScreen(this),
            };

            // Activating the main menu here means Update and Draw always find an entry for
            // activeScreen.
            ChangeScreen(ScreenType.MainMenu);
        }

        protected override void LoadContent()
        {
            SpriteBatch = new SpriteBatch(GraphicsDevice);

            // Raw content is resolved from the folder that holds the running assembly, with a
            // trailing separator so that relative paths can be appended directly.
            var rootDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar;
            IRawContentManager rawContentManager = new DefaultRawContentManager(rootDirectory);

            GameContentManager = new DefaultGameContentManager(Content, rawContentManager);

            // Applied again now that the graphics device exists, and then the Resolution transform
            // is recomputed from the actual client size.
            SetupGraphics();

            ChangeResolution();
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // Both counters grow by the real frame time. Menus and GameScreen compare
            // LastKeyboardInputTicks against thresholds such as 3,000,000 ticks (0.3 s) before
            // accepting a key.
            long elapsedTicks = gameTime.ElapsedGameTime.Ticks;
            lastResolutionInputTicks += elapsedTicks;
            LastKeyboardInputTicks += elapsedTicks;

            var inputMap = GetInputMap();
            if (inputMap.ScreenToggle)
            {
                // Debounce: a held toggle key flips the mode once and then waits more than
                // 10,000,000 ticks (1 s) before it can flip again.
                if (lastResolutionInputTicks > TimeSpan.TicksPerSecond)
                {
                    // The handler is detached so that the window resize caused by SetupGraphics
                    // does not call ChangeResolution halfway through the switch. ChangeResolution
                    // is called once explicitly instead, and the handler is then attached again.
                    Window.ClientSizeChanged -= Window_ClientSizeChanged;

                    fullScreen = !fullScreen;
                    SetupGraphics();
                    ChangeResolution();

                    Window.ClientSizeChanged += Window_ClientSizeChanged;

                    lastResolutionInputTicks = 0;
                    // Resetting the shared counter also makes the screens wait their full input
                    // delay after a toggle.
                    LastKeyboardInputTicks = 0;
                }
            }

            // The screen receives raw elapsed ticks, not GameTime. All screen timers count in 100
            // ns ticks.
            screens[activeScreen].Update(elapsedTicks);
        }

        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.Black);

            // PointClamp samples the nearest texel, so scaled pixel art is not blurred. The matrix
            // maps game-sized coordinates onto the current window.
            SpriteBatch.Begin(
                SpriteSortMode.Deferred,
                BlendState.AlphaBlend,
                SamplerState.PointClamp,
                null, null, null,
                Resolution.TransformationMatrix);

            screens[activeScreen].Draw(SpriteBatch);

            SpriteBatch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Copies the current client size into Resolution and has it recompute its transform. This
        /// runs on window resize, after loading, and after a mode toggle.
        /// </summary>
        private void ChangeResolution()
        {
            if (Resolution != null)
            {
                Resolution.ActualWidth = Window.ClientBounds.Width;
                Resolution.ActualHeight = Window.ClientBounds.Height;
                Resolution.Update();
            }
        }

        /// <summary>
        /// Sets the active screen before ActivateScreen runs, so a screen that switches again
        /// inside its activation wins.
        /// </summary>
        public void ChangeScreen(ScreenType screenType)
        {
            activeScreen = screenType;
            screens[activeScreen].ActivateScreen();
        }

        /// <summary>
        /// Samples the keyboard and player one's gamepad afresh on each call. Each action is true
        /// when its key, or any of its mapped buttons or thumbstick directions, is down.
        /// </summary>
        public InputMap GetInputMap()
        {
            var keyboardState = Keyboard.GetState();
            var gamePadState = GamePad.GetState(PlayerIndex.One);

            return new InputMap()
            {
                Up = keyboardState.IsKeyDown(Keys.Up) || gamePadState.IsButtonDown(Buttons.DPadUp) || gamePadState.IsButtonDown(Buttons.LeftThumbstickUp),
                Down = keyboardState.IsKeyDown(Keys.Down) || gamePadState.IsButtonDown(Buttons.DPadDown) || gamePadState.IsButtonDown(Buttons.LeftThumbstickDown),
                Left = keyboardState.IsKeyDown(Keys.Left) || gamePadState.IsButtonDown(Buttons.DPadLeft) || gamePadState.IsButtonDown(Buttons.LeftThumbstickLeft),
                Right = keyboardState.IsKeyDown(Keys.Right) || gamePadState.IsButtonDown(Buttons.DPadRight) || gamePadState.IsButtonDown(Buttons.LeftThumbstickRight),
                Jump = keyboardState.IsKeyDown(Keys.X) || gamePadState.IsButtonDown(Buttons.A),
                Shoot = keyboardState.IsKeyDown(Keys.W) || gamePadState.IsButtonDown(Buttons.X),
                AngleUp = keyboardState.IsKeyDown(Keys.Z) || gamePadState.IsButtonDown(Buttons.LeftShoulder),
                AngleDown = keyboardState.IsKeyDown(Keys.C) || gamePadState.IsButtonDown(Buttons.LeftTrigger),
                ChangeItem = keyboardState.IsKeyDown(Keys.A) || gamePadState.IsButtonDown(Buttons.B),
                Escape = keyboardState.IsKeyDown(Keys.Escape) || gamePadState.IsButtonDown(Buttons.Start),
                ScreenToggle = keyboardState.IsKeyDown(Keys.OemTilde) || gamePadState.IsButtonDown(Buttons.Back),
            };
        }
    }
}
