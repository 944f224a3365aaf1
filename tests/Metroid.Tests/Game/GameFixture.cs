using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GameResources.Factories;
using GameResources.Models.Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using UserInterface.Screen;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Metroid.Tests.Game
{
    // MonoGame allows one Game at a time: the game's tests share one GameEngine, run a frame at a time.
    public class GameFixture : IDisposable
    {
        /// <summary>
        /// This is the time passed to GameState.Update for one frame in Run; frame counts in the
        /// tests count these steps.
        /// </summary>
        public const long FRAME = 166666;

        public GameEngine Engine { get; }

        public GameFixture()
        {
            // Save slots go to a folder of this test run, not the user's.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "metroid-tests-" + Guid.NewGuid()));
            // One update a frame, however slow the machine: key presses last as many updates as frames.
            Engine = new GameEngine();
            Engine.MaxElapsedTime = Engine.TargetElapsedTime;
            // The first RunOneFrame initializes the game and loads its content before any test
            // runs.
            Engine.RunOneFrame();
        }

        public void Dispose()
        {
            Engine.Dispose();
        }

        /// <summary>
        /// This reads the engine's private activeScreen field, so renaming that field makes it
        /// throw at run time.
        /// </summary>
        public ScreenType ActiveScreen => (ScreenType)typeof(GameEngine).GetField("activeScreen", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Engine);

        // Holds these keys down, as the player would, until the next call.
        public static void Hold(params Keys[] keys)
        {
            // This calls MonoGame's non-public Keyboard.SetKeys, so the engine's next frames see
            // these keys as held. Passing no keys releases them all.
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new List<Keys>(keys) });
        }

        public void Frames(int count)
        {
            for (var i = 0; i < count; i++) Engine.RunOneFrame();
        }

        /// <summary>
        /// Three held frames make one press. The released frames then let the screen act on it
        /// before the caller checks.
        /// </summary>
        public void Press(Keys key, int frames = 40)
        {
            Hold(key);
            Frames(3);
            Hold();
            Frames(frames);
        }

        // Draws with the game's sprite batch on a clear picture of the game's size; returns its pixels.
        public Color[] Render(Action<SpriteBatch> draw)
        {
            // The target is 1024 by 576, so pixel (x, y) is at index y * 1024 + x.
            using var target = new RenderTarget2D(Engine.GraphicsDevice, 1024, 576);
            Engine.GraphicsDevice.SetRenderTarget(target);
            Engine.GraphicsDevice.Clear(Color.Transparent);
            Engine.SpriteBatch.Begin();
            draw(Engine.SpriteBatch);
            Engine.SpriteBatch.End();
            // Drawing goes back to the back buffer before reading, so later game drawing does not
            // land in this target, which is disposed on return.
            Engine.GraphicsDevice.SetRenderTarget(null);
            var pixels = new Color[1024 * 576];
            target.GetData(pixels);
            return pixels;
        }

        public GameState NewGame()
        {
            // Each call makes a fresh state, not the engine's. A test sets Engine.GameState itself
            // when screens should see it.
            return new GameStateFactory(Engine.GameContentManager).CreateNew();
        }

        // Runs the game state alone, frame by frame, with the given keys held.
        public static void Run(GameState gameState, int frames, InputMap inputMap = null)
        {
            // One input map serves all the frames; with none, every key is released. The map stays
            // on the player after Run returns.
            gameState.Player.InputMap = inputMap ?? new InputMap();
            for (var i = 0; i < frames; i++) gameState.Update(FRAME);
        }
    }

    /// <summary>
    /// Binds the "Game" collection to one shared GameFixture.
    /// </summary>
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
