/*
 * Defines a beam shot whose look, size and damage are fixed at construction from the weapon
 * modifier's plasma, spazer and charged flags, and whose colour follows its ice, plasma and spazer
 * flags. Each Update adds the elapsed ticks to separate timers that drive frame cycling, a
 * sine-wave sideways offset for wave shots, and movement through a PhysicsEngine told to ignore
 * collisions. After moving, it checks for hits on damageable objects and then for map hits. Plasma
 * shots pass through targets, wave shots pass through walls, and every shot expires after five
 * seconds.
 */
using System;
using System.Collections.Generic;
using GameResources.Logic.Weapons;
using GameResources.Manager;
using GameResources.Models.Characters;
using GameResources.Models.Game;
using GameResources.Models.Physics;
using GameResources.Models.World;
using GameResources.Repository;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using RawResources.Models;

namespace GameResources.Models.Weapons
{
    public class BasicShot : IWeaponSprite, IMoveableObject
    {
        /// <summary>
        /// Target drawn height in pixels; Draw divides it by the texture height to get the scale.
        /// </summary>
        private readonly int size;

        private readonly IGameContentManager gameContentManager;
        private readonly GameState gameState;

        /// <summary>
        /// Index into textures; UpdateAnimation wraps it back to 0, so with a single texture it
        /// stays at 0.
        /// </summary>
        private int activeTexture;

        private readonly IList<Texture2D> textures;

        private readonly IBattleObject caster;

        /// <summary>
        /// Each timer counts 100 ns ticks since its step last ran (1000000 is 0.1 s, as the Bomb
        /// comments note) and is reset to 0 when the step fires.
        /// </summary>
        private long lastWaveUpdate;
        private long lastAnimationUpdate;
        private long lastMoveUpdate;

        private long creationTime;

        /// <summary>
        /// Kept for the shot's whole life and passed to each WeaponCollisionDetection it creates.
        /// </summary>
        private IList<Enemy> hitEnemies;

        /// <summary>
        /// Offsets added only when drawing and when building the collision area; Position itself,
        /// which the physics engine moves, stays on the straight path.
        /// </summary>
        private int waveDeltaX;
        private int waveDeltaY;

        public WorldPosition Position { get; set; }
        public Motion Motion { get; set; }
        public bool IsExpired { get; set; }
        public DamageType DamageType { get; private set; }
        public WeaponModifier WeaponModifier { get; set; }
        public int Damage { get; private set; }

        public BasicShot(GameState gameState, IGameContentManager gameContentManager, IBattleObject caster, WeaponModifier weaponModifier)
        {
            this.gameContentManager = gameContentManager;
            this.gameState = gameState;
            WeaponModifier = weaponModifier;

            this.caster = caster;
            activeTexture = 0;

            textures = new List<Texture2D>();

            hitEnemies = new List<Enemy>();

            // Plasma is tested before spazer, so a modifier with both flags gets the plasma
            // textures, size and damage.
            if (weaponModifier.IsPlasma)
            {
                textures.Add(gameContentManager.TextureRepository.GetContentByName(@"textures\sprites\beam-1"));
                textures.Add(gameContentManager.TextureRepository.GetContentByName(@"textures\sprites\beam-2"));

                size = weaponModifier.IsCharged ? 24 : 16;

                Damage = 50;
            }
            else if (weaponModifier.IsSpazer)
            {
                textures.Add(gameContentManager.TextureRepository.GetContentByName(@"textures\sprites\ice-beam-1"));
                textures.Add(gameContentManager.TextureRepository.GetContentByName(@"textures\sprites\ice-beam-2"));

                size = weaponModifier.IsCharged ? 6 : 4;

                Damage = 30;
            }
            else
            {
                textures.Add(gameContentManager.TextureRepository.GetContentByName(@"textures\sprites\basic"));

                size = weaponModifier.IsCharged ? 32 : 16;

                Damage = 10;
            }
           
            IsExpired = false;

            Motion = new Motion();
            Position = new WorldPosition();

            waveDeltaX = 0;
            waveDeltaY = 0;

            // Charging triples the base damage: basic 10 to 30, spazer 30 to 90, plasma 50 to 150.
            if (weaponModifier.IsCharged)
            {
                DamageType = DamageType.MajorBeam;

                Damage *= 3;
            }
            else
                DamageType = DamageType.MinorBeam;

            creationTime = 0;

            lastMoveUpdate = 0;
            lastAnimationUpdate = 0;
            lastWaveUpdate = 0;
        }

