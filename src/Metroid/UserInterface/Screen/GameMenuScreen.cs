/*
 * Shows the in-game pause menu, with a minimap, an inventory summary and two buttons that either
 * resume play or abandon the game. The screen is built once. ActivateScreen refreshes the minimap
 * and inventory from the shared GameState every time the menu opens, and it seeds the input timers
 * from the engine's shared counter. Update moves the selection with Up/Down, presses the selected
 * control with Jump, and returns to the game with ChangeItem, each with its own repeat delay.
 */
using GameResources.Manager;
using GameResources.Models.Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Text;
using UserInterface.Control;
using UserInterface.Core;

namespace UserInterface.Screen
{
    public class GameMenuScreen : IScreen
    {
        private readonly IScreenController screenController;

        /// <summary>
        /// Ticks since the last Up/Down move. A new move needs 1,200,000 ticks (0.12 s).
        /// </summary>
        private long lastMovementInput;
        /// <summary>
        /// Ticks since the last Jump or ChangeItem action. A new action needs 3,000,000 ticks (0.3
        /// s).
        /// </summary>
        private long lastActionInput;

        private MiniMap miniMap;
        private Label inventoryLabel;

        public ControlCollection Controls { get; }

        public GameMenuScreen(IScreenController screenController)
        {
            Controls = new ControlCollection();

            this.screenController = screenController;
            Init();
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < Controls.Count; i++)
            {
                var control = Controls[i];
                control.Draw(spriteBatch);
            }
        }

        public void Update(long ticks)
        {
            var inputMap = screenController.GetInputMap();

            lastActionInput += ticks;
            lastMovementInput += ticks;

            // While Up is held, the selection steps once every 0.12 s instead of once per frame.
            // Up takes priority over Down when both are held.
            if (lastMovementInput >= 1200000)
            {
                if (inputMap.Up)
                {
                    Controls.SelectPrev();
                    lastMovementInput = 0;
                }
                else if (inputMap.Down)
                {
                    Controls.SelectNext();
                    lastMovementInput = 0;
                }
            }

            if (lastActionInput >= 3000000)
            {
                if (inputMap.Jump)
                {
                    // An index of -1 is treated as no selection, and then nothing is pressed and
                    // the timers are not reset.
                    if (Controls.IndexOfSelected() != -1)
                    {
                        lastActionInput = 0;
                        // The shared counter is zeroed before the press, so whatever screen the
                        // press leads to starts its own input delay from zero.
                        screenController.LastKeyboardInputTicks = 0;

                        Controls[Controls.IndexOfSelected()].Press();
                    }
                }
                else if (inputMap.ChangeItem)
                {
                    lastActionInput = 0;
                    // After this reset, GameScreen waits 0.3 s before Escape can reopen this menu,
                    // so a single key press cannot bounce between the two screens.
                    screenController.LastKeyboardInputTicks = 0;

                    screenController.ChangeScreen(ScreenType.Game);
                }
            }

            // Controls update every frame, even on frames where input was ignored, so their own
            // animations and states keep advancing.
            foreach (IControl control in Controls)
            {
                control.Update(ticks);
            }
        }

        public void ActivateScreen()
        {
            // Seeding from the shared counter carries over how long input has been idle. After a
            // screen switch that zeroed it, the menu waits the full 0.12 s and 0.3 s.
            lastMovementInput = screenController.LastKeyboardInputTicks;
            lastActionInput = screenController.LastKeyboardInputTicks;

            // The menu outlives any one game, so the current GameState is pushed to the minimap
            // and the inventory text is rebuilt on each opening.
            miniMap.GameState = screenController.GameState;
            inventoryLabel.Text = GetInventoryText();
        }

