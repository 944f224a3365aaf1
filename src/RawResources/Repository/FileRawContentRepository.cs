/*
 * Keeps a keyed list of file paths, read from and written to a two-column CSV file with a title
 * row. The constructor loads the file into a dictionary and an ordered key list, and those two
 * collections must stay in step. Adds assign one more than the highest key in use. Save rewrites
 * the file in key-list order.
 */
using RawResources.Models;
using System;
using System.Collections.Generic;
using System.IO;

namespace RawResources.Repository
{
    public class FileRawContentRepository : IRawContentRepository<RawResource>
    {
        private IDictionary<int, RawResource> contentsByKey;
        private IList<int> keys;
 
        public FileRawContentRepository(string filename)
        {
            Load(filename);
        }

        public RawResource GetContent(int key)
        {
            RawResource result = null;
            if (contentsByKey.ContainsKey(key))
                result = contentsByKey[key];
            return result;
        }

        public void RemoveContent(int key)
        {
            if (contentsByKey.ContainsKey(key))
            {
                contentsByKey.Remove(key);
                keys.Remove(key);
            }
        }

        public void AddContent(RawResource content)
        {
            // Keys start at 0 on an empty list. Keys 0, 1 and 4 give 5 next.
            int newKey = GetMaxKey() + 1;
            content.Key = newKey;
            contentsByKey.Add(newKey, content);
            keys.Add(newKey);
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

        public IList<RawResource> GetListOfContent()
        {
            IList<RawResource> result = new List<RawResource>();
            foreach (int key in GetKeys())
            {
                result.Add(contentsByKey[key]);
            }
            return result;
        }

        public IList<int> GetKeys()
        {
            // Returns the internal list, not a copy.
            return keys;
        }

        public void Load(string filename)
        {
            Stream fileStream = null;
            StreamReader reader = null;
            string line = null;
            string[] lineContents = null;

            contentsByKey = new Dictionary<int, RawResource>();
            keys = new List<int>();

            try
            {
                fileStream = File.OpenRead(filename);
                reader = new StreamReader(fileStream);
            }
            catch (Exception ex)
            {
                // If the file can't be opened, the message is printed and the repository stays
                // empty.
                Console.Error.WriteLine(ex.Message);
                return;
            }

            // Read the title line.
            reader.ReadLine();

            try
            {
                while ((line = reader.ReadLine()) != null)
                {
                    // Splitting on plain commas means a path with a comma would read back as
                    // several fields.
                    lineContents = line.Split(',');
                    LoadContent(lineContents);
                }
            }
            finally
            {
                reader.Close();
            }
        }

        private void LoadContent(string[] lineContents)
        {
            RawResource content = null;
            // Empty-key rows are filtered here rather than in Load. A blank line splits to one
            // empty field and is skipped.
            if (!lineContents[0].Equals(""))
            {
                content = new RawResource();
                content.Key = int.Parse(lineContents[0]);
                content.FilePath = lineContents[1];
                contentsByKey.Add(content.Key, content);
                keys.Add(content.Key);
            }
        }

        public void Save(string filename)
        {
            // Overwrites the file with the title, then one "Key,FilePath" row per key.
            StreamWriter writer = new StreamWriter(filename, false);

            writer.WriteLine(RawResource.GetCsvTitle());

            foreach (int key in keys)
            {
                RawResource content = contentsByKey[key];
                writer.WriteLine(content.ToCsvString());
            }

            writer.Close();
        }
    }
}
