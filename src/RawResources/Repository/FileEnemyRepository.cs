/*
 * Holds enemy definitions in memory, read from and written to a CSV file with a title row. Load
 * rebuilds the keyed dictionary and the ordered key list together, and later adds and removes keep
 * both in step. Each row has 19 columns, read by position in LoadContent. Save writes the rows
 * back in key-list order through EnemyDefinition.ToCsvString. New enemies get one more than the
 * highest key in use.
 */
using RawResources.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace RawResources.Repository
{
    public class FileEnemyRepository : IRawContentRepository<EnemyDefinition>
    {
        /// <summary>
        /// The keys list gives the order of GetListOfContent and Save. It must hold exactly the
        /// keys of contentsByKey.
        /// </summary>
        private IDictionary<int, EnemyDefinition> contentsByKey;
        private IList<int> keys;

        public FileEnemyRepository(string filename)
        {
            Load(filename);
        }

        public EnemyDefinition GetContent(int key)
        {
            EnemyDefinition result = null;
            if (contentsByKey.ContainsKey(key))
                result = contentsByKey[key];
            return result;
        }

        public IList<EnemyDefinition> GetListOfContent()
        {
            IList<EnemyDefinition> result = new List<EnemyDefinition>();
            foreach (int key in GetKeys())
            {
                result.Add(contentsByKey[key]);
            }
            return result;
        }

        public void AddContent(EnemyDefinition content)
        {
            // The first enemy gets key 0 because GetMaxKey starts at -1. Removing key 5 when 6
            // exists still gives 7 next. Removing the highest key lets that key be handed out
            // again.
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
            // Returns the internal list itself, so changing it bypasses contentsByKey.
            return keys;
        }

        public void Load(string filename)
        {
            Stream fileStream = null;
            StreamReader reader = null;
            string line = null;
            string[] lineContents = null;

            contentsByKey = new Dictionary<int, EnemyDefinition>();
            keys = new List<int>();

            try
            {
                fileStream = File.OpenRead(filename);
                reader = new StreamReader(fileStream);
            }
            catch (Exception ex)
            {
                // A missing or unreadable file leaves an empty repository, with only a message on
                // standard error.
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
                    // A row with an empty first field is skipped instead of parsed.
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
            EnemyDefinition content = new EnemyDefinition();
            // Each index must match the column order of EnemyDefinition.GetCsvTitle. A short row
            // throws IndexOutOfRangeException.
            content.Key = int.Parse(lineContents[0]);
            content.Name = lineContents[1];
            content.TextureKey1 = int.Parse(lineContents[2]);
            content.TextureKey2 = int.Parse(lineContents[3]);
            // Enum.Parse accepts the member name, as written by ToCsvString, or a numeric value.
            // Any other text throws.
            content.MotionType = (EnemyMotionType)Enum.Parse(typeof(EnemyMotionType), lineContents[4]);
            // bool.Parse takes "True" or "False" in any letter case. Anything else throws
            // FormatException.
            content.IsScrewable = bool.Parse(lineContents[5]);
            content.Health = int.Parse(lineContents[6]);
            content.Attack = int.Parse(lineContents[7]);
            content.OnlyShowIfVariableIsFalse = lineContents[8];
            content.SetVariableToTrueUponDeath = lineContents[9];
            content.IsBombable = bool.Parse(lineContents[10]);
            content.IsFreezeable = bool.Parse(lineContents[11]);
            content.IsImmediatelyFreezable = bool.Parse(lineContents[12]);
            content.IsBoss = bool.Parse(lineContents[13]);
            content.IsExplosive = bool.Parse(lineContents[14]);
            content.CanShoot = bool.Parse(lineContents[15]);
            // An empty field means the enemy shoots nothing, so EnemyKeyForShooting stays null
            // instead of failing in int.Parse.
            if (!lineContents[16].Equals("")) 
                content.EnemyKeyForShooting = int.Parse(lineContents[16]);
            else
                content.EnemyKeyForShooting = null;
            // The invariant culture makes "0.5" parse the same on every machine, even where the
            // local decimal separator is a comma.
            content.ShootSpeed = double.Parse(lineContents[17], CultureInfo.InvariantCulture);
            content.ItemDropChance = double.Parse(lineContents[18], CultureInfo.InvariantCulture);
            contentsByKey.Add(content.Key, content);
            keys.Add(content.Key);
        }

        public void Save(string filename)
        {
            // Truncates and rewrites the whole file, title first.
            StreamWriter writer = new StreamWriter(filename, false);

            writer.WriteLine(EnemyDefinition.GetCsvTitle());

            foreach (int key in keys)
            {
                EnemyDefinition content = contentsByKey[key];
                writer.WriteLine(content.ToCsvString());
            }

            writer.Close();
        }
    }
}
