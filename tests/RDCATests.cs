using System;
using System.IO;
using UniStdAssist;
using Xunit;

namespace UniStdAssist.Tests
{
    public class RDCATests
    {
        /// <summary>
        /// Loads data/RDCA/AHA_RDCA_1 and MIT_RDCA_1 the way TRFChild.iPrepareRDCAParser does
        /// (LoadDB with the folder held by the RDCA_AHA / RDCA_MIT text parameters) and evaluates
        /// $RDCA# expressions through StrEvalTRF, as TRFChild.iSolveOneCommentExp does.
        /// </summary>
        [Fact]
        public void RDCAExpressionsGiveTheNumbersInTheReportFiles()
        {
            string dir = Path.Combine(Path.GetDirectoryName(typeof(SampleLibrary).Assembly.Location), "data", "RDCA");
            RDCAParser parser = new RDCAParser();
            parser.LoadDB("AHA", Path.Combine(dir, "AHA_RDCA_1"));
            parser.LoadDB("MIT", Path.Combine(dir, "MIT_RDCA_1"));
            Assert.False(parser.IsEmpty());

            Assert.Equal("Yes", parser.StrEvalTRF("$RDCA#findDb,AHA,MIT?Yes:No"));
            Assert.Equal("No", parser.StrEvalTRF("$RDCA#findDb,AHA,ESC?Yes:No"));
            Assert.Equal("Found", parser.StrEvalTRF("$RDCA#findReport,AHA MIT,QRS?Found:Missing"));
            // "False AF Performance" files are skipped; an alarm report is not a test report.
            Assert.Equal("Missing", parser.StrEvalTRF("$RDCA#findReport,AHA,False?Found:Missing"));
            Assert.Equal("Missing", parser.StrEvalTRF("$RDCA#findReport,AHA,VF?Found:Missing"));

            // Test report summary rows: Gross and Average.
            Assert.Equal("4130", parser.StrEvalTRF("$RDCA#getReportSummary,AHA,QRS,Gross,0"));
            Assert.Equal("99.81", parser.StrEvalTRF("$RDCA#getReportSummary,AHA,QRS,Gross,3"));
            Assert.Equal("99.77", parser.StrEvalTRF("$RDCA#getReportSummary,MIT,QRS,Average,4"));
            Assert.Equal("", parser.StrEvalTRF("$RDCA#getReportSummary,AHA,QRS,Average,0"));
            Assert.Equal("N/A", parser.StrEvalTRF("$RDCA#getReportSummaryWithDefault,AHA,QRS,Average,0,\"N/A\""));
            Assert.Equal("OK", parser.StrEvalTRF("$RDCA#checkReportSummary,AHA MIT,QRS,3,4?OK:NG"));
            Assert.Equal("NG", parser.StrEvalTRF("$RDCA#checkReportSummary,AHA,QRS,0?OK:NG"));
            Assert.Equal("8670", parser.StrEvalTRF("$RDCA#sumAllReportSummary,QRS,Gross,0"));

            // Alarm detection times 4.5 s, 6 s and 7.5 s (one episode without alarm).
            Assert.Equal("00:06.000", parser.StrEvalTRF("$RDCA#getAverageAlarmTime,AHA,VF Alarm"));
            Assert.Equal("N/A", parser.StrEvalTRF("$RDCA#getAverageAlarmTimeWithDefault,MIT,VF,\"N/A\""));

            // Summary table: row = reference label, column by first letter of n v f q s o x.
            Assert.Equal("350", parser.StrEvalTRF("$RDCA#getSummaryTable,AHA,V,v#tv"));
            Assert.Equal("5", parser.StrEvalTRF("$RDCA#getSummaryTable,AHA,V,normal#tn"));
            Assert.Equal("22", parser.StrEvalTRF("$RDCA#getSummaryTable,MIT,N,o"));
            Assert.Equal("0", parser.StrEvalTRF("$RDCA#getSummaryTable,MIT,N,x"));
            Assert.Equal("355", parser.StrEvalTRF("$RDCA#tagSumTableCells,tv,tn"));
            Assert.Equal("98.59", parser.StrEvalTRF("$RDCA#tagCalcRatioOfTableCells,tv,tn"));

            // The folder constructor finds the same databases by their "*_RDCA_*" folder names.
            Assert.Equal("4540", new RDCAParser(dir).StrEvalTRF("$RDCA#getReportSummary,MIT,QRS,Gross,0"));
        }
    }
}
