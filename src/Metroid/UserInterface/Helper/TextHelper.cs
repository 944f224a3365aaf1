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
                int singleWidth = rawWidth / raw.Length;
                int bestCount = maxWidth / singleWidth;

                var all = raw.Split(' ');
                text = "";
                int currentCount = 0;
                for(int i=0; i<all.Length; i++)
                {
                    if(currentCount + all[i].Length > bestCount)
                    {
                        text += "\n";
                        currentCount = 0;
                    }
                    text += all[i] + " ";
                    currentCount += all[i].Length + 1;
                }
            }

            return text;
        }
    }
}
