/*
 * Holds one cell of a world map in raw form: its place and size in the map, its song, background
 * and flags, two layers of tile set keys, and lists of placed objects. AddTile fills both layers
 * at once, which keeps them on the same coordinates. GetCSV writes the whole cell as a header
 * line, then one line per tile row, then one line per placement tagged by kind. Fields inside a
 * line are separated by '|', and tile entries by ','.
 */
using System.Collections.Generic;
using System.Text;

namespace RawResources.Models
{
    public class WorldMapCellDefinition
    {
        // Number of tiles in one screen of a cell.
        public const int NUM_TILES_WIDE = 32;
        public const int NUM_TILES_HIGH = 18;

        public int WorldKey { get; set; }
        public int WorldMapX { get; set; }
        public int WorldMapY { get; set; }
        public int WorldMapWidth { get; set; }
        public int WorldMapHeight { get; set; }
        public int SongKey { get; set; }
        public int? ParallaxBackgroundTextureKey { get; set; }
        public bool IsHeated { get; set; }
        public int WaterLevel { get; set; }

        // Tile set keys by x, then by y; null where there is no tile.
        public IDictionary<int, IDictionary<int, int?>> TileSetKeysLayer1 { get; }
        /// <summary>
        /// AddTile keeps this on the same x and y keys as layer 1. WorldMapRepository and GetCSV
        /// look up layer 2 at layer-1 coordinates.
        /// </summary>
        public IDictionary<int, IDictionary<int, int?>> TileSetKeysLayer2 { get; }

        public IList<DestructableBlockPlacementDefinition> DestructableBlockPlacements { get; set; }
        public IList<EnemyPlacementDefinition> EnemyPlacements { get; set; }
        public IList<ItemPlacementDefinition> ItemPlacements { get; set; }
        public IList<DoorPlacementDefinition> DoorPlacements { get; set; }
        public IList<SaverDefinition> SaverPlacements { get; set; }
        public IList<VictoryDefinition> VictoryPlacements { get; set; }
        public IList<TeleporterDefinition> TeleporterPlacements { get; set; }

        /// <summary>
        /// Every layer and placement list starts empty rather than null, so a new cell writes and
        /// loads with no objects.
        /// </summary>
        public WorldMapCellDefinition()
        {
            TileSetKeysLayer1 = new Dictionary<int, IDictionary<int, int?>>();
            TileSetKeysLayer2 = new Dictionary<int, IDictionary<int, int?>>();
            DestructableBlockPlacements = new List<DestructableBlockPlacementDefinition>();
            EnemyPlacements = new List<EnemyPlacementDefinition>();
            ItemPlacements = new List<ItemPlacementDefinition>();
            DoorPlacements = new List<DoorPlacementDefinition>();
            SaverPlacements = new List<SaverDefinition>();
            VictoryPlacements = new List<VictoryDefinition>();
            TeleporterPlacements = new List<TeleporterDefinition>();
        }

        /// <summary>
        /// Creates a column dictionary on first use and writes both layers at x, y even when a key
        /// is null. Adding the same x, y again overwrites the earlier keys.
        /// </summary>
        public void AddTile(int x, int y, int? layer1Key, int? layer2Key)
        {
            if (!TileSetKeysLayer1.ContainsKey(x))
                TileSetKeysLayer1.Add(x, new Dictionary<int, int?>());

            if (!TileSetKeysLayer2.ContainsKey(x))
                TileSetKeysLayer2.Add(x, new Dictionary<int, int?>());

            TileSetKeysLayer1[x][y] = layer1Key;
            TileSetKeysLayer2[x][y] = layer2Key;
        }

