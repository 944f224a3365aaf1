/*
 * The two directions a door can have.
 */
namespace RawResources.Models
{
    public enum DoorDirection
    {
        Left,
        Right
    }
}
