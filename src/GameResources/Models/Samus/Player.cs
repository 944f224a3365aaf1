/*
 * Drives the player character each frame from the current InputMap. It handles posture, running
 * and jumping, aim, firing, heat damage, enemy contact and item pickup, in that order, and then
 * picks the animation frame. Edge-triggered actions compare InputMap with lastInputMap, the map
 * from the previous Update, so a held button acts only once. A PhysicsEngine built each frame
 * applies the movement, and the collision area is anchored at the middle of the feet and sized by
 * posture. Weapons and effects go into the shared GameState lists, and picked-up placements go
 * into TakenItems so they stay taken.
 */
using System;
using GameResources.Logic.Physics;
using GameResources.Manager;
using GameResources.Models.Characters;
using GameResources.Models.Effects;
using GameResources.Models.Game;
using GameResources.Models.Physics;
using GameResources.Models.Weapons;
using GameResources.Models.World;
using GameResources.Repository;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RawResources.Models;

namespace GameResources.Models.Samus {
    public class Player : IBattleObject {

        /// <summary>
        /// These are collision sizes in pixels; GetHeight chooses the height from the current
        /// posture.
        /// </summary>
        public static int WIDTH = 24;
        public static int STANDING_HEIGHT = 60;
        public static int CROUCHING_HEIGHT = 40;
        public static int BALL_HEIGHT = 24;

        /// <summary>
        /// Speeds are in pixels per Update, as PhysicsEngine applies them. GRAVITY is added to the
        /// fall speed once per Update, up to MAX_FALL_SPEED.
        /// </summary>
        private const int RUN_SPEED = 4;
        private const int WATER_RUN_SPEED = 2;
        private const int JUMP_SPEED = 13;
        private const int SUPER_JUMP_SPEED = 16;
        private const int GRAVITY = 1;
        private const int MAX_FALL_SPEED = 12;
        private const int SHOT_SPEED = 12;
        private const int MISSILE_SPEED = 4;
        private const int SPAZER_SPREAD = 10;
        private const int SUPER_BOMB_SIZE = 384;
        private const int SCREW_ATTACK_DAMAGE = 50;
        private const long SPEED_BOOST_TICKS = 15000000; //1.5 seconds
        private const long CHARGE_TICKS = 10000000; //1 second
        private const long UNHURT_TICKS = 10000000; //1 second
        private const long HEAT_DAMAGE_TICKS = 1000000; //0.1 seconds

        private readonly PlayerCharacterSet characterSet;
        /// <summary>
        /// The InputMap from the previous Update. A button is newly pressed when it is down now and
        /// was up in this map.
        /// </summary>
        private InputMap lastInputMap;
        private long lastAnimationUpdate;
        /// <summary>
        /// How long the player has run on the ground with the speed boost; it resets whenever
        /// running stops.
        /// </summary>
        private long runTicks;
        /// <summary>
        /// Remaining invulnerability after a hit. It counts down each frame and can drop below
        /// zero.
        /// </summary>
        private long unhurtTicks;
        private long heatTicks;

        public WorldPosition Position { get; set; }
        public Motion Motion { get; set; }
        public CharacterStats CharacterStats { get; set; }
        public PlayerInventory Inventory { get; set; }
        public InputMap InputMap { get; set; }
        public PlayerMotionState MotionState { get; private set; }
        public PlayerAimState AimState { get; private set; }
        public PlayerAttackState AttackState { get; private set; }

        public Player(IGameNamedContentRepository<Texture2D> textureRepository) {
            this.Position = new WorldPosition();
            this.Motion = new Motion();
            this.CharacterStats = new CharacterStats();
            this.Inventory = new PlayerInventory();
            this.InputMap = new InputMap();
            this.MotionState = new PlayerMotionState();
            this.AimState = new PlayerAimState();
            this.AttackState = new PlayerAttackState();
            this.lastInputMap = new InputMap();
            this.characterSet = new PlayerCharacterSet(textureRepository);
            // A frame is picked right away so Draw has a texture before the first Update.
            this.characterSet.UpdateFrame(this.MotionState, this.AimState, this.AttackState, this.Inventory);
        }

