/*
 * An item placement; a cell writes these fields in this order on an Item line.
 */
namespace RawResources.Models
{
    public class ItemPlacementDefinition
    {
        public int WorldKey { get; set; }
        public int CellX { get; set; }
        public int CellY { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public ItemType ItemType { get; set; }
    }
}
