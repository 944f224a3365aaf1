/*
 * Represents a collectible in the world, created either from an ItemPlacementDefinition, with tile
 * coordinates scaled by TileSet.DRAW_SIZE, or at a pixel position with no definition, as
 * DropPickups does. LoadTextures chooses animation frames and a draw size from ItemType. Update
 * cycles those frames on a timer, and Draw renders the current one with Position as the top-left
 * corner. GetDisplayMessage, GetQuantity and GetDisplayTexture supply the text, amount and icon
 * for each type.
 */
using System.Collections.Generic;

using GameResources.Manager;
using GameResources.Models.Physics;
using GameResources.Repository;
using GameResources.Models.Game;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using RawResources.Models;

namespace GameResources.Models.World
{
    public class Item : IMoveableObject
    {
        /// <summary>
        /// Stored so that LoadTextures, which both constructors call, can reach the texture
        /// repository.
        /// </summary>
        private readonly IGameContentManager gameContentManager;
        private readonly IList<Texture2D> textures;
        /// <summary>
        /// Index of the frame being drawn; Update keeps it below textures.Count.
        /// </summary>
        private int activeTexture;
        private long lastAnimationUpdate;

        /// <summary>
        /// Side length in pixels of the square sprite, set by LoadTextures: 32 by default and 16
        /// for the small health pickup.
        /// </summary>
        private int size;

        public WorldPosition Position { get; set; }
        public Motion Motion { get; set; }

        /// <summary>
        /// Null for items created at a pixel position rather than from a placement.
        /// </summary>
        public ItemPlacementDefinition ItemPlacementDefinition { get; private set; }
        public ItemType ItemType { get; private set; }

        /// <summary>
        /// Definition X and Y are tile coordinates; for example X = 3 with a DRAW_SIZE of 32 gives
        /// PositionX 96.
        /// </summary>
        public Item(ItemPlacementDefinition definition, IGameContentManager gameContentManager)
        {
            ItemPlacementDefinition = definition;
            // gameContentManager must be assigned before LoadTextures runs at the end of this
            // constructor.
            this.gameContentManager = gameContentManager;
            ItemType = definition.ItemType;
            Motion = new Motion();
            Position = new WorldPosition { WorldMapKey = definition.WorldKey, WorldCellX = definition.CellX, WorldCellY = definition.CellY, PositionX = definition.X * TileSet.DRAW_SIZE, PositionY = definition.Y * TileSet.DRAW_SIZE };
            activeTexture = 0;
            textures = new List<Texture2D>();
            lastAnimationUpdate = 0;
            LoadTextures();
        }

        /// <summary>
        /// Only the pixel coordinates are set, so the map key and cell fields keep the defaults of
        /// WorldPosition.
        /// </summary>
        public Item(ItemType itemType, IGameContentManager gameContentManager, long positionX, long positionY)
        {
            ItemPlacementDefinition = null;
            this.gameContentManager = gameContentManager;
            ItemType = itemType;
            Position = new WorldPosition { PositionX = positionX, PositionY = positionY };
            Motion = new Motion();
            activeTexture = 0;
            textures = new List<Texture2D>();
            lastAnimationUpdate = 0;
            LoadTextures();
        }

