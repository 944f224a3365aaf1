/*
 * Defines a dropped bomb that stays where it is placed, cycles its sprite every 0.1 s, and after
 * one second of accumulated ticks adds a BombExplosion at its position to the game's active weapon
 * sprites. At that moment it also plays the explosion sound and marks itself expired. The bomb
 * itself deals no damage; the explosion it spawns does.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using GameResources.Logic.Weapons;
using GameResources.Manager;
using GameResources.Models.Characters;
using GameResources.Models.Game;
using GameResources.Models.Physics;
using GameResources.Models.World;
using GameResources.Repository;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using RawResources.Models;

namespace GameResources.Models.Weapons
{
    public class Bomb : IWeaponSprite, IMoveableObject
    {
        private readonly int size;

        /// <summary>
        /// Four entries with bomb-2 listed twice, so the loop shows frames 1, 2, 3, 2 and then
        /// starts again, swinging back and forth.
        /// </summary>
        private readonly IList<Texture2D> textures;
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

        public Bomb(IGameNamedContentRepository<Texture2D> textureRepository, IBattleObject caster)
        {
            textures = new List<Texture2D>();

            textures.Add(textureRepository.GetContentByName(@"textures\sprites\bomb-1"));
            textures.Add(textureRepository.GetContentByName(@"textures\sprites\bomb-2"));
            textures.Add(textureRepository.GetContentByName(@"textures\sprites\bomb-3"));
            textures.Add(textureRepository.GetContentByName(@"textures\sprites\bomb-2"));

            activeTexture = 0;
            
            // The drawn square is 16 by 16 px.
            size = 16;

            this.caster = caster;
            // Zero because the bomb does no damage itself; the spawned BombExplosion carries the
            // damage.
            Damage = 0;

            IsExpired = false;

            Motion = new Motion();
            Position = new WorldPosition();

            DamageType = DamageType.MajorExplosion;

            WeaponModifier = new WeaponModifier();

            lastAnimationUpdate = 0;
            creationTime = 0;
        }

        public void Draw(SpriteBatch spriteBatch, long dx, long dy)
        {
            var currentTexture = textures[activeTexture];

            // Subtracting half the size centres the 16 px square on Position after the camera
            // offset dx, dy is removed.
            var destinationRectangle = new Rectangle(
                (int)(Position.PositionX - dx - (size / 2)),
                (int)(Position.PositionY - dy - (size / 2)),
                size, size);

            spriteBatch.Draw(currentTexture, destinationRectangle, Color.White);
        }

        public void Update(GameState gameState, IGameContentManager gameContentManager, long ticks)
        {
            creationTime += ticks;

            lastAnimationUpdate += ticks;

            if (lastAnimationUpdate >= 1000000) //0.1 seconds
            {
                UpdateAnimation();

                lastAnimationUpdate = 0;
            }

            if (creationTime >= 10000000) //1 seconds
            {
                //Add the explosion object and play the sound
                var bombSprite = new BombExplosion(gameState, gameContentManager, caster);
                // The explosion appears at the bomb's position; it runs its own hit check on its
                // first Update.
                bombSprite.Position = Position.Copy();

                // Once in ActiveWeaponSprites the explosion is updated by the same loop that
                // updates this bomb, which is then marked expired below.
                gameState.ActiveWeaponSprites.Add(bombSprite);
               
                gameContentManager.SoundEffectRepository.GetContentByName(@"soundeffects\Bomb Explosion").Play();

                IsExpired = true;
            }
        }

        private void UpdateAnimation()
        {
            activeTexture++;

            if (activeTexture >= textures.Count)
                activeTexture = 0;
        }

        public Rectangle GetCurrentCollisionArea()
        {
            return GetCollisionAreaAtPosition(Position.PositionX, Position.PositionY);
        }

        /// <summary>
        /// A 3 by 3 box centred on the point, much smaller than the 16 px sprite.
        /// </summary>
        public Rectangle GetCollisionAreaAtPosition(long x, long y)
        {
            return new Rectangle(
                (int)(x - 1),
                (int)(y - 1),
                3,
                3);
        }
    }
}
