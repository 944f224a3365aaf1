/*
 * Holds world maps in two levels of files. An index CSV lists each map's key, name and cell-file
 * name, and each cell file sits in the index file's directory. Load reads the index and, for each
 * row, calls LoadCells on that map's cell file. Save writes the index first, then rewrites every
 * cell file with each cell's GetCSV output. A cell file is line-based: a "Cell" line starts a new
 * cell, and placement lines and tile rows that follow belong to that cell until the next "Cell"
 * line. Keys and the key list work as in the other file repositories.
 */
using RawResources.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RawResources.Repository
{
    public class FileWorldMapRepository : IRawContentRepository<WorldMapDefinition>
    {
        /// <summary>
        /// keys keeps index-file order and decides the order of both Save passes. It must match
        /// contentsByKey.
        /// </summary>
        private IDictionary<int, WorldMapDefinition> contentsByKey;
        private IList<int> keys;

        public FileWorldMapRepository(string filename)
        {
            Load(filename);
        }

        public WorldMapDefinition GetContent(int key)
        {
            WorldMapDefinition result = null;
            if (contentsByKey.ContainsKey(key))
                result = contentsByKey[key];
            return result;
        }

        public IList<WorldMapDefinition> GetListOfContent()
        {
            IList<WorldMapDefinition> result = new List<WorldMapDefinition>();
            foreach (int key in GetKeys())
            {
                result.Add(contentsByKey[key]);
            }
            return result;
        }

        public void AddContent(WorldMapDefinition content)
        {
            // A new map gets one more than the highest key in use, starting from 0.
            int newKey = GetMaxKey() + 1;
            content.Key = newKey;
            // The cell-file name comes from the key, so key 3 gives "worldmap-3.csv", stored
            // beside the index file.
            content.Filename = "worldmap-" + newKey + ".csv";
            contentsByKey.Add(newKey, content);
            keys.Add(newKey);
        }

        public void RemoveContent(int key)
        {
            if (contentsByKey.ContainsKey(key))
            {
                contentsByKey.Remove(key);
                keys.Remove(key);
            }
        }

        private int GetMaxKey()
        {
            int maxKey = -1;
            foreach (int key in keys)
            {
                if (maxKey < key) maxKey = key;
            }
            return maxKey;
        }

        public IList<int> GetKeys()
        {
            return keys;
        }

        public void Load(string filename)
        {
            Stream fileStream = null;
            StreamReader reader = null;
            string line = null;
            string[] lineContents = null;

            // Cell files are read relative to the index file's directory. An index path with no
            // separator gives "", so cell files are opened from the current directory.
            string path = GetPathFromFile(filename);
            if (!path.Equals(""))
                path += Path.DirectorySeparatorChar;

            contentsByKey = new Dictionary<int, WorldMapDefinition>();
            keys = new List<int>();

            try
            {
                fileStream = File.OpenRead(filename);
                reader = new StreamReader(fileStream);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                // If the index can't be opened, the message is printed and there are no maps. Cell
                // files are not touched.
                return;
            }

            // Read the title line.
            reader.ReadLine();

            try
            {
                while ((line = reader.ReadLine()) != null)
                {
                    lineContents = CsvLine.Split(line);
                    if (!lineContents[0].Equals(""))
                    {
                        // Each map's cells are loaded while its index row is read. A missing cell
                        // file throws out of Load, leaving the maps read so far.
                        LoadContent(path, lineContents);
                    }
                }
            }
            finally
            {
                reader.Close();
            }
        }

        private void LoadContent(string path, string[] lineContents)
        {
            WorldMapDefinition content = new WorldMapDefinition();
            content.Key = int.Parse(lineContents[0]);
            content.Name = lineContents[1];
            // Filename is used as given, joined to the index directory in LoadCells and SaveCells.
            content.Filename = lineContents[2];

            // Cells are loaded before the map is registered, so a map whose cell file fails to
            // parse is never added.
            LoadCells(path, content);

            contentsByKey.Add(content.Key, content);
            keys.Add(content.Key);
        }

        public void Save(string filename)
        {
            // The index is written and closed first. Each map's cell file is then overwritten in
            // the same directory.
            StreamWriter writer = new StreamWriter(filename, false);

            writer.WriteLine(WorldMapDefinition.GetCsvTitle());

            foreach (int key in keys)
            {
                WorldMapDefinition content = contentsByKey[key];
                writer.WriteLine(content.ToCsvString());
            }

            writer.Close();

            // Uses the same directory rule as Load, so Save followed by Load with the same
            // filename finds the same cell files.
            string path = GetPathFromFile(filename);
            if (!path.Equals(""))
                path += Path.DirectorySeparatorChar;

            foreach (int key in keys)
            {
                WorldMapDefinition content = contentsByKey[key];
                SaveCells(path, content);
            }
        }

        /// <summary>
        /// Reads one map's cell file. Lines are matched by prefix in a fixed order, and any line
        /// matching no prefix is taken as a row of tile keys. Placement lines attach to the most
        /// recent cell, so the file must begin with a "Cell" line.
        /// </summary>
        private void LoadCells(string path, WorldMapDefinition worldMap)
        {
            string line = null;
            string[] lineContents1 = null;
            string[] lineContents2 = null;
            WorldMapCellDefinition cell = null;

            // Tile coordinates inside the current cell. Each tile field moves tileX on, and each
            // tile row moves tileY on.
            int tileX = 0;
            int tileY = 0;

            // Every branch of the tile loop assigns both layers before AddTile, so no value
            // carries over from an earlier field.
            int? layer1Key = null;
            int? layer2Key = null;

            using StreamReader reader = new StreamReader(File.OpenRead(path + worldMap.Filename));

            // The cells are saved in a CSV block, then there will be special blocks after each cell 
            // We're going to load all of these below.
            while ((line = reader.ReadLine()) != null)
            {
                // Layout: "Cell|x|y|width|height|songKey|parallaxKey|isHeated|waterLevel". Index 0
                // is the prefix itself.
                if (line.StartsWith("Cell"))
                {
                    // Create the cell
                    lineContents1 = line.Split('|');
                    cell = new WorldMapCellDefinition();
                    cell.WorldKey = worldMap.Key;
                    cell.WorldMapX = int.Parse(lineContents1[1]);
                    cell.WorldMapY = int.Parse(lineContents1[2]);
                    cell.WorldMapWidth = int.Parse(lineContents1[3]);
                    cell.WorldMapHeight = int.Parse(lineContents1[4]);
                    cell.SongKey = int.Parse(lineContents1[5]);
                    // An empty parallax field means the cell has no parallax background texture.
                    if (!lineContents1[6].Equals(""))
                        cell.ParallaxBackgroundTextureKey = int.Parse(lineContents1[6]);
                    else
                        cell.ParallaxBackgroundTextureKey = null;

                    // bool.Parse throws unless the text is "True" or "False" in any letter case.
                    cell.IsHeated = bool.Parse(lineContents1[7]);
                    cell.WaterLevel = int.Parse(lineContents1[8]);

                    // The cell is added to the map at once. Later lines fill the same object
                    // through the cell variable.
                    worldMap.AddCell(cell);

                    // Tile rows restart at (0,0) for each new cell.
                    tileX = 0;
                    tileY = 0;
                }
                else if (line.StartsWith("Block"))
                {
                    // Create a Destructable Block Placement
                    lineContents1 = line.Split('|');
                    // Layout: "Block|x|y|destructableBlockKey", the same field order as
                    // DestructableBlockPlacementDefinition.ToString after the prefix.
                    DestructableBlockPlacementDefinition placement = new DestructableBlockPlacementDefinition();
                    placement.X = int.Parse(lineContents1[1]);
                    placement.Y = int.Parse(lineContents1[2]);
                    placement.DestructableBlockKey = int.Parse(lineContents1[3]);
                    // Goes to the cell from the last "Cell" line.
                    cell.DestructableBlockPlacements.Add(placement);
                }
                else if (line.StartsWith("Enemy"))
                {
                    // Create an Enemy Placement
                    lineContents1 = line.Split("|");
                    // Layout: "Enemy|x|y|enemyKey".
                    EnemyPlacementDefinition enemyPlacement = new EnemyPlacementDefinition();
                    enemyPlacement.X = int.Parse(lineContents1[1]);
                    enemyPlacement.Y = int.Parse(lineContents1[2]);
                    enemyPlacement.EnemyKey = int.Parse(lineContents1[3]);
                    cell.EnemyPlacements.Add(enemyPlacement);    
                }
                else if (line.StartsWith("Item"))
                {
                    // Create an Item Placement
                    lineContents1 = line.Split('|');
                    // Layout: "Item|worldKey|cellX|cellY|x|y|itemType". The item carries its own
                    // world and cell coordinates, which are read as given, not taken from the
                    // enclosing cell.
                    ItemPlacementDefinition placement = new ItemPlacementDefinition()
                    {
                        WorldKey = int.Parse(lineContents1[1]),
                        CellX = int.Parse(lineContents1[2]),
                        CellY = int.Parse(lineContents1[3]),
                        X = int.Parse(lineContents1[4]),
                        Y = int.Parse(lineContents1[5]),
                        ItemType = (ItemType)Enum.Parse(typeof(ItemType), lineContents1[6])
                    };
                    cell.ItemPlacements.Add(placement);
                }
                else if (line.StartsWith("Door"))
                {
                    // Create a Door Placement
                    lineContents1 = line.Split('|');
                    // Layout: "Door|x|y|damageType|doorDirection", the order
                    // DoorPlacementDefinition.ToString produces. Both enum fields parse by member
                    // name or number.
                    DoorPlacementDefinition placement = new DoorPlacementDefinition()
                    {
                        X = int.Parse(lineContents1[1]),
                        Y = int.Parse(lineContents1[2]),
                        DamageType = (DamageType)Enum.Parse(typeof(DamageType), lineContents1[3]),
                        DoorDirection = (DoorDirection)Enum.Parse(typeof(DoorDirection), lineContents1[4])
                    };
                    cell.DoorPlacements.Add(placement);
                }
                else if (line.StartsWith("Saver"))
                {
                    // Create a Saver Placement
                    lineContents1 = line.Split('|');
                    // Layout: "Saver|x|y". Any fields after Y are ignored.
                    SaverDefinition placement = new SaverDefinition()
                    {
                        X = int.Parse(lineContents1[1]),
                        Y = int.Parse(lineContents1[2]),
                    };
                    cell.SaverPlacements.Add(placement);
                }
                else if (line.StartsWith("Victory"))
                {
                    // Create a Victory Placement
                    lineContents1 = line.Split('|');
                    // Layout: "Victory|x|y".
                    VictoryDefinition placement = new VictoryDefinition()
                    {
                        X = int.Parse(lineContents1[1]),
                        Y = int.Parse(lineContents1[2]),
                    };
                    cell.VictoryPlacements.Add(placement);
                }
                else if (line.StartsWith("Teleporter"))
                {
                    // Create a Teleporter
                    lineContents1 = line.Split('|');
                    // Layout: "Teleporter|x|y|map,cellX,cellY,posX,posY", a destination given as
                    // comma-separated values inside the third pipe field.
                    TeleporterDefinition placement = new TeleporterDefinition()
                    {
                        X = int.Parse(lineContents1[1]),
                        Y = int.Parse(lineContents1[2])
                    };
                    // Reuses the array for the destination. "1,0,2,10,20" means map 1, cell (0,2),
                    // position (10,20).
                    lineContents1 = lineContents1[3].Split(",");
                    placement.Destination = new WorldPosition()
                    {
                        WorldMapKey = int.Parse(lineContents1[0]),
                        WorldCellX = int.Parse(lineContents1[1]),
                        WorldCellY = int.Parse(lineContents1[2]),
                        PositionX = int.Parse(lineContents1[3]),
                        PositionY = int.Parse(lineContents1[4])
                    };                    
                    cell.TeleporterPlacements.Add(placement);
                }
                else
                {
                    // Handle tile texture
                    lineContents1 = line.Split(',');
                    // Each comma field is one tile, left to right. A blank line splits to a single
                    // empty field, so it adds one empty tile and still moves to the next row.
                    for (int i = 0; i < lineContents1.Length; i++)
                    {
                        // If we have a special tile texture, use it.
                        if (lineContents1[i].Contains("|"))
                        {
                            // "a|b" sets both layers, and either side may be empty for null. "5|7"
                            // gives layer 1 = 5 and layer 2 = 7, and "|2" gives null and 2.
                            lineContents2 = lineContents1[i].Split('|');
                            if (!lineContents2[0].Equals(""))
                                layer1Key = int.Parse(lineContents2[0]);
                            else
                                layer1Key = null;
                            if (!lineContents2[1].Equals(""))
                                layer2Key = int.Parse(lineContents2[1]);
                            else
                                layer2Key = null;
                        }
                        // If we have no tile texture, both texture keys are null. 
                        else if (lineContents1[i].Equals(""))
                        {
                            // An empty field is a tile with neither layer set.
                            layer1Key = null;
                            layer2Key = null;
                        }
                        // Else we use the standard background tile extra/tile set, and the image is null.
                        else
                        {
                            // A bare number sets only layer 1. "3" gives 3 and null.
                            layer1Key = int.Parse(lineContents1[i]);
                            layer2Key = null;
                        }
                        // For example, the row "3,,5|7" at tileY 0 adds (0,0,3,null),
                        // (1,0,null,null) and (2,0,5,7).
                        cell.AddTile(tileX, tileY, layer1Key, layer2Key);
                        tileX++;
                    }
                    // A row of any width ends the tile row. The next row starts at column 0, one
                    // row down.
                    tileX = 0;
                    tileY++;
                }
            }

            // Runs only if every line parsed. The using declaration also disposes the reader if an
            // exception leaves the method.
            reader.Close();
        }

        private string GetPathFromFile(string file)
        {
            // Searches only for Path.DirectorySeparatorChar and returns everything before the last
            // one. "maps/worlds.csv" gives "maps" where that character is "/".
            int fileSepIndex = file.LastIndexOf(Path.DirectorySeparatorChar);
            if (fileSepIndex != -1)
            {
                return file.Substring(0, fileSepIndex);
            }
            else
            {
                // No separator means the file is in the current directory, and the callers then
                // add no prefix.
                return "";
            }
        }

        private void SaveCells(string path, WorldMapDefinition worldMap)
        {
            // Overwrites the map's cell file. Cells are written in the order GetListOfCells
            // returns them.
            StreamWriter writer = new StreamWriter(path + worldMap.Filename, false);

            IList<WorldMapCellDefinition> cells = worldMap.GetListOfCells();

            foreach (WorldMapCellDefinition cell in cells)
            {
                // Write adds no newline, so each GetCSV result must end its own lines for
                // LoadCells to split them back apart.
                writer.Write(cell.GetCSV());
            }

            writer.Close();
        }
    }
}
