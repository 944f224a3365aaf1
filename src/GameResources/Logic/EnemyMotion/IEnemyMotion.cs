/*
 * Per-enemy movement strategy: Do advances movement by the elapsed ticks within the game state.
 */
using GameResources.Models.Game;

namespace GameResources.Logic.EnemyMotion
{
    public interface IEnemyMotion
    {
        public void Do(long ticks, GameState gameState);
    }
}
