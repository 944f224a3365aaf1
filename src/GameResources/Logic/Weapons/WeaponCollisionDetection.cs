/*
 * Applies one weapon sprite's hit to everything in the shared GameState that its collision
 * rectangle overlaps. It also decides, by damage type, which blocks and doors a weapon can open.
 * Enemies take damage through their own AttemptDamage, blocks are destroyed or only revealed, and
 * doors are expired. The caller can pass a hitEnemies list that carries over between calls, so
 * that one weapon damages each enemy only once.
 */
using System.Collections.Generic;
using GameResources.Manager;
using GameResources.Models.Game;
using GameResources.Models.Weapons;
using GameResources.Models.World;
using RawResources.Models;

namespace GameResources.Logic.Weapons
{
    public class WeaponCollisionDetection
    {
        private readonly GameState gameState;
        private readonly IGameContentManager gameContentManager;
        private readonly IWeaponSprite weaponSprite;
        /// <summary>
        /// When this is null, no record is kept, and an enemy the weapon keeps touching is damaged
        /// again on every call.
        /// </summary>
        private readonly IList<Enemy> hitEnemies;

        public WeaponCollisionDetection(GameState gameState, IGameContentManager gameContentManager, IWeaponSprite weaponSprite, IList<Enemy> hitEnemies)
        {
            this.gameState = gameState;
            this.gameContentManager = gameContentManager;
            this.weaponSprite = weaponSprite;
            this.hitEnemies = hitEnemies;
        }

        // Damages the enemies, destroys the blocks and opens the doors the weapon touches; true when it touched any.
        public bool DealWithCollision()
        {
            var area = weaponSprite.GetCurrentCollisionArea();
            var hasHit = false;

            for (var i = 0; i < gameState.ActiveEnemies.Count; i++)
            {
                var enemy = gameState.ActiveEnemies[i];
                // Expired enemies and enemies this weapon has already hit are passed over, and the
                // hit is recorded right after the damage.
                if (enemy.IsExpired || (hitEnemies != null && hitEnemies.Contains(enemy))) continue;
                if (!area.Intersects(enemy.GetCurrentCollisionArea())) continue;

                enemy.AttemptDamage(weaponSprite.DamageType, weaponSprite.WeaponModifier, weaponSprite.Damage, gameState, gameContentManager);
                hitEnemies?.Add(enemy);
                hasHit = true;
            }

            // Blocks and doors are only flagged here; GameState.Update removes the expired ones
            // after all the updates have run.
            foreach (var block in gameState.ActiveDestructableBlocks)
            {
                if (block.IsExpired || !area.Intersects(block.GetCurrentCollisionArea())) continue;

                if (CanOpen(weaponSprite.DamageType, block.DamageType))
                {
                    block.IsExpired = true;
                    // The flag goes into VariableState, which ActivateWorldMapCell reads to leave
                    // out any block or enemy whose OnlyShowIfVariableIsFalse flag is true.
                    if (!string.IsNullOrEmpty(block.SetVariableToTrueUponDestruction))
                        gameState.VariableState.SetVariable(block.SetVariableToTrueUponDestruction, true);
                }
                else
                    block.IsRevealed = true;

                // A block the weapon cannot break is marked revealed instead, and both outcomes
                // count as a hit.
                hasHit = true;
            }

            foreach (var door in gameState.ActiveDoors)
            {
                if (door.IsExpired || !area.Intersects(door.GetCurrentCollisionArea())) continue;

                if (CanOpen(weaponSprite.DamageType, door.DamageType))
                    door.IsExpired = true;

                // A door the weapon cannot open stays closed but still counts as a hit.
                hasHit = true;
            }

            return hasHit;
        }

        // Which weapon meets which damage type of a block or a door.
        public static bool CanOpen(DamageType weapon, DamageType required)
        {
            // A SuperMissile meets the MajorBeam, MajorExplosion and Missile requirements as well
            // as its own, and a SuperBomb meets StandardShot. Any weapon meets MinorBeam. A
            // Missile does not meet MajorBeam. A type without a case, such as SuperBomb or
            // SuperMissile, needs exactly that weapon.
            switch (required)
            {
                case DamageType.MinorBeam:
                    return true;
                case DamageType.MajorBeam:
                    return weapon == DamageType.MajorBeam || weapon == DamageType.SuperMissile;
                case DamageType.StandardShot:
                    return weapon == DamageType.StandardShot || weapon == DamageType.SuperBomb;
                case DamageType.MajorExplosion:
                case DamageType.Missile:
                    return weapon == DamageType.MajorExplosion || weapon == DamageType.Missile || weapon == DamageType.SuperMissile;
                default:
                    return weapon == required;
            }
        }
    }
}
