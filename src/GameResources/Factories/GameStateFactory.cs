/*
 * Creates a new game state from the content manager, sets its player from the player repository at
 * key 0, and activates its world map cell before returning it.
 */
using GameResources.Manager;
using GameResources.Models.Game;

namespace GameResources.Factories
{
    public class GameStateFactory
    {
        private readonly IGameContentManager gameContentManager;

        public GameStateFactory(IGameContentManager gameContentManager)
        {
            this.gameContentManager = gameContentManager;
        }
        public GameState CreateNew()
        {
            var gameState = new GameState(gameContentManager){Player = gameContentManager.PlayerRepository.GetContentByKey(key: 0)};
            gameState.ActivateWorldMapCell();
            return gameState;
        }
    }
}
