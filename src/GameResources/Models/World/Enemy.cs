/*
 * Models one hostile object in the world. Each Update advances its timers and expires it when its
 * visibility variable is set. It then cycles its animation, hands movement to its IEnemyMotion,
 * fires projectiles, and, if explosive, removes itself when its next position hits the world.
 * Projectiles are Enemy objects fetched by key from the enemy repository and added to
 * GameState.ActiveEnemies beside ordinary enemies. AttemptDamage applies immunities, freezing and
 * health loss; on death it adds a death effect, may set a world variable and may drop a pickup
 * into GameState.ActiveItems. Drawing and collision both use the active texture at double size,
 * anchored at the bottom centre of Position.
 */
using System;
using System.Collections.Generic;

using GameResources.Logic.EnemyMotion;
using GameResources.Logic.Physics;
using GameResources.Manager;
using GameResources.Models.Characters;
using GameResources.Models.Effects;
using GameResources.Models.Game;
using GameResources.Models.Physics;
using GameResources.Models.Weapons;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

using RawResources.Models;

namespace GameResources.Models.World
{
	public class Enemy : IBattleObject, IMoveableObject
	{
		/// <summary>
		/// Index into Textures of the frame being drawn and measured. GetWidth and GetHeight read
		/// it too, so it must stay below Textures.Count.
		/// </summary>
		private int activeTexture;

		/// <summary>
		/// Tick counters since the last animation frame, movement step and shot. Update compares
		/// each one against its own interval and zeroes it when that interval fires.
		/// </summary>
		private long lastAnimationUpdate;
		private long lastMoveUpdate;
		private long lastShoot;

		/// <summary>
		/// isDamaged selects the red tint in Draw, and lastDamageUpdate counts the ticks since that
		/// hit. frozenTicks counts ticks spent frozen and is zeroed whenever a new freeze starts.
		/// </summary>
		private bool isDamaged;
		private long lastDamageUpdate;
		private long frozenTicks;

		public int Key { get; set; }
		public string Name { get; set; }
		public CharacterStats CharacterStats { get; set; }
		public WorldPosition Position { get; set; }
		public Motion Motion { get; set; }
		public bool IsScrewable { get; set; }
		public bool IsBombable { get; set; }
		public bool IsFreezeable { get; set; }
		public bool IsBoss { get; set; }
		public bool IsExplosive { get; set; }
		public bool IsImmediatelyFreezable { get; set; }
		public bool IsFrozen { get; set; }
		public IList<Texture2D> Textures { get; private set; }
		public string OnlyShowIfVariableIsFalse { get; set; }
		public string SetVariableToTrueUponDeath { get; set; }
		public bool CanShoot { get; set; }
		/// <summary>
		/// Key in the enemy repository of the object spawned as a projectile. Shoot does nothing
		/// when this has no value.
		/// </summary>
		public int? EnemyKeyForShooting { get; set; }
		/// <summary>
		/// Multiplier on a base shooting interval of 10,000,000 ticks; for example 0.5 fires once
		/// every 5,000,000 ticks.
		/// </summary>
		public double ShootSpeed { get; set; }
		/// <summary>
		/// Probability from 0 to 1 that DropPickups creates an item on death.
		/// </summary>
		public double ItemDropChance { get; set; }
		public bool IsExpired { get; set; }
		public int Attack { get; set; }
		public IEnemyMotion MotionType { get; set; }

		/// <summary>
		/// Textures starts empty, so at least one texture must be added before Draw, GetWidth or
		/// GetHeight is called.
		/// </summary>
		public Enemy()
		{
			Textures = new List<Texture2D>();
			activeTexture = 0;
			Motion = new Motion();
			Position = new WorldPosition();
			CharacterStats = new CharacterStats();
			IsExpired = false;
			isDamaged = false;
			IsFrozen = false;
			IsExplosive = false;
			lastAnimationUpdate = 0;
			lastMoveUpdate = 0;
			lastShoot = 0;
			lastDamageUpdate = 0;
			frozenTicks = 0;
		}

