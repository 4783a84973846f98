/*
 * Evaluates template expressions of the form $RDCA#command,args[?true:false][#tag] against report
 * folders loaded per database. It returns the text to substitute, or null when the expression is
 * not recognised. Commands go through three dispatch tables. Boolean checks choose between the
 * quoted true and false texts. String commands read values from test, alarm or summary reports,
 * and tag commands combine earlier results. Results can be saved under a tag in _tagDict, which
 * persists across calls, so expressions that read a tag must be evaluated after the one that sets
 * it. Data comes either from Load, which scans a root folder, or from repeated LoadDB calls.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace UniStdAssist
{
    public class RDCAParser
    {
        private delegate bool EvalBoolCallback(string[] args);
        private delegate string EvalStringCallback(string[] args);
        private delegate string EvalTagCallback(string[] args);

        private RDCADatabaseReport[] databaseReport;
        /// <summary>
        /// Database names used when an argument is "all" and by sumAllReportSummary.
        /// </summary>
        private string[] dbs = new string[] { "AHA", "CU", "MIT", "ESC", "NST" };
        /// <summary>
        /// Tag values saved by earlier StrEvalTRF calls: "T" or "F" for conditions, the result text
        /// otherwise.
        /// </summary>
        private Dictionary<string, string> _tagDict = new Dictionary<string, string>();

        public RDCAParser(string path)
        {
            Load(path);
        }

        /// <summary>
        /// Starts with no data; databases are added later through LoadDB.
        /// </summary>
        public RDCAParser()
        {
        }

        public bool IsEmpty()
        {
            return databaseReport == null || databaseReport.Length == 0;
        }

        public string StrEvalTRF(string expression)
        {
            // Both the $RDCA prefix and at least one '#' are required; anything else returns null.
            if (!expression.StartsWith("$RDCA") || expression.IndexOf('#') == -1)
                return null;

            // Empty pieces are dropped, so "$RDCA#findDb,MIT?yes:no#t1" gives the parts "$RDCA",
            // "findDb,MIT?yes:no" and "t1".
            string[] parts = expression.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 2)
                return null;

            expression = parts[1];
            // This is checked before ParseCommandText strips the '?' part from expression.
            bool isCondition = expression.IndexOf('?') != -1;
            string trueText = "";
            string falseText = "";
            ParseCommandText(ref expression, ref trueText, ref falseText);

            // "findDb, MIT, CU" gives cmd "findDb" and args ["MIT", "CU"]. Without a comma, args
            // stays null.
            string[] tokens = expression.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string cmd = tokens[0];
            string[] args = null;
            if (tokens.Length > 1)
            {
                args = new string[tokens.Length - 1];
                for (int i = 0; i < args.Length; i++)
                    args[i] = tokens[i + 1].Trim();
            }

            string result;
            if (isCondition)
            {
                bool value;
                // tagBool reads a condition saved earlier under the named tag. An unknown tag
                // returns null instead of choosing either text.
                if (cmd == "tagBool" && args.Length == 1)
                {
                    if (!_tagDict.ContainsKey(args[0]))
                        return null;
                    value = _tagDict[args[0]] == "T";
                }
                else
                {
                    // Unknown command names evaluate to false and so pick the false text.
                    value = EvalBool(cmd, args);
                }

                result = value ? trueText : falseText;

                // A third part names a tag that records the outcome. Once a tag exists it can only
                // change from "T" to "F", so conditions sharing one tag combine as AND: true,
                // true, false leaves "F".
                if (parts.Length > 2)
                {
                    string tag = parts[2];
                    if (_tagDict.ContainsKey(tag))
                    {
                        if (!value && _tagDict[tag] == "T")
                            _tagDict[tag] = "F";
                    }
                    else
                    {
                        _tagDict[tag] = value ? "T" : "F";
                    }
                }
            }
            else
            {
                // Commands starting with "tag" work on saved tag values rather than on report
                // data.
                if (cmd.StartsWith("tag"))
                    result = EvalTag(cmd, args);
                else
                    result = EvalString(cmd, args);

                // Dictionary.Add throws when the tag already exists, so each non-condition tag
                // name can be stored only once per parser.
                if (parts.Length > 2)
                    _tagDict.Add(parts[2], result);
            }
            return result;
        }

        /// <summary>
        /// Appends one database by copying into an array one element longer. The name is passed in
        /// rather than taken from the folder. Duplicates are kept, and lookups return the first
        /// one.
        /// </summary>
        public void LoadDB(string db, string path)
        {
            int count = databaseReport == null ? 0 : databaseReport.Length;
            RDCADatabaseReport[] reports = new RDCADatabaseReport[count + 1];
            for (int i = 0; i < count; i++)
                reports[i] = databaseReport[i];
            databaseReport = reports;
            databaseReport[count] = new RDCADatabaseReport(db, path);
        }

        private void Load(string path)
        {
            // Only immediate subfolders whose names contain _RDCA_ are loaded, each named by the
            // text before its first underscore.
            string[] dirs = Directory.GetDirectories(Path.GetFullPath(path), "*_RDCA_*", SearchOption.TopDirectoryOnly);
            List<RDCADatabaseReport> reports = new List<RDCADatabaseReport>();
            foreach (string dir in dirs)
                reports.Add(LoadDatabaseReport(dir));
            databaseReport = reports.ToArray();
        }

        /// <summary>
        /// Splits text like cond ? "yes" : "no" into a trimmed condition, a true text and a false
        /// text, stripping quotes and spaces from both texts. Without '?' both texts stay empty.
        /// Only the first two ':'-separated pieces are used.
        /// </summary>
        private void ParseCommandText(ref string statement, ref string trueStatement, ref string falseStatement)
        {
            trueStatement = "";
            falseStatement = "";
            string[] parts = statement.Split(new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries);
            statement = parts[0].Trim();
            if (parts.Length == 1)
                return;

            parts = parts[1].Split(new char[] { ':' });
            if (parts.Length != 0)
                trueStatement = TrimQuote(parts[0]);
            if (parts.Length > 1)
                falseStatement = TrimQuote(parts[1]);
        }

        private RDCADatabaseReport LoadDatabaseReport(string path)
        {
            return new RDCADatabaseReport(path);
        }

        /// <summary>
        /// Uses an exact, case-sensitive name match and returns the first database with that name,
        /// or null.
        /// </summary>
        private RDCADatabaseReport GetDatabaseReport(string dbName)
        {
            if (databaseReport == null)
                return null;
            for (int i = 0; i < databaseReport.Length; i++)
            {
                if (databaseReport[i].Name == dbName)
                    return databaseReport[i];
            }
            return null;
        }

        /// <summary>
        /// Dispatches on the exact command name; a name not in the table yields false.
        /// </summary>
        private bool EvalBool(string cmd, string[] args)
        {
            Dictionary<string, EvalBoolCallback> callbacks = new Dictionary<string, EvalBoolCallback>()
            {
                { "findDb", EvalBoolFindDb },
                { "findReport", EvalBoolFindReport },
                { "checkReportSummary", EvalBoolCheckReportSummary }
            };
            if (!callbacks.ContainsKey(cmd))
                return false;
            return callbacks[cmd](args);
        }

        /// <summary>
        /// True only when every named database is loaded.
        /// </summary>
        private bool EvalBoolFindDb(string[] args)
        {
            foreach (string db in args)
            {
                if (GetDatabaseReport(db) == null)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// args[0] is a space-separated list of databases or "all", and args[1] is a report-name
        /// prefix. The result is true only if each database has a matching report that is a test
        /// report.
        /// </summary>
        private bool EvalBoolFindReport(string[] args)
        {
            if (args.Length < 2)
                return false;

            string[] names;
            if (args[0].ToLower() == "all")
                names = dbs;
            else
                names = args[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string name in names)
            {
                RDCADatabaseReport dbReport = GetDatabaseReport(name);
                if (dbReport == null)
                    return false;
                if (!(dbReport.GetReport(args[1]) is RDCATestReport))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Works like findReport, plus column indexes from args[2] on. Each listed database must
        /// have the report with usable Gross and Average values at every index. A non-numeric index
        /// makes int.Parse throw.
        /// </summary>
        private bool EvalBoolCheckReportSummary(string[] args)
        {
            if (args.Length < 3)
                return false;

            string[] names;
            if (args[0].ToLower() == "all")
                names = dbs;
            else
                names = args[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            string[] columns = new string[args.Length - 2];
            Array.Copy(args, 2, columns, 0, columns.Length);

            foreach (string name in names)
            {
                RDCADatabaseReport dbReport = GetDatabaseReport(name);
                if (dbReport == null)
                    return false;
                for (int i = 0; i < columns.Length; i++)
                {
                    if (!DoCheckReportSummary(dbReport, args[1], int.Parse(columns[i])))
                        return false;
                }
            }
            return true;
        }

        private string EvalString(string cmd, string[] args)
        {
            Dictionary<string, EvalStringCallback> callbacks = new Dictionary<string, EvalStringCallback>()
            {
                { "getReportSummary", EvalStringGetReportSummary },
                { "getReportSummaryWithDefault", EvalStringGetReportSummaryWithDefault },
                { "sumAllReportSummary", EvalStringSumAllReportSummary },
                { "getAverageAlarmTime", EvalStringGetAverageAlarmTime },
                { "getAverageAlarmTimeWithDefault", EvalStringGetAverageAlarmTimeWithDefault },
                { "getSummaryTable", EvalStringGetSummaryTable }
            };
            if (!callbacks.ContainsKey(cmd))
                return "";
            return callbacks[cmd](args);
        }

        /// <summary>
        /// The args are database, report prefix, summary row key and value column. The result is ""
        /// when anything is missing, when the column is out of range, or when the value contains
        /// '-'.
        /// </summary>
        private string EvalStringGetReportSummary(string[] args)
        {
            if (args.Length < 4)
                return "";

            RDCADatabaseReport dbReport = GetDatabaseReport(args[0]);
            if (dbReport == null)
                return "";

            RDCATestReport testReport = dbReport.GetReport(args[1]) as RDCATestReport;
            if (testReport == null)
                return "";

            string[] summary = testReport.GetSummary(args[2]);
            int col = int.Parse(args[3]);
            if (summary == null || summary.Length <= col || summary[col].IndexOf('-') != -1)
                return "";
            return summary[col];
        }

        /// <summary>
        /// Same lookup as getReportSummary, but each miss after the argument-count check returns
        /// the quoted fifth argument instead of an empty string.
        /// </summary>
        private string EvalStringGetReportSummaryWithDefault(string[] args)
        {
            if (args.Length < 5)
                return "";

            string defaultText = TrimQuote(args[4]);
            RDCADatabaseReport dbReport = GetDatabaseReport(args[0]);
            if (dbReport == null)
                return defaultText;

            RDCATestReport testReport = dbReport.GetReport(args[1]) as RDCATestReport;
            if (testReport == null)
                return defaultText;

            string[] summary = testReport.GetSummary(args[2]);
            int col = int.Parse(args[3]);
            if (summary == null || summary.Length <= col || summary[col].IndexOf('-') != -1)
                return defaultText;
            return summary[col];
        }

        /// <summary>
        /// Adds one summary value across all five databases, skipping those that lack the report or
        /// a usable value. The args are report prefix, row key and column. Values must parse as
        /// integers, and when none are found the result is "0".
        /// </summary>
        private string EvalStringSumAllReportSummary(string[] args)
        {
            if (args == null || args.Length < 3)
                return "";

            int sum = 0;
            foreach (string db in dbs)
            {
                RDCADatabaseReport dbReport = GetDatabaseReport(db);
                if (dbReport == null)
                    continue;

                RDCATestReport testReport = dbReport.GetReport(args[0]) as RDCATestReport;
                if (testReport == null)
                    continue;

                string[] summary = testReport.GetSummary(args[1]);
                int col = int.Parse(args[2]);
                if (summary != null && summary.Length > col && summary[col].IndexOf('-') == -1)
                    sum += int.Parse(summary[col]);
            }
            return sum.ToString();
        }

        /// <summary>
        /// The args are database and alarm-report prefix. A negative average counts as no value;
        /// otherwise RDCAAlarmPerformanceReport.Int64ToTimeText formats the time.
        /// </summary>
        private string EvalStringGetAverageAlarmTime(string[] args)
        {
            if (args.Length < 2)
                return "";

            RDCADatabaseReport dbReport = GetDatabaseReport(args[0]);
            if (dbReport == null)
                return "";

            RDCAAlarmPerformanceReport alarmReport = dbReport.GetReport(args[1]) as RDCAAlarmPerformanceReport;
            if (alarmReport == null)
                return "";

            long time = alarmReport.GetAverageDetectionTime();
            if (time < 0L)
                return "";
            return RDCAAlarmPerformanceReport.Int64ToTimeText(time);
        }

        /// <summary>
        /// Same as getAverageAlarmTime, but any miss returns the quoted third argument.
        /// </summary>
        private string EvalStringGetAverageAlarmTimeWithDefault(string[] args)
        {
            if (args.Length < 3)
                return "";

            string defaultText = TrimQuote(args[2]);
            RDCADatabaseReport dbReport = GetDatabaseReport(args[0]);
            if (dbReport == null)
                return defaultText;

            RDCAAlarmPerformanceReport alarmReport = dbReport.GetReport(args[1]) as RDCAAlarmPerformanceReport;
            if (alarmReport == null)
                return defaultText;

            long time = alarmReport.GetAverageDetectionTime();
            if (time < 0L)
                return defaultText;
            return RDCAAlarmPerformanceReport.Int64ToTimeText(time);
        }

        /// <summary>
        /// Finds a row of the "Summary Table" report by its exact key in args[1]. A column is then
        /// picked by the first letter of args[2]: n, v, f, q, s, o and x map to 0 to 6, so "values"
        /// gives index 1. Any other letter gives "".
        /// </summary>
        private string EvalStringGetSummaryTable(string[] args)
        {
            if (args.Length < 3)
                return "";

            RDCADatabaseReport dbReport = GetDatabaseReport(args[0]);
            if (dbReport == null)
                return "";

            RDCASummaryReport summaryReport = dbReport.GetReport("Summary Table") as RDCASummaryReport;
            if (summaryReport == null)
                return "";

            if (!summaryReport.Result.ContainsKey(args[1]))
                return "";

            string[] row = summaryReport.Result[args[1]];
            int index;
            switch (args[2][0])
            {
                case 'n': index = 0; break;
                case 'v': index = 1; break;
                case 'f': index = 2; break;
                case 'q': index = 3; break;
                case 's': index = 4; break;
                case 'o': index = 5; break;
                case 'x': index = 6; break;
                default: return "";
            }
            return row[index];
        }

        /// <summary>
        /// A column counts as usable only when both the Gross and Average arrays have that index
        /// and neither value contains '-'.
        /// </summary>
        private bool DoCheckReportSummary(RDCADatabaseReport dbReport, string reportName, int colIdx)
        {
            RDCATestReport testReport = dbReport.GetReport(reportName) as RDCATestReport;
            if (testReport == null)
                return false;
            if (testReport.Gross == null || testReport.Gross.Length <= colIdx || testReport.Gross[colIdx].IndexOf('-') != -1)
                return false;
            if (testReport.Average == null || testReport.Average.Length <= colIdx || testReport.Average[colIdx].IndexOf('-') != -1)
                return false;
            return true;
        }

        /// <summary>
        /// Strips spaces and straight and curly double quotes from both ends, so “N/A” becomes N/A.
        /// </summary>
        private string TrimQuote(string text)
        {
            return text.Trim(new char[] { ' ', '"', '“', '”' });
        }

        /// <summary>
        /// Unknown tag commands return null, which StrEvalTRF passes back as its result.
        /// </summary>
        private string EvalTag(string cmd, string[] args)
        {
            Dictionary<string, EvalTagCallback> callbacks = new Dictionary<string, EvalTagCallback>()
            {
                { "tagSumTableCells", EvalTagSumTableCells },
                { "tagCalcRatioOfTableCells", EvalTagCalcRatioOfTableCells }
            };
            if (!callbacks.ContainsKey(cmd))
                return null;
            return callbacks[cmd](args);
        }

        /// <summary>
        /// Adds the integer values of the named tags and ignores missing or non-numeric ones. Tags
        /// holding "3" and "5" give "8".
        /// </summary>
        private string EvalTagSumTableCells(string[] args)
        {
            int sum = 0;
            foreach (string tag in args)
            {
                int value;
                if (_tagDict.ContainsKey(tag) && int.TryParse(_tagDict[tag], out value))
                    sum += value;
            }
            return sum.ToString();
        }

        /// <summary>
        /// Returns the first tag's share of the two tags' sum as a percentage with two decimals: 3
        /// and 1 give 3/4*100 = "75.00". Missing or non-integer tags give null, and a zero sum
        /// gives "0.00".
        /// </summary>
        private string EvalTagCalcRatioOfTableCells(string[] args)
        {
            if (args.Length != 2)
                return null;

            if (!_tagDict.ContainsKey(args[0]))
                return null;
            int first;
            if (!int.TryParse(_tagDict[args[0]], out first))
                return null;

            if (!_tagDict.ContainsKey(args[1]))
                return null;
            int second;
            if (!int.TryParse(_tagDict[args[1]], out second))
                return null;

            if (first + second != 0)
                return ((double)first / (first + second) * 100d).ToString("0.00");
            return "0.00";
        }
    }
}
