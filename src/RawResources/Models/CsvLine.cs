using System.Collections.Generic;
using System.Text;

namespace RawResources.Models
{
    // A text column holding a comma, or starting with a quote, is written in quotes (a quote in it doubled),
    // so that it reads back as one column.
    public static class CsvLine
    {
        public static string Escape(string column)
        {
            // Null and plain columns pass through unchanged. A null column appends nothing and
            // reads back as an empty string.
            if (column == null || (!column.Contains(',') && !column.StartsWith('"')))
                return column;
            return "\"" + column.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Reverses Escape. A quote opens a quoted column only as its first character; anywhere
        /// else it is kept as text. Example: a,"b,""c""" gives a and b,"c".
        /// </summary>
        public static string[] Split(string line)
        {
            List<string> result = new List<string>();
            StringBuilder column = new StringBuilder();
            bool quoted = false;

            for (int i = 0; i < line.Length; i++)
            {
                if (quoted && line[i] == '"')
                {
                    // A doubled quote stands for one quote, a single one closes the column.
                    quoted = i + 1 < line.Length && line[i + 1] == '"';
                    if (quoted)
                        column.Append(line[++i]);
                }
                else if (!quoted && line[i] == '"' && column.Length == 0)
                    quoted = true;
                else if (!quoted && line[i] == ',')
                {
                    result.Add(column.ToString());
                    column.Clear();
                }
                else
                    column.Append(line[i]);
            }
            // The last column has no trailing comma, so it is added after the loop. An empty line
            // gives one empty column.
            result.Add(column.ToString());

            return result.ToArray();
        }
    }
}