        public void Update(GameState gameState, IGameContentManager gameContentManager, long ticks) {
            WorldMapCell worldMapCell = gameState.GetActiveWorldMapCell();
            // Water slows the player only without the gravity suit.
            bool isSlowed = IsInWater(worldMapCell) && !this.Inventory.HasGravitySuit;
            PlayerMotionState.State oldMotionState = this.MotionState.Current;
            PlayerAimState.State oldAimState = this.AimState.Current;

            // Motion runs first, since aim, attack, contact and pickups all read the posture and
            // position it sets.
            UpdateMotion(gameState, gameContentManager, worldMapCell, isSlowed, ticks);
            UpdateAim();
            UpdateAttack(gameState, gameContentManager, ticks);
            UpdateHeat(worldMapCell, ticks);
            UpdateEnemyContacts(gameState, gameContentManager, ticks);
            TakeItems(gameState, gameContentManager);

            this.lastAnimationUpdate += ticks;
            // The frame is refreshed every 0.1 seconds, or at once when posture or aim changed
            // during this Update.
            if (this.lastAnimationUpdate >= 1000000 || oldMotionState != this.MotionState.Current || oldAimState != this.AimState.Current) {
                this.characterSet.UpdateFrame(this.MotionState, this.AimState, this.AttackState, this.Inventory);
                this.lastAnimationUpdate = 0;
            }

            this.lastInputMap = this.InputMap;
        }

        // Keys still held when the game screen takes over are not new presses.
        public void IgnoreHeldKeys(InputMap inputMap) {
            this.InputMap = inputMap;
            this.lastInputMap = inputMap;
        }

