/*
 * Holds the save-file contents as public get-and-set properties, the shape System.Text.Json needs
 * to write and read them, and maps a slot number to its file path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameResources.Models.Characters;
using GameResources.Models.Game;
using GameResources.Models.Samus;
using RawResources.Models;

namespace GameResources.Logic.Game
{
    // What a save slot holds; one JSON file per slot.
    public class SavedGame
    {
        public WorldPosition Position { get; set; }
        public CharacterStats CharacterStats { get; set; }
        public PlayerInventory Inventory { get; set; }
        public VariableState VariableState { get; set; }
        public MapHistory MapHistory { get; set; }
        public IList<ItemPlacementDefinition> TakenItems { get; set; }

        public static string GetFilename(int slot)
        {
            // Slot 3 gives slot-3.json in a fixed subfolder of the local application data folder;
            // the Create option makes only the base folder, not the subfolder.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Metroid", "slot-" + slot + ".json");
        }
    }
}
