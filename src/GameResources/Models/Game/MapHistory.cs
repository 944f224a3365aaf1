/*
 * Records each visited world map cell once as a "WorldKey,X,Y" string. The list is public with a
 * setter, so it is saved to JSON, and HasVisitedCell compares the same strings.
 */
using System.Collections.Generic;
using GameResources.Models.World;

namespace GameResources.Models.Game
{
    public class MapHistory
    {
        public IList<string> VisitedCells { get; set; }

        public MapHistory()
        {
            VisitedCells = new List<string>();
        }

        public void VisitCell(WorldMapCell cell)
        {
            if (!HasVisitedCell(cell)) VisitedCells.Add(GetCellName(cell));
        }

        public bool HasVisitedCell(WorldMapCell cell)
        {
            return VisitedCells.Contains(GetCellName(cell));
        }

        private static string GetCellName(WorldMapCell cell)
        {
            return cell.WorldKey + "," + cell.WorldMapX + "," + cell.WorldMapY;
        }
    }
}