        private void UpdateMotion(GameState gameState, IGameContentManager gameContentManager, WorldMapCell worldMapCell, bool isSlowed, long ticks) {
            InputMap input = this.InputMap;
            // Left wins over Right, and with neither held the previous facing stays.
            bool isFacingLeft = input.Left || (!input.Right && this.MotionState.IsFacingLeft());
            bool isBall = this.MotionState.IsBall();
            bool isCrouching = this.MotionState.IsCrouching();
            bool wasOnGround = this.Motion.IsOnGround;
            // A jump acts only on the frame the button goes down.
            bool isJumpPressed = input.Jump && !this.lastInputMap.Jump;

            if (isBall) {
                // Leaving the ball needs a fresh Up press and room for the standing height.
                if (input.Up && !this.lastInputMap.Up && HasRoomToStand(gameState, worldMapCell)) {
                    isBall = false;
                }
            } else if (isCrouching) {
                // From a crouch, a fresh Down rolls into a ball if the morph ball is owned. A
                // fresh Up, a held direction or a jump press stands the player up when there is
                // room.
                if (input.Down && !this.lastInputMap.Down && this.Inventory.HasMorphBall) {
                    isBall = true;
                    isCrouching = false;
                } else if (((input.Up && !this.lastInputMap.Up) || input.Left || input.Right || isJumpPressed) && HasRoomToStand(gameState, worldMapCell)) {
                    isCrouching = false;
                }
            } else if (wasOnGround && input.Down && !this.lastInputMap.Down) {
                // A crouch can start only on the ground.
                isCrouching = true;
            }

            // The posture decides the collision area the physics works with.
            this.MotionState.Current = isBall ? Pick(isFacingLeft, PlayerMotionState.State.Ball_Left, PlayerMotionState.State.Ball_Right)
                : isCrouching ? Pick(isFacingLeft, PlayerMotionState.State.Crouch_Left, PlayerMotionState.State.Crouch_Right)
                : Pick(isFacingLeft, PlayerMotionState.State.Stand_Left, PlayerMotionState.State.Stand_Right);

            int speed = isSlowed ? WATER_RUN_SPEED : RUN_SPEED;
            bool isRunning = wasOnGround && !isBall && !isCrouching && (input.Left || input.Right);
            // Running on the ground with the speed boost for SPEED_BOOST_TICKS doubles the speed,
            // so 4 becomes 8, or 2 becomes 4 in water. Any frame without running, including time
            // in the air, resets the count.
            this.runTicks = isRunning && this.Inventory.HasSpeedBoost ? this.runTicks + ticks : 0;
            if (this.runTicks >= SPEED_BOOST_TICKS) speed *= 2;
            // Crouching holds horizontal speed at zero.
            this.Motion.VelocityX = isCrouching ? 0 : input.Left ? -speed : input.Right ? speed : 0;

            int jumpSpeed = this.Inventory.HasSuperJump ? SUPER_JUMP_SPEED : JUMP_SPEED;
            // Water cuts the jump to two thirds with integer division: 13 becomes 8 and 16 becomes
            // 10.
            if (isSlowed) jumpSpeed = jumpSpeed * 2 / 3;
            if (isJumpPressed && !isCrouching) {
                // On the ground a jump needs standing, or the spring ball when rolled up. In the
                // air only the space jump allows another jump, and never in ball form.
                bool canJump = wasOnGround ? !isBall || this.Inventory.HasSpringBall : !isBall && this.Inventory.HasSpaceJump;
                if (canJump) this.Motion.VelocityY = -jumpSpeed;
            }
            // Gravity is added on every frame, also on the ground, where PhysicsEngine clears it
            // again on contact. A 13-speed jump therefore starts at -12.
            this.Motion.VelocityY = Math.Min(this.Motion.VelocityY + GRAVITY, MAX_FALL_SPEED);

            // Enemies do not block the player here, and the player skips itself in the obstacles,
            // so only the world stops it.
            new PhysicsEngine(this, worldMapCell, gameState, true).Update();

            if (!wasOnGround && this.Motion.IsOnGround) {
                gameContentManager.SoundEffectRepository.GetContentByName("soundeffects\\Samus Land").Play();
            }

            bool isOnGround = this.Motion.IsOnGround;
            // States are chosen from the result of physics, so a jump stopped by a ceiling shows
            // as a fall straight away.
            bool isRising = this.Motion.VelocityY < 0;
            bool isMoving = this.Motion.VelocityX != 0;
            if (isBall) {
                this.MotionState.Current = !isOnGround ? (isRising ? Pick(isFacingLeft, PlayerMotionState.State.Ball_Jump_Left, PlayerMotionState.State.Ball_Jump_Right) : Pick(isFacingLeft, PlayerMotionState.State.Ball_Fall_Left, PlayerMotionState.State.Ball_Fall_Right))
                    : isMoving ? Pick(isFacingLeft, PlayerMotionState.State.Ball_Roll_Left, PlayerMotionState.State.Ball_Roll_Right)
                    : Pick(isFacingLeft, PlayerMotionState.State.Ball_Left, PlayerMotionState.State.Ball_Right);
            } else if (!isCrouching) {
                this.MotionState.Current = !isOnGround ? (isRising ? Pick(isFacingLeft, PlayerMotionState.State.Jump_Left, PlayerMotionState.State.Jump_Right) : Pick(isFacingLeft, PlayerMotionState.State.Fall_Left, PlayerMotionState.State.Fall_Right))
                    : isMoving ? Pick(isFacingLeft, PlayerMotionState.State.Run_Left, PlayerMotionState.State.Run_Right)
                    : Pick(isFacingLeft, PlayerMotionState.State.Stand_Left, PlayerMotionState.State.Stand_Right);
            }
        }

        private static PlayerMotionState.State Pick(bool isFacingLeft, PlayerMotionState.State left, PlayerMotionState.State right) {
            return isFacingLeft ? left : right;
        }

        private bool HasRoomToStand(GameState gameState, WorldMapCell worldMapCell) {
            PlayerMotionState.State current = this.MotionState.Current;
            // The posture is switched to standing only for the check and then restored, so the
            // standing height is tested at the current place.
            this.MotionState.Current = PlayerMotionState.State.Stand_Right;
            bool hasRoom = !new CollisionDetection(this, worldMapCell, gameState).HasCollidedInWorld();
            this.MotionState.Current = current;
            return hasRoom;
        }