        private void Init()
        {
            var gameContentManager = screenController.GameContentManager;

            var cellPixels = 16;
            var gridCells = 35;
            // 16 × 35 = 560, so the minimap is a 560-pixel square placed 10 px from the top and
            // right edges of the game area.
            var minimapLength = cellPixels * gridCells;
            miniMap = new MiniMap(gameContentManager.TextureRepository,
                gameContentManager.FontRepository,
                gridCells,
                new Color(50, 50, 50))
            {
                Location = new Rectangle(Resolution.RESOLUTION_X - minimapLength - 10, 10, minimapLength, minimapLength),
            };
            Controls.Add(miniMap);

            var buttonWidth = 220;
            var buttonHeight = 32;
            var buttonOffsetX = 120;
            var buttonOffsetY = 20;
            var buttonOffsetPadding = 48;

            // The buttons sit at x 120, at y 20 and y 20 + 48 = 68. Only the first starts
            // selected.
            Controls.Add(new Button()
            {
                Text = "Back to Game",
                Location = new Rectangle(buttonOffsetX, buttonOffsetY, buttonWidth, buttonHeight),
                TextureNormal = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button"),
                TextureSelected = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-select"),
                TexturePressed = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-press"),
                Font = gameContentManager.FontRepository.GetContentByName("fonts\\Normal"),
                PressSound = gameContentManager.SoundEffectRepository.GetContentByName("soundeffects\\Samus Land"),
                IsSelected = true,

                CommandText = "2"
            });
            ((Button)Controls[^1]).OnClick += BackToGame;

            Controls.Add(new Button()
            {
                Text = "Main Menu",
                Location = new Rectangle(buttonOffsetX, buttonOffsetY + buttonOffsetPadding, buttonWidth, buttonHeight),
                TextureNormal = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button"),
                TextureSelected = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-select"),
                TexturePressed = gameContentManager.TextureRepository.GetContentByName("textures\\ui\\button-press"),
                Font = gameContentManager.FontRepository.GetContentByName("fonts\\Normal"),
                PressSound = gameContentManager.SoundEffectRepository.GetContentByName("soundeffects\\Samus Land"),
                IsSelected = false,

                CommandText = "2"
            });
            ((Button)Controls[^1]).OnClick += MainMenu;

            inventoryLabel = new Label()
            {
                Font = gameContentManager.FontRepository.GetContentByName("fonts\\Normal"),
                Text = GetInventoryText(),
                Location = new Rectangle(10, 120, 600, 400)
            };
            Controls.Add(inventoryLabel);
        }

        private string GetInventoryText()
        {
            // A null GameState or Player gives an empty string, for example after MainMenu has
            // cleared the state.
            GameResources.Models.Samus.Player player = screenController.GameState?.Player;

            if (player is null)
            {
                return "";
            }

            StringBuilder sb = new();

            sb.AppendLine("Weapons:");
            // Only owned items are listed in each section. With no beams owned, the section is
            // just the "Weapons:" heading.
            if (player.Inventory.HasChargeBeam)
                sb.AppendLine("-Charge Beam");
            if (player.Inventory.HasWaveBeam)
                sb.AppendLine("-Wave Beam");
            if (player.Inventory.HasSpazerBeam)
                sb.AppendLine("-Spazer Beam");
            if (player.Inventory.HasIceBeam)
                sb.AppendLine("-Ice Beam");
            if (player.Inventory.HasPlasmaBeam)
                sb.AppendLine("-Plasma Beam");

            sb.AppendLine("");
            sb.AppendLine("Consumeables:");
            // Writes current over maximum, for example "-Missiles       5/10". The padded labels
            // give all three counts the same starting column.
            sb.AppendLine("-Missiles       " + player.Inventory.Missiles.ToString() + "/" + player.Inventory.MissilesMax.ToString());
            sb.AppendLine("-Super Missiles " + player.Inventory.SuperMissiles.ToString() + "/" + player.Inventory.SuperMissilesMax.ToString());
            sb.AppendLine("-Super Bombs    " + player.Inventory.SuperBombs.ToString() + "/" + player.Inventory.SuperBombsMax.ToString());
            sb.AppendLine("");

            sb.AppendLine("Suits:");
            if (player.Inventory.HasVariaSuit)
                sb.AppendLine("-Varia");
            if (player.Inventory.HasGravitySuit)
                sb.AppendLine("-Gravity");

            sb.AppendLine("");
            sb.AppendLine("Abilities:");
            if (player.Inventory.HasMorphBall)
                sb.AppendLine("-Morph Ball");
            if (player.Inventory.HasBombs)
                sb.AppendLine("-Bombs");
            if (player.Inventory.HasSpringBall)
                sb.AppendLine("-Spring Ball");
            // The HasSuperJump flag is shown to the player as "-High Jump".
            if (player.Inventory.HasSuperJump)
                sb.AppendLine("-High Jump");
            if (player.Inventory.HasSpeedBoost)
                sb.AppendLine("-Speed Boost");
            if (player.Inventory.HasSpaceJump)
                sb.AppendLine("-Space Jump");
            if (player.Inventory.HasScrewAttack)
                sb.AppendLine("-Screw Attack");

            return sb.ToString();
        }

        private void MainMenu(object sender)
        {
            // Clearing the shared state ends the current game: GameScreen.Update then returns
            // early, and the inventory text becomes empty.
            screenController.GameState = null;
            screenController.ChangeScreen(ScreenType.MainMenu);
        }

        private void BackToGame(object sender)
        {
            screenController.ChangeScreen(ScreenType.Game);
        }
    }
}