        public void Draw(SpriteBatch spriteBatch, long dx, long dy)
        {
            var currentTexture = textures[activeTexture];

            var position = new Vector2(
                (int)(Position.PositionX - dx + waveDeltaX),
                (int)(Position.PositionY - dy + waveDeltaY));

            // Scaling by height makes the drawn height equal size, e.g. a 16 px tall texture with
            // a charged basic shot (32) draws at scale 2.
            var scale = (float)size / currentTexture.Height;

            var sourceRectangle = new Rectangle(0, 0, currentTexture.Width, currentTexture.Height);

            // Faces the velocity direction plus a half turn; a shot moving right (VelocityX > 0,
            // VelocityY 0) gets atan2 = 0 and rotation PI.
            var rotation = (float)(Math.Atan2(Motion.VelocityY, Motion.VelocityX) + Math.PI);

            var color = Color.White;

            // Ice is checked first, so an ice shot is blue even when plasma or spazer is also set;
            // yellow applies only to spazer without ice or plasma.
            if (WeaponModifier.IsIce)
            {
                color = Color.CornflowerBlue;
            }
            else if (WeaponModifier.IsPlasma)
            {
                color = Color.LightGreen;
            }
            else if (WeaponModifier.IsSpazer)
            {
                color = Color.Yellow;
            }

            spriteBatch.Draw(currentTexture,
                position,
                sourceRectangle,
                color, rotation,
                new Vector2(currentTexture.Width / 2, currentTexture.Height / 2), 
                scale, SpriteEffects.None, 0f);
        }

        public void Update(GameState gameState, IGameContentManager gameContentManager, long ticks)
        {
            creationTime += ticks;

            lastWaveUpdate += ticks;
            lastMoveUpdate += ticks;
            lastAnimationUpdate += ticks;

            var worldMapCell = gameState.GetActiveWorldMapCell();

            // Frames advance every 0.1 s.
            if (lastAnimationUpdate >= 1000000)
            {
                UpdateAnimation();

                lastAnimationUpdate = 0;
            }

            if (WeaponModifier.IsWave)
            {
                // The wave offset is recomputed every 0.025 s and only for wave shots.
                if (lastWaveUpdate >= 250000)
                {
                    UpdateWave();

                    lastWaveUpdate = 0;
                }
            }

            if (lastMoveUpdate >= 100000)
            {
                // Movement runs every 0.01 s; collisions are ignored and the caster is excluded,
                // so the engine only moves the shot and hits are judged below.
                var physicsEngine = new Logic.Physics.PhysicsEngine(this, worldMapCell, gameState, true)
                {
                    IgnoreAllCollisions = true
                };
                
                physicsEngine.IgnoreObjects.Add(caster);

                physicsEngine.Update();

                lastMoveUpdate = 0;
            }

            // The hit check is the left operand, so it runs on every update even for plasma; a
            // plasma shot that hits stays alive and falls through to the map check instead.
            if (DetectCollisionWithDamagables() && !WeaponModifier.IsPlasma)
            {
                IsExpired = true;
            }
            else if (HasCollidedWithMap(worldMapCell) && !WeaponModifier.IsWave)
            {
                IsExpired = true;
            }
            else
            {
                // Five seconds (50000000 ticks) is the longest lifetime when nothing stops the
                // shot first.
                if (creationTime >= 50000000)
                {
                    IsExpired = true;
                }
            }
        }

        private void UpdateAnimation()
        {
            activeTexture++;

            if (activeTexture >= textures.Count)
                activeTexture = 0;
        }

        private void UpdateWave()
        {
            // Converts lifetime ticks to seconds; e.g. 2500000 ticks is 0.25 s, sin(45 rad) is
            // about 0.851, and times 16 that truncates to 13 px.
            var seconds = creationTime / 10000000.0d;

            // A horizontal shot weaves up and down and a vertical one weaves sideways, each by at
            // most 16 px; a diagonal shot gets both offsets.
            if (Motion.VelocityX != 0)
                waveDeltaY = (int)(Math.Sin(seconds * 180) * 16);

            if (Motion.VelocityY != 0)
                waveDeltaX = (int)(Math.Sin(seconds * 180) * 16);
        }

        private bool HasCollidedWithMap(WorldMapCell worldMapCell)
        {
            var collisionDetection = new Logic.Physics.CollisionDetection(this, worldMapCell, gameState);

            return collisionDetection.HasCollidedInWorld();
        }

        public Rectangle GetCurrentCollisionArea()
        {
            // The wave offset is added here too, so hits are tested where the shot is drawn.
            return GetCollisionAreaAtPosition(Position.PositionX + waveDeltaX, Position.PositionY + waveDeltaY);
        }

        public Rectangle GetCollisionAreaAtPosition(long x, long y)
        {
            // A 3 by 3 box centred on the point, far smaller than the drawn sprite.
            return new Rectangle(
                (int)(x - 1),
                (int)(y - 1),
                3,
                3);
        }

        private bool DetectCollisionWithDamagables()
        {
            var weaponCollisionDetection = new WeaponCollisionDetection(gameState, gameContentManager, this, hitEnemies);

            return weaponCollisionDetection.DealWithCollision();
        }
    }
}
