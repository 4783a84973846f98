/*
 * Tests the main MDI window against the sample library that SampleLibrary installs. One test
 * checks that startup fills the TRF and library trees, ignores a replay log it was not asked to
 * play, and regroups the library under each grouping radio button. The other test opens a TRF
 * stripped of its references beside an open standard, then opens a library standard from the tree.
 * Both tests drive the window through Driver and CmdCenter commands and pump messages before
 * reading controls. The second test changes the TRF object the manager shares and restores it in
 * finally, because later tests see the same object.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BriteLor;
using UniStdAssist;
using Xunit;

namespace UniStdAssist.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// Sorts the node texts alphabetically, so the assertions compare contents whatever order
        /// the tree adds its nodes in.
        /// </summary>
        static string[] Texts(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t).ToArray();
        }

        [Fact]
        public void MainWindowBuildsTheTRFTreeAndTheLibraryInEachGrouping()
        {
            // Reading Manager first runs SampleLibrary's static constructor, so the data folder is
            // redirected and the samples are installed before the window reads the library.
            Assert.NotNull(SampleLibrary.Manager);
            // Started without -replay: the command line cut where a replay argument would end
            // names a log of one command, which must not be played.
            string cwd = Environment.CurrentDirectory;
            // The fragment is a relative path, so the working directory moves to a scratch folder
            // under Root; the log file is then written inside the test's temporary tree. The old
            // directory is restored once the window has started.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(SampleLibrary.Root, "cwd")).FullName;
            // The fragment is the command-line text after the first ARGU_REPLAY.Length - 1
            // characters.
            string fragment = Environment.CommandLine.Substring(CmdCenter.ARGU_REPLAY.Length - 1);
            // The fragment's folder is created first, so WriteAllText can succeed even when the
            // fragment holds folder separators.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fragment)));
            // The log holds one command that would open an MDI child, so the empty MdiChildren
            // check below shows that the log was not played.
            File.WriteAllText(fragment, "CMD_AssistantMDI_NewMdiChild(NIBP.BPA)\n");
            using (AssistantMDI mdi = new AssistantMDI())
            {
                mdi.Show();
                // Pump lets the queued startup work run before the controls are inspected.
                Driver.Pump();
                Environment.CurrentDirectory = cwd;
                Assert.Empty(mdi.MdiChildren);
                TreeView trf = Driver.Find<TreeView>(mdi, "treeView_TRF");
                TreeView lib = Driver.Find<TreeView>(mdi, "treeView_Library");
                // The tab captions end with the count in parentheses and a trailing space: two
                // TRFs and five library standards here.
                Assert.EndsWith("(2) ", Driver.Find<TabPage>(mdi, "tabPage_TRF").Text);
                Assert.EndsWith("(5) ", Driver.Find<TabPage>(mdi, "tabPage_Lib").Text);
                // The TRF nodes carry the manager's TRF objects as their Tags, in the manager's
                // list order.
                Assert.Equal(SampleLibrary.Manager.TRF_list, trf.Nodes.Cast<TreeNode>().Select(n => n.Tag));

                // The standards paired with the TRFs stay out of the library tree.
                Driver.Find<RadioButton>(mdi, "radioButton_LibAll").Checked = true;
                // In the all view each node reads as the title followed by the device folder
                // suffix in brackets, sorted here by Texts.
                Assert.Equal(new[] { "Common mode rejection (CMRR3)[CMRR3]", "Common mode rejection (CMRR3+)[CMRR3+]",
                    "JJG 1041-2008[SECG5]", "NIBP simulator check[BPA]", "Report forms sample[CMRR3]" }, Texts(lib.Nodes));

                Driver.Find<RadioButton>(mdi, "radioButton_LibByDevice").Checked = true;
                // Grouped by device, the top nodes are the device names and their children are the
                // standards; SECG5 holds only the JJG standard.
                Assert.Equal(new[] { "BPA", "CMRR3", "CMRR3+", "SECG5" }, Texts(lib.Nodes));
                Assert.Equal(new[] { "JJG 1041-2008[SECG5]" }, Texts(lib.Nodes.Cast<TreeNode>().Single(n => n.Text == "SECG5").Nodes));

                Driver.Find<RadioButton>(mdi, "radioButton_LibByStd").Checked = true;
                Assert.Equal(new[] { "Common mode rejection (CMRR3)", "Common mode rejection (CMRR3+)",
                    "JJG 1041-2008", "NIBP simulator check", "Report forms sample" }, Texts(lib.Nodes));
                // Grouped by standard, the top nodes are the titles and each child reads
                // device[title].
                Assert.Equal(new[] { "BPA[NIBP simulator check]" }, Texts(lib.Nodes.Cast<TreeNode>().Single(n => n.Text == "NIBP simulator check").Nodes));
            }
        }

        [Fact]
        public void ATRFWithoutAssistantsOpensBesideAnAssistantAndLetsAnotherOpen()
        {
            // A TRF none of whose assistants is installed has no references.
            assStandard trf = SampleLibrary.Manager.FindTRF("IEC60601-2-25.TRF");
            // Both arrays are kept so that finally can put them back on the shared object.
            assStandard[] refs = trf.RefStandard;
            bool[] used = trf.RefStandardUsedArray;
            trf.RefStandard = null;
            trf.RefStandardUsedArray = null;
            try
            {
                // NIBP.BPA is opened first, so the TRF opens as a second child.
                using (AssistantMDI mdi = Driver.OpenStandard("NIBP.BPA"))
                {
                    CmdCenter.RunCmd("CMD_AssistantMDI_NewMdiChild", "IEC60601-2-25.TRF");
                    Driver.Pump();
                    TreeView lib = Driver.Find<TreeView>(mdi, "treeView_Library");
                    // The Forms.CMRR3 node is found by folder name rather than by a fixed index;
                    // its index is the one-level hierarchy path the click command takes.
                    int forms = lib.Nodes.Cast<TreeNode>().ToList().FindIndex(n => ((assStandard)n.Tag).GetDirName() == "Forms.CMRR3");
                    CmdCenter.RunCmd("CMD_MDI_treeView_Library_NodeMouseClick", new int[] { forms });
                    Driver.Pump();
                    // Three children are expected, sorted by folder name: the first standard, the
                    // TRF and the library standard that was clicked.
                    Assert.Equal(new[] { "Forms.CMRR3", "IEC60601-2-25.TRF", "NIBP.BPA" },
                        mdi.MdiChildren.Select(c => ((MDIChild)c).Standard.GetDirName()).OrderBy(d => d));
                }
            }
            finally
            {
                // Loaded without references, the TRF would stay so for the tests after this one.
                trf.Unload();
                // The references are restored after Unload, so the next load of the TRF sees them
                // again.
                trf.RefStandard = refs;
                trf.RefStandardUsedArray = used;
            }
        }
    }
}