		public void Update(GameState gameState, IGameContentManager gameContentManager, long ticks)
		{
			// Every timer advances before the early return below, while the frozen and damage
			// timers grow only while their state holds.
			lastAnimationUpdate += ticks;
			lastMoveUpdate += ticks;
			if (IsFrozen) frozenTicks += ticks;
			if (isDamaged) lastDamageUpdate += ticks;
			lastShoot += ticks;

			// A non-empty variable name makes the enemy vanish as soon as that world variable is
			// true, skipping all other work this frame.
			if(!OnlyShowIfVariableIsFalse.Equals(""))
            {
				if(gameState.VariableState.GetVariable(OnlyShowIfVariableIsFalse))
                {
					this.IsExpired = true;
					return;
                }
            }

			// The red damage tint lasts 1,000,000 ticks and a freeze lasts 100,000,000 ticks; each
			// flag is then cleared and its counter reset.
			if (isDamaged && lastDamageUpdate >= 1000 * 1000 * 1) { isDamaged = false; lastDamageUpdate = 0; }
			if (IsFrozen && frozenTicks >= 1000 * 1000 * 100) { IsFrozen = false; frozenTicks = 0; }

			if (!IsFrozen)
			{
				// The frame advances every 2,000,000 ticks and wraps back to 0 after the last
				// texture, so it is paused while frozen.
				if (lastAnimationUpdate >= 1000 * 1000 * 2)
				{
					activeTexture++;
					if (activeTexture >= Textures.Count) activeTexture = 0;
					lastAnimationUpdate = 0;
				}
			}

			if (!IsFrozen)
			{
				// A movement step runs at most once per 85,000 ticks, but Do receives only this
				// call's ticks, not the accumulated total.
				if (lastMoveUpdate >= 1000 * 85)
				{
					this.MotionType.Do(ticks, gameState);
					lastMoveUpdate = 0;
				}
			}

			// Shooting is not gated by IsFrozen, so a frozen shooter keeps firing on its interval.
			if(CanShoot && lastShoot >= 1000 * 1000 * 10 * ShootSpeed)
            {
				Shoot(gameState, gameContentManager);
				lastShoot = 0;
            }

			// Explosive enemies test the position one velocity step ahead; touching the world
			// expires them and spawns a death effect at half their height above the feet.
			if(IsExplosive)
            {
				CollisionDetection collisionDetection = new CollisionDetection(this, gameState.GetActiveWorldMapCell(), gameState);
				if(collisionDetection.HasCollidedInWorldAtPosition((int)(Position.PositionX + Motion.VelocityX), (int)(Position.PositionY + Motion.VelocityY)))
                {
					this.IsExpired = true;
					SmallEnemyDeathEffect effect = new SmallEnemyDeathEffect(
						gameContentManager.TextureRepository,
						gameContentManager.SoundEffectRepository,
						this.Position.PositionX,
						this.Position.PositionY - this.GetHeight() / 2);
					gameState.ActiveEffects.Add(effect);
                }
			}
		}

		public void Draw(SpriteBatch spriteBatch, long dx, long dy)
		{
			Texture2D currentTexture = this.Textures[this.activeTexture];
			// X is centred on PositionX and the bottom edge sits on PositionY. For example, a
			// 16x16 texture drawn at (100,200) with dx=dy=0 gives the rectangle (84,168,32,32).
			Rectangle destinationRectangle = new Rectangle((int)(Position.PositionX - dx - GetWidth() / 2), (int)(Position.PositionY - dy - GetHeight()), GetWidth(), GetHeight());
			Color color = Color.White;
			// The damage tint takes priority over the blue frozen tint.
			if(isDamaged) color = Color.Red;
			else if(this.IsFrozen) color = new Color(64, 64, 255);

            // Moving left flips the sprite horizontally; zero or positive velocity draws it
            // unflipped.
            if (Motion.VelocityX < 0)
                spriteBatch.Draw(currentTexture, destinationRectangle, null, color, 0.0f, new Vector2(0, 0), SpriteEffects.FlipHorizontally, 0.0f);
            else
                spriteBatch.Draw(currentTexture, destinationRectangle, color);
        }

