/*
 * Moveable weapon sprite that reports its damage type and amount, can expire, and holds a settable
 * weapon modifier.
 */
using GameResources.Models.Physics;
using RawResources.Models;

namespace GameResources.Models.Weapons
{
    public interface IWeaponSprite: IMoveableObject
    {
        public bool IsExpired { get; set; }
        public DamageType DamageType { get; }
        public WeaponModifier WeaponModifier { get; set; }
        public int Damage { get; }
    }
}
