/*
 * Holds the single player definition, made of a start position and health, read from and written
 * to a CSV file. There is no key column: every row is stored under key 0, and AddContent replaces
 * whatever is already there. Load skips the title row and splits each row on plain commas. Save
 * writes the title and the one entry back through PlayerDefinition.ToCsvString.
 */
using RawResources.Models;
using System;
using System.Collections.Generic;
using System.IO;

namespace RawResources.Repository
{
    public class FilePlayerRepository : IRawContentRepository<PlayerDefinition>
    {
        private IDictionary<int, PlayerDefinition> contentsByKey;
        private IList<int> keys;

        public FilePlayerRepository(string filename)
        {
            Load(filename);
        }

        public PlayerDefinition GetContent(int key)
        {
            PlayerDefinition result = null;
            if (contentsByKey.ContainsKey(key))
                result = contentsByKey[key];
            return result;
        }

        public IList<PlayerDefinition> GetListOfContent()
        {
            IList<PlayerDefinition> result = new List<PlayerDefinition>();
            foreach (int key in GetKeys())
            {
                result.Add(contentsByKey[key]);
            }
            return result;
        }

        public void AddContent(PlayerDefinition content)
        {
            // Clearing key 0 first keeps exactly one entry. Otherwise Dictionary.Add would throw
            // when a player already exists. Unlike the other repositories, no field of the passed
            // object is changed.
            RemoveContent(0);
            contentsByKey.Add(0, content);
            keys.Add(0);
        }

        public void RemoveContent(int key)
        {
            if (contentsByKey.ContainsKey(key))
            {
                contentsByKey.Remove(key);
                keys.Remove(key);
            }
        }

        public IList<int> GetKeys()
        {
            // The live list, which holds 0 or nothing.
            return keys;
        }

        public void Load(string filename)
        {
            Stream fileStream = null;
            StreamReader reader = null;
            string line = null;
            string[] lineContents = null;

            contentsByKey = new Dictionary<int, PlayerDefinition>();
            keys = new List<int>();

            try
            {
                fileStream = File.OpenRead(filename);
                reader = new StreamReader(fileStream);
            }
            catch (Exception ex)
            {
                // On an open failure the message is printed and the repository stays empty, so
                // GetContent(0) returns null.
                Console.Error.WriteLine(ex.Message);
                return;
            }

            // Read the title line.
            reader.ReadLine();

            try
            {
                while ((line = reader.ReadLine()) != null)
                {
                    lineContents = line.Split(',');
                    // Here the first field is the world map key, so a row is skipped only when
                    // that field is empty.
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
            PlayerDefinition content = new PlayerDefinition();
            content.StartPosition = new WorldPosition();
            // The columns are world map key, cell X, cell Y, position X, position Y and health.
            // For example, "0,1,2,40,60,100" starts in map 0, cell (1,2), at (40,60) with 100
            // health.
            content.StartPosition.WorldMapKey = int.Parse(lineContents[0]);
            content.StartPosition.WorldCellX = int.Parse(lineContents[1]);
            content.StartPosition.WorldCellY = int.Parse(lineContents[2]);
            content.StartPosition.PositionX = int.Parse(lineContents[3]);
            content.StartPosition.PositionY = int.Parse(lineContents[4]);
            content.Health = int.Parse(lineContents[5]);

            // Always key 0, so a second data row makes Dictionary.Add throw because the key is
            // already taken.
            contentsByKey.Add(0, content);
            keys.Add(0);
        }

        public void Save(string filename)
        {
            // Overwrites the file with the title row and the stored player, if there is one.
            StreamWriter writer = new StreamWriter(filename, false);

            writer.WriteLine(PlayerDefinition.GetCsvTitle());

            foreach (int key in keys)
            {
                PlayerDefinition content = contentsByKey[key];
                writer.WriteLine(content.ToCsvString());
            }

            writer.Close();
        }
    }
}
