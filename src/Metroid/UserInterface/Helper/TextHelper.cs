/*
 * Wraps text to a pixel width by adding line breaks between words, judging width by a character
 * count rather than by measuring each line.
 */
using Microsoft.Xna.Framework.Graphics;

namespace UserInterface.Helper
{
    public class TextHelper
    {
        public TextHelper()
        {

        }

        public static string GetCroppedText(string raw, SpriteFont font, int maxWidth)
        {
            if (raw == null || raw.Equals(""))
                return "";
            
            var text = raw;
            int rawWidth = (int)font.MeasureString(raw).X;
            if(rawWidth > maxWidth)
            {
                // Estimates one average character width from the whole string; for example, 40
                // characters measuring 400 px give 10, so a maxWidth of 200 allows about 20
                // characters per line.
                int singleWidth = rawWidth / raw.Length;
                int bestCount = maxWidth / singleWidth;

                var words = raw.Split(' ');
                text = "";
                int currentCount = 0;
                for(int i=0; i<words.Length; i++)
                {
                    if(currentCount + words[i].Length > bestCount)
                    {
                        text += "\n";
                        currentCount = 0;
                    }
                    // Every word gets a trailing space, which also counts toward the line's
                    // character total.
                    text += words[i] + " ";
                    currentCount += words[i].Length + 1;
                }
            }

            return text;
        }
    }
}