        /// <summary>
        /// Each listed type adds two frames, except the two health pickups, which add four. Draw,
        /// Update and GetDisplayTexture expect at least one frame to be loaded.
        /// </summary>
        private void LoadTextures()
        {
            IGameNamedContentRepository<Texture2D> textureRepository = gameContentManager.TextureRepository;

            // The size is set before the branches so that only the small health pickup overrides
            // it.
            size = 32;

            if (ItemType == ItemType.Bombs)
            {
                textures.Add(textureRepository.GetContentByName(@"textures\items\bomb-1"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\bomb-2"));
            }
            else if (ItemType == ItemType.ChargeBeam)
            {
                textures.Add(textureRepository.GetContentByName(@"textures\items\chargebeam-1"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\chargebeam-2"));
            }
            else if(ItemType == ItemType.EnergyTank)
            {
                textures.Add(textureRepository.GetContentByName(@"textures\items\energytank-1"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\energytank-2"));
            }
            else if (ItemType == ItemType.PickupHealthLarge)
            {
                // The health pickups animate through four frames instead of two.
                textures.Add(textureRepository.GetContentByName(@"textures\items\health-large-1"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\health-large-2"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\health-large-3"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\health-large-4"));
            }
            else if (ItemType == ItemType.PickupHealthSmall)
            {
                textures.Add(textureRepository.GetContentByName(@"textures\items\health-small-1"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\health-small-2"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\health-small-3"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\health-small-4"));

                // The small health pickup is drawn at half the usual size.
                size = 16;
            }
            else if (ItemType == ItemType.IceBeam)
            {
                textures.Add(textureRepository.GetContentByName(@"textures\items\icebeam-1"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\icebeam-2"));
            }
            else if (ItemType == ItemType.Missiles)
            {
                textures.Add(textureRepository.GetContentByName(@"textures\items\missile-1"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\missile-2"));
            }
            else if (ItemType == ItemType.MorphBall)
            {
                textures.Add(textureRepository.GetContentByName(@"textures\items\morphball-1"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\morphball-2"));
            }
            else if (ItemType == ItemType.PlasmaBeam)
            {
                textures.Add(textureRepository.GetContentByName(@"textures\items\plasmabeam-1"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\plasmabeam-2"));
            }
            else if (ItemType == ItemType.Spazer)
            {
                textures.Add(textureRepository.GetContentByName(@"textures\items\spazerbeam-1"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\spazerbeam-2"));
            }
            else if (ItemType == ItemType.SpringBall)
            {
                textures.Add(textureRepository.GetContentByName(@"textures\items\springball-1"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\springball-2"));
            }
            else if (ItemType == ItemType.SuperBombs)
            {
                textures.Add(textureRepository.GetContentByName(@"textures\items\superbomb-1"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\superbomb-2"));
            }
            else if (ItemType == ItemType.SuperJump)
            {
                textures.Add(textureRepository.GetContentByName(@"textures\items\superjump-1"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\superjump-2"));
            }
            else if (ItemType == ItemType.SuperMissiles)
            {
                textures.Add(textureRepository.GetContentByName(@"textures\items\supermissile-1"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\supermissile-2"));
            }
            else if (ItemType == ItemType.Varia)
            {
                textures.Add(textureRepository.GetContentByName(@"textures\items\varia-1"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\varia-2"));
            }
            else if (ItemType == ItemType.WaveBeam)
            {
                textures.Add(textureRepository.GetContentByName(@"textures\items\wavebeam-1"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\wavebeam-2"));
            }
            else if (ItemType == ItemType.Gravity)
            {
                textures.Add(textureRepository.GetContentByName(@"textures\items\gravity-1"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\gravity-2"));
            }
            else if (ItemType == ItemType.SpaceJump)
            {
                textures.Add(textureRepository.GetContentByName(@"textures\items\spacejump-1"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\spacejump-2"));
            }
            else if (ItemType == ItemType.ScrewAttack)
            {
                textures.Add(textureRepository.GetContentByName(@"textures\items\screwattack-1"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\screwattack-2"));
            }
            else if (ItemType == ItemType.SpeedBoost)
            {
                textures.Add(textureRepository.GetContentByName(@"textures\items\speedboost-1"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\speedboost-2"));
            }
            else if (ItemType == ItemType.PickupMissile)
            {
                textures.Add(textureRepository.GetContentByName(@"textures\items\pickup-missile-1"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\pickup-missile-2"));
            }
            else if (ItemType == ItemType.PickupSuperMissile)
            {
                textures.Add(textureRepository.GetContentByName(@"textures\items\pickup-supermissile-1"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\pickup-supermissile-2"));
            }
            else if (ItemType == ItemType.PickupSuperBomb)
            {
                textures.Add(textureRepository.GetContentByName(@"textures\items\pickup-superbomb-1"));
                textures.Add(textureRepository.GetContentByName(@"textures\items\pickup-superbomb-2"));
            }
            
        }

        /// <summary>
        /// The sprite is anchored at its top-left corner, unlike Enemy, and is drawn size pixels
        /// square.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, long dx, long dy)
        {
            Rectangle destinationRectangle = new Rectangle((int)(Position.PositionX - dx), (int)(Position.PositionY - dy), size, size);
            spriteBatch.Draw(textures[activeTexture], destinationRectangle, Color.White);
        }

        public void Update(GameState gameState, IGameContentManager gameContentManager, long ticks)
        {
            lastAnimationUpdate += ticks;

            // The frame advances every 3,000,000 ticks and wraps to the first frame after the
            // last.
            if (lastAnimationUpdate >= 1000 * 1000 * 3)
            {
                activeTexture++;
                if (activeTexture >= textures.Count) activeTexture = 0;
                lastAnimationUpdate = 0;
            }
        }

        /// <summary>
        /// The collision square is always DRAW_SIZE from the top-left corner, whatever the draw
        /// size. A 16-pixel small health sprite therefore occupies only the top-left quarter of its
        /// 32-pixel area.
        /// </summary>
        public Rectangle GetCollisionAreaAtPosition(long x, long y)
        {
            return new Rectangle((int)x, (int)y, TileSet.DRAW_SIZE, TileSet.DRAW_SIZE);
        }

        public Rectangle GetCurrentCollisionArea()
        {
            return GetCollisionAreaAtPosition(Position.PositionX, Position.PositionY);
        }

        /// <summary>
        /// Returns the first animation frame, independent of the current activeTexture.
        /// </summary>
        public Texture2D GetDisplayTexture()
        {
            return textures[0];
        }

        /// <summary>
        /// Returns a two-line message for each collectible upgrade. Pickups and unlisted types get
        /// an empty string. Capacity messages embed GetQuantity; for example, Missiles gives
        /// "...Missile capacity increased by 5".
        /// </summary>
        public string GetDisplayMessage()
        {
            if (ItemType == ItemType.Bombs) return "Found bombs!\nShoot when in morph ball";
            else if (ItemType == ItemType.ChargeBeam) return "Found charge beam!\nHold shoot, wait for charge and release";
            else if (ItemType == ItemType.EnergyTank) return "Found an energy tank!\nHealth increased by " + GetQuantity().ToString();
            else if (ItemType == ItemType.IceBeam) return "Found ice beam!\nCan freeze enemies";
            else if (ItemType == ItemType.Missiles) return "Found missiles!\nMissile capacity increased by " + GetQuantity().ToString();
            else if (ItemType == ItemType.MorphBall) return "Found morph ball!\nPress down twice";
            else if (ItemType == ItemType.PlasmaBeam) return "Found plasma beam!\nCan shoot through enemies";
            else if (ItemType == ItemType.Spazer) return "Found spazer beam!\nFires 3 shots at once";
            else if (ItemType == ItemType.SpringBall) return "Found spring ball!\nJump when in morph ball";
            else if (ItemType == ItemType.SuperBombs) return "Found super bombs!\nSuper bomb capacity increased by " + GetQuantity().ToString();
            else if (ItemType == ItemType.SuperJump) return "Found super jump!\nCan jump higher";
            else if (ItemType == ItemType.SuperMissiles) return "Found super missiles!\nSuper missile capacity increased by " + GetQuantity().ToString();
            else if (ItemType == ItemType.Varia) return "Found varia suit!\nCan resist heat";
            else if (ItemType == ItemType.WaveBeam) return "Found wave beam!\nCan shoot through walls";
            else if (ItemType == ItemType.Gravity) return "Found gravity suit!\nCan now move normally in water";
            else if (ItemType == ItemType.SpaceJump) return "Found space jump!\nCan now jump unlimited times";
            else if (ItemType == ItemType.ScrewAttack) return "Found screw attack!\nJumping attacks enemies";
            else if (ItemType == ItemType.SpeedBoost) return "Found speed boost!\nStart running to get super speed";
            else return "";
        }

        /// <summary>
        /// Returns the amount an item grants, for example 100 for an EnergyTank, 33 for a large
        /// health pickup and 2 for each ammo pickup. Types with no amount, such as beams and suits,
        /// return 0.
        /// </summary>
        public int GetQuantity()
        {
            if (ItemType == ItemType.Missiles) return 5;
            else if (ItemType == ItemType.SuperMissiles) return 2;
            else if (ItemType == ItemType.SuperBombs) return 2;
            else if (ItemType == ItemType.EnergyTank) return 100;
            else if (ItemType == ItemType.PickupHealthLarge) return 33;
            else if (ItemType == ItemType.PickupHealthSmall) return 11;
            else if (ItemType == ItemType.PickupMissile) return 2;
            else if (ItemType == ItemType.PickupSuperMissile) return 2;
            else if (ItemType == ItemType.PickupSuperBomb) return 2;
            else return 0;
        }
    }
}
