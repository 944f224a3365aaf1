/*
 * Cuts each tile set's image out of a larger sheet texture into a texture of its own and caches
 * the result by key. Animation frames are resolved as further tile sets through the same method.
 */
using System.Collections.Generic;
using GameResources.Models.World;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RawResources.Models;
using RawResources.Repository;

namespace GameResources.Repository
{
    public class TileSetRepository : IGameContentRepository<TileSet>
    {
        private readonly IGameNamedContentRepository<Texture2D> textureRepository;
        private readonly IRawContentRepository<TileSetDefinition> rawTileSetRepository;
        /// <summary>
        /// Cache keyed by tile set key; entries are never removed.
        /// </summary>
        private readonly IDictionary<int, TileSet> tileSets;

        public TileSetRepository(IGameNamedContentRepository<Texture2D> textureRepository, IRawContentRepository<TileSetDefinition> rawTileSetRepository)
        {
            this.textureRepository = textureRepository;
            this.rawTileSetRepository = rawTileSetRepository;
            tileSets = new Dictionary<int, TileSet>();
        }

        // One tile set per key, shared by every tile that shows it so that they animate together.
        public TileSet GetContentByKey(int key)
        {
            if (tileSets.ContainsKey(key)) return tileSets[key];

            var definition = rawTileSetRepository.GetContent(key);
            var sheet = textureRepository.GetContentByKey(definition.TextureKey);
            // Copies the Width by Height rectangle at X, Y from the sheet into a new texture of
            // exactly that size.
            var data = new Color[definition.Width * definition.Height];
            sheet.GetData(0, new Rectangle(definition.X, definition.Y, definition.Width, definition.Height), data, 0, data.Length);

            var texture = new Texture2D(sheet.GraphicsDevice, definition.Width, definition.Height);
            texture.SetData(data);

            var tileSet = new TileSet { Key = key, Texture = texture, Passable = definition.Passable };
            // Cached before the frames are resolved, so a frame list that leads back to this key
            // gets the cached object instead of recursing without end.
            tileSets.Add(key, tileSet);

            foreach (var frameKey in definition.AnimationSequence)
                tileSet.AnimationSequence.Add(GetContentByKey(frameKey));

            return tileSet;
        }
    }
}
