/*
 * Exercises the main window's menus (window arrangement, about box, language), the settings stored
 * when it closes, and the command log. Commands run through CmdCenter are written as lines to
 * CommandLog.txt, and Replay plays a log file back through the same commands. Helpers search the
 * menu tree recursively, reach the program's internal Settings and LanguageSet by reflection, read
 * the log while the program keeps it open, and empty a standard's user directory before a test
 * writes there. Tests that change stored state (culture, language, settings, registered commands)
 * restore it in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BriteLor;
using UniStdAssist;
using Xunit;

namespace UniStdAssist.Tests
{
    /// <summary>
    /// The main window's menus, its settings and the command log with its replay.
    /// </summary>
    public class MainWindowMenuTests
    {
        /// <summary>
        /// The standard that the cell-edit tests, CleanUsrDir and the dialog replay use by default.
        /// </summary>
        const string Standard = "JJG1041.SECG5";

        static ToolStripMenuItem MenuItem(AssistantMDI mdi, string name)
        {
            // The search covers the whole menu tree, and Single requires the item name to be
            // unique across it.
            return MenuItems(Driver.Find<MenuStrip>(mdi, "menuStrip1").Items).Single(item => item.Name == name);
        }

        static IEnumerable<ToolStripMenuItem> MenuItems(ToolStripItemCollection items)
        {
            // Only ToolStripMenuItem entries are yielded and descended into. Separators and other
            // item types are skipped.
            foreach (ToolStripMenuItem item in items.OfType<ToolStripMenuItem>())
            {
                // Depth-first order: each item comes before its drop-down items.
                yield return item;
                foreach (ToolStripMenuItem sub in MenuItems(item.DropDownItems))
                    yield return sub;
            }
        }

        /// <summary>The panel of the main window itself (each child has one of the same name).</summary>
        static Panel LeftPanel(Form form)
        {
            // Controls["panelLeft"] looks only at direct children. Driver.Find searches deep and
            // would fail its Single, because every open child has a panel of this name too.
            return (Panel)form.Controls["panelLeft"];
        }

        /// <summary>Settings and LanguageSet are internal to the program.</summary>
        static ApplicationSettingsBase Settings()
        {
            // Default is a static property, so GetValue takes a null target.
            return (ApplicationSettingsBase)typeof(AssistantMDI).Assembly.GetType("UniStdAssist.Properties.Settings").GetProperty("Default").GetValue(null);
        }

        static object LanguageSet(string method, params object[] args)
        {
            // Looks up a static method by name and calls it with a null target. The return value
            // is boxed.
            return typeof(AssistantMDI).Assembly.GetType("UniStdAssist.LanguageSet").GetMethod(method).Invoke(null, args);
        }

        /// <summary>The user data of the standard, emptied, and the standard read again.</summary>
        static string CleanUsrDir(string standard = Standard)
        {
            Assert.NotNull(SampleLibrary.Manager);
            // Each standard's user data lives under UsrPath in a directory named after the
            // standard.
            string dir = Path.Combine(RscManager.Get().UsrPath, standard);
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
            // Opening the standard again drops any values it held in memory from the deleted
            // files.
            SampleLibrary.Open(standard);
            return dir;
        }

        static string[] LoggedLines()
        {
            // FileShare.ReadWrite lets the log be read while the program still has it open for
            // writing. A read that allows only other readers would fail with a sharing error.
            using (FileStream file = new FileStream("CommandLog.txt", FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader reader = new StreamReader(file))
                return reader.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void WindowMenuArrangesAndClosesTheChildrenAndTheLeftPanelsHide()
        {
            using (AssistantMDI mdi = Driver.OpenStandard("CMRR3.CMRR3"))
            {
                // The focus in the first child, as after a click there.
                mdi.ActiveControl = mdi.ActiveMdiChild.Controls.Find("treeView_Standard", true).Single();
                CmdCenter.RunCmd("CMD_AssistantMDI_NewMdiChild", "NIBP.BPA");
                Driver.Pump();
                Form[] children = mdi.MdiChildren;
                // The second standard opened as a second child; the first child was not replaced.
                Assert.Equal(2, children.Length);

                // Cascading offsets the children both across and down.
                MenuItem(mdi, "toolStripMenuItem_Cascade").PerformClick();
                Assert.NotEqual(children[0].Left, children[1].Left);
                Assert.NotEqual(children[0].Top, children[1].Top);
                // Horizontal tiling stacks the children, so they share Left; vertical tiling sets
                // them side by side, so they share Top.
                MenuItem(mdi, "toolStripMenuItem_TileHorizontal").PerformClick();
                Assert.Equal(children[0].Left, children[1].Left);
                Assert.NotEqual(children[0].Top, children[1].Top);
                MenuItem(mdi, "toolStripMenuItem_TileVertical").PerformClick();
                Assert.Equal(children[0].Top, children[1].Top);
                Assert.NotEqual(children[0].Left, children[1].Left);

                // Opening a standard toggles the main window's panel: the second opening showed it.
                Button hide = (Button)LeftPanel(mdi).Controls["button_Hide"];
                int width = LeftPanel(mdi).Width;
                hide.PerformClick();
                // When collapsed, the panel keeps only its width up to the button's right edge. A
                // second click restores the earlier width.
                Assert.Equal(hide.Right, LeftPanel(mdi).Width);
                hide.PerformClick();
                Assert.Equal(width, LeftPanel(mdi).Width);

                // The child opened last is the active one and answers the commands.
                Form child = mdi.ActiveMdiChild;
                Assert.Same(children.Single(c => ((MDIChild)c).Standard.GetDirName() == "NIBP.BPA"), child);
                // Driver.Find is enough here, because the child holds a single button with this
                // name.
                Button childHide = Driver.Find<Button>(child, "button_Hide");
                width = LeftPanel(child).Width;
                childHide.PerformClick();
                Assert.Equal(childHide.Right, LeftPanel(child).Width);
                childHide.PerformClick();
                Assert.Equal(width, LeftPanel(child).Width);

                MenuItem(mdi, "toolStripMenuItem_CloseAll").PerformClick();
                // Pumping lets the closes finish before the child list is checked.
                Driver.Pump();
                Assert.Empty(mdi.MdiChildren);
            }
        }

        [Fact]
        public void AboutBoxShowsTheProgramVersion()
        {
            Assert.NotNull(SampleLibrary.Manager);
            using (AssistantMDI mdi = new AssistantMDI())
            {
                mdi.Show();
                Driver.Pump();
                string version = null;
                // Posting the OK click lets this step return true while the box is still open. The
                // box then closes from the message loop and ends the modal call.
                Driver.WhileModal(() => MenuItem(mdi, "aboutToolStripMenuItem").PerformClick(), forms =>
                {
                    Form about = forms.FirstOrDefault(f => f is AboutBox);
                    if (about == null)
                        return false;
                    version = Driver.Find<Label>(about, "label_Version").Text;
                    Driver.Post(about, () => Driver.Find<Button>(about, "button_OK").PerformClick());
                    return true;
                });
                // The label text is "Version " followed by the assembly version.
                Assert.Equal("Version " + typeof(AssistantMDI).Assembly.GetName().Version, version);
            }
        }

        [Fact]
        public void LanguageChoiceAsksForARestartAndIsCheckedOnTheNextStart()
        {
            Assert.NotNull(SampleLibrary.Manager);
            // The thread's UI culture is saved so the finally block can restore it.
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                // Program.Main starts in the stored language.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo((string)LanguageSet("GetLang"));
                using (AssistantMDI mdi = new AssistantMDI())
                {
                    mdi.Show();
                    Driver.Pump();
                    // OK stores the language and restarts the program (Application.Restart and
                    // Environment.Exit), which would end the test run: the question is refused.
                    bool asked = false;
                    Driver.WhileModal(() => MenuItem(mdi, "ToolStripMenuItem_JPN").PerformClick(), forms =>
                    {
                        Form box = forms.FirstOrDefault(f => f.Text == "Restart");
                        if (box == null)
                            return false;
                        asked = true;
                        Button cancel = box.Controls.OfType<Button>().Single(b => b.Text == "Cancel");
                        // The Cancel click is posted, so the step ends before the box closes.
                        Driver.Post(box, () => cancel.PerformClick());
                        return true;
                    });
                    Assert.True(asked);
                    // With the restart refused, the stored language is still English, and English
                    // stays checked.
                    Assert.Equal("en", LanguageSet("GetLang"));
                    Assert.True(MenuItem(mdi, "ToolStripMenuItem_ENG").Checked);
                }

                // What OK stores, and the next start.
                LanguageSet("SetLang", "ja");
                // Sets the culture from the stored language, as a new start would.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo((string)LanguageSet("GetLang"));
                using (AssistantMDI mdi = new AssistantMDI())
                {
                    // The window is never shown, so the checks come from construction alone.
                    Assert.True(MenuItem(mdi, "ToolStripMenuItem_JPN").Checked);
                    Assert.False(MenuItem(mdi, "ToolStripMenuItem_ENG").Checked);
                }
            }
            finally
            {
                // The stored language goes back to English for the tests that follow.
                LanguageSet("SetLang", "en");
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void WindowBoundsAndTheLastStandardWithItsLayoutComeBackOnTheNextStart()
        {
            ApplicationSettingsBase settings = Settings();
            try
            {
                using (AssistantMDI mdi = Driver.OpenStandard("NIBP.BPA"))
                {
                    mdi.Location = new Point(60, 40);
                    mdi.Size = new Size(900, 640);
                    Form child = mdi.ActiveMdiChild;
                    // This height, the position, the size and the hidden left panel are all
                    // expected back after the restart.
                    child.Controls.Find("panelUp", true).Single().Height = 150;
                    CmdCenter.RunCmd("CMD_MDIChild_button_Hide_Click");
                    // Closing writes the settings file; LastActivedStandard records the active
                    // standard.
                    mdi.Close();
                }
                // Read back from the file the closing wrote.
                settings.Reload();
                // Settings are read back from disk after Reload, not taken from memory.
                Assert.Equal("NIBP.BPA", settings["LastActivedStandard"]);

                using (AssistantMDI mdi = new AssistantMDI())
                {
                    mdi.Show();
                    Driver.Pump();
                    Assert.Equal(new Point(60, 40), mdi.Location);
                    Assert.Equal(new Size(900, 640), mdi.Size);
                    MDIChild child = (MDIChild)mdi.ActiveMdiChild;
                    Assert.Equal("NIBP.BPA", child.Standard.GetDirName());
                    Assert.Equal(150, child.Controls.Find("panelUp", true).Single().Height);
                    // The child's left panel comes back collapsed, at the width up to the hide
                    // button's right edge.
                    Assert.Equal(Driver.Find<Button>(child, "button_Hide").Right, LeftPanel(child).Width);
                }
            }
            finally
            {
                // Later main windows of the test run start without a standard.
                settings.Reset();
            }
        }

        [Fact]
        public void CommandLogRecordsTheCellEdit()
        {
            string dir = CleanUsrDir();
            using (AssistantMDI mdi = Driver.OpenStandard(Standard))
            {
                // Selects record 0, then clicks the cell at column 2, row 2.
                CmdCenter.RunCmd("EVT_treeView_Standard_AfterSelect", new int[] { 0, 0 });
                CmdCenter.RunCmd("EVT_cellLabel_Click", 2, 2);
                // The lines already in the log are counted, so only the lines this edit adds are
                // compared.
                int logged = LoggedLines().Length;
                Driver.WhileModal(() => CmdCenter.RunCmd("CMD_toolStripMenuItem_Edit_Click"), forms =>
                {
                    Form edit = forms.FirstOrDefault(f => f is EditCellDlg);
                    if (edit == null)
                        return false;
                    Driver.Find<TextBox>(edit, "textBox_Value").Text = "1002";
                    Button ok = Driver.Find<Button>(edit, "button_OK");
                    Driver.Post(edit, () => ok.PerformClick());
                    return true;
                });
                // Four lines are logged in order: the menu command, the text change with its new
                // value, the OK click, and the close with its result name.
                Assert.Equal(new[] { "CMD_toolStripMenuItem_Edit_Click()", "EVT_textBox_Value_TextChanged(1002)",
                    "CMD_button_OK_Click()", "EVT_EditCellDlg_FormClosed(OK)" }, LoggedLines().Skip(logged));
                Assert.Contains("1002 False", File.ReadAllLines(Path.Combine(dir, "6.1.txt")));
            }
        }

        /// <summary>No window has a command with a string array: one is registered here.</summary>
        [Fact]
        public void CommandLogReplaysTheItemsOfAStringArray()
        {
            string[] items = null;
            // PARAM_ARRAY_STRING tells CmdCenter how to parse the logged argument back into a
            // string array.
            CmdCenter.RegCmd("EVT_Test_Items", args => items = (string[])args[0], CmdCenter.PARAM_TYPE.PARAM_ARRAY_STRING);
            try
            {
                // The string array is wrapped in an object[] so it stays a single argument,
                // args[0]. Passed bare, string[] would convert to object[] and its items would
                // become the params list.
                CmdCenter.RunCmd("EVT_Test_Items", new object[] { new[] { "SECG4", "BPA" } });
                string file = Path.Combine(SampleLibrary.Root, "Items.txt");
                // The last log line is the one that RunCmd just wrote.
                File.WriteAllLines(file, new[] { LoggedLines().Last() });
                // Reset so that only the replay can set it again.
                items = null;
                CmdCenter.Replay(file);
                // Replay runs from timers, so messages are pumped until it reports that it has
                // ended.
                Driver.PumpUntil(() => !CmdCenter.IsReplay());
                Assert.Equal(new[] { "SECG4", "BPA" }, items);
            }
            finally
            {
                // Unregistered even when an assert fails, so no later test sees the command.
                CmdCenter.UnregCmd("EVT_Test_Items");
            }
        }

        /// <summary>
        /// data/Replay/Session.txt is the log of a session of the program: the standard
        /// reopened at start, its check box parameter set, the 1 Hz cell edited to 1002; then
        /// CMRR3, whose name holds parentheses, opened and its 10 V cell edited to 77. Its last
        /// line, a selection of the selected test, is cut short before its ')'.
        /// </summary>
        [Fact]
        public void ReplayPlaysARecordedSessionIntoTheUserData()
        {
            string dir = CleanUsrDir();
            string cmrr = CleanUsrDir("CMRR3.CMRR3");
            // The session log is read from the data folder beside the test assembly.
            string file = Path.Combine(Path.GetDirectoryName(typeof(SampleLibrary).Assembly.Location), "data", "Replay", "Session.txt");
            using (AssistantMDI mdi = new AssistantMDI())
            {
                mdi.Show();
                Driver.Pump();
                // As AssistantMDI does with -replay: the lines run from timers, the dialogs they
                // open answered from the file.
                bool ended = false;
                Driver.WhileModal(() =>
                {
                    CmdCenter.Replay(file);
                    Driver.PumpUntil(() => ended);
                }, forms => ended = !CmdCenter.IsReplay() && !forms.Any(f => f.Modal), 20);
                // The standard opened last in the session is the active child.
                Assert.Equal("CMRR3.CMRR3", ((MDIChild)mdi.ActiveMdiChild).Standard.GetDirName());
            }
            Assert.Equal(new[] { "Warmup" }, File.ReadAllLines(Path.Combine(dir, "GlobalParameter")));
            // The 6.1 result file holds the replayed 1002 edit, and CMRR3's 7.1 file holds the 77
            // edit.
            Assert.Equal(new[] { "-1 -1 1", "1002 False" }, File.ReadAllLines(Path.Combine(dir, "6.1.txt")));
            Assert.Equal(new[] { "-1 -1 0", "77 False" }, File.ReadAllLines(Path.Combine(cmrr, "7.1.txt")));
        }

        /// <summary>
        /// The close result is logged by name ("OK"). No sample standard has local parameters:
        /// the dialog is opened as Play opens it, here with none.
        /// </summary>
        [Fact]
        public void ReplayClosesADialogWithTheLoggedResult()
        {
            assTest test = SampleLibrary.Open(Standard).Records[0].Tests[0];
            string file = Path.Combine(SampleLibrary.Root, "LocalParamDlg.txt");
            // Two lines: the values are set from an empty list, then the dialog is closed with OK.
            File.WriteAllLines(file, new[] { "EVT_LocalParamDlg_SetValues({})", "EVT_LocalParamDlg_FormClosed(OK)" });
            DialogResult result = DialogResult.None;
            bool ended = false;
            Driver.WhileModal(() =>
            {
                CmdCenter.Replay(file);
                // ShowDialog blocks. The replay lines run from timers inside its message loop, and
                // the second line closes the dialog with OK.
                result = new LocalParamDlg(test, new List<assParamBase>()).ShowDialog();
                Driver.PumpUntil(() => ended);
            }, forms => ended = !CmdCenter.IsReplay() && !forms.Any(f => f.Modal), 20);
            Assert.Equal(DialogResult.OK, result);
        }
    }
}
