/*
 * Draws the player's status: energy tanks followed by the leftover health as a number, then a
 * second panel to their right with three weapon icons and their ammo counts. The selected weapon
 * uses its active icon. Textures and the font are loaded once in the constructor, and nothing is
 * drawn until the owner sets Player. DrawHealth returns its background rectangle so that
 * DrawWeapons can place its panel after it.
 */
using System.Collections.Generic;
using GameResources.Models.Samus;
using GameResources.Repository;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace UserInterface.Control
{
    public class PlayerHud : IControl
    {
        private readonly IGameNamedContentRepository<Texture2D> textureRepository;

        private readonly IGameNamedContentRepository<SpriteFont> fontRepository;

        private readonly Texture2D healthFull;

        private readonly Texture2D healthEmpty;

        private readonly Texture2D background;

        private readonly SpriteFont font;

        private readonly Texture2D missileIcon;

        private readonly Texture2D missileIconSelected;

        private readonly Texture2D superMissileIcon;

        private readonly Texture2D superMissileIconSelected;

        private readonly Texture2D superBombIcon;

        private readonly Texture2D superBombIconSelected;

        /// <summary>
        /// Cached remainder, so the string is rebuilt only when the value changes rather than every
        /// frame.
        /// </summary>
        private int leftOverHealth;

        private string leftOverHealthString;

        public PlayerHud(IGameNamedContentRepository<Texture2D> textureRepository, IGameNamedContentRepository<SpriteFont> fontRepository)
        {
            this.textureRepository = textureRepository;
            this.fontRepository = fontRepository;

            Controls = new List<IControl>();

            healthFull = this.textureRepository.GetContentByName("textures\\ui\\health-full");
            healthEmpty = this.textureRepository.GetContentByName("textures\\ui\\health-empty");
            background = this.textureRepository.GetContentByName("textures\\white");

            missileIcon = this.textureRepository.GetContentByName("textures\\ui\\missile-indicator-inactive");
            missileIconSelected = this.textureRepository.GetContentByName("textures\\ui\\missile-indicator-active");
            superMissileIcon = this.textureRepository.GetContentByName("textures\\ui\\supermissile-indicator-inactive");
            superMissileIconSelected = this.textureRepository.GetContentByName("textures\\ui\\supermissile-indicator-active");
            superBombIcon = this.textureRepository.GetContentByName("textures\\ui\\superbomb-indicator-inactive");
            superBombIconSelected = this.textureRepository.GetContentByName("textures\\ui\\superbomb-indicator-active");
            font = this.fontRepository.GetContentByName("fonts\\Normal");

            leftOverHealth = 0;
            leftOverHealthString = "0";
        }

        public void Update(long ticks)
        {
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (Player == null)
            {
                return;
            }

            Rectangle healthLocation = DrawHealth(spriteBatch);
            DrawWeapons(spriteBatch, healthLocation);
        }

        private Rectangle DrawHealth(SpriteBatch spriteBatch)
        {
            // Health is shown in units of 100, truncated: with Health 250 and MaximumHealth 399,
            // three tanks are drawn, two of them full, with "50" printed after them.
            int maxHealth = Player.CharacterStats.MaximumHealth / 100;
            int health = Player.CharacterStats.Health / 100;
            int healthRemainder = Player.CharacterStats.Health - (health * 100);

            if (healthRemainder != leftOverHealth)
            {
                leftOverHealth = healthRemainder;
                leftOverHealthString = healthRemainder.ToString();
            }

            Texture2D draw;

            int offsetX = 4;
            int tileSize = 16;
            int sheetPos = 0;
            int sheetPosY = 1;
            int tilesWide = 6;
            int tilesHigh = 1;

            // Sized for one row of six tanks: (4*8)+(8*16)=160 wide and 16+(2*4)=24 high. Tanks
            // after the sixth wrap onto rows below this background.
            Rectangle backgroundLocation = new Rectangle(Location.X, Location.Y, (offsetX * (tilesWide + 2)) + ((tilesWide + 2) * tileSize), (tilesHigh * tileSize) + ((tilesHigh + 1) * offsetX));

            spriteBatch.Draw(background, backgroundLocation, Color.Black);

            for (int i = 1; i <= maxHealth; i++)
            {
                if (i <= health)
                {
                    draw = healthFull;
                }
                else
                {
                    draw = healthEmpty;
                }

                // Every seventh tank starts a new row; tank 7 gives (7-1)%6==0, so sheetPos goes
                // back to 1 and the row increases. The first tank moves sheetPos from 0 to 1.
                if (i != 1 && (i - 1) % tilesWide == 0)
                {
                    sheetPos = 1;
                    sheetPosY += 1;
                }
                else
                {
                    sheetPos += 1;
                }

                // Tanks sit 20 pixels apart (16 plus a 4-pixel gap): tank 1 at X+4 and tank 6 at
                // X+104.
                int tankX = Location.X + offsetX + ((sheetPos - 1) * (tileSize + offsetX));
                int tankY = Location.Y + offsetX + ((sheetPosY - 1) * (tileSize + offsetX));

                spriteBatch.Draw(draw, new Rectangle(tankX, tankY, tileSize, tileSize), Color.White);
            }

            // The remainder text sits after the sixth tank slot at X+124; tilesHigh is 1, so its Y
            // is Location.Y+4.
            Vector2 leftOverHealthPosition = new Vector2(Location.X + offsetX + (tilesWide * (tileSize + offsetX)), Location.Y + offsetX + ((tilesHigh - 1) * (2 * offsetX)));
            spriteBatch.DrawString(font, leftOverHealthString, leftOverHealthPosition, Color.White);

            return backgroundLocation;
        }

        private Rectangle DrawWeapons(SpriteBatch spriteBatch, Rectangle previousArea)
        {
            int offsetX = 16;
            int padding = 8;
            int offsetY = 4;
            int spriteSize = 16;
            int renderSpriteSize = 32;
            int numWeapons = 3;
            int textZoneHeight = 20;

            Rectangle area = new Rectangle();

            int sheetPos = 0;
            int renderX;
            Texture2D icon = null;
            Player player = Player;
            PlayerInventory.Weapons selectedWeapon = player.Inventory.SelectedWeapon;
            int startX = previousArea.X + previousArea.Width + offsetX;
            int renderY = Location.Y + renderSpriteSize + offsetY;

            // The panel starts 16 pixels past the health background's right edge; a background at
            // X 10 and 160 wide gives 186. It is 3*32+2*16+16=144 wide and 32+20+8=60 high.
            Rectangle rect = new Rectangle(startX, Location.Y, numWeapons * renderSpriteSize + (numWeapons - 1) * spriteSize + padding * 2, renderSpriteSize + textZoneHeight + offsetY * 2);
            spriteBatch.Draw(background, rect, Color.Black);

            sheetPos = 0;
            // Icons are spaced 48 pixels apart (32 plus a 16 gap) after 8 pixels of padding, at
            // offsets 8, 56 and 104. Each count is printed below its icon at Location.Y+36.
            renderX = startX + sheetPos * renderSpriteSize + sheetPos * spriteSize + padding;
            icon = selectedWeapon == PlayerInventory.Weapons.Missile ? missileIconSelected : missileIcon;
            area = new Rectangle(renderX, Location.Y + offsetY, renderSpriteSize, renderSpriteSize);
            spriteBatch.Draw(icon, area, Color.White);
            spriteBatch.DrawString(font, player.Inventory.Missiles.ToString(), new Vector2(renderX, renderY), Color.White);

            sheetPos = 1;
            renderX = startX + sheetPos * renderSpriteSize + sheetPos * spriteSize + padding;
            icon = selectedWeapon == PlayerInventory.Weapons.SuperMissile ? superMissileIconSelected : superMissileIcon;
            area = new Rectangle(renderX, Location.Y + offsetY, renderSpriteSize, renderSpriteSize);
            spriteBatch.Draw(icon, area, Color.White);
            spriteBatch.DrawString(font, player.Inventory.SuperMissiles.ToString(), new Vector2(renderX, renderY), Color.White);

            sheetPos = 2;
            renderX = startX + sheetPos * renderSpriteSize + sheetPos * spriteSize + padding;
            icon = selectedWeapon == PlayerInventory.Weapons.SuperBomb ? superBombIconSelected : superBombIcon;
            area = new Rectangle(renderX, Location.Y + offsetY, renderSpriteSize, renderSpriteSize);
            spriteBatch.Draw(icon, area, Color.White);
            spriteBatch.DrawString(font, player.Inventory.SuperBombs.ToString(), new Vector2(renderX, renderY), Color.White);

            return rect;
        }

        public void Press()
        {
        }

        public IList<IControl> Controls { get; set; }

        public bool IsSelected { get; set; }

        public bool IsSelectable { get; set; }

        public Rectangle Location { get; set; }

        public Player Player { get; set; }
    }
}
