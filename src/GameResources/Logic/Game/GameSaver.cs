/*
 * Writes a GameState's progress as JSON to the file of its slot. The position is the one passed
 * in, not the player's own, and any earlier save in that slot is overwritten.
 */
using System.IO;
using System.Text.Json;
using GameResources.Models.Game;
using RawResources.Models;

namespace GameResources.Logic.Game
{
    public class GameSaver
    {
        public void Save(GameState gameState, WorldPosition position)
        {
            var savedGame = new SavedGame
            {
                Position = position,
                CharacterStats = gameState.Player.CharacterStats,
                Inventory = gameState.Player.Inventory,
                VariableState = gameState.VariableState,
                MapHistory = gameState.MapHistory,
                TakenItems = gameState.TakenItems
            };

            var filename = SavedGame.GetFilename(gameState.GameSlot);
            // The save folder is created on the first save; CreateDirectory does nothing when it
            // already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(filename));
            File.WriteAllText(filename, JsonSerializer.Serialize(savedGame));
        }
    }
}
