/*
 * The seven damage kinds the models can name.
 */
namespace RawResources.Models
{
    public enum DamageType
    {
        MinorBeam,
        MajorBeam,
        MajorExplosion,
        StandardShot,
        Missile,
        SuperMissile,
        SuperBomb
    }
}
