/*
 * Rebuilds a GameState from a slot's JSON save. Preview deserializes the file, takes the player
 * content with key 0 and overwrites its position, stats and inventory with the saved values, and
 * puts the saved flags, map history and taken items into the state. Load adds the cell activation
 * that Preview skips, and that activation builds the cell's items, enemies and doors.
 */
using System.IO;
using System.Text.Json;
using GameResources.Manager;
using GameResources.Models.Game;

namespace GameResources.Logic.Game
{
    public class GameLoader
    {
        private readonly IGameContentManager gameContentManager;

        public GameLoader(IGameContentManager gameContentManager)
        {
            this.gameContentManager = gameContentManager;
        }

        // The saved game of a slot, its cell not yet activated; null for an empty slot.
        public GameState Preview(int slot)
        {
            var filename = SavedGame.GetFilename(slot);
            if (!File.Exists(filename)) return null;

            var savedGame = JsonSerializer.Deserialize<SavedGame>(File.ReadAllText(filename));
            var gameState = new GameState(gameContentManager)
            {
                Player = gameContentManager.PlayerRepository.GetContentByKey(0),
                GameSlot = slot,
                VariableState = savedGame.VariableState,
                MapHistory = savedGame.MapHistory,
                TakenItems = savedGame.TakenItems
            };
            gameState.Player.Position = savedGame.Position;
            gameState.Player.CharacterStats = savedGame.CharacterStats;
            gameState.Player.Inventory = savedGame.Inventory;

            return gameState;
        }

        /// <summary>
        /// Load expects a filled slot, because Preview gives null for an empty one.
        /// </summary>
        public GameState Load(int slot)
        {
            var gameState = Preview(slot);
            gameState.ActivateWorldMapCell();
            return gameState;
        }
    }
}
