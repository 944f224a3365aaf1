/*
 * Holds one world map's key, name and file name together with the cells added to it, and writes
 * the three scalar fields as one CSV row whose columns line up with GetCsvTitle; the cells are not
 * part of that row.
 */
using System.Collections.Generic;
using System.Text;

namespace RawResources.Models
{
    public class WorldMapDefinition
    {
        private IList<WorldMapCellDefinition> cells;

        public int Key { get; set; }
        public string Name { get; set; }
        public string Filename { get; set; }

        public WorldMapDefinition()
        {
            cells = new List<WorldMapCellDefinition>();
        }

        public void AddCell(WorldMapCellDefinition cell)
        {
            cells.Add(cell);
        }

        /// <summary>
        /// Returns the held list itself rather than a copy, so cells added later through AddCell or
        /// through this list are seen by every caller that kept it.
        /// </summary>
        public IList<WorldMapCellDefinition> GetListOfCells()
        {
            return cells;
        }

        public static string GetCsvTitle()
        {
            return "Key,Name,Filename";
        }

        /// <summary>
        /// The field order Key, Name, Filename has to stay in step with GetCsvTitle.
        /// </summary>
        public string ToCsvString()
        {
            StringBuilder result = new StringBuilder();

            result.Append(Key);
            result.Append(',');
            result.Append(CsvLine.Escape(Name));
            result.Append(',');
            result.Append(Filename);

            return result.ToString();
        }
    }
}
