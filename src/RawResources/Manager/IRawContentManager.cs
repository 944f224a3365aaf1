/*
 * Groups the raw repositories into four over plain RawResource entries (textures, songs, fonts and
 * sound effects) and five over typed definitions (tile sets, the player, world maps, destructable
 * blocks and enemies).
 */
using RawResources.Models;
using RawResources.Repository;

namespace RawResources.Manager
{
    public interface IRawContentManager
    {
        IRawContentRepository<RawResource> TextureRepository { get; }
        IRawContentRepository<RawResource> SongRepository { get; }
        IRawContentRepository<RawResource> FontRepository { get; }
        IRawContentRepository<RawResource> SoundEffectRepository { get; }
        IRawContentRepository<TileSetDefinition> TileSetRepository { get; }
        IRawContentRepository<PlayerDefinition> PlayerRepository { get; }
        IRawContentRepository<WorldMapDefinition> WorldMapRepository { get; }
        IRawContentRepository<DestructableBlockDefinition> DestructableBlockRepository { get; }
        IRawContentRepository<EnemyDefinition> EnemyRepository { get; }
    }
}
