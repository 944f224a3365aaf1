/*
 * Defines a short explosion that deals its damage once, on its first Update, to damageable objects
 * touching a size by size square centred on its position. It then plays five frames, one each time
 * more than 0.05 s has built up, and holds the last frame until it expires at 0.25 s. Bomb creates
 * one with the default damage type and size and sets its position before adding it to the game's
 * weapon sprites.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GameResources.Logic.Weapons;
using GameResources.Manager;
using GameResources.Models.Characters;
using GameResources.Models.Game;
using GameResources.Models.Physics;
using GameResources.Models.World;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using RawResources.Models;
using Color = Microsoft.Xna.Framework.Color;
using Rectangle = Microsoft.Xna.Framework.Rectangle;

namespace GameResources.Models.Weapons
{
    public class BombExplosion : IWeaponSprite, IMoveableObject
    {
        private readonly IGameContentManager gameContentManager;

        private readonly int size;

        private readonly IList<Texture2D> textures;
        private readonly GameState gameState;

        private int activeTexture;

        private readonly IBattleObject caster;

        private long lastAnimationUpdate;

        private long creationTime;

        public WorldPosition Position { get; set; }
        public Motion Motion { get; set; }
        public bool IsExpired { get; set; }
        public DamageType DamageType { get; private set; }
        public WeaponModifier WeaponModifier { get; set; }
        public int Damage { get; private set; }

        /// <summary>
        /// Defaults give a 64 px square of StandardShot damage; Damage is fixed at 33 whatever type
        /// or size is passed.
        /// </summary>
        public BombExplosion(GameState gameState, IGameContentManager gameContentManager, IBattleObject caster, DamageType damageType = DamageType.StandardShot, int size = 64)
        {
            this.gameState = gameState;
            this.gameContentManager = gameContentManager;

            textures = new List<Texture2D>();

            textures.Add(gameContentManager.TextureRepository.GetContentByName(@"textures\effects\bomb-explosion-1"));
            textures.Add(gameContentManager.TextureRepository.GetContentByName(@"textures\effects\bomb-explosion-2"));
            textures.Add(gameContentManager.TextureRepository.GetContentByName(@"textures\effects\bomb-explosion-3"));
            textures.Add(gameContentManager.TextureRepository.GetContentByName(@"textures\effects\bomb-explosion-4"));
            textures.Add(gameContentManager.TextureRepository.GetContentByName(@"textures\effects\bomb-explosion-5"));

            activeTexture = 0;

            this.size = size;

            this.caster = caster;
            Damage = 33;

            IsExpired = false;

            Motion = new Motion();
            Position = new WorldPosition();

            DamageType = damageType;

            WeaponModifier = new WeaponModifier();

            lastAnimationUpdate = 0;
            creationTime = 0;
        }

        public void Draw(SpriteBatch spriteBatch, long dx, long dy)
        {
            // Drawn over exactly the same centred square that GetCollisionAreaAtPosition tests for
            // hits.
            var destinationRectangle = new Rectangle(
                (int)(Position.PositionX - dx - (size / 2)),
                (int)(Position.PositionY - dy - (size / 2)),
                size, size);

            spriteBatch.Draw(textures[activeTexture], destinationRectangle, Color.White);
        }

        public void Update(GameState gameState, IGameContentManager gameContentManager, long ticks)
        {
            // Damage is dealt only while creationTime is still 0, i.e. before any ticks have been
            // added, so Position must be set before the first Update; null is passed where
            // BasicShot passes its list of enemies already hit.
            if (creationTime == 0)
            {
                DetectCollisionWithDamagables();
            }

            creationTime += ticks;
            lastAnimationUpdate += ticks;

            // The test is strictly greater than 500000 ticks (0.05 s), unlike the >= checks in the
            // other weapons.
            if (lastAnimationUpdate > 500000) //0.05 seconds
            {
                activeTexture++;

                // Clamps at the last frame instead of wrapping, so the explosion never loops.
                if (activeTexture >= textures.Count) 
                    activeTexture = textures.Count -1;

                lastAnimationUpdate = 0;
            }

            // 0.25 s lets the five frames play roughly once before the sprite expires.
            if (creationTime >= 2500000) //0.25 seconds
            {
                IsExpired = true;
            }
        }

        public Rectangle GetCurrentCollisionArea()
        {
            return GetCollisionAreaAtPosition(Position.PositionX, Position.PositionY);
        }

        /// <summary>
        /// The whole size square is the hit area; with the default 64, a position of (100, 100)
        /// gives the box from (68, 68) to (132, 132).
        /// </summary>
        public Rectangle GetCollisionAreaAtPosition(long x, long y)
        {
            return new Rectangle(
                (int)(x - (size / 2)),
                (int)(y - (size / 2)),
                size,
                size);
        }

        private bool DetectCollisionWithDamagables()
        {
            var weaponCollisionDetection = new WeaponCollisionDetection(gameState, gameContentManager, this, null);

            return weaponCollisionDetection.DealWithCollision();
        }
    }
}