		/// <summary>
		/// Spawns one projectile enemy at this enemy's feet and nudges it off any solid tile it
		/// starts inside.
		/// </summary>
		private void Shoot(GameState gameState, IGameContentManager gameContentManager)
        {
			if (!this.EnemyKeyForShooting.HasValue) return;
			int enemyKey = this.EnemyKeyForShooting.Value;
			long baseX = this.Position.PositionX;
			long baseY = this.Position.PositionY;
			
			Enemy enemyShot = gameContentManager.EnemyRepository.GetContentByKey(enemyKey);

			enemyShot.Position.PositionX = baseX;
			enemyShot.Position.PositionY = baseY;

			CollisionDetection collisionDetection = new CollisionDetection(enemyShot, gameState.GetActiveWorldMapCell(), gameState);
			// The nudges are tested around the base position and applied independently. A wall one
			// width to the left pushes the shot right by its width, a wall to the right pushes it
			// left, and the same happens vertically with its height.
			if(collisionDetection.HasCollidedInWorld())
            {
				if (collisionDetection.HasCollidedInWorldAtPosition(baseX - enemyShot.GetWidth(), baseY))
					enemyShot.Position.PositionX = enemyShot.Position.PositionX + enemyShot.GetWidth();
				if (collisionDetection.HasCollidedInWorldAtPosition(baseX + enemyShot.GetWidth(), baseY))
					enemyShot.Position.PositionX = enemyShot.Position.PositionX + -enemyShot.GetWidth();
				if (collisionDetection.HasCollidedInWorldAtPosition(baseX, baseY - enemyShot.GetHeight()))
					enemyShot.Position.PositionY = enemyShot.Position.PositionY + enemyShot.GetHeight();
				if (collisionDetection.HasCollidedInWorldAtPosition(baseX, baseY + enemyShot.GetHeight()))
					enemyShot.Position.PositionY = enemyShot.Position.PositionY + -enemyShot.GetHeight();
			}

			gameState.ActiveEnemies.Add(enemyShot);
		}

		/// <summary>
		/// Returns the same bottom-centred shape that Draw uses, placed at an arbitrary point so
		/// callers can test a move before making it.
		/// </summary>
		public Rectangle GetCollisionAreaAtPosition(long x, long y)
		{
			int width = GetWidth();
			int height = GetHeight();
			return new Rectangle((int)(x - width / 2), (int)(y - height), width, height);
		}

		public Rectangle GetCurrentCollisionArea()
		{
			return GetCollisionAreaAtPosition(this.Position.PositionX, this.Position.PositionY);
		}

		/// <summary>
		/// Textures are drawn at twice their pixel size, so width and height change with the active
		/// frame.
		/// </summary>
		public int GetWidth()
		{
			return this.Textures[activeTexture].Width * 2;
		}

		public int GetHeight()
		{
			return this.Textures[activeTexture].Height * 2;
		}

		/// <summary>
		/// Applies one hit. Expired enemies, bomb-immune enemies hit by super weapons, and bosses
		/// hit by plain missiles ignore it entirely, with no sound.
		/// </summary>
		public void AttemptDamage(DamageType damageType, WeaponModifier modifier, int damage, GameState gameState, IGameContentManager gameContentManager)
		{
			if(IsExpired) return;

			if(!IsBombable && (damageType == DamageType.SuperMissile || damageType == DamageType.SuperBomb))
            {
				return;
            }
			if(IsBoss && damageType == DamageType.Missile)
            {
				return;
            }

			// An ice hit freezes a freezable, unfrozen enemy if it is immediately freezable or if
			// the hit would otherwise be lethal, and then no damage is taken. For example, with
			// Health 10 and damage 15 the enemy freezes and keeps its 10 health.
			bool wasTakingDamage = true;
			bool wasFrozen = false;
			if(modifier.IsIce)
            {
				if(!this.IsFrozen && this.IsFreezeable)
                {
					if(this.IsImmediatelyFreezable)
                    {
						wasFrozen = true;
                    }
					else if(!this.IsImmediatelyFreezable && !((this.CharacterStats.Health - damage) > 0))
                    {
						wasFrozen = true;
					}
                }
            }
			if(wasFrozen)
            {
				this.IsFrozen = true;
				frozenTicks = 0;
				wasTakingDamage = false;
            }

			if(wasTakingDamage)
            {
				this.CharacterStats.Health -= damage;
				this.isDamaged = true;
				lastDamageUpdate = 0;
            }
					
			// The hit sound plays for every hit that passes the immunity checks, including one
			// that only freezes.
			SoundEffectInstance soundEffectInstance = gameContentManager.SoundEffectRepository.GetContentByName("soundeffects\\Enemy Hit").CreateInstance();
			soundEffectInstance.Volume = .5f;
			soundEffectInstance.Play();

			// After a freeze, health is unchanged, so this branch fires only if health was already
			// at or below zero.
			if(this.CharacterStats.Health <= 0)
            {
				SmallEnemyDeathEffect effect = new SmallEnemyDeathEffect(
					gameContentManager.TextureRepository,
					gameContentManager.SoundEffectRepository,
					this.Position.PositionX,
					this.Position.PositionY-this.GetHeight()/2);
				gameState.ActiveEffects.Add(effect);

				if(!SetVariableToTrueUponDeath.Equals(""))
                {
					gameState.VariableState.SetVariable(SetVariableToTrueUponDeath, true);
                }

				this.IsExpired = true;

				// IsExpired is set before the drop, so later hits return early and cannot drop a
				// second item.
				DropPickups(gameState, gameContentManager);
			}
		}

