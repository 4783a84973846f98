/*
 * Tests the TRF and table output of the assistant by driving its windows through Driver helpers.
 * Each test first enters results with Enter, which runs the same parameter lookup, pass check and
 * overflow steps as the editor. It then opens a standard's window, triggers an output and inspects
 * the HTML files written to disk. GenerateWordTRF answers the folder dialog and hands every other
 * modal form to a step callback, and OutputFolder points that dialog at a chosen folder. Each test
 * clears, in a finally block, the report values and global parameters it set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BriteLor;
using Microsoft.Win32;
using UniStdAssist;
using Xunit;

namespace UniStdAssist.Tests
{
    public class TRFTests
    {
        /// <summary>
        /// Folder beside the assembly that holds SampleLibrary; the first test points the RDCA_AHA
        /// and CDCA global parameters into it.
        /// </summary>
        static readonly string Data = Path.Combine(Path.GetDirectoryName(typeof(SampleLibrary).Assembly.Location), "data");

        /// <summary>Enters a result into a report cell as the run window's editor does.</summary>
        static void Enter(assTest test, int row, int col, float value, int tab = -1)
        {
            // Resolves the cell to its parameters; the tests pass row -1 for tests that have a
            // column and no row parameter, as clause 4.2.
            test.FillParamArray(row, col, tab, out KeyValuePair<int, object>[] paramArray);
            // The pass check runs first, and SolveOverflow is called on its result to get the
            // overflow flag and deviation for this value.
            test.SolvePassCheck(paramArray).SolveOverflow(paramArray, value, out bool overflow, out float dev);
            // Only the parameter keys go to the report, together with the value, the overflow flag
            // and the deviation.
            test.UpdateReportValue(paramArray.Select(kv => kv.Key).ToArray(), value, overflow, dev);
        }

        /// <summary>A new empty folder, where the folder dialog of Generate Word TRF starts.</summary>
        static string OutputFolder(string name)
        {
            // CreateDirectory also succeeds when the folder exists; FullName gives the absolute
            // path that is stored in the registry below.
            string dir = Directory.CreateDirectory(Path.Combine(SampleLibrary.Root, name)).FullName;
            // OutputWordPath under the current user's key is where the folder dialog starts, so
            // accepting it with OK writes the file into dir.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Mivoza\\UniStdAssist"))
                key.SetValue("OutputWordPath", dir);
            return dir;
        }

        /// <summary>
        /// Presses the TRF window's Generate Word TRF button, accepts the folder dialog and calls
        /// step with the other modal windows until it returns true.
        /// </summary>
        static void GenerateWordTRF(AssistantMDI mdi, Func<Form[], bool> step)
        {
            Button button = Driver.Find<Button>(mdi.ActiveMdiChild, "button_WordTRF");
            Form accepted = null;
            // WhileModal keeps calling the callback with the open forms until it returns true.
            Driver.WhileModal(() => button.PerformClick(), forms =>
            {
                // The folder dialog is recognised only by its modal state and its title.
                Form browse = forms.FirstOrDefault(f => f.Modal && f.Text == "Browse For Folder");
                if (browse == null)
                    return step(forms);
                // The callback can run several times while the same dialog is still closing;
                // accepted makes sure OK is posted to each dialog only once.
                if (browse != accepted)
                {
                    accepted = browse;
                    Button ok = browse.Controls.OfType<Button>().Single(b => b.Text == "OK");
                    // The click is posted to the dialog, and returning false keeps waiting until
                    // the dialog closes and later windows appear.
                    Driver.Post(browse, () => ok.PerformClick());
                }
                return false;
            });
        }

        [Fact]
        public void GeneratedTRFHoldsTheQuestionnaireAndTheResultsOfTheStandard()
        {
            assStandard trf = SampleLibrary.Open("YY1139.TRF");
            // The TRF refers to exactly one standard, and the results are entered into that
            // standard.
            assStandard std = trf.RefStandard.Single();
            try
            {
                // Clears earlier values so that only the cells entered below decide the verdicts.
                std.CleanReportValue();
                // 4.2 trace heights: 25 mm at 2 mV is above 22 mm and fails.
                Enter(std.Records[0].Tests[0], -1, 0, 5f);
                Enter(std.Records[0].Tests[0], -1, 1, 10.5f);
                Enter(std.Records[0].Tests[0], -1, 2, 25f);
                Enter(std.Records[2].Tests[0], -1, 0, 1f);
                Enter(std.Records[2].Tests[0], -1, 1, 2f);
                // Global parameters are set on the TRF, not on the standard, and appear in the
                // questionnaire part of the generated file.
                trf.SetGlobalTextParam((assTextParam)trf.FindGlobalParam("Lab"), 0, "Sample Lab");
                trf.SetGlobalCheckBox((assGlobalCheckBox)trf.FindGlobalParam("PaperTest"), false);
                trf.SetGlobalTextParam((assTextParam)trf.FindGlobalParam("RDCA_AHA"), 0, Path.Combine(Data, "RDCA", "AHA_RDCA_1"));
                trf.SetGlobalTextParam((assTextParam)trf.FindGlobalParam("CDCA"), 0, Path.Combine(Data, "CDCA.html"));
                string dir = OutputFolder("trf");

                // Title of the last message box closed by answer.
                string done = null;
                // Set once an AnalyzeDlg has been seen while waiting for the Word TRF.
                bool analyzing = false;
                using (AssistantMDI mdi = Driver.OpenStandard("YY1139.TRF"))
                {
                    // The preview's table of 4.2, which has a column and no row parameter. The
                    // preview's browser does nothing under Mono, so the table is made directly.
                    string table = (string)typeof(TRFChild).GetMethod("_fillHTMLTable", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(mdi.ActiveMdiChild, new object[] { std.Records[0].Tests[0] });
                    // Column 0's value of 5 appears in the Trace height row.
                    Assert.Contains(">Trace height</td><td align=\"center\" valign=\"center\" class=\"num\">5</td>", table);

                    Func<Form[], bool> answer = forms =>
                    {
                        // |= keeps the flag true after the dialog has gone.
                        analyzing |= forms.Any(f => f is AnalyzeDlg);
                        // Closes the first modal form that is not the analysis dialog, records its
                        // title and stops the wait.
                        Form box = forms.FirstOrDefault(f => f.Modal && !(f is AnalyzeDlg));
                        if (box == null)
                            return false;
                        done = box.Text;
                        box.Close();
                        return true;
                    };
                    // No one, root included, may create a file in /sys: the failure is reported.
                    Driver.WhileModal(() => Assert.False(((TRFChild)mdi.ActiveMdiChild).OutputTRF("/sys/YY1139.doc")), answer);
                    // Output to an uncreatable path returns false and shows the failure box.
                    Assert.Equal("Generate TRF Word File Failed", done);
                    // Reset so that the later check on analyzing reflects only the successful
                    // generation.
                    analyzing = false;
                    GenerateWordTRF(mdi, answer);
                }
                Assert.True(analyzing);
                Assert.Equal("Integration Questionnaire & Report Table to TRF Word File Succeed", done);

                // Single requires exactly one file, so the failed write to /sys must have left
                // nothing in dir.
                string file = Directory.GetFiles(dir).Single();
                // The file name is the standard's name followed by three groups of four digits.
                Assert.Matches(@"[/\\]YY1139_\d{4}_\d{4}_\d{4}\.doc$", file);
                string html = File.ReadAllText(file);
                // Markers of the form data-comment do not remain in the output.
                Assert.DoesNotContain("data-comment", html);
                Assert.Contains("Test laboratory: Sample Lab</p>", html);
                Assert.Contains("Paper speed test: not performed</p>", html);
                // The disabled paper speed clause is left out of the clause list, and its summary
                // row is deleted.
                Assert.Contains("4.2 - Sensitivity<br />4.4 - Sine output<br />4.5 - Frequency response<br />", html);
                Assert.DoesNotContain("4.3 Paper speed", html);
                // Cells, the failing one red, the verdict and a value computed from a variable.
                Assert.Contains("<td>5</td><td>10.5</td><td><span style=\"color:#FF0000\">25</span></td><td>F</td>", html);
                // The middle cell was entered as 10.5, and 10.5 - 10 gives the 0.5 mm shown.
                Assert.Contains("Deviation from 10 mm at 1 mV: 0.5 mm", html);
                Assert.Contains("<tr><td>4.4 Sine output</td><td>P</td></tr>", html);
                // The 4.2 verdict is F, because 25 mm exceeds 22 mm, so the combined check does
                // not pass.
                Assert.Contains("Sensitivity and sine output: not both pass</p>", html);
                Assert.Contains("AHA database loaded: yes</p>", html);
                Assert.Contains("gross sensitivity: 99.81 %", html);
                Assert.Contains("<td>412</td>", html);
                // The report table of 4.2.
                Assert.Contains(">Trace height</td><td style=\"border:1px solid\">5</td><td style=\"border:1px solid\">10.5</td><td style=\"border:1px solid; color:#FF0000\">25</td></tr>", html);
            }
            finally
            {
                // Clears the values on the standard and the global parameters on both objects,
                // even if an assertion failed.
                std.CleanReportValue();
                trf.CleanGlobalParameter();
                std.CleanGlobalParameter();
            }
        }

        /// <summary>
        /// Selects the record's test in the standard's window and presses Output Table to Word.
        /// Word shows the new document; its stand-in writes it to &lt;temp&gt;/DocumentN.html.
        /// </summary>
        static string OutputTable(AssistantMDI mdi, int record)
        {
            // Selects tree node {0, record}; Pump handles the pending messages so the selection
            // takes effect before the button is pressed.
            CmdCenter.RunCmd("EVT_treeView_Standard_AfterSelect", new int[] { 0, record });
            Driver.Pump();
            // Maps each Document*.html file in the temp folder to its last write time.
            Func<Dictionary<string, DateTime>> views = () => Directory.GetFiles(Path.GetTempPath(), "Document*.html")
                .ToDictionary(f => f, f => File.GetLastWriteTimeUtc(f));
            Dictionary<string, DateTime> before = views();
            Driver.Find<Button>(mdi.ActiveMdiChild, "button_TableWord").PerformClick();
            // Picks the one file that is new or has been rewritten; Single fails if no file or
            // more than one file changed.
            return views().Single(v => !before.ContainsKey(v.Key) || before[v.Key] != v.Value).Key;
        }

        [Fact]
        public void TablesAreWrittenToWordPlainFoldedAndTabbed()
        {
            assStandard std = SampleLibrary.Open("YY1139.SECG4");
            assStandard forms = SampleLibrary.Open("Forms.CMRR3");
            try
            {
                std.CleanReportValue();
                // Column 0 is left empty, which gives the blank first cell checked below.
                Enter(std.Records[0].Tests[0], -1, 1, 10.5f);
                Enter(std.Records[0].Tests[0], -1, 2, 25f);
                Enter(std.Records[3].Tests[0], 1, 0, 2.05f);
                // Column 9 is the tenth frequency; with nine columns per table it is the first
                // column of the second table, whose header starts at 40 Hz.
                Enter(std.Records[3].Tests[0], 0, 9, 0.8f);
                using (AssistantMDI mdi = Driver.OpenStandard("YY1139.SECG4"))
                {
                    string plain = File.ReadAllText(OutputTable(mdi, 0));
                    // The table is written on a landscape page.
                    Assert.Contains("@page { size: landscape; }", plain);
                    Assert.Contains("colspan=\"3\">Amplitude</td>", plain);
                    Assert.Contains(">Trace height</td><td style=\"border:1px solid\"></td><td style=\"border:1px solid\">10.5</td><td style=\"border:1px solid; color:#FF0000\">25</td></tr>", plain);

                    // Ten frequencies fold into two tables of nine columns, one below the other.
                    string folded = File.ReadAllText(OutputTable(mdi, 3));
                    Assert.Contains("colspan=\"9\">Frequency</td>", folded);
                    Assert.Contains(">30 Hz</td></tr>", folded);
                    Assert.Contains("<tr><td style=\"border:1px solid\">2 mV</td><td style=\"border:1px solid\">2.05</td>", folded);
                    Assert.Contains("<tr><td style=\"border:1px solid\"></td><td style=\"border:1px solid\">40 Hz</td>", folded);
                    Assert.Contains("<tr><td style=\"border:1px solid\">1 mV</td><td style=\"border:1px solid; color:#FF0000\">0.8</td>", folded);
                }

                // A tabbed report: each tab's table follows its tab's line.
                forms.CleanGlobalParameter();
                forms.CleanReportValue();
                // The same cell gets 2.5 on tab 0 and 5 on tab 1.
                Enter(forms.Records[2].Tests[0], 0, 0, 2.5f, 0);
                Enter(forms.Records[2].Tests[0], 0, 0, 5f, 1);
                using (AssistantMDI mdi = Driver.OpenStandard("Forms.CMRR3"))
                {
                    string tabbed = File.ReadAllText(OutputTable(mdi, 2));
                    // Tab 0's line comes before the first table.
                    Assert.InRange(tabbed.IndexOf("Paper speed : 25 mm/s"), 0, tabbed.IndexOf("<table"));
                    // Tab 1's line comes after the first table's 2.5 and before the last table.
                    Assert.InRange(tabbed.IndexOf("Paper speed : 50 mm/s"), tabbed.IndexOf(">2.5<"), tabbed.LastIndexOf("<table"));
                    // Tab 1's value of 5 is inside the last table.
                    Assert.InRange(tabbed.IndexOf(">5<"), tabbed.LastIndexOf("<table"), tabbed.Length);
                }
            }
            finally
            {
                std.CleanReportValue();
                forms.CleanReportValue();
            }
        }

        [Fact]
        public void TRFOfALicensedProductAsksForTheLicenceAndGeneratesNothing()
        {
            Assert.NotNull(SampleLibrary.Manager);
            // The folder is created empty so the test can check that nothing was written to it.
            string dir = OutputFolder("trf-2-25");
            string title = null;
            using (AssistantMDI mdi = Driver.OpenStandard("IEC60601-2-25.TRF"))
            {
                Assert.IsType<TRFChild>(mdi.ActiveMdiChild);
                GenerateWordTRF(mdi, forms =>
                {
                    // The last modal form in the list is taken as the top one.
                    Form top = forms.LastOrDefault(f => f.Modal);
                    if (top == null)
                        return false;
                    // The price query finds no server here and says so; then the licence dialog
                    // is closed without a login.
                    top.Close();
                    // Every top modal form is closed, but waiting ends only at the licence dialog.
                    if (!(top is TRFLicenseDlg))
                        return false;
                    title = top.Text;
                    return true;
                });
            }
            // The licence dialog's title ends with the same text as the output folder's name.
            Assert.EndsWith("trf-2-25", title);
            // Closing the licence dialog without a login leaves the output folder empty.
            Assert.Empty(Directory.GetFiles(dir));
        }
    }
}
