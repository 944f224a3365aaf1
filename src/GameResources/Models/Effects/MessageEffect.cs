/*
 * A notice with an optional icon, drawn at a fixed place on the screen. Update counts its
 * lifetime, and Draw sizes a black box to the measured text. Player adds one when it picks up an
 * item that has a message.
 */
using GameResources.Manager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameResources.Models.Effects
{
    // A message shown in a box at the top of the screen for a few seconds.
    public class MessageEffect : IEffect
    {
        private const int SCREEN_CENTER_X = 512;

        private readonly Texture2D backgroundTexture;
        private readonly SpriteFont font;
        private readonly string message;
        private readonly Texture2D texture;
        private long displayTime;

        public bool IsExpired { get; set; }

        public MessageEffect(IGameContentManager gameContentManager, string message, Texture2D texture)
        {
            backgroundTexture = gameContentManager.TextureRepository.GetContentByName("textures\\white");
            font = gameContentManager.FontRepository.GetContentByName("fonts\\Normal");
            this.message = message;
            this.texture = texture;
            displayTime = 0;
            IsExpired = false;
        }

        public void Update(long ticks)
        {
            displayTime += ticks;
            if (displayTime >= 30000000) IsExpired = true; //3 seconds
        }

        public void Draw(SpriteBatch spriteBatch, long dx, long dy)
        {
            var textSize = font.MeasureString(message);
            // Example: a 200-pixel message with an icon gives a width of 200+40+16 = 256 and x =
            // 512-128 = 384. The box has 8 pixels of padding on each side, the 32-pixel icon sits
            // at x+8, and the text starts 40 pixels after that.
            var textureSize = texture == null ? 0 : 40;
            var width = (int)textSize.X + textureSize + 16;
            var x = SCREEN_CENTER_X - width / 2;

            // The white texture tinted black draws a solid black box. dx and dy go unused, so the
            // box does not scroll with the view.
            spriteBatch.Draw(backgroundTexture, new Rectangle(x, 120, width, (int)textSize.Y + 16), Color.Black);
            if (texture != null)
                spriteBatch.Draw(texture, new Rectangle(x + 8, 128, 32, 32), Color.White);
            spriteBatch.DrawString(font, message, new Vector2(x + 8 + textureSize, 128), Color.White);
        }
    }
}
