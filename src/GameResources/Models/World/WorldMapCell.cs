/*
 * Holds one map cell's two tile layers in dictionaries keyed by x and then y, along with its
 * placement lists and room settings. AddTile fills both layers at once and tracks the largest x
 * and y seen. UpdateTiles uses those to visit every coordinate and, every 0.5 s, call Update once
 * on each distinct TileSet it finds.
 */
using System;
using System.Collections.Generic;
using GameResources.Models.Characters;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using RawResources.Models;

namespace GameResources.Models.World
{
    public class WorldMapCell
    {
        private long lastFrameChange;

        /// <summary>
        /// Largest tile indices added so far, starting at 0; GetMaxTileX and GetMaxTileY turn them
        /// into counts.
        /// </summary>
        private int maxX;
        private int maxY;

        public int WorldMapX { get; set; }
        public int WorldMapY { get; set; }

        public int WorldMapWidth { get; set; }
        public int WorldMapHeight { get; set; }

        public int WorldKey { get; set; }
        public Song Song { get; set; }

        public bool IsHeated { get; set; }

        public int WaterLevel { get; set; }

        public IDictionary<int, IDictionary<int, TileSet>> TileSetsLayer1 { get; }
        public IDictionary<int, IDictionary<int, TileSet>> TileSetsLayer2 { get; }

        public IList<DestructableBlockPlacementDefinition> DestructableBlockPlacements { get; set; }
        public IList<DoorPlacementDefinition> DoorPlacements { get; set; }
        public IList<TeleporterDefinition> TeleporterPlacements { get; set; }
        public IList<ItemPlacementDefinition> ItemPlacements { get; set; }
        public IList<SaverDefinition> SaverPlacements { get; set; }
        public IList<VictoryDefinition> VictoryPlacements { get; set; }
        public IList<EnemyPlacementDefinition> EnemyPlacements { get; set; }

        public Texture2D ParallaxBackground { get; set; }

        public WorldMapCell()
        {
            TileSetsLayer1 = new Dictionary<int, IDictionary<int, TileSet>>();
            TileSetsLayer2 = new Dictionary<int, IDictionary<int, TileSet>>();
            DestructableBlockPlacements = new List<DestructableBlockPlacementDefinition>();
            DoorPlacements = new List<DoorPlacementDefinition>();
            TeleporterPlacements = new List<TeleporterDefinition>();
            ItemPlacements = new List<ItemPlacementDefinition>();
            SaverPlacements = new List<SaverDefinition>();
            VictoryPlacements = new List<VictoryDefinition>();

            maxX = 0;
            maxY = 0;

            lastFrameChange = 0;
        }

        /// <summary>
        /// Both layers get an entry at (x, y) together; adding the same coordinate twice makes
        /// Dictionary.Add throw, on layer 1 first, so layer 2 is left unchanged.
        /// </summary>
        public void AddTile(int x, int y, TileSet tile1, TileSet tile2)
        {
            if (!TileSetsLayer1.ContainsKey(x))
                TileSetsLayer1.Add(x,new Dictionary<int, TileSet>());

            if (!TileSetsLayer2.ContainsKey(x))
                TileSetsLayer2.Add(x, new Dictionary<int, TileSet>());

            TileSetsLayer1[x].Add(y, tile1);
            TileSetsLayer2[x].Add(y, tile2);

            if (x > maxX) maxX = x;
            if (y > maxY) maxY = y;
        }

        public int GetMaxTileX()
        {
            // A count, not an index: tiles at x 0 to 19 give 20. A cell with no tiles still
            // returns 1.
            return maxX + 1;
        }

        public int GetMaxTileY()
        {
            return maxY + 1;
        }

        public void UpdateTiles(long ticks)
        {
            lastFrameChange += ticks;

            // 5000000 ticks is 0.5 s between tile animation steps.
            if (lastFrameChange >= 5000000)
            {
                lastFrameChange = 0;

                var tsList = new List<TileSet>();
                var maxXItems = GetMaxTileX();
                var maxYItems = GetMaxTileY();

                // Every x from 0 to the max and every y from 0 to the max must have been added on
                // both layers, or the dictionary lookup throws KeyNotFoundException.
                for (var i = 0; i < maxXItems; i++)
                {
                    for (var j = 0; j < maxYItems; j++)
                    {
                        // Null tiles are skipped, and List.Contains keeps each tileset in the list
                        // only once even when many tiles or both layers share it.
                        if (TileSetsLayer1[i][j] != null && !tsList.Contains(TileSetsLayer1[i][j]))
                            tsList.Add(TileSetsLayer1[i][j]);

                        if (TileSetsLayer2[i][j] != null && !tsList.Contains(TileSetsLayer2[i][j]))
                            tsList.Add(TileSetsLayer2[i][j]);
                    }
                }

                // Each distinct tileset is updated once per step, so a shared tileset moves
                // forward one frame rather than once per tile.
                for (var i = 0; i < tsList.Count; i++)
                {
                    var ts = tsList[i];
                    ts.Update();
                }
            }
        }

        public bool HasSave()
        {
            // True when the cell holds at least one saver placement.
            return SaverPlacements.Count > 0;
        }
    }
}
