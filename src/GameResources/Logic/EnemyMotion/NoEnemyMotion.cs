using GameResources.Models.Game;
using GameResources.Models.World;

namespace GameResources.Logic.EnemyMotion
{
    /// <summary>
    /// Never moves. Do leaves the enemy untouched.
    /// </summary>
    public class NoEnemyMotion: IEnemyMotion
    {
        private Enemy enemy;

        public NoEnemyMotion(Enemy enemy)
        {
            this.enemy = enemy;
        }

        public void Do(long ticks, GameState gameState)
        {
        }
    }
}
