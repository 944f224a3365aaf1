/*
 * A teleporter at X, Y, with its Destination world position.
 */
namespace RawResources.Models
{
    public class TeleporterDefinition
    {
        public int X { get; set; }
        public int Y { get; set; }
        public WorldPosition Destination { get; set; }
    }
}