        private bool IsInWater(WorldMapCell worldMapCell) {
            // Water fills the bottom WaterLevel rows of tiles, and the position is the feet. With
            // 15 rows, a water level of 4 and a tile size of 32, the feet are in water below y
            // 352.
            return worldMapCell.WaterLevel > 0 && this.Position.PositionY > (worldMapCell.GetMaxTileY() - worldMapCell.WaterLevel) * TileSet.DRAW_SIZE;
        }

        private void UpdateAim() {
            // A ball cannot aim, angle buttons win over Up, and Down aims only while jumping.
            if (this.MotionState.IsBall()) this.AimState.Current = PlayerAimState.State.Nothing;
            else if (this.InputMap.AngleUp) this.AimState.Current = PlayerAimState.State.Aim_Angle_Up;
            else if (this.InputMap.AngleDown) this.AimState.Current = PlayerAimState.State.Aim_Angle_Down;
            else if (this.InputMap.Up) this.AimState.Current = PlayerAimState.State.Up;
            else if (this.InputMap.Down && this.MotionState.IsJumping()) this.AimState.Current = PlayerAimState.State.Down;
            else this.AimState.Current = PlayerAimState.State.Nothing;
        }

        private void UpdateAttack(GameState gameState, IGameContentManager gameContentManager, long ticks) {
            InputMap input = this.InputMap;
            bool isBall = this.MotionState.IsBall();
            bool isShootPressed = input.Shoot && !this.lastInputMap.Shoot;
            bool isBeam = this.Inventory.SelectedWeapon == PlayerInventory.Weapons.Beam;

            if (input.ChangeItem && !this.lastInputMap.ChangeItem) {
                this.Inventory.SelectNextWeapon();
            }

            // A fresh Shoot press lays a bomb in ball form, fires the beam when the beam is
            // selected, and otherwise fires the selected weapon only if UseSelectedWeapon returns
            // true.
            if (isShootPressed && isBall && this.Inventory.HasBombs) {
                Bomb bomb = new Bomb(gameContentManager.TextureRepository, this);
                // Half the ball's height above the feet puts the bomb at the ball's centre.
                bomb.Position = new WorldPosition { PositionX = this.Position.PositionX, PositionY = this.Position.PositionY - BALL_HEIGHT / 2 };
                gameState.ActiveWeaponSprites.Add(bomb);
            } else if (isShootPressed && !isBall && isBeam) {
                FireBeam(gameState, gameContentManager, false);
            } else if (isShootPressed && !isBall && this.Inventory.UseSelectedWeapon()) {
                FireSelectedWeapon(gameState, gameContentManager);
            }

            // Holding Shoot with the charge beam counts ticks, and after one second the state
            // turns Charged. When the hold ends, a charged beam fires only if Charged was reached,
            // and then the charge resets. The first press of a hold also fires a normal shot.
            if (input.Shoot && !isBall && isBeam && this.Inventory.HasChargeBeam) {
                this.AttackState.ChargeTicks += ticks;
                this.AttackState.Current = this.AttackState.ChargeTicks >= CHARGE_TICKS ? PlayerAttackState.State.Charged : PlayerAttackState.State.Charging;
            } else {
                if (this.AttackState.Current == PlayerAttackState.State.Charged) FireBeam(gameState, gameContentManager, true);
                this.AttackState.Current = PlayerAttackState.State.Nothing;
                this.AttackState.ChargeTicks = 0;
            }
        }

        private Vector2 GetShotDirection() {
            float facing = this.MotionState.IsFacingLeft() ? -1f : 1f;
            switch (this.AimState.Current) {
                case PlayerAimState.State.Up: return new Vector2(0, -1);
                case PlayerAimState.State.Down: return new Vector2(0, 1);
                // Diagonals are normalised so that angled shots move as fast as straight ones: (1,
                // -1) becomes about (0.707, -0.707).
                case PlayerAimState.State.Aim_Angle_Up: return Vector2.Normalize(new Vector2(facing, -1));
                case PlayerAimState.State.Aim_Angle_Down: return Vector2.Normalize(new Vector2(facing, 1));
                default: return new Vector2(facing, 0);
            }
        }

