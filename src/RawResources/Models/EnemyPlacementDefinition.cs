/*
 * An enemy of key EnemyKey placed at X, Y in a cell.
 */
namespace RawResources.Models
{
    public class EnemyPlacementDefinition
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int EnemyKey { get; set; }
    }
}
