/*
 * Turns a raw enemy definition, looked up by key, into a game Enemy. Its flags and numbers are
 * copied over, health is set to full, two textures are loaded by key, and a motion object is
 * attached according to the definition's motion type. Nothing is cached here, unlike the tile set
 * and world map repositories. The motion object is handed the enemy itself, so it is created last,
 * once the enemy is filled in.
 */
using GameResources.Logic.EnemyMotion;
using GameResources.Models.World;
using Microsoft.Xna.Framework.Graphics;
using RawResources.Models;
using RawResources.Repository;

namespace GameResources.Repository
{
    public class EnemyRepository : IGameContentRepository<Enemy>
    {
        private readonly IRawContentRepository<EnemyDefinition> rawEnemyRepository;
        private readonly IGameNamedContentRepository<Texture2D> textureRepository;

        public EnemyRepository(IRawContentRepository<EnemyDefinition> rawEnemyRepository, IGameNamedContentRepository<Texture2D> textureRepository)
        {
            this.rawEnemyRepository = rawEnemyRepository;
            this.textureRepository = textureRepository;
        }

        // A new enemy on every call: each placement, and each shot, lives on its own.
        public Enemy GetContentByKey(int key)
        {
            var definition = rawEnemyRepository.GetContent(key);
            // Null variable names in the definition become empty strings, so the enemy never holds
            // null in those two properties.
            var enemy = new Enemy
            {
                Key = definition.Key,
                Name = definition.Name,
                IsScrewable = definition.IsScrewable,
                IsBombable = definition.IsBombable,
                IsFreezeable = definition.IsFreezeable,
                IsImmediatelyFreezable = definition.IsImmediatelyFreezable,
                IsBoss = definition.IsBoss,
                IsExplosive = definition.IsExplosive,
                CanShoot = definition.CanShoot,
                EnemyKeyForShooting = definition.EnemyKeyForShooting,
                ShootSpeed = definition.ShootSpeed,
                ItemDropChance = definition.ItemDropChance,
                Attack = definition.Attack,
                OnlyShowIfVariableIsFalse = definition.OnlyShowIfVariableIsFalse ?? "",
                SetVariableToTrueUponDeath = definition.SetVariableToTrueUponDeath ?? ""
            };
            // Health and maximum health both come from the one definition value, so every enemy
            // starts at full health.
            enemy.CharacterStats.Health = definition.Health;
            enemy.CharacterStats.MaximumHealth = definition.Health;
            // TextureKey1's texture is added before TextureKey2's.
            enemy.Textures.Add(textureRepository.GetContentByKey(definition.TextureKey1));
            enemy.Textures.Add(textureRepository.GetContentByKey(definition.TextureKey2));
            // Runs after every property above is set, since the motion object receives the enemy.
            enemy.MotionType = CreateMotion(definition.MotionType, enemy);

            return enemy;
        }

        /// <summary>
        /// Maps each motion type to its own motion class. None, and any value without a case, falls
        /// to NoEnemyMotion.
        /// </summary>
        private static IEnemyMotion CreateMotion(EnemyMotionType motionType, Enemy enemy)
        {
            switch (motionType)
            {
                case EnemyMotionType.Flying: return new FlyingEnemyMotion(enemy);
                case EnemyMotionType.FastFlying: return new FastFlyingEnemyMotion(enemy);
                case EnemyMotionType.WobblyFlying: return new WobblyFlyingEnemyMotion(enemy);
                case EnemyMotionType.Hop: return new HopEnemyMotion(enemy);
                case EnemyMotionType.FastHop: return new FastHopEnemyMotion(enemy);
                case EnemyMotionType.Jumper: return new JumperEnemyMotion(enemy);
                case EnemyMotionType.Seeker: return new SeekerEnemyMotion(enemy);
                case EnemyMotionType.SlowSeeker: return new SlowSeekerEnemyMotion(enemy);
                case EnemyMotionType.Missile: return new MissileEnemyMotion(enemy);
                case EnemyMotionType.CounterClockWiseCrawling: return new CounterClockWiseCrawling(enemy);
                default: return new NoEnemyMotion(enemy);
            }
        }
    }
}
