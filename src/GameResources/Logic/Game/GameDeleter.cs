/*
 * Removes the JSON save file of the given slot from disk.
 */
using System.IO;

namespace GameResources.Logic.Game
{
    public class GameDeleter
    {
        public void Delete(int slot)
        {
            File.Delete(SavedGame.GetFilename(slot));
        }
    }
}
