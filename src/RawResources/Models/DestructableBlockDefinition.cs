/*
 * Describes one kind of destructable block: its key, name, two tile set keys, the damage type that
 * breaks it, and two variable names. GetCsvTitle and ToCsvString write the same seven columns in
 * the same order, and FileDestructableBlockRepository.LoadContent reads them back by index 0 to 6.
 */
using System.Text;

namespace RawResources.Models
{
    public class DestructableBlockDefinition
    {
        public int Key { get; set; }
        public string Name { get; set; }
        public int TileSetKey { get; set; }
        public int RevealTileSetKey { get; set; }
        public DamageType DamageType { get; set; }
        public string OnlyShowIfVariableIsFalse { get; set; }
        public string SetVariableToTrueUponDestruction { get; set; }

        /// <summary>
        /// Gives "Name (DamageType)" with the enum member's name inside the brackets.
        /// </summary>
        public override string ToString()
        {
            return this.Name + " (" + DamageType.ToString() + ")";
        }

        public static string GetCsvTitle()
        {
            return "Key,Name,TileSetKey,RevealTileSetKey,DamageType,OnlyShowIfVariableIsFalse,SetVariableToTrueUponDestruction";
        }

        public string ToCsvString()
        {
            // The three text fields go through CsvLine.Escape. The key, the two tile set keys and
            // the enum name are written as they are.
            StringBuilder result = new StringBuilder();

            result.Append(Key);
            result.Append(',');
            result.Append(CsvLine.Escape(Name));
            result.Append(',');
            result.Append(TileSetKey);
            result.Append(',');
            result.Append(RevealTileSetKey);
            result.Append(',');
            result.Append(DamageType);
            result.Append(',');
            result.Append(CsvLine.Escape(OnlyShowIfVariableIsFalse));
            result.Append(',');
            result.Append(CsvLine.Escape(SetVariableToTrueUponDestruction));

            return result.ToString();
        }
    }
}
