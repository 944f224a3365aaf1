namespace RawResources.Models
{
    /// <summary>
    /// Saved as a "Victory|X|Y" line of a map cell.
    /// </summary>
    public class VictoryDefinition
    {
        public int X { get; set; }
        public int Y { get; set; }
    }
}
