using System;
using System.Collections.Generic;
using System.IO;

namespace UniStdAssist
{
    /// <summary>
    /// Base class for one report file. Name is the file name without its extension and is what
    /// prefix lookups compare against.
    /// Every report file is plain text with one row per line. Cells are separated by spaces or
    /// tabs (a run of them counts as one separator), empty lines are skipped, and the first
    /// non-empty line is the column header, which is not a row. The first cell of a row is its
    /// label; the cells after the label are its values, so value index 0 is the first column after
    /// the label. A value containing '-' means "no value".
    /// </summary>
    public class RDCAReport
    {
        public RDCAReport(string filePath)
        {
            Name = Path.GetFileNameWithoutExtension(filePath);
        }

        public string Name { get; private set; }

        /// <summary>
        /// Reads the rows of a report file as described above. Each row is its label followed by
        /// its values.
        /// </summary>
        protected static List<string[]> ReadRows(string filePath)
        {
            List<string[]> rows = new List<string[]>();
            bool headerSkipped = false;
            foreach (string line in File.ReadAllLines(filePath))
            {
                string[] cells = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (cells.Length == 0)
                    continue;
                if (!headerSkipped)
                {
                    headerSkipped = true;
                    continue;
                }
                rows.Add(cells);
            }
            return rows;
        }
    }
}
