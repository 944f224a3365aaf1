/*
 * Holds destructable block definitions in memory, read from and written to a CSV file that starts
 * with a title row. The constructor calls Load, which rebuilds the dictionary and the ordered key
 * list from scratch. Every lookup, add and remove works on those two collections, which must
 * always hold the same keys. Save writes rows in key-list order, so loaded rows keep their order
 * and added blocks come last.
 */
using RawResources.Models;
using System;
using System.Collections.Generic;
using System.IO;

namespace RawResources.Repository
{
    public class FileDestructableBlockRepository : IRawContentRepository<DestructableBlockDefinition>
    {
        /// <summary>
        /// Lookup by key. keys holds the same keys in load and insertion order, and
        /// GetListOfContent and Save follow that order.
        /// </summary>
        private IDictionary<int, DestructableBlockDefinition> contentsByKey;
        private IList<int> keys;

        public FileDestructableBlockRepository(string filename)
        {
            Load(filename);
        }

        public DestructableBlockDefinition GetContent(int key)
        {
            DestructableBlockDefinition result = null;
            if (contentsByKey.ContainsKey(key))
                result = contentsByKey[key];
            return result;
        }

        public IList<DestructableBlockDefinition> GetListOfContent()
        {
            IList<DestructableBlockDefinition> result = new List<DestructableBlockDefinition>();
            foreach (int key in GetKeys())
            {
                result.Add(contentsByKey[key]);
            }
            return result;
        }

        public void AddContent(DestructableBlockDefinition content)
        {
            // GetMaxKey starts at -1, so an empty repository hands out key 0. With keys 0, 3 and 5
            // the new key is 6. Any Key already set on the passed object is overwritten.
            int newKey = GetMaxKey() + 1;
            content.Key = newKey;
            contentsByKey.Add(newKey, content);
            keys.Add(newKey);
        }

        public void RemoveContent(int key)
        {
            if (contentsByKey.ContainsKey(key))
            {
                contentsByKey.Remove(key);
                keys.Remove(key);
            }
        }

        private int GetMaxKey()
        {
            int maxKey = -1;
            foreach (int key in keys)
            {
                if (maxKey < key) maxKey = key;
            }
            return maxKey;
        }

        public IList<int> GetKeys()
        {
            // Returns the live list, not a copy. Editing it changes what GetListOfContent and Save
            // visit, while contentsByKey stays as it was.
            return keys;
        }

        public void Load(string filename)
        {
            Stream fileStream = null;
            StreamReader reader = null;
            string line = null;
            string[] lineContents = null;

            contentsByKey = new Dictionary<int, DestructableBlockDefinition>();
            keys = new List<int>();

            try
            {
                fileStream = File.OpenRead(filename);
                reader = new StreamReader(fileStream);
            }
            catch (Exception ex)
            {
                // If the file can't be opened, the message is printed and Load returns with both
                // collections empty instead of throwing.
                Console.Error.WriteLine(ex.Message);
                return;
            }

            // Read the title line.
            reader.ReadLine();

            try
            {
                while ((line = reader.ReadLine()) != null)
                {
                    lineContents = CsvLine.Split(line);
                    // Rows whose first field is empty are skipped.
                    if (!lineContents[0].Equals(""))
                    {
                        LoadContent(lineContents);
                    }
                }
            }
            finally
            {
                reader.Close();
            }
        }

        private void LoadContent(string[] lineContents)
        {
            DestructableBlockDefinition content = new DestructableBlockDefinition();
            // Column order must match GetCsvTitle. A bad number, an unknown enum name or a
            // repeated key throws here. The reader is still closed, and rows read before that
            // point stay loaded.
            content.Key = int.Parse(lineContents[0]);
            content.Name = lineContents[1];
            content.TileSetKey = int.Parse(lineContents[2]);
            content.RevealTileSetKey = int.Parse(lineContents[3]);
            content.DamageType = (DamageType)Enum.Parse(typeof(DamageType), lineContents[4]);
            content.OnlyShowIfVariableIsFalse = lineContents[5];
            content.SetVariableToTrueUponDestruction = lineContents[6];
            contentsByKey.Add(content.Key, content);
            keys.Add(content.Key);
        }

        public void Save(string filename)
        {
            // Overwrites the file with the title row, then one row per key.
            StreamWriter writer = new StreamWriter(filename, false);

            writer.WriteLine(DestructableBlockDefinition.GetCsvTitle());

            foreach (int key in keys)
            {
                DestructableBlockDefinition content = contentsByKey[key];
                writer.WriteLine(content.ToCsvString());
            }

            writer.Close();
        }
    }
}
