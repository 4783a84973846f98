using System;
using System.Collections.Generic;

namespace UniStdAssist
{
    /// <summary>
    /// A test report: any ".txt" file of a database folder that is neither a summary
    /// ("Summary..."), an alarm report ("...Alarm Performance Report...") nor a
    /// "...False AF Performance..." file, e.g. "QRS Detection.txt". Layout as in RDCAReport: a
    /// header line, then one row per record (label = record name) and the summary rows labelled
    /// "Gross" and "Average", whose values stand in the same columns as the record rows. Values
    /// are counts (read as integers by sumAllReportSummary) or percentages; "-" marks a value the
    /// row does not have. Example:
    /// <code>
    /// Record  TP    FN  FP  Se     +P
    /// 100     2270  3   1   99.87  99.96
    /// Gross   2270  3   1   99.87  99.96
    /// Average -     -   -   99.87  99.96
    /// </code>
    /// Here GetSummary("Gross")[3] is "99.87".
    /// </summary>
    public class RDCATestReport : RDCAReport
    {
        private List<string[]> _rows;

        public RDCATestReport(string filePath) : base(filePath)
        {
            _rows = ReadRows(filePath);
        }

        /// <summary>
        /// Values of the first row whose label equals row (case-sensitive), without the label;
        /// null when there is no such row.
        /// </summary>
        public string[] GetSummary(string row)
        {
            foreach (string[] cells in _rows)
            {
                if (cells[0] == row)
                {
                    string[] values = new string[cells.Length - 1];
                    Array.Copy(cells, 1, values, 0, values.Length);
                    return values;
                }
            }
            return null;
        }

        public string[] Gross
        {
            get { return GetSummary("Gross"); }
        }

        public string[] Average
        {
            get { return GetSummary("Average"); }
        }
    }
}
