/*
 * Builds DestructableBlock objects from raw definitions, resolving both tile-set keys through the
 * tile-set repository.
 */
using GameResources.Models.World;
using RawResources.Models;
using RawResources.Repository;

namespace GameResources.Repository
{
    public class DestructableBlockRepository : IGameContentRepository<DestructableBlock>
    {
        private readonly IRawContentRepository<DestructableBlockDefinition> rawDestructableBlockRepository;
        private readonly IGameContentRepository<TileSet> tileSetRepository;

        public DestructableBlockRepository(IRawContentRepository<DestructableBlockDefinition> rawDestructableBlockRepository, IGameContentRepository<TileSet> tileSetRepository)
        {
            this.rawDestructableBlockRepository = rawDestructableBlockRepository;
            this.tileSetRepository = tileSetRepository;
        }

        // A new block on every call: each placement is destroyed on its own.
        public DestructableBlock GetContentByKey(int key)
        {
            var definition = rawDestructableBlockRepository.GetContent(key);

            // Null variable names become empty strings, so users of the block never see null.
            // Position is left as the new WorldPosition from the constructor, so placing the block
            // is up to the caller.
            return new DestructableBlock
            {
                Key = definition.Key,
                TileSet = tileSetRepository.GetContentByKey(definition.TileSetKey),
                RevealTileSet = tileSetRepository.GetContentByKey(definition.RevealTileSetKey),
                DamageType = definition.DamageType,
                OnlyShowIfVariableIsFalse = definition.OnlyShowIfVariableIsFalse ?? "",
                SetVariableToTrueUponDestruction = definition.SetVariableToTrueUponDestruction ?? ""
            };
        }
    }
}
