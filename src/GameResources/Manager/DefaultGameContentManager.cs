/*
 * Builds every content repository the game uses from the framework's ContentManager and the raw
 * content definitions. The four named repositories load fonts, songs, textures and sound effects
 * by name. The keyed repositories turn raw definitions into game objects and draw on the named
 * ones for their assets. Every property is set once, in the constructor.
 */
using GameResources.Models.Samus;
using GameResources.Models.World;
using GameResources.Repository;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using RawResources.Manager;

namespace GameResources.Manager
{
    public class DefaultGameContentManager : IGameContentManager
    {
        public IGameNamedContentRepository<SpriteFont> FontRepository { get; }
        public IGameNamedContentRepository<Song> SongRepository { get; }
        public IGameNamedContentRepository<Texture2D> TextureRepository { get; }
        public IGameNamedContentRepository<SoundEffect> SoundEffectRepository { get; }
        public IGameContentRepository<TileSet> TileSetRepository { get; }
        public IGameContentRepository<Player> PlayerRepository { get; }
        public IGameContentRepository<WorldMap> WorldMapRepository { get; }
        public IGameContentRepository<DestructableBlock> DestructableBlockRepository { get; }
        public IGameContentRepository<Enemy> EnemyRepository { get; }

        public DefaultGameContentManager(ContentManager contentManager, IRawContentManager rawContentManager)
        {
            FontRepository = new ContentRepository<SpriteFont>(contentManager, rawContentManager.FontRepository);
            SongRepository = new ContentRepository<Song>(contentManager, rawContentManager.SongRepository);
            TextureRepository = new ContentRepository<Texture2D>(contentManager, rawContentManager.TextureRepository);
            SoundEffectRepository = new ContentRepository<SoundEffect>(contentManager, rawContentManager.SoundEffectRepository);
            // Order matters: the keyed repositories receive TextureRepository, SongRepository and
            // TileSetRepository as arguments, and those properties are still null until their own
            // assignments have run.
            TileSetRepository = new TileSetRepository(TextureRepository, rawContentManager.TileSetRepository);
            PlayerRepository = new PlayerRepository(TextureRepository, rawContentManager.PlayerRepository);
            WorldMapRepository = new WorldMapRepository(rawContentManager.WorldMapRepository, TileSetRepository, TextureRepository, SongRepository);
            DestructableBlockRepository = new DestructableBlockRepository(rawContentManager.DestructableBlockRepository, TileSetRepository);
            EnemyRepository = new EnemyRepository(rawContentManager.EnemyRepository, TextureRepository);
        }
    }
}
