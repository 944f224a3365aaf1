/*
 * Places one destructable block at X,Y in a map cell, referring to the block definition by its
 * key.
 */
namespace RawResources.Models
{
    public class DestructableBlockPlacementDefinition
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int DestructableBlockKey { get; set; }

        public override string ToString()
        {
            // Gives X, Y and key joined by "|", so 3, 4 and 7 become "3|4|7".
            return "" + X + "|" + Y + "|" + DestructableBlockKey;
        }
    }
}
