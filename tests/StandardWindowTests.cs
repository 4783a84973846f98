/*
 * Each test calls Fresh, which deletes the standard's user files and unloads it so that its window
 * loads it again. Each test then opens the window with Driver.OpenStandard and acts only through
 * CmdCenter commands and posted button clicks. Modal dialogs are answered in Driver.WhileModal
 * callbacks, which return true once they have done their part; Answer and EditCell wrap that
 * pattern for value dialogs and the result editor. The tests read back tree node texts and
 * colours, the controls in the report panel, the global parameter file and values from
 * SolveReportValue. Several tests unload the standard and reopen the window to check what was
 * saved.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BriteLor;
using UniStdAssist;
using Xunit;

namespace UniStdAssist.Tests
{
    /// <summary>
    /// The standard's window on the sample standard Forms.CMRR3, which has every global parameter
    /// type and every report table form: global parameters, selecting tests, editing results and
    /// the user data commands, driven through the commands the windows register.
    /// </summary>
    public class StandardWindowTests
    {
        /// <summary>
        /// The folder name of the sample standard; the tests use it to find, open and export that
        /// standard.
        /// </summary>
        const string Dir = "Forms.CMRR3";

        /// <summary>The standard without user data, to be loaded again by its window.</summary>
        static assStandard Fresh()
        {
            // FindStandard returns the manager's shared object, so changes made by one test would
            // carry over without this reset.
            assStandard std = SampleLibrary.Manager.FindStandard(Dir);
            // Deleting the user files and unloading means the next OpenStandard loads the
            // standard's defaults.
            foreach (string file in Directory.GetFiles(std.GetUsrDir()))
                File.Delete(file);
            std.Unload();
            return std;
        }

        static void ClickParam(params int[] path)
        {
            // The path indexes from the tree root; for example, (1, 2) is the third child of the
            // second parameter. The point is passed as the click location.
            CmdCenter.RunCmd("CMD_treeView_GlobalParam_NodeMouseClick", path, new Point(20, 5));
        }

        static void Select(params int[] path)
        {
            // Pumping lets the report panel rebuild before the test reads it; the old controls are
            // disposed, as one test checks.
            CmdCenter.RunCmd("EVT_treeView_Standard_AfterSelect", path);
            Driver.Pump(50);
        }

        static TreeNode Node(Form child, string tree, params int[] path)
        {
            // Resolves the path on each call, because the trees rebuild their nodes after edits.
            return CmdCenter.SolveTreeNodeFromHierPath(Driver.Find<TreeView>(child, tree), path);
        }

        /// <summary>Runs start and answers the value dialog it opens (EnumOtherDlg, TextParamDlg)
        /// with text and OK. The caption of a message box that follows is returned.</summary>
        static string Answer(Action start, string text, bool messageFollows = false)
        {
            // Set only when an error box appears, so null means the value was taken.
            string caption = null;
            bool answered = false;
            Driver.WhileModal(start, forms =>
            {
                // The error box is checked before the dialog, so a rejected value is caught even
                // while the value dialog is still open behind it.
                Form box = forms.FirstOrDefault(f => f.Text == "Input Value Error");
                if (box != null)
                {
                    caption = box.Text;
                    Driver.Post(box, box.Close);
                    return true;
                }
                EnumOtherDlg dlg = forms.OfType<EnumOtherDlg>().FirstOrDefault();
                // answered stops the callback from typing and clicking OK again if it runs while
                // the same dialog is still shown.
                if (dlg == null || answered)
                    return false;
                answered = true;
                Driver.Find<TextBox>(dlg, "textBox_Value").Text = text;
                // OK is posted rather than clicked here, so the callback returns before the dialog
                // closes.
                Driver.Post(dlg, () => Driver.Find<Button>(dlg, "button_OK").PerformClick());
                // With messageFollows the wait goes on after OK so the error box can be seen;
                // otherwise it ends here.
                return !messageFollows;
            });
            return caption;
        }

        /// <summary>Runs start and calls step with the result editor it opens until step is done.</summary>
        static void EditCell(Action start, Func<Form[], EditCellDlg, bool> step)
        {
            Driver.WhileModal(start, forms =>
            {
                EditCellDlg dlg = forms.OfType<EditCellDlg>().FirstOrDefault();
                // The callback passes the open forms and the editor to step until step returns
                // true; it waits while no editor is shown.
                return dlg != null && step(forms, dlg);
            });
        }

        /// <summary>
        /// Finds a button on the form by its control name.
        /// </summary>
        static Button Btn(Form form, string name)
        {
            return Driver.Find<Button>(form, name);
        }

        static void Type(EditCellDlg dlg, string text)
        {
            // Sets the value box the editor stores from.
            Driver.Find<TextBox>(dlg, "textBox_Value").Text = text;
        }

        [Fact]
        public void CheckBoxRadioAndEnumerationChoicesAreSavedAndEnableTheirDependents()
        {
            // Fresh returns the same object the window edits, so it can be read after the window
            // is disposed.
            assStandard std = Fresh();
            using (AssistantMDI mdi = Driver.OpenStandard(Dir))
            {
                Form child = mdi.ActiveMdiChild;
                // The five-lead check depends on the radio, the tabbed record and the calibration
                // table on the check box.
                Assert.Equal(Color.DarkGray, Node(child, "treeView_Standard", 0, 3, 1).ForeColor);
                // Each click on parameter 0 toggles the check box: the first click greys record
                // (0, 2) and parameter 6, and the second restores them.
                ClickParam(0);
                Assert.Equal(Color.DarkGray, Node(child, "treeView_Standard", 0, 2).ForeColor);
                Assert.Equal(Color.LightGray, Node(child, "treeView_GlobalParam", 6).ForeColor);
                ClickParam(0);
                Assert.NotEqual(Color.DarkGray, Node(child, "treeView_Standard", 0, 2).ForeColor);
                Assert.NotEqual(Color.LightGray, Node(child, "treeView_GlobalParam", 6).ForeColor);

                // Radio: the empty "Other" button asks for its value, then a fixed button.
                Answer(() => ClickParam(1, 2), "12 leads");
                Assert.Equal("Other :12 leads", Node(child, "treeView_GlobalParam", 1, 2).Text);
                // Choosing fixed button (1, 1) enables the five-lead check at (0, 3, 1).
                ClickParam(1, 1);
                Assert.NotEqual(Color.DarkGray, Node(child, "treeView_Standard", 0, 3, 1).ForeColor);

                // Enumeration: one fixed item off, two values added, then moved, edited, deleted
                // through the Other value menu.
                ClickParam(2, 1);
                Answer(() => ClickParam(2, 2), "10");
                Answer(() => ClickParam(2, 3), "12.5");
                // Trace: after the two additions the items are 25, 50, 10 and 12.5. Up on 12.5
                // gives 25, 50, 12.5, 10, and Down on it restores 25, 50, 10, 12.5. Edit turns 10
                // into 15, and Delete removes 12.5.
                ClickParam(2, 3);
                CmdCenter.RunCmd("CMD_toolStripMenuItem_Node_Up_Click");
                ClickParam(2, 2);
                CmdCenter.RunCmd("CMD_toolStripMenuItem_Node_Down_Click");
                ClickParam(2, 2);
                Answer(() => CmdCenter.RunCmd("CMD_toolStripMenuItem_Node_Edit_Click"), "15");
                ClickParam(2, 3);
                CmdCenter.RunCmd("CMD_toolStripMenuItem_Node_Delete_Click");
                TreeNode speed = Node(child, "treeView_GlobalParam", 2);
                Assert.Equal(new[] { "25 mm/s", "50 mm/s", "15 mm/s", "Add Other..." }, speed.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // The tabbed report has a page per chosen speed.
                Select(0, 2);
                // Only the checked speeds get pages, so 50 mm/s, turned off above, has none.
                Assert.Equal(new[] { "25 mm/s", "15 mm/s" },
                    Driver.Find<Panel>(child, "panelReport").Controls.OfType<TabControl>().Single().TabPages.Cast<TabPage>().Select(p => p.Text));
            }
            // The global parameter file is read after the window has been disposed.
            Assert.Equal(new[] { "Leads", "1 1", "2 12 leads", "Speed", "1", "1", "1", "15" },
                File.ReadAllLines(std.GetGlobalParamPath()));

            // A new start reads the choices back.
            std.Unload();
            using (AssistantMDI mdi = Driver.OpenStandard(Dir))
            {
                Form child = mdi.ActiveMdiChild;
                // The radio's node text shows its chosen item after the parameter title.
                Assert.Equal("Lead set: 5 leads", Node(child, "treeView_GlobalParam", 1).Text);
                Assert.Equal("Other :12 leads", Node(child, "treeView_GlobalParam", 1, 2).Text);
                // The enumeration's node text lists its checked items in order, joined by commas.
                Assert.Equal("Paper speed: 25 mm/s, 15 mm/s", Node(child, "treeView_GlobalParam", 2).Text);
                Assert.NotEqual(Color.DarkGray, Node(child, "treeView_Standard", 0, 3, 1).ForeColor);
            }
        }

        [Fact]
        public void TextFileFolderAndTableParametersAreSavedAndCleaned()
        {
            // Fresh leaves Channels at its default of 2, which the rejected inputs below must not
            // change.
            assStandard std = Fresh();
            string rtf = Path.Combine(SampleLibrary.Root, "notes", "notes.rtf");
            Directory.CreateDirectory(Path.GetDirectoryName(rtf));
            // A minimal RTF file for the file picker to choose.
            File.WriteAllText(rtf, "{\\rtf1 notes}");
            using (AssistantMDI mdi = Driver.OpenStandard(Dir))
            {
                Form child = mdi.ActiveMdiChild;
                assTextParam channels = (assTextParam)std.FindGlobalParam("Channels");
                // An integer between 1 and 12.
                Assert.Equal("Input Value Error", Answer(() => ClickParam(3), "abc", true));
                Assert.Equal("Input Value Error", Answer(() => ClickParam(3), "20", true));
                Assert.Equal("2", channels.Variables[0]);
                Answer(() => ClickParam(3), "8");
                Assert.Equal("Channels: 8", Node(child, "treeView_GlobalParam", 3).Text);

                // The RTF file picker, then the folder picker, which starts in the file's folder.
                Driver.WhileModal(() => ClickParam(4), forms =>
                {
                    // The picker is found by its type name, and its controls by their text rather
                    // than by control name.
                    Form dlg = forms.FirstOrDefault(f => f.GetType().Name == "DialogForm");
                    if (dlg == null)
                        return false;
                    Control[] all = Descendants(dlg);
                    // The filename combo, shown with the *.rtf filter, gets the full path; Open is
                    // posted so the callback returns first.
                    all.OfType<ComboBox>().Single(c => c.Text == "*.rtf").Text = rtf;
                    Button open = all.OfType<Button>().Single(b => b.Text == "Open");
                    Driver.Post(dlg, open.PerformClick);
                    return true;
                });
                Driver.WhileModal(() => ClickParam(5), forms =>
                {
                    Form dlg = forms.FirstOrDefault(f => f.GetType().Name == "DialogForm");
                    if (dlg == null)
                        return false;
                    Button ok = Descendants(dlg).OfType<Button>().Single(b => b.Text == "OK");
                    // OK accepts the folder the picker starts in, which the assertion below
                    // expects to be the RTF file's folder.
                    Driver.Post(dlg, ok.PerformClick);
                    return true;
                });
                Assert.Equal(rtf, ((assTextParam)std.FindGlobalParam("Notes")).Variables[0]);
                Assert.Equal(Path.GetDirectoryName(rtf), ((assTextParam)std.FindGlobalParam("Output")).Variables[0]);

                // The table: rows 2, a column per paper speed.
                Driver.WhileModal(() => ClickParam(6), forms =>
                {
                    TableParamDlg dlg = forms.OfType<TableParamDlg>().FirstOrDefault();
                    if (dlg == null)
                        return false;
                    DataGridView grid = Descendants(dlg).OfType<DataGridView>().Single();
                    // After Fresh both speeds are checked, so the table has a column for each.
                    Assert.Equal(new[] { "25 mm/s", "50 mm/s" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                    // Cells (0, 0) and (1, 1) are set, so the saved file holds two entries, each
                    // made of its index triple and then its value, e.g. "-1 1 1" and 0.98.
                    grid.Rows[0].Cells[0].Value = "1.02";
                    grid.Rows[1].Cells[1].Value = "0.98";
                    Driver.Post(dlg, Btn(dlg, "button_OK").PerformClick);
                    return true;
                });
            }
            Assert.Equal(new[] { "Channels", "1", "0", "8", "Notes", "1", "0", rtf, "Output", "1", "0", Path.GetDirectoryName(rtf),
                "Cal", "2", "-1 0 0", "1.02", "-1 1 1", "0.98" }, File.ReadAllLines(std.GetGlobalParamPath()));

            std.Unload();
            using (AssistantMDI mdi = Driver.OpenStandard(Dir))
            {
                Form child = mdi.ActiveMdiChild;
                Assert.Equal("Channels : 8", Node(child, "treeView_GlobalParam", 3).Text);
                // The value is read back through the table parameter with the same tab, row and
                // column indexes as in the file.
                Assert.Equal(0.98f, ((assTableParam)std.FindGlobalParam("Cal")).GetValue(-1, 1, 1));
                // Clean Global Parameter goes back to the standard's defaults.
                CmdCenter.RunCmd("CMD_toolStripMenuItem_CleanGlobalParam_Click");
                // Clean deletes the file and rebuilds the nodes from the standard's defaults.
                Assert.False(File.Exists(std.GetGlobalParamPath()));
                Assert.Equal("Channels : 2", Node(child, "treeView_GlobalParam", 3).Text);
                Assert.Equal("Notes file : ?", Node(child, "treeView_GlobalParam", 4).Text);
                // The table cell returns to the standard's default.
                Assert.Equal(-9.999f, ((assTableParam)std.FindGlobalParam("Cal")).GetValue(-1, 1, 1));
            }
        }

        static Control[] Descendants(Control parent)
        {
            // Walks the tree depth first, listing each control before its children, so controls
            // nested in panels are found too.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c))).ToArray();
        }

        [Fact]
        public void SelectingATestShowsItsTextsDiagramAndReportTable()
        {
            // The returned object is not needed here; the call only resets the standard.
            Fresh();
            using (AssistantMDI mdi = Driver.OpenStandard(Dir))
            {
                Form child = mdi.ActiveMdiChild;
                Panel report = Driver.Find<Panel>(child, "panelReport");
                TabControl pages = Driver.Find<TabControl>(child, "tabControl_Test");

                // Test (0, 0) is the grid test, the only one of these with a diagram page.
                Select(0, 0);
                Assert.Equal("Apply each amplitude at each frequency and read the trace.", Driver.Find<TextBox>(child, "textBox_Describe").Text);
                Assert.Equal("Step through the frequencies of one amplitude, read the amplitude shown.", Driver.Find<TextBox>(child, "textBox_Procedure").Text);
                Assert.Equal("Within 10 % of the set amplitude.", Driver.Find<TextBox>(child, "textBox_Pass").Text);
                TabPage diagramPage = Driver.Find<TabPage>(child, "tabPage_Diagram");
                Assert.Contains(diagramPage, pages.TabPages.Cast<TabPage>());
                // The diagram is loaded into the picture box at its image width.
                Assert.Equal(320, Driver.Find<PictureBox>(child, "pictureBox_Diagram").Image.Width);
                // A grid of 2 amplitudes by 3 frequencies; the ignored cells have no label.
                TableLayoutPanel grid = (TableLayoutPanel)report.Controls.Cast<Control>().Single();
                // Column 0 holds the row labels and row 1 the frequency headers, so column 3 is
                // the third frequency, 40 Hz.
                Assert.Equal(4, grid.ColumnCount);
                Assert.Equal("40 Hz", grid.GetControlFromPosition(3, 1).Text);
                Assert.IsType<Label>(grid.GetControlFromPosition(1, 3));
                // Cell (1, 3) has a label and cell (2, 3) has none, because it is one of the
                // ignored cells.
                Assert.Null(grid.GetControlFromPosition(2, 3));

                // Twelve steps fold into two bands of nine columns. The old grid is disposed.
                Select(0, 1);
                // Selecting another test disposes the grid on the report panel, and the diagram
                // page is removed because this test has none.
                Assert.True(grid.IsDisposed);
                Assert.DoesNotContain(diagramPage, pages.TabPages.Cast<TabPage>());
                TableLayoutPanel folded = (TableLayoutPanel)report.Controls.Cast<Control>().Single();
                // One label column plus nine step columns. The second band holds steps 10 to 12,
                // so its last row has a label in column 3 and nothing in column 4.
                Assert.Equal(10, folded.ColumnCount);
                Assert.Equal(7, folded.RowCount);
                Assert.Equal("10", folded.GetControlFromPosition(1, 4).Text);
                Assert.IsType<Label>(folded.GetControlFromPosition(3, 6));
                Assert.Null(folded.GetControlFromPosition(4, 6));

                // A grid on a page per paper speed.
                Select(0, 2);
                // The tabbed report puts one TabControl on the panel, and each page holds a grid
                // of the same four columns.
                TabControl tabbed = (TabControl)report.Controls.Cast<Control>().Single();
                Assert.Equal(new[] { "25 mm/s", "50 mm/s" }, tabbed.TabPages.Cast<TabPage>().Select(p => p.Text));
                Assert.All(tabbed.TabPages.Cast<TabPage>(), p => Assert.Equal(4, ((TableLayoutPanel)p.Controls[0]).ColumnCount));

                // A row per combination of mode, gain, filter and rate.
                Select(0, 3, 0);
                DataGridView list = (DataGridView)report.Controls.Cast<Control>().Single();
                // One row for each combination of the four parameters, 16 here; the last row is
                // the last item of each.
                Assert.Equal(16, list.RowCount);
                // The columns are named after the four parameters, followed by the result column
                // with its unit.
                Assert.Equal(new[] { "Mode", "Gain", "Filter", "Rate", "Result (bpm)" }, list.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
                Assert.Equal(new object[] { "Diagnostic", "10 mm/mV", "On", "120 bpm" }, list.Rows[15].Cells.Cast<DataGridViewCell>().Take(4).Select(c => c.Value));
            }
        }

        [Fact]
        public void EditCellDlgStoresACellARowAColumnAndATable()
        {
            Fresh();
            using (AssistantMDI mdi = Driver.OpenStandard(Dir))
            {
                MDIChild child = (MDIChild)mdi.ActiveMdiChild;
                // The window's own standard object is used, so values stored by the editor can be
                // read directly.
                assStandard std = child.Standard;

                // A row of the grid: the 2 mV row has a single cell, so neither step button starts
                // enabled; the 1 mV row steps right through three cells.
                Select(0, 0);
                // The cell label arguments are column then row; row 3 is the 2 mV row, which
                // MultiEdit edits as a row.
                CmdCenter.RunCmd("EVT_cellLabel_Click", 1, 3);
                EditCell(() => CmdCenter.RunCmd("CMD_toolStripMenuItem_MultiEdit_Click"), (forms, dlg) =>
                {
                    Assert.True(Btn(dlg, "button_Right").Visible);
                    Assert.False(Btn(dlg, "button_Left").Enabled);
                    Assert.False(Btn(dlg, "button_Right").Enabled);
                    // The 2 stored here appears later as the value at row 1, column 0.
                    Type(dlg, "2");
                    Driver.Post(dlg, Btn(dlg, "button_OK").PerformClick);
                    return true;
                });
                // Row 2 is the 1 mV row. The step callback runs as a small state machine. State 0
                // enters two cells and posts Diagram. State 1 closes the picture dialog after
                // reading its image. State 2 waits until the picture dialog is gone, then enters
                // the third cell and clicks OK.
                CmdCenter.RunCmd("EVT_cellLabel_Click", 1, 2);
                int state = 0;
                Image diagram = null;
                EditCell(() => CmdCenter.RunCmd("CMD_toolStripMenuItem_MultiEdit_Click"), (forms, dlg) =>
                {
                    PictureBoxDlg picture = forms.OfType<PictureBoxDlg>().FirstOrDefault();
                    if (state == 0)
                    {
                        Assert.False(Btn(dlg, "button_Left").Enabled);
                        Assert.True(Btn(dlg, "button_Right").Enabled);
                        Type(dlg, "1");
                        // Apply stores the typed value before Right moves to the next cell.
                        Btn(dlg, "button_Apply").PerformClick();
                        Btn(dlg, "button_Right").PerformClick();
                        Type(dlg, "1.02");
                        Btn(dlg, "button_Apply").PerformClick();
                        Btn(dlg, "button_Right").PerformClick();
                        Assert.True(Btn(dlg, "button_Left").Enabled);
                        Assert.False(Btn(dlg, "button_Right").Enabled);
                        state = 1;
                        // The Diagram click is posted because it opens another modal dialog, which
                        // a later callback finds among the forms.
                        Driver.Post(dlg, Btn(dlg, "button_Diagram").PerformClick);
                    }
                    else if (state == 1 && picture != null)
                    {
                        diagram = Driver.Find<PictureBox>(picture, "pictureBox_Image").Image;
                        state = 2;
                        Driver.Post(picture, picture.Close);
                    }
                    else if (state == 2 && picture == null)
                    {
                        Type(dlg, "0.8");
                        Driver.Post(dlg, Btn(dlg, "button_OK").PerformClick);
                        return true;
                    }
                    // Returning false keeps the wait going until state 2 finishes.
                    return false;
                });
                Assert.Equal(320, diagram.Width);
                assTest grid = std.Records[0].Tests[0];
                // SolveReportValue takes tab, row and column; the tab is -1 because the grid has
                // no tabs.
                Assert.Equal(new float?[] { 1f, 1.02f, 0.8f, 2f }, new[] { grid.SolveReportValue(-1, 0, 0), grid.SolveReportValue(-1, 0, 1),
                    grid.SolveReportValue(-1, 0, 2), grid.SolveReportValue(-1, 1, 0) }.Select(v => v?.Value));
                // 0.8 lies outside the 0.9 to 1.1 limits for 1 mV, so it is stored as overflowing.
                Assert.True(grid.SolveReportValue(-1, 0, 2).Overflow);
                // Complete, with a value out of its limits.
                TreeNode record = Node(child, "treeView_Standard", 0, 0);
                // All four cells that take values are filled, and one is out of limits, so the
                // record reads 100 % Failed in red.
                Assert.Equal("1 - Grid...(100% - Failed)", record.Text);
                Assert.Equal(Color.Red, record.ForeColor);
                // With limits at 10 Hz only, a value out of them there, then Right to 20 Hz, which
                // has none: that cell is stored as not out of limits.
                grid.Report.PassChecks[0].CondIdx = 1;
                grid.Report.PassChecks[0].CondValue = "0";
                grid.Report.PassChecks.Add(new assPassCheck(grid) { CondIdx = 1, CondValue = ">0" });
                // The editor reopens on the 1 mV row; 5 goes into the first cell, then Right and
                // OK.
                CmdCenter.RunCmd("EVT_cellLabel_Click", 1, 2);
                EditCell(() => CmdCenter.RunCmd("CMD_toolStripMenuItem_MultiEdit_Click"), (forms, dlg) =>
                {
                    Type(dlg, "5");
                    Btn(dlg, "button_Apply").PerformClick();
                    Btn(dlg, "button_Right").PerformClick();
                    Driver.Post(dlg, Btn(dlg, "button_OK").PerformClick);
                    return true;
                });
                // The first cell overflows with 5, and the second cell, reached with Right, is
                // stored as not overflowing.
                Assert.True(grid.SolveReportValue(-1, 0, 0).Overflow);
                Assert.False(grid.SolveReportValue(-1, 0, 1).Overflow);

                // A column of the folded grid, in its second band.
                Select(0, 1);
                // This cell in the folded grid maps to column index 10. Down steps from row 0 to
                // row 1 of that column.
                CmdCenter.RunCmd("EVT_cellLabel_Click", 2, 5);
                EditCell(() => CmdCenter.RunCmd("CMD_toolStripMenuItem_MultiEdit_Click"), (forms, dlg) =>
                {
                    // Column editing shows Up and Down; Up starts disabled on the first row.
                    Assert.False(Btn(dlg, "button_Up").Enabled);
                    Assert.True(Btn(dlg, "button_Down").Enabled);
                    Type(dlg, "5");
                    Btn(dlg, "button_Apply").PerformClick();
                    Btn(dlg, "button_Down").PerformClick();
                    Assert.True(Btn(dlg, "button_Up").Enabled);
                    Assert.False(Btn(dlg, "button_Down").Enabled);
                    Type(dlg, "12");
                    Driver.Post(dlg, Btn(dlg, "button_OK").PerformClick);
                    return true;
                });
                assTest folded = std.Records[1].Tests[0];
                Assert.Equal(5f, folded.SolveReportValue(-1, 0, 10).Value);
                // 12 is stored in the second row as overflowing.
                Assert.True(folded.SolveReportValue(-1, 1, 10).Overflow);
                // Only these two cells of the folded test are filled, so its node reads 8 %.
                Assert.Equal("2 - Folded...(8%)", Node(child, "treeView_Standard", 0, 1).Text);

                // One cell on the second page of the tabbed grid.
                Select(0, 2);
                // Page 1 is selected before the click, so the cell is resolved on that page and
                // stored under tab index 1.
                CmdCenter.RunCmd("EVT_tabControl_Report_SelectedIndexChanged", 1);
                CmdCenter.RunCmd("EVT_cellLabel_Click", 2, 3);
                EditCell(() => CmdCenter.RunCmd("CMD_toolStripMenuItem_Edit_Click"), (forms, dlg) =>
                {
                    // This cell's pass text shows limits of 9 and 11 mm.
                    Assert.Equal("Between 9 and 11 mm", Driver.Find<TextBox>(dlg, "textBox_Pass").Text);
                    Type(dlg, "10");
                    Driver.Post(dlg, Btn(dlg, "button_OK").PerformClick);
                    return true;
                });
                // 10 lies inside 9 to 11, so the value is stored as not overflowing.
                Assert.False(std.Records[2].Tests[0].SolveReportValue(1, 1, 1).Overflow);

                // A row of the list, then the whole list stepping down from its first row.
                Select(0, 3, 0);
                // The arguments are row 1 and column 4, the Result column; Edit stores 61 for that
                // row only.
                CmdCenter.RunCmd("CMD_tableView_CellMouseClick", 1, 4, new Point(5, 5));
                EditCell(() => CmdCenter.RunCmd("CMD_toolStripMenuItem_Edit_Click"), (forms, dlg) =>
                {
                    Type(dlg, "61");
                    Driver.Post(dlg, Btn(dlg, "button_OK").PerformClick);
                    return true;
                });
                CmdCenter.RunCmd("CMD_tableView_CellMouseClick", 1, 4, new Point(5, 5));
                // MultiEdit on the list starts from the first row whichever row was clicked, so Up
                // is disabled at the start.
                EditCell(() => CmdCenter.RunCmd("CMD_toolStripMenuItem_MultiEdit_Click"), (forms, dlg) =>
                {
                    Assert.False(Btn(dlg, "button_Up").Enabled);
                    Assert.True(Btn(dlg, "button_Down").Enabled);
                    Type(dlg, "60");
                    Btn(dlg, "button_Apply").PerformClick();
                    Btn(dlg, "button_Down").PerformClick();
                    // Down shows the 61 already stored for row 1.
                    Assert.Equal("61", Driver.Find<TextBox>(dlg, "textBox_Value").Text);
                    // Cancel after Apply keeps the 60 applied to row 0.
                    Driver.Post(dlg, Btn(dlg, "button_Cancel").PerformClick);
                    return true;
                });
                assTest list = std.Records[3].Tests[0];
                // For the list, SolveReportValue takes the row index first, plus an extra index
                // array.
                Assert.Equal(60f, list.SolveReportValue(0, 0, 0, new[] { 0 }).Value);
                Assert.Equal(61f, list.SolveReportValue(1, 0, 0, new[] { 0 }).Value);
                DataGridView rows = (DataGridView)Driver.Find<Panel>(child, "panelReport").Controls[0];
                // The grid cells hold the values as strings.
                Assert.Equal(new object[] { "60", "61" }, new[] { rows.Rows[0].Cells[4].Value, rows.Rows[1].Cells[4].Value });

                // A list of one row: Down starts disabled too.
                foreach (assEnumerateParam param in list.Params)
                    param.Enums = new[] { param.Enums[0] };
                // Another test is selected first, so selecting the list again rebuilds it from the
                // trimmed parameters.
                Select(0, 0);
                Select(0, 3, 0);
                CmdCenter.RunCmd("CMD_tableView_CellMouseClick", 0, 4, new Point(5, 5));
                EditCell(() => CmdCenter.RunCmd("CMD_toolStripMenuItem_MultiEdit_Click"), (forms, dlg) =>
                {
                    // With one row, Down is disabled as well as Up.
                    Assert.False(Btn(dlg, "button_Down").Enabled);
                    Driver.Post(dlg, Btn(dlg, "button_Cancel").PerformClick);
                    return true;
                });
            }
        }

        /// <summary>A standard with nested items: an '@' item under the first paper speed, and the
        /// list record under a category record that the check box enables.</summary>
        [Fact]
        public void NestedEnumerationItemsAndCategoryRecordsKeepTheirPlaces()
        {
            // Fresh unloads the standard, so the edited XML written below is read when the window
            // opens.
            assStandard std = Fresh();
            string xml = File.ReadAllText(std.XMLPath);
            // Three exact text edits: the record count goes from 4 to 5, an '@grid' item is added
            // under 25 mm/s with the item count raised from 2 to 3, and a category record
            // "4$Mains==1" is inserted before record 4. Each edit must match the whitespace of the
            // sample XML exactly.
            File.WriteAllText(std.XMLPath, xml.Replace("Count=\"4\" DateTime", "Count=\"5\" DateTime")
                .Replace("Count=\"2\">\n        <Label>25 mm/s</Label>", "Count=\"3\">\n        <Label>25 mm/s</Label>\n        <Value>25</Value>\n        <Label>@grid</Label>")
                .Replace("<Record Index=\"4\"", "<Record Index=\"4$Mains==1\" Name=\"Checks\" Count=\"0\" />\n  <Record Index=\"4\""));
            // finally writes the original XML back and unloads, so later tests load the sample as
            // installed.
            try
            {
                using (AssistantMDI mdi = Driver.OpenStandard(Dir))
                {
                    Form child = mdi.ActiveMdiChild;
                    // Other values are added after the items and deleted by their own place.
                    Answer(() => ClickParam(2, 2), "10");
                    Answer(() => ClickParam(2, 3), "12.5");
                    ClickParam(2, 2);
                    // Deleting (2, 2) removes 10, the first Other value, which leaves 12.5 as the
                    // only Other value.
                    CmdCenter.RunCmd("CMD_toolStripMenuItem_Node_Delete_Click");
                    Assert.Equal(new[] { "25 mm/s", "50 mm/s", "12.5 mm/s", "Add Other..." },
                        Node(child, "treeView_GlobalParam", 2).Nodes.Cast<TreeNode>().Select(n => n.Text));
                    Assert.Equal(new[] { "12.5" }, ((assGlobalEnum)std.FindGlobalParam("Speed")).OtherList);

                    // The list record, with a result, goes gray with its category.
                    std.Records[4].Tests[0].UpdateReportValue(new[] { 0, 0, 0, 0 }, 60f);
                    ClickParam(0);
                    // Unchecking Mains greys the category and the list record nested under it at
                    // (0, 3, 0).
                    Assert.Equal(Color.DarkGray, Node(child, "treeView_Standard", 0, 3, 0).ForeColor);
                }
            }
            finally
            {
                File.WriteAllText(std.XMLPath, xml);
                std.Unload();
            }
        }

        /// <summary>A double run parameter is passed and logged as shown, in units of 1/10000: 1.13
        /// is 11300, though the nearest double lies just below 1.13.</summary>
        [Fact]
        public void RunParameterDialogPassesADoubleAsShown()
        {
            // The first test of the SECG5 sample has a NumericUpDown run parameter.
            assTest test = SampleLibrary.Open("JJG1041.SECG5").Records[0].Tests[0];
            // Only the NumericUpDown parameters are passed, so the panel holds exactly one
            // spinner.
            using (LocalParamDlg dlg = new LocalParamDlg(test, test.Params.Where(p => p is assNumUpDownParam).ToList()))
            {
                Driver.WhileModal(() => dlg.ShowDialog(), forms =>
                {
                    // 1.13 is set as a decimal, so the control holds the exact value shown.
                    Driver.Find<Panel>(dlg, "panel_Content").Controls.OfType<NumericUpDown>().Single().Value = 1.13m;
                    Driver.Post(dlg, Btn(dlg, "button_OK").PerformClick);
                    return true;
                });
                // GetValues gives the value in units of 1/10000, so 1.13 becomes 11300.
                Assert.Equal(new[] { 11300 }, dlg.GetValues());
            }
            // The log is read from the working directory; FileShare.ReadWrite lets it open while
            // another handle has it open for writing.
            using (FileStream log = new FileStream("CommandLog.txt", FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                Assert.Contains("EVT_LocalParamDlg_SetValues({11300})", new StreamReader(log).ReadToEnd());
        }

        [Fact]
        public void UserDataIsCleanedExportedAndImported()
        {
            // Fresh resets the standard before any user data is made.
            Fresh();
            string export = Path.Combine(SampleLibrary.Root, "export");
            using (AssistantMDI mdi = Driver.OpenStandard(Dir))
            {
                MDIChild child = (MDIChild)mdi.ActiveMdiChild;
                assStandard std = child.Standard;
                // Toggling the check box from its default makes the global parameter file differ
                // from the defaults, so it is exported.
                ClickParam(0);
                // One value for each of the first two tests; each test then has a user file.
                std.Records[0].Tests[0].UpdateReportValue(new[] { 0, 1 }, 1f);
                std.Records[1].Tests[0].UpdateReportValue(new[] { 1, 3 }, 4f);
                string message = null;
                // The export command takes the target folder and a name; the success box is found
                // by its caption and closed.
                Driver.WhileModal(() => CmdCenter.RunCmd("CMD_toolStripMenuItem_ExportUsrData_Click", export, "Forms_UsrData"), forms =>
                {
                    Form box = forms.FirstOrDefault(f => f.Text == "Export User Data Succeed");
                    if (box == null)
                        return false;
                    message = box.Text;
                    Driver.Post(box, box.Close);
                    return true;
                });
                string saved = Path.Combine(export, "Forms_UsrData", Dir);
                // The export holds a file for each test with values plus the global parameter
                // file, under the standard's folder name.
                Assert.Equal(new[] { "1.txt", "2.txt", "GlobalParameter" }, Directory.GetFiles(saved).Select(Path.GetFileName).OrderBy(n => n));

                // Clean Table cleans the selected test only, Clean All Tables every test.
                Select(0, 1);
                // Test (0, 1) is selected first, because Clean Table acts on the selected test.
                CmdCenter.RunCmd("CMD_toolStripMenuItem_CleanTable_Click");
                Assert.False(File.Exists(std.Records[1].Tests[0].GetUsrPath()));
                Assert.True(File.Exists(std.Records[0].Tests[0].GetUsrPath()));
                // The folded test's file is gone and its node reads 0 %, while the grid test's
                // file remains.
                Assert.Equal("2 - Folded...(0%)", Node(child, "treeView_Standard", 0, 1).Text);
                CmdCenter.RunCmd("CMD_toolStripMenuItem_CleanUsrData_Click");
                Assert.False(File.Exists(std.Records[0].Tests[0].GetUsrPath()));
                Assert.Equal("1 - Grid...(0%)", Node(child, "treeView_Standard", 0, 0).Text);
                CmdCenter.RunCmd("CMD_toolStripMenuItem_CleanGlobalParam_Click");
                // Cleaning the global parameters sets Mains back to its default, checked.
                Assert.True(((assGlobalCheckBox)std.FindGlobalParam("Mains")).CheckBox.Checked);

                // The import reads the folder that the export created.
                Driver.WhileModal(() => CmdCenter.RunCmd("CMD_toolStripMenuItem_ImportUsrData_Click", Path.Combine(export, "Forms_UsrData")), forms =>
                {
                    Form box = forms.FirstOrDefault(f => f.Text == "Import User Data Succeed");
                    if (box == null)
                        return false;
                    Driver.Post(box, box.Close);
                    return true;
                });
                Assert.False(((assGlobalCheckBox)std.FindGlobalParam("Mains")).CheckBox.Checked);
                Assert.Equal(4f, std.Records[1].Tests[0].SolveReportValue(-1, 1, 3).Value);
                // The grid test holds one value in its four cells, so it reads 25 %.
                Assert.Equal("1 - Grid...(25%)", Node(child, "treeView_Standard", 0, 0).Text);
                // Mains is off again after the import, so record (0, 2) is grey.
                Assert.Equal(Color.DarkGray, Node(child, "treeView_Standard", 0, 2).ForeColor);
            }
        }
    }
}
