/*
 * Holds a world's cells both in a dictionary keyed by each cell's WorldMapX and then WorldMapY and
 * in a flat list. Lookups by a point scan the list, and the overall width and height come from the
 * cells' furthest edges. AddCell is the only way cells enter either collection, and it rebuilds
 * the key snapshots each time.
 */
using System.Collections.Generic;
using GameResources.Models.Characters;
using GameResources.Models.World;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using RawResources.Models;

namespace GameResources.Models.World
{
    public class WorldMap
    {
        private ICollection<int> xKeys;
        private IDictionary<int, ICollection<int>> yKeys;

        /// <summary>
        /// Flat list in insertion order; GetCellAtLocation and the size methods scan it.
        /// </summary>
        private IList<WorldMapCell> cellList;

        public int Key { get; set; }
        public string Name { get; set; }

        public IDictionary<int, IDictionary<int, WorldMapCell>> Cells { get; }

        public WorldMap()
        {
            Cells = new Dictionary<int, IDictionary<int, WorldMapCell>>();

            cellList = new List<WorldMapCell>();

            RefreshKeys();
        }

        public void AddCell(WorldMapCell cell)
        {
            if (!Cells.ContainsKey(cell.WorldMapX))
                Cells.Add(cell.WorldMapX, new Dictionary<int, WorldMapCell>());

            // A second cell with the same WorldMapX and WorldMapY makes Dictionary.Add throw
            // before the list is touched, so both collections stay matched.
            Cells[cell.WorldMapX].Add(cell.WorldMapY, cell);
            cellList.Add(cell);

            RefreshKeys();
        }

        private void RefreshKeys()
        {
            xKeys = Cells.Keys;

            yKeys = new Dictionary<int, ICollection<int>>();

            foreach (var xKey in xKeys)
            {
                yKeys.Add(xKey, Cells[xKey].Keys);
            }
        }

        /// <summary>
        /// Returns the first cell in insertion order whose span covers the point, both ends
        /// included; a cell at X 2 with width 3 covers x 2 to 4. Returns null when no cell covers
        /// it.
        /// </summary>
        public WorldMapCell GetCellAtLocation(int x, int y)
        {
            for (var i = 0; i < cellList.Count; i++)
            {
                var cell = cellList[i];

                if (x >= cell.WorldMapX &&
                    x <= cell.WorldMapX + (cell.WorldMapWidth-1))
                {
                    if (y >= cell.WorldMapY &&
                        y <= cell.WorldMapY + (cell.WorldMapHeight-1))
                    {
                        return cell;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Furthest right edge, exclusive, over all cells, e.g. a cell at X 2 with width 3 gives 5;
        /// with no cells the result is 0.
        /// </summary>
        public int GetNumCellWidth()
        {
            var result = 0;

            for (var i = 0; i < cellList.Count; i++)
            {
                var cell = cellList[i];

                var cellWidth = cell.WorldMapX + cell.WorldMapWidth;

                if (cellWidth > result)
                    result = cellWidth;
            }

            return result;
        }

        /// <summary>
        /// Same as the width, using WorldMapY plus WorldMapHeight.
        /// </summary>
        public int GetNumCellHeight()
        {
            var result = 0;

            for (var i = 0; i < cellList.Count; i++)
            {
                var cell = cellList[i];

                var cellHeight = cell.WorldMapY + cell.WorldMapHeight;

                if (cellHeight > result)
                    result = cellHeight;
            }

            return result;
        }
    }
}
