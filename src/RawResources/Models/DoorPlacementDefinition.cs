/*
 * Places a door at X,Y with the damage type that opens it and its direction.
 */
namespace RawResources.Models
{
    public class DoorPlacementDefinition
    {
        public int X { get; set; }
        public int Y { get; set; }
        public DamageType DamageType { get; set; }
        public DoorDirection DoorDirection { get; set; }

        public override string ToString()
        {
            // Gives "X|Y|DamageType|DoorDirection", the field order LoadCells reads after "Door".
            return X + "|" + Y + "|" + DamageType + "|" + DoorDirection;
        }
    }
}
