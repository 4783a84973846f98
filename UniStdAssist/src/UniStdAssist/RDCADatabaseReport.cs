/*
 * Holds the report files of one database folder and loads each .txt file into a report type chosen
 * by its file name. GetReport matches by name prefix and returns the first hit in directory order.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace UniStdAssist
{
    public class RDCADatabaseReport
    {
        private RDCAReport[] report;

        public RDCADatabaseReport(string path)
        {
            // The database name is the folder name up to its first underscore, so a folder named
            // "MIT_RDCA_x" gives "MIT".
            Name = Path.GetFileName(path).Split(new char[] { '_' })[0];
            Load(path);
        }

        public RDCADatabaseReport(string db, string path)
        {
            Name = db;
            Load(path);
        }

        public string Name { get; set; }

        public RDCAReport GetReport(string reportName)
        {
            if (report != null)
            {
                foreach (RDCAReport item in report)
                {
                    if (item.Name.StartsWith(reportName))
                        return item;
                }
            }
            return null;
        }

        private void Load(string path)
        {
            // Any failure leaves report null, and GetReport then returns null.
            try
            {
                string[] files = Directory.GetFiles(Path.GetFullPath(path), "*.txt");
                List<RDCAReport> reports = new List<RDCAReport>();
                foreach (string file in files)
                {
                    string fileName = Path.GetFileName(file);
                    // Files starting with Summary become summary reports and names containing
                    // Alarm Performance Report become alarm reports. Names containing False AF
                    // Performance are skipped, and every other file becomes a test report.
                    if (fileName.StartsWith("Summary"))
                        reports.Add(new RDCASummaryReport(file));
                    else if (fileName.IndexOf("Alarm Performance Report") != -1)
                        reports.Add(new RDCAAlarmPerformanceReport(file));
                    else if (fileName.IndexOf("False AF Performance") == -1)
                        reports.Add(new RDCATestReport(file));
                }
                report = reports.ToArray();
            }
            catch
            {
            }
        }
    }
}
