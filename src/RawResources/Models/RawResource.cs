/*
 * Maps an integer key to a file path, one CSV row each.
 */
using System.Text;

namespace RawResources.Models
{
    public class RawResource
    {
        public int Key { get; set; }
        public string FilePath { get; set; }

        public static string GetCsvTitle()
        {
            return "Key,FilePath";
        }

        /// <summary>
        /// FilePath is written unescaped, so it reads back as one field only if it has no comma.
        /// </summary>
        public string ToCsvString()
        {
            StringBuilder result = new StringBuilder();

            result.Append(Key);
            result.Append(',');
            result.Append(FilePath);

            return result.ToString();
        }
    }
}
