/*
 * Raw data for one tile set: the X, Y, Width, Height rectangle cut from texture TextureKey,
 * whether it is passable, and the keys of its animation frames. It is written as one CSV line
 * matching GetCsvTitle.
 */
using System.Collections.Generic;
using System.Text;

namespace RawResources.Models
{
    public class TileSetDefinition
    {
        public int Key { get; set; }
        public int TextureKey { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool Passable { get; set; }
        public List<int> AnimationSequence { get; set; }

        public static string GetCsvTitle()
        {
            return "Key,TextureKey,X,Y,Width,Height,Passable,AnimationSequence";
        }

        public string ToCsvString()
        {
            StringBuilder result = new StringBuilder();

            result.Append(Key);
            result.Append(',');
            result.Append(TextureKey);
            result.Append(',');
            result.Append(X);
            result.Append(',');
            result.Append(Y);
            result.Append(',');
            result.Append(Width);
            result.Append(',');
            result.Append(Height);
            result.Append(',');
            result.Append(Passable);
            result.Append(',');
            // Frame keys share the last column joined by '|', so 4, 5, 6 gives 4|5|6 and does not
            // clash with the comma separator. A null list leaves the column empty.
            if (AnimationSequence != null)
                result.AppendJoin('|', AnimationSequence);

            return result.ToString();
        }
    }
}
