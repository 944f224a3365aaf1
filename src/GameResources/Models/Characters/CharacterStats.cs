/*
 * Current and maximum health of a character, stored in each save.
 */
namespace GameResources.Models.Characters
{
    public class CharacterStats
    {
        public int Health { get; set; }
        public int MaximumHealth { get; set; }
    }
}
