/*
 * A saver at X, Y, which its cell writes as a Saver line.
 */
namespace RawResources.Models
{
    public class SaverDefinition
    {
        public int X { get; set; }
        public int Y { get; set; }
    }
}
