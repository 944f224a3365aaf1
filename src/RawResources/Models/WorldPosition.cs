/*
 * Places a point by world map key, the cell's grid coordinates in that map, and a position inside
 * the cell; Copy builds a new instance with the same five values.
 */
namespace RawResources.Models
{
    public class WorldPosition
    {
        public int WorldMapKey { get; set; }
        public int WorldCellX { get; set; }
        public int WorldCellY { get; set; }
        public long PositionX { get; set; }
        public long PositionY { get; set; }

        public WorldPosition Copy()
        {
            return new WorldPosition()
            {
                WorldMapKey = WorldMapKey,
                WorldCellX = WorldCellX,
                WorldCellY = WorldCellY,
                PositionX = PositionX,
                PositionY = PositionY
            };
        }
    }
}
