/*
 * Holds tile set definitions in memory, read from and written to a CSV file with a title row. Each
 * row gives a texture key, a source rectangle, passability and an optional animation sequence.
 * Load rebuilds a keyed dictionary and an ordered key list, and adds and removes keep both in
 * step. Save writes rows in key-list order. New tile sets get one more than the highest key in
 * use.
 */
using RawResources.Models;
using System;
using System.Collections.Generic;
using System.IO;

namespace RawResources.Repository
{
    public class FileTileSetRepository : IRawContentRepository<TileSetDefinition>
    {
        /// <summary>
        /// keys fixes the order of GetListOfContent and Save. It must match the dictionary's keys
        /// exactly.
        /// </summary>
        private IDictionary<int, TileSetDefinition> contentsByKey;
        private IList<int> keys;

        public FileTileSetRepository(string filename)
        {
            Load(filename);
        }

        public TileSetDefinition GetContent(int key)
        {
            TileSetDefinition result = null;
            if (contentsByKey.ContainsKey(key))
                result = contentsByKey[key];
            return result;
        }

        public IList<TileSetDefinition> GetListOfContent()
        {
            IList<TileSetDefinition> result = new List<TileSetDefinition>();
            foreach (int key in GetKeys())
            {
                result.Add(contentsByKey[key]);
            }
            return result;
        }

        public void AddContent(TileSetDefinition content)
        {
            // GetMaxKey starts at -1, so the first tile set gets key 0. Keys 2 and 9 give 10 next.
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
            // Returns the internal list, so changes made through it skip contentsByKey.
            return keys;
        }

        public void Load(string filename)
        {
            Stream fileStream = null;
            StreamReader reader = null;
            string line = null;
            string[] lineContents = null;

            contentsByKey = new Dictionary<int, TileSetDefinition>();
            keys = new List<int>();

            try
            {
                fileStream = File.OpenRead(filename);
                reader = new StreamReader(fileStream);
            }
            catch (Exception ex)
            {
                // If the file can't be opened, the message is printed and an empty repository is
                // left.
                Console.Error.WriteLine(ex.Message);
                return;
            }

            // Read the title line.
            reader.ReadLine();

            try
            {
                while ((line = reader.ReadLine()) != null)
                {
                    // Plain comma split, so no field may contain a comma. The animation column
                    // uses "|" between values.
                    lineContents = line.Split(',');
                    if (!lineContents[0].Equals(""))
                    {
                        // Skipped when the first field is empty.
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
            TileSetDefinition content = new TileSetDefinition();
            // Columns are key, texture key, X, Y, width, height, passable and animation sequence.
            content.Key = int.Parse(lineContents[0]);
            content.TextureKey = int.Parse(lineContents[1]);
            content.X = int.Parse(lineContents[2]);
            content.Y = int.Parse(lineContents[3]);
            content.Width = int.Parse(lineContents[4]);
            content.Height = int.Parse(lineContents[5]);
            // bool.Parse takes "True" or "False" in any letter case and throws on anything else.
            content.Passable = bool.Parse(lineContents[6]);
            // "4|5|6" becomes the list [4, 5, 6]. An empty field gives an empty list rather than a
            // single unparsable entry.
            if (!lineContents[7].Equals(""))
                content.AnimationSequence = new List<int>(Array.ConvertAll<string, int>(lineContents[7].Split('|'), int.Parse));
            else
                content.AnimationSequence = new List<int>();
            contentsByKey.Add(content.Key, content);
            keys.Add(content.Key);
        }

        public void Save(string filename)
        {
            // Overwrites the file with the title row, then one row per key.
            StreamWriter writer = new StreamWriter(filename, false);

            writer.WriteLine(TileSetDefinition.GetCsvTitle());

            foreach (int key in keys)
            {
                TileSetDefinition content = contentsByKey[key];
                writer.WriteLine(content.ToCsvString());
            }

            writer.Close();
        }
    }
}
