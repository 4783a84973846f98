using System;
using System.Collections.Generic;
using System.Globalization;

namespace UniStdAssist
{
    /// <summary>
    /// An alarm report: a ".txt" file of a database folder whose name contains
    /// "Alarm Performance Report", e.g. "VF Alarm Performance Report.txt". Layout as in
    /// RDCAReport: a header line, then one row per alarm episode, labelled with its record, whose
    /// first value is the detection time as "mm:ss.fff" (minutes, seconds, milliseconds; the
    /// minutes may exceed 59 and the leading fields may be left out, so "5.25" is 5250 ms).
    /// A time of "-" marks an episode without alarm; such rows, and rows whose first value is not
    /// a time, do not count. Example:
    /// <code>
    /// Record  Detection
    /// 418     00:04.500
    /// 419     -
    /// </code>
    /// </summary>
    public class RDCAAlarmPerformanceReport : RDCAReport
    {
        private List<long> _detectionTimes = new List<long>();

        public RDCAAlarmPerformanceReport(string filePath) : base(filePath)
        {
            foreach (string[] cells in ReadRows(filePath))
            {
                long time;
                if (cells.Length > 1 && TryParseTimeText(cells[1], out time))
                    _detectionTimes.Add(time);
            }
        }

        /// <summary>
        /// Mean detection time in milliseconds, rounded to the nearest millisecond; -1 when no
        /// episode has a time.
        /// </summary>
        public long GetAverageDetectionTime()
        {
            if (_detectionTimes.Count == 0)
                return -1L;
            long sum = 0L;
            foreach (long time in _detectionTimes)
                sum += time;
            return (sum + _detectionTimes.Count / 2) / _detectionTimes.Count;
        }

        /// <summary>
        /// Milliseconds to "mm:ss.fff", the form the report files use. Example: 6000 gives
        /// "00:06.000", 75250 gives "01:15.250".
        /// </summary>
        public static string Int64ToTimeText(long time)
        {
            return string.Format("{0:00}:{1:00}.{2:000}", time / 60000L, time / 1000L % 60L, time % 1000L);
        }

        private static bool TryParseTimeText(string text, out long time)
        {
            time = 0L;
            if (text.IndexOf('-') != -1)
                return false;
            string[] fields = text.Split(new char[] { ':' });
            long minutes = 0L;
            for (int i = 0; i < fields.Length - 1; i++)
            {
                long field;
                if (!long.TryParse(fields[i], NumberStyles.None, CultureInfo.InvariantCulture, out field))
                    return false;
                minutes = minutes * 60L + field;
            }
            double seconds;
            if (!double.TryParse(fields[fields.Length - 1], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out seconds))
                return false;
            time = minutes * 60000L + (long)Math.Round(seconds * 1000d);
            return true;
        }
    }
}
