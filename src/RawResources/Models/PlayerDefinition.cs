/*
 * Player start data, written as one CSV line with the start position's five fields followed by the
 * health, matching GetCsvTitle.
 */
using System.Text;

namespace RawResources.Models
{
    public class PlayerDefinition
    {
        public WorldPosition StartPosition { get; set; }
        public int Health { get; set; }

        public static string GetCsvTitle()
        {
            // PositionX and PositionY are in tiles here; PlayerRepository converts them to pixels.
            return "WorldMapKey,WorldCellX,WorldCellY,PositionX,PositionY,Health";
        }

        public string ToCsvString()
        {
            StringBuilder result = new StringBuilder();

            result.Append(StartPosition.WorldMapKey);
            result.Append(',');
            result.Append(StartPosition.WorldCellX);
            result.Append(',');
            result.Append(StartPosition.WorldCellY);
            result.Append(',');
            result.Append(StartPosition.PositionX);
            result.Append(',');
            result.Append(StartPosition.PositionY);
            result.Append(',');
            result.Append(Health);

            return result.ToString();
        }
    }
}
