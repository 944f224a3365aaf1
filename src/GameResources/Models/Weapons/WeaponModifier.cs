/*
 * Five independent on/off flags, one for charge and four for beam kinds, which may combine.
 */
namespace GameResources.Models.Weapons
{
    public class WeaponModifier
    {
        public bool IsCharged { get; set; }
        public bool IsIce { get; set; }
        public bool IsWave { get; set; }
        public bool IsSpazer { get; set; }
        public bool IsPlasma { get; set; }
    }
}
