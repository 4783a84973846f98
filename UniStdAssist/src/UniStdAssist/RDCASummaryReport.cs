using System;
using System.Collections.Generic;

namespace UniStdAssist
{
    /// <summary>
    /// A summary: a ".txt" file of a database folder whose name starts with "Summary"; the one
    /// read by getSummaryTable is "Summary Table.txt". Layout as in RDCAReport: a header line
    /// naming the columns n v f q s o x, then one row per reference beat label (N, V, F, Q, S, ...)
    /// with seven beat counts in those columns. Example:
    /// <code>
    ///      n     v    f   q  s   o  x
    /// N    2250  3    0   0  2   5  0
    /// V    4     180  1   0  0   2  0
    /// </code>
    /// Result["V"][1] is then "180".
    /// </summary>
    public class RDCASummaryReport : RDCAReport
    {
        public RDCASummaryReport(string filePath) : base(filePath)
        {
            Result = new Dictionary<string, string[]>();
            foreach (string[] cells in ReadRows(filePath))
            {
                string[] values = new string[cells.Length - 1];
                Array.Copy(cells, 1, values, 0, values.Length);
                Result[cells[0]] = values;
            }
        }

        /// <summary>
        /// Row label to the row's values, without the label. A label given twice keeps its last
        /// row.
        /// </summary>
        public Dictionary<string, string[]> Result { get; private set; }
    }
}