        // Writes the cell in the format FileWorldMapRepository.LoadCells reads.
        public string GetCSV()
        {
            StringBuilder result = new StringBuilder();
            // -1 means no tiles, so a cell with no layer-1 entries writes no tile lines.
            int maxX = -1;
            int maxY = -1;

            // Header fields in order. A null parallax key leaves its field empty, as in
            // Cell|0|0|2|1|3||False|0.
            result.Append("Cell|");
            result.Append(WorldMapX);
            result.Append('|');
            result.Append(WorldMapY);
            result.Append('|');
            result.Append(WorldMapWidth);
            result.Append('|');
            result.Append(WorldMapHeight);
            result.Append('|');
            result.Append(SongKey);
            result.Append('|');
            result.Append(ParallaxBackgroundTextureKey);
            result.Append('|');
            result.Append(IsHeated);
            result.Append('|');
            result.Append(WaterLevel);
            result.Append('\n');

            // The grid's bounds come from layer 1 only.
            foreach (KeyValuePair<int, IDictionary<int, int?>> column in TileSetKeysLayer1)
            {
                if (maxX < column.Key) maxX = column.Key;
                foreach (int y in column.Value.Keys)
                {
                    if (maxY < y) maxY = y;
                }
            }

            // One line per tile row: "" (no tile), "k1" (layer 1 only), "k1|k2" or "|k2".
            for (int y = 0; y <= maxY; y++)
            {
                // Every x from 0 to maxX is written, so gaps become empty entries: a row whose
                // only tile is key 7 at x = 2 writes ,,7. Negative coordinates are never written.
                for (int x = 0; x <= maxX; x++)
                {
                    int? layer1Key = GetTileSetKey(TileSetKeysLayer1, x, y);
                    int? layer2Key = GetTileSetKey(TileSetKeysLayer2, x, y);

                    if (x > 0)
                        result.Append(',');
                    result.Append(layer1Key);
                    // Layer 2 is added only when present, so a tile with only a layer-1 key is
                    // written as 7 rather than 7|.
                    if (layer2Key != null)
                    {
                        result.Append('|');
                        result.Append(layer2Key);
                    }
                }
                result.Append('\n');
            }

            // Placements follow the grid, grouped by kind, with one tagged line each.
            foreach (DestructableBlockPlacementDefinition placement in DestructableBlockPlacements)
            {
                result.Append("Block|" + placement.X + "|" + placement.Y + "|" + placement.DestructableBlockKey + "\n");
            }

            foreach (EnemyPlacementDefinition placement in EnemyPlacements)
            {
                result.Append("Enemy|" + placement.X + "|" + placement.Y + "|" + placement.EnemyKey + "\n");
            }

            foreach (ItemPlacementDefinition placement in ItemPlacements)
            {
                // Item lines carry a world key and cell coordinates as well as X and Y.
                result.Append("Item|" + placement.WorldKey + "|" + placement.CellX + "|" + placement.CellY + "|"
                    + placement.X + "|" + placement.Y + "|" + placement.ItemType + "\n");
            }

            foreach (DoorPlacementDefinition placement in DoorPlacements)
            {
                result.Append("Door|" + placement.X + "|" + placement.Y + "|" + placement.DamageType + "|" + placement.DoorDirection + "\n");
            }

            foreach (SaverDefinition placement in SaverPlacements)
            {
                result.Append("Saver|" + placement.X + "|" + placement.Y + "\n");
            }

            foreach (VictoryDefinition placement in VictoryPlacements)
            {
                result.Append("Victory|" + placement.X + "|" + placement.Y + "\n");
            }

            foreach (TeleporterDefinition placement in TeleporterPlacements)
            {
                WorldPosition destination = placement.Destination;
                // The destination's five fields share one '|' field and are separated by commas,
                // as in Teleporter|3|4|1,0,2,10,5.
                result.Append("Teleporter|" + placement.X + "|" + placement.Y + "|" + destination.WorldMapKey + "," + destination.WorldCellX + ","
                    + destination.WorldCellY + "," + destination.PositionX + "," + destination.PositionY + "\n");
            }

            return result.ToString();
        }

        /// <summary>
        /// Returns null when the column or row is missing, the same as an entry stored as null.
        /// </summary>
        private static int? GetTileSetKey(IDictionary<int, IDictionary<int, int?>> layer, int x, int y)
        {
            int? result = null;
            if (layer.ContainsKey(x) && layer[x].ContainsKey(y))
                result = layer[x][y];
            return result;
        }
    }
}
