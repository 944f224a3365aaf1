/*
 * Creates every raw content repository over its own CSV file in the game's Data folder. The plain
 * resource lists (textures, songs, fonts, sound effects) share one repository class, while tile
 * sets, the player, world maps, blocks and enemies each have their own.
 */
using RawResources.Models;
using RawResources.Repository;
using System.IO;

namespace RawResources.Manager
{
    public class DefaultRawContentManager : IRawContentManager
    {
        public IRawContentRepository<RawResource> TextureRepository { get; }
        public IRawContentRepository<RawResource> SongRepository { get; }
        public IRawContentRepository<RawResource> FontRepository { get; }
        public IRawContentRepository<RawResource> SoundEffectRepository { get; }
        public IRawContentRepository<TileSetDefinition> TileSetRepository { get; }
        public IRawContentRepository<PlayerDefinition> PlayerRepository { get; }
        public IRawContentRepository<WorldMapDefinition> WorldMapRepository { get; }
        public IRawContentRepository<DestructableBlockDefinition> DestructableBlockRepository { get; }
        public IRawContentRepository<EnemyDefinition> EnemyRepository { get; }

        // rootDirectory ends with a directory separator; the files are in its Data folder.
        public DefaultRawContentManager(string rootDirectory)
        {
            // A root of "Game/" gives "Game/Data/" where '/' is the separator. Without a trailing
            // separator on the root, "Data" would run into the last folder name.
            string dataDirectory = rootDirectory + "Data" + Path.DirectorySeparatorChar;

            // File names are fixed here, so renaming a CSV file means changing it in this
            // constructor.
            TextureRepository = new FileRawContentRepository(dataDirectory + "textures.csv");
            SongRepository = new FileRawContentRepository(dataDirectory + "songs.csv");
            FontRepository = new FileRawContentRepository(dataDirectory + "fonts.csv");
            SoundEffectRepository = new FileRawContentRepository(dataDirectory + "soundeffects.csv");
            TileSetRepository = new FileTileSetRepository(dataDirectory + "tilesets.csv");
            PlayerRepository = new FilePlayerRepository(dataDirectory + "player.csv");
            WorldMapRepository = new FileWorldMapRepository(dataDirectory + "worldmaps.csv");
            DestructableBlockRepository = new FileDestructableBlockRepository(dataDirectory + "blocks.csv");
            EnemyRepository = new FileEnemyRepository(dataDirectory + "enemies.csv");
        }
    }
}
