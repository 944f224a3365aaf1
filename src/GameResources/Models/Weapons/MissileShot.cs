/*
 * Defines a missile that moves through a PhysicsEngine told to ignore collisions and gains 1.5
 * speed on each moving axis every 0.1 s. After each move it checks for hits on damageable objects
 * and then for map hits. Either kind of hit expires it and adds a MissileExplosionEffect at its
 * position to the game's active effects. A missile that hits nothing expires silently after five
 * seconds.
 */
using System;
using GameResources.Logic.Weapons;
using GameResources.Manager;
using GameResources.Models.Characters;
using GameResources.Models.Effects;
using GameResources.Models.Game;
using GameResources.Models.Physics;
using GameResources.Models.World;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using RawResources.Models;

namespace GameResources.Models.Weapons
{
    public class MissileShot : IWeaponSprite, IMoveableObject
    {
        private readonly IGameContentManager gameContentManager;

        private readonly int size;
        private readonly GameState gameState;

        private readonly Texture2D texture;

        private readonly IBattleObject caster;

        /// <summary>
        /// Both timers count 100 ns ticks since their step last ran and reset to 0 when it fires.
        /// </summary>
        private long lastSpeedUpdate;
        private long lastMoveUpdate;

        private long creationTime;

        public WorldPosition Position { get; set; }
        public Motion Motion { get; set; }
        public bool IsExpired { get; set; }
        public DamageType DamageType { get; private set; }
        public WeaponModifier WeaponModifier { get; set; }
        public int Damage { get; private set; }

        public MissileShot(GameState gameState, IGameContentManager gameContentManager, IBattleObject caster, DamageType damageType = DamageType.MajorExplosion)
        {
            this.gameContentManager = gameContentManager;
            this.gameState = gameState;

            texture = gameContentManager.TextureRepository.GetContentByName(@"textures\sprites\missile");
            // Unlike BasicShot, Draw divides by the texture width, so the missile's drawn length
            // is 32 px.
            size = 32;

            this.caster = caster;

            IsExpired = false;

            Motion = new Motion();
            Position = new WorldPosition();

            DamageType = damageType;
            // Damage stays 100 whatever damage type is passed; the default type is MajorExplosion.
            Damage = 100;

            WeaponModifier = new WeaponModifier();

            lastMoveUpdate = 0;
            lastSpeedUpdate = 0;

            creationTime = 0;
        }

        public void Draw(SpriteBatch spriteBatch, long dx, long dy)
        {
            var position = new Vector2(
                (int)(Position.PositionX - dx),
                (int)(Position.PositionY - dy));

            var scale = (float)size / texture.Width;

            var sourceRectangle = new Rectangle(0, 0, texture.Width, texture.Height);

            // Faces the velocity direction plus a half turn; moving right gives atan2 = 0 and
            // rotation PI.
            var rotation = (float)(Math.Atan2(Motion.VelocityY, Motion.VelocityX) + Math.PI);

            var color = Color.White;

            spriteBatch.Draw(texture,
                position,
                sourceRectangle,
                color, rotation,
                new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0f);
        }

        public void Update(GameState gameState, IGameContentManager gameContentManager, long ticks)
        {
            lastMoveUpdate += ticks;
            lastSpeedUpdate += ticks;

            creationTime += ticks;

            var worldMapCell = gameState.GetActiveWorldMapCell();

            // Every 0.1 s each axis moves 1.5 further from zero in its own direction, e.g.
            // VelocityX 4 becomes 5.5 and then 7; an axis at exactly 0 stays 0, so a straight
            // missile never drifts sideways.
            if (lastSpeedUpdate >= 1000000)
            {
                if (Motion.VelocityX > 0)
                    Motion.VelocityX += 1.5f;

                if (Motion.VelocityY > 0)
                    Motion.VelocityY += 1.5f;

                if (Motion.VelocityX < 0)
                    Motion.VelocityX += -1.5f;

                if (Motion.VelocityY < 0)
                    Motion.VelocityY += -1.5f;

                lastSpeedUpdate = 0;
            }

            if (lastMoveUpdate >= 100000)
            {
                // Movement runs every 0.01 s with collisions ignored and the caster excluded; the
                // hit checks below decide what the missile struck.
                var physicsEngine = new Logic.Physics.PhysicsEngine(this, worldMapCell, gameState, true)
                {
                    IgnoreAllCollisions = true 
                };

                physicsEngine.IgnoreObjects.Add(caster);

                physicsEngine.Update();

                lastMoveUpdate = 0;
            }

            // Targets are checked before the map, so a missile that hits both at once damages the
            // target; both branches leave the same effect at the current position.
            if (DetectCollisionWithDamagables())
            {
                IsExpired = true;

                var missileExplosionEffect = new MissileExplosionEffect(
                    gameContentManager.TextureRepository, 
                    gameContentManager.SoundEffectRepository,
                    Position.PositionX, 
                    Position.PositionY);

                gameState.ActiveEffects.Add(missileExplosionEffect);
            }
            else if (HasCollidedWithMap(worldMapCell))
            {
                IsExpired = true;

                var missileExplosionEffect = new MissileExplosionEffect(
                    gameContentManager.TextureRepository,
                    gameContentManager.SoundEffectRepository,
                    Position.PositionX,
                    Position.PositionY);

                gameState.ActiveEffects.Add(missileExplosionEffect);
            }
            else
            {
                // A timed-out missile adds no explosion effect.
                if (creationTime >= 50000000)
                {
                    IsExpired = true;
                }
            }
        }

        private bool HasCollidedWithMap(WorldMapCell worldMapCell)
        {
            var collisionDetection = new Logic.Physics.CollisionDetection(this, worldMapCell, gameState);

            return collisionDetection.HasCollidedInWorld();
        }

        public Rectangle GetCurrentCollisionArea()
        {
            return GetCollisionAreaAtPosition(Position.PositionX, Position.PositionY);
        }

        /// <summary>
        /// A 3 by 3 box centred on the point, far smaller than the 32 px sprite.
        /// </summary>
        public Rectangle GetCollisionAreaAtPosition(long x, long y)
        {
            return new Rectangle(
                (int)(x - 1),
                (int)(y - 1),
                3,
                3);
        }

        private bool DetectCollisionWithDamagables()
        {
            var weaponCollisionDetection = new WeaponCollisionDetection(gameState, gameContentManager, this, null);

            return weaponCollisionDetection.DealWithCollision();
        }
    }
}
