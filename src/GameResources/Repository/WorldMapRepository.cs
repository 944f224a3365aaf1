/*
 * Builds a WorldMap and its cells from a raw world map definition. Each cell's song, optional
 * parallax background and per-tile tile sets for both layers are loaded through the other
 * repositories. Maps are cached by key, so repeated requests return the same object.
 */
using System.Collections.Generic;
using GameResources.Models.World;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using RawResources.Models;
using RawResources.Repository;

namespace GameResources.Repository
{
    public class WorldMapRepository : IGameContentRepository<WorldMap>
    {
        private readonly IRawContentRepository<WorldMapDefinition> rawWorldMapRepository;
        private readonly IGameContentRepository<TileSet> tileSetRepository;
        private readonly IGameNamedContentRepository<Texture2D> textureRepository;
        private readonly IGameNamedContentRepository<Song> songRepository;
        /// <summary>
        /// Filled only after all of a map's cells are built; entries are never removed.
        /// </summary>
        private readonly IDictionary<int, WorldMap> worldMaps;

        public WorldMapRepository(IRawContentRepository<WorldMapDefinition> rawWorldMapRepository, IGameContentRepository<TileSet> tileSetRepository, IGameNamedContentRepository<Texture2D> textureRepository, IGameNamedContentRepository<Song> songRepository)
        {
            this.rawWorldMapRepository = rawWorldMapRepository;
            this.tileSetRepository = tileSetRepository;
            this.textureRepository = textureRepository;
            this.songRepository = songRepository;
            worldMaps = new Dictionary<int, WorldMap>();
        }

        public WorldMap GetContentByKey(int key)
        {
            if (worldMaps.ContainsKey(key)) return worldMaps[key];

            var definition = rawWorldMapRepository.GetContent(key);
            var worldMap = new WorldMap { Key = definition.Key, Name = definition.Name };

            // If a cell throws while being built, the map stays out of the cache, so a later call
            // starts over.
            foreach (var cellDefinition in definition.GetListOfCells())
                worldMap.AddCell(CreateCell(cellDefinition));

            worldMaps.Add(key, worldMap);
            return worldMap;
        }

        private WorldMapCell CreateCell(WorldMapCellDefinition definition)
        {
            // A song is looked up for every cell, while a missing parallax key gives a null
            // background.
            var cell = new WorldMapCell
            {
                WorldKey = definition.WorldKey,
                WorldMapX = definition.WorldMapX,
                WorldMapY = definition.WorldMapY,
                WorldMapWidth = definition.WorldMapWidth,
                WorldMapHeight = definition.WorldMapHeight,
                Song = songRepository.GetContentByKey(definition.SongKey),
                ParallaxBackground = definition.ParallaxBackgroundTextureKey.HasValue ? textureRepository.GetContentByKey(definition.ParallaxBackgroundTextureKey.Value) : null,
                IsHeated = definition.IsHeated,
                WaterLevel = definition.WaterLevel,
                DestructableBlockPlacements = definition.DestructableBlockPlacements,
                DoorPlacements = definition.DoorPlacements,
                TeleporterPlacements = definition.TeleporterPlacements,
                ItemPlacements = definition.ItemPlacements,
                SaverPlacements = definition.SaverPlacements,
                VictoryPlacements = definition.VictoryPlacements,
                EnemyPlacements = definition.EnemyPlacements
            };

            // Walks the layer-1 coordinates and reads layer 2 at the same x and y.
            // WorldMapCellDefinition.AddTile writes both layers together, so for cells filled
            // through it the entry exists.
            foreach (var column in definition.TileSetKeysLayer1)
            {
                foreach (var tile in column.Value)
                    cell.AddTile(column.Key, tile.Key, GetTileSet(tile.Value), GetTileSet(definition.TileSetKeysLayer2[column.Key][tile.Key]));
            }

            return cell;
        }

        /// <summary>
        /// A null key means no tile in that layer and yields a null TileSet.
        /// </summary>
        private TileSet GetTileSet(int? key)
        {
            return key.HasValue ? tileSetRepository.GetContentByKey(key.Value) : null;
        }
    }
}