		/// <summary>
		/// Rolls once against ItemDropChance and, on success, picks an allowed pickup at random and
		/// adds it at the enemy's drawn top-left corner.
		/// </summary>
		private void DropPickups(GameState gameState, IGameContentManager gameContentManager)
        {
			Random random = new Random();
			double r = random.NextDouble();

			Item droppedItem = null;
			// Slots are 0 large health, 1 small health, 2 missile, 3 super missile and 4 super
			// bomb. An ammo slot is allowed only if its capacity is non-zero and not yet full.
			bool[] canDrop = new bool[5];
			canDrop[0] = true;
			canDrop[1] = true;
			canDrop[2] = gameState.Player.Inventory.MissilesMax != 0 && gameState.Player.Inventory.Missiles < gameState.Player.Inventory.MissilesMax;
			canDrop[3] = gameState.Player.Inventory.SuperMissilesMax != 0 && gameState.Player.Inventory.SuperMissiles < gameState.Player.Inventory.SuperMissilesMax;
			canDrop[4] = gameState.Player.Inventory.SuperBombsMax != 0 && gameState.Player.Inventory.SuperBombs < gameState.Player.Inventory.SuperBombsMax;
			// r is uniform in [0,1), so this holds with probability ItemDropChance; for example
			// 0.25 needs r >= 0.75.
			if (r >= (1.0 - ItemDropChance))
            {
				//drop an item if possible
				bool dropped = false;
				int which = 0;
				// Random slots are redrawn until an allowed one comes up. Slots 0 and 1 are always
				// allowed, so the loop ends, and health is the only outcome when all ammo is full.
				while(!dropped)
                {
					which = random.Next(0, 5);
					dropped = canDrop[which];
                }
				if (which == 0)
					droppedItem = new Item(ItemType.PickupHealthLarge, gameContentManager, this.Position.PositionX - this.GetWidth() / 2, this.Position.PositionY - this.GetHeight());
				else if (which == 1)
					droppedItem = new Item(ItemType.PickupHealthSmall, gameContentManager, this.Position.PositionX - this.GetWidth() / 2, this.Position.PositionY - this.GetHeight());
				else if (which == 2)
					droppedItem = new Item(ItemType.PickupMissile, gameContentManager, this.Position.PositionX - this.GetWidth() / 2, this.Position.PositionY - this.GetHeight());
				else if (which == 3)
					droppedItem = new Item(ItemType.PickupSuperMissile, gameContentManager, this.Position.PositionX - this.GetWidth() / 2, this.Position.PositionY - this.GetHeight());
				else if (which == 4)
					droppedItem = new Item(ItemType.PickupSuperBomb, gameContentManager, this.Position.PositionX - this.GetWidth() / 2, this.Position.PositionY - this.GetHeight());
			}

			if (droppedItem != null)
				gameState.ActiveItems.Add(droppedItem);
		}
	}
}
