/*
 * Draws a menu button in one of three looks (normal, selected or pressed) with its text, and turns
 * a press into a delayed click. Press starts a timer and plays the press sound. Update adds each
 * frame's ticks to that timer while the button is pressed; once the total passes 4,000,000 it
 * clears the pressed state and raises OnClick. A handler therefore runs only after the pressed
 * texture has been shown for a while. Setting Location also caches the text position, which reads
 * Text, so Text must already be set by then.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
namespace UserInterface.Control
{ 
    public class Button : IControl
    {
        public delegate void GameEventHandler(object sender);

        private Vector2 textLocation;
        /// <summary>
        /// True from Press until Update sees the delay run out; while it is true, further presses
        /// are ignored and Draw uses TexturePressed.
        /// </summary>
        private bool isPressed;
        /// <summary>
        /// Ticks added up since the latest accepted Press; Update compares this against the click
        /// delay.
        /// </summary>
        private long timePressed;
        private Rectangle location;

        public IList<IControl> Controls { get; }
        public event GameEventHandler OnClick;
        public SpriteFont Font { get; set; }
        public string Text { get; set; }
        public Texture2D TexturePressed { get; set; }
        public Texture2D TextureNormal { get; set; }
        public Texture2D TextureSelected { get; set; }
        public SoundEffect PressSound { get; set; }
        public bool IsSelected { get; set; }
        public bool IsSelectable { get; }
        public string CommandText { get; set; }

        public Button()
        {
            Controls = new List<IControl>();
            isPressed = false;
            IsSelectable = true;
            CommandText = "";
        }

        public Rectangle Location
        {
            get => location;
            set
            {
                location = value;
                // The text position is computed only here, so changing Text or Font later leaves
                // the text where it was.
                textLocation = GetBestTextLocation();
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Texture2D texture = null;
            // The pressed look takes priority over the selected look.
            if (isPressed)
                texture = TexturePressed;
            else if (IsSelected)
                texture = TextureSelected;
            else
                texture = TextureNormal;


            spriteBatch.Draw(texture, Location, Color.White);
            spriteBatch.DrawString(Font, Text, textLocation, Color.Black);
        }

        public void Update(long ticks)
        {
            if(isPressed)
            {
                timePressed += ticks;
                // OnClick is raised here rather than in Press, and isPressed is cleared first, so
                // a handler that calls Press again starts a fresh press.
                if(timePressed > 4000000)
                {
                    isPressed = false;
                    OnClick?.Invoke(this);
                }
            }
        }

        public void Press()
        {
            // A second press during the delay neither restarts the timer nor replays the sound.
            if (!isPressed)
            {
                timePressed = 0;
                isPressed = true;
                PressSound?.Play();
            }
        }

        private Vector2 GetBestTextLocation()
        {
            var location = new Vector2(Location.X, Location.Y);
            location.Y += 8;
            // Offsets by a fixed 8 pixels per character, not by the font's measured width; for
            // example, a width of 220 with Text "Exit" gives X + 110 - 32 = X + 78.
            location.X += Location.Width / 2 - Text.Length * 8;
            return location;
        }
    }
}