        private WorldPosition GetGunPosition(Vector2 direction, float offset) {
            int height = GetHeight();
            return new WorldPosition {
                PositionX = (long)(this.Position.PositionX + direction.X * (WIDTH / 2 + 4) - direction.Y * offset),
                PositionY = (long)(this.Position.PositionY - height * 2 / 3 + direction.Y * (height / 3) + direction.X * offset)
            };
        }

        private void FireBeam(GameState gameState, IGameContentManager gameContentManager, bool isCharged) {
            WeaponModifier weaponModifier = new WeaponModifier {
                IsCharged = isCharged,
                IsIce = this.Inventory.HasIceBeam,
                IsWave = this.Inventory.HasWaveBeam,
                IsSpazer = this.Inventory.HasSpazerBeam,
                IsPlasma = this.Inventory.HasPlasmaBeam
            };
            Vector2 direction = GetShotDirection();
            int shots = weaponModifier.IsSpazer ? 3 : 1;

            for (int i = 0; i < shots; i++) {
                BasicShot shot = new BasicShot(gameState, gameContentManager, this, weaponModifier);
                // With three shots the offsets are -10, 0 and 10, and a single shot gets 0.
                shot.Position = GetGunPosition(direction, (i - (shots - 1) / 2f) * SPAZER_SPREAD);
                shot.Motion.VelocityX = direction.X * SHOT_SPEED;
                shot.Motion.VelocityY = direction.Y * SHOT_SPEED;
                gameState.ActiveWeaponSprites.Add(shot);
            }
        }

        private void FireSelectedWeapon(GameState gameState, IGameContentManager gameContentManager) {
            if (this.Inventory.SelectedWeapon == PlayerInventory.Weapons.SuperBomb) {
                BombExplosion superBomb = new BombExplosion(gameState, gameContentManager, this, DamageType.SuperBomb, SUPER_BOMB_SIZE);
                // The super bomb goes off at once at the body's centre, with its explosion sound.
                superBomb.Position = new WorldPosition { PositionX = this.Position.PositionX, PositionY = this.Position.PositionY - GetHeight() / 2 };
                gameState.ActiveWeaponSprites.Add(superBomb);
                gameContentManager.SoundEffectRepository.GetContentByName(@"soundeffects\Bomb Explosion").Play();
                return;
            }

            // Any selected weapon other than the super missile fires a missile with MajorExplosion
            // damage.
            DamageType damageType = this.Inventory.SelectedWeapon == PlayerInventory.Weapons.SuperMissile ? DamageType.SuperMissile : DamageType.MajorExplosion;
            Vector2 direction = GetShotDirection();
            MissileShot missile = new MissileShot(gameState, gameContentManager, this, damageType);
            missile.Position = GetGunPosition(direction, 0);
            missile.Motion.VelocityX = direction.X * MISSILE_SPEED;
            missile.Motion.VelocityY = direction.Y * MISSILE_SPEED;
            gameState.ActiveWeaponSprites.Add(missile);
        }

        private void UpdateHeat(WorldMapCell worldMapCell, long ticks) {
            if (!worldMapCell.IsHeated || this.Inventory.HasVariaSuit) return;

            this.heatTicks += ticks;
            // In a heated cell without the varia suit, the player loses 1 health every 0.1
            // seconds.
            if (this.heatTicks >= HEAT_DAMAGE_TICKS) {
                this.CharacterStats.Health -= 1;
                this.heatTicks = 0;
            }
        }

