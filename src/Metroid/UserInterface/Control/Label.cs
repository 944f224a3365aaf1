/*
 * Draws a text control. The string is centred horizontally within Location and placed 16 pixels
 * below its top, and it can optionally be cropped to Location's width through TextHelper. The draw
 * position is recomputed whenever Text or Location is assigned, and Draw reuses it. Font and
 * CropTextToFitWidth must therefore be set before Text for the centring and cropping to take
 * effect.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using UserInterface.Helper;

namespace UserInterface.Control
{
    public class Label : IControl
    {
        private Rectangle location;
        private Vector2 textLocation;
        private string textToDraw;
        /// <summary>
        /// Cached copy of textLocation that Draw passes straight to DrawString.
        /// </summary>
        private Vector2 textLocationVector;

        public Label()
        {
            Controls = new List<IControl>();
            IsSelectable = false;
            CropTextToFitWidth = false;
        }

        public string Text
        {
            get => textToDraw;
            set
            {
                if (!CropTextToFitWidth)
                {
                    textToDraw = value;
                }
                else
                {
                    // Cropping uses Font and Location.Width as they are at the moment Text is
                    // assigned; changing either later does not re-crop.
                    textToDraw = TextHelper.GetCroppedText(value, Font, Location.Width);
                }

                textLocation = GetBestTextLocation();
                textLocationVector = new Vector2(textLocation.X, textLocation.Y);
            }
        }

        public SpriteFont Font { get; set; }
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.DrawString(Font, Text, textLocationVector, Color.White);
        }

        public void Update(long ticks)
        {
        }

        public IList<IControl> Controls { get; }

        public Rectangle Location
        {
            get => location;
            set
            {
                location = value;
                textLocation = GetBestTextLocation();
                textLocationVector = new Vector2(textLocation.X, textLocation.Y);
            }
        }

        public bool IsSelected { get; set; }

        public bool CropTextToFitWidth { get; set; }

        public bool IsSelectable { get; }

        public void Press()
        {
        }

        /// <summary>
        /// Falls back to Location's top-left when there is no text or no font. Otherwise it centres
        /// the text horizontally: a 200-wide Location holding text measured 80 wide shifts X by 60.
        /// </summary>
        private Vector2 GetBestTextLocation()
        {
            Vector2 tempTextLocation = new Vector2(Location.X, Location.Y);

            if (Text == null || Text.Equals(""))
            {
                return tempTextLocation;
            }

            if (Font == null)
            {
                return tempTextLocation;
            }

            tempTextLocation.Y += 16;
            tempTextLocation.X += (Location.Width - Font.MeasureString(Text).X) / 2;

            return tempTextLocation;
        }
    }
}
