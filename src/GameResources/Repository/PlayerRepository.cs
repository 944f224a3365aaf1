/*
 * Builds the starting Player from the raw player definition, turning its tile-based start position
 * into pixels and setting health to full.
 */
using GameResources.Models.Samus;
using GameResources.Models.World;
using Microsoft.Xna.Framework.Graphics;
using RawResources.Models;
using RawResources.Repository;

namespace GameResources.Repository
{
    public class PlayerRepository : IGameContentRepository<Player>
    {
        private readonly IGameNamedContentRepository<Texture2D> textureRepository;
        private readonly IRawContentRepository<PlayerDefinition> rawPlayerRepository;

        public PlayerRepository(IGameNamedContentRepository<Texture2D> textureRepository, IRawContentRepository<PlayerDefinition> rawPlayerRepository)
        {
            this.textureRepository = textureRepository;
            this.rawPlayerRepository = rawPlayerRepository;
        }

        // A new player at the start; the start is given in tiles, like a teleporter's destination.
        public Player GetContentByKey(int key)
        {
            var definition = rawPlayerRepository.GetContent(key);
            // The player gets the texture repository itself rather than textures that are already
            // loaded.
            var player = new Player(textureRepository);

            player.Position = definition.StartPosition.Copy();
            // Tile units become pixels, and Y is pushed to the last pixel row of its tile: with a
            // DRAW_SIZE of 32, row 5 gives 5 * 32 + 31 = 191.
            player.Position.PositionX *= TileSet.DRAW_SIZE;
            player.Position.PositionY = player.Position.PositionY * TileSet.DRAW_SIZE + (TileSet.DRAW_SIZE - 1);
            player.CharacterStats.Health = definition.Health;
            player.CharacterStats.MaximumHealth = definition.Health;

            return player;
        }
    }
}