        private void UpdateEnemyContacts(GameState gameState, IGameContentManager gameContentManager, long ticks) {
            if (this.unhurtTicks > 0) this.unhurtTicks -= ticks;

            Rectangle area = GetCurrentCollisionArea();
            // The screw attack works only in a jumping state and never as a ball.
            bool isScrewAttacking = this.Inventory.HasScrewAttack && this.MotionState.IsJumping() && !this.MotionState.IsBall();

            for (int i = 0; i < gameState.ActiveEnemies.Count; i++) {
                Enemy enemy = gameState.ActiveEnemies[i];
                // Frozen enemies neither hurt the player nor take screw attack damage.
                if (enemy.IsExpired || enemy.IsFrozen || !area.Intersects(enemy.GetCurrentCollisionArea())) continue;

                if (isScrewAttacking && enemy.IsScrewable) {
                    // The screw attack deals MajorBeam damage with no modifiers, and the player
                    // takes no damage. With no record of hits, a screwable enemy is damaged on
                    // every frame of contact.
                    enemy.AttemptDamage(DamageType.MajorBeam, new WeaponModifier(), SCREW_ATTACK_DAMAGE, gameState, gameContentManager);
                    continue;
                }

                // After one hit the timer is set, so several enemies touching in the same frame
                // hurt only once, followed by a second of immunity.
                if (this.unhurtTicks <= 0) {
                    this.CharacterStats.Health -= enemy.Attack;
                    this.unhurtTicks = UNHURT_TICKS;
                }

                // An enemy's shot is spent on the player.
                if (enemy.IsExplosive) enemy.IsExpired = true;
            }
        }

        private void TakeItems(GameState gameState, IGameContentManager gameContentManager) {
            Rectangle area = GetCurrentCollisionArea();

            // The loop runs backwards because RemoveAt is used inside it.
            for (int i = gameState.ActiveItems.Count - 1; i >= 0; i--) {
                Item item = gameState.ActiveItems[i];
                if (!area.Intersects(item.GetCurrentCollisionArea())) continue;

                gameState.ActiveItems.RemoveAt(i);

                if (item.ItemType == ItemType.EnergyTank) {
                    this.CharacterStats.MaximumHealth += item.GetQuantity();
                    // An energy tank raises the maximum by its quantity and refills health. A
                    // health pickup is capped at the maximum: 90 of 99 plus 20 gives 99.
                    this.CharacterStats.Health = this.CharacterStats.MaximumHealth;
                } else if (item.ItemType == ItemType.PickupHealthLarge || item.ItemType == ItemType.PickupHealthSmall) {
                    this.CharacterStats.Health = Math.Min(this.CharacterStats.Health + item.GetQuantity(), this.CharacterStats.MaximumHealth);
                } else {
                    this.Inventory.AddItem(item.ItemType, item.GetQuantity());
                }

                // Only items that have a placement are recorded as taken.
                if (item.ItemPlacementDefinition != null) gameState.TakenItems.Add(item.ItemPlacementDefinition);

                // An empty message adds no notice.
                if (!item.GetDisplayMessage().Equals("")) {
                    gameState.ActiveEffects.Add(new MessageEffect(gameContentManager, item.GetDisplayMessage(), item.GetDisplayTexture()));
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch, long dx, long dy) {
            int width = this.characterSet.GetCurrentTextureWidth();
            int height = this.characterSet.GetCurrentTextureHeight();
            // The texture is drawn at its own size with its bottom centre on the feet, so it can
            // differ from the collision area.
            Rectangle area = new Rectangle((int)(this.Position.PositionX - dx - width / 2), (int)(this.Position.PositionY - dy - height), width, height);

            Color color = Color.White;
            // Red while invulnerable takes precedence over the light blue of a full charge.
            if (this.unhurtTicks > 0) color = Color.Red;
            else if (this.AttackState.Current == PlayerAttackState.State.Charged) color = Color.LightBlue;

            spriteBatch.Draw(this.characterSet.GetCurrentTexture(), area, color);
        }

        private int GetHeight() {
            if (this.MotionState.IsBall()) return BALL_HEIGHT;
            if (this.MotionState.IsCrouching()) return CROUCHING_HEIGHT;
            return STANDING_HEIGHT;
        }

        public Rectangle GetCollisionAreaAtPosition(long x, long y) {
            int height = GetHeight();
            // With x at the middle and y at the bottom edge, a standing player at (100, 200)
            // covers x 88 to 112 and y 140 to 200.
            return new Rectangle((int)(x - WIDTH / 2), (int)(y - height), WIDTH, height);
        }

        public Rectangle GetCurrentCollisionArea() {
            return GetCollisionAreaAtPosition(this.Position.PositionX, this.Position.PositionY);
        }
    }
}
