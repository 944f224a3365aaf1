/*
 * A moveable object that also holds settable character stats.
 */
using GameResources.Models.Physics;

namespace GameResources.Models.Characters
{
    public interface IBattleObject: IMoveableObject
    {
        public CharacterStats CharacterStats { get; set; }
    }
}
