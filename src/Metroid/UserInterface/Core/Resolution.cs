/*
 * Fits a fixed-size game drawing area into the window, keeping its aspect ratio and leaving black
 * bars around it. Set GameWidth, GameHeight, ActualWidth and ActualHeight, then call Update.
 * Update resizes the back buffer (only when windowed), clears the whole window to black, and sets
 * a centred viewport with the game's aspect ratio. It then builds TransformationMatrix, which
 * scales game coordinates into that viewport, and InvertMatrix, which maps them back. The order of
 * these steps matters: the scale matrix reads the viewport that CreateGameViewPort has just set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace UserInterface.Core
{
    public class Resolution : IResolution
    {
        public static readonly int RESOLUTION_X = 1024;
        public static readonly int RESOLUTION_Y = 576;

        private readonly GraphicsDeviceManager graphicsDeviceManager;

        public Matrix InvertMatrix { get; private set; }
        public Matrix TransformationMatrix { get; private set; }

        public int GameHeight { get; set; }
        public int GameWidth { get; set; }

        public int ActualHeight { get; set; }
        public int ActualWidth { get; set; }

        public Viewport Viewport
        {
            get
            {
                return graphicsDeviceManager.GraphicsDevice.Viewport;
            }
        }

        public Resolution(GraphicsDeviceManager graphicsDeviceManager)
        {
            this.graphicsDeviceManager = graphicsDeviceManager;
        }

        public void Update()
        {
            ApplyResolutionSettings();
            ResetViewPort();
            CreateGameViewPort();
            RecreateScaleMatrix();
        }

        private void ApplyResolutionSettings()
        {
            // In full screen the preferred sizes are left alone, so the viewport steps work from
            // whatever back buffer size is already set.
            if (!graphicsDeviceManager.IsFullScreen)
            {
                graphicsDeviceManager.PreferredBackBufferWidth = ActualWidth;
                graphicsDeviceManager.PreferredBackBufferHeight = ActualHeight;
                graphicsDeviceManager.ApplyChanges();
            }
        }

        private void RecreateScaleMatrix()
        {
            if (graphicsDeviceManager == null)
                return;

            // Example: a 1024x576 game shown in a 1280x720 viewport scales by 1.25 on both axes;
            // the Z scale stays 1.
            TransformationMatrix = Matrix.CreateScale((float)graphicsDeviceManager.GraphicsDevice.Viewport.Width / GameWidth, (float)graphicsDeviceManager.GraphicsDevice.Viewport.Height / GameHeight, 1f);
            InvertMatrix = Matrix.Invert(TransformationMatrix);
        }

        private void ResetViewPort()
        {
            var viewport = new Viewport
            {
                X = 0,
                Y = 0,
                Width = ActualWidth,
                Height = ActualHeight
            };
            graphicsDeviceManager.GraphicsDevice.Viewport = viewport;
            // Clears while the viewport still spans the whole window, so the bars outside the game
            // area end up black.
            graphicsDeviceManager.GraphicsDevice.Clear(Color.Black);
        }

        private float GetVirtualAspectRatio()
        {
            return (float)GameWidth / GameHeight;
        }

        private void CreateGameViewPort()
        {
            var targetAspectRatio = GetVirtualAspectRatio();
            var width = graphicsDeviceManager.PreferredBackBufferWidth;
            // Fits by width first, and the + .5f rounds to the nearest pixel; for example,
            // 1024x576 in a 1280x1024 buffer gives height 720, which fits, so the viewport is
            // 1280x720 at Y = 512 - 360 = 152.
            var height = (int)(width / targetAspectRatio + .5f);

            // If the window is too wide for the full height: a 1920x900 buffer gives height 1080,
            // which is too tall, so height becomes 900 and width 1600, centred at X = 960 - 800 =
            // 160.
            if (height > graphicsDeviceManager.PreferredBackBufferHeight)
            {
                height = graphicsDeviceManager.PreferredBackBufferHeight;
                width = (int)(height * targetAspectRatio + .5f);
            }

            var viewport = new Viewport
            {
                X = (graphicsDeviceManager.PreferredBackBufferWidth / 2) - (width / 2),
                Y = (graphicsDeviceManager.PreferredBackBufferHeight / 2) - (height / 2),
                Width = width,
                Height = height,
                MinDepth = 0,
                MaxDepth = 1
            };

            graphicsDeviceManager.GraphicsDevice.Viewport = viewport;
        }
    }
}
