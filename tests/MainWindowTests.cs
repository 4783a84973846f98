using System.Linq;
using System.Windows.Forms;
using UniStdAssist;
using Xunit;

namespace UniStdAssist.Tests
{
    public class MainWindowTests
    {
        static string[] Texts(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t).ToArray();
        }

        [Fact]
        public void MainWindowBuildsTheTRFTreeAndTheLibraryInEachGrouping()
        {
            Assert.NotNull(SampleLibrary.Manager);
            using (AssistantMDI mdi = new AssistantMDI())
            {
                TreeView trf = Driver.Find<TreeView>(mdi, "treeView_TRF");
                TreeView lib = Driver.Find<TreeView>(mdi, "treeView_Library");
                Assert.EndsWith("(1) ", Driver.Find<TabPage>(mdi, "tabPage_TRF").Text);
                Assert.EndsWith("(5) ", Driver.Find<TabPage>(mdi, "tabPage_Lib").Text);
                Assert.Same(SampleLibrary.Manager.TRF_list.Single(), trf.Nodes.Cast<TreeNode>().Single().Tag);

                // The standard paired with the TRF stays out of the library tree.
                Driver.Find<RadioButton>(mdi, "radioButton_LibAll").Checked = true;
                Assert.Equal(new[] { "Common mode rejection (CMRR3)[CMRR3]", "Common mode rejection (CMRR3+)[CMRR3+]",
                    "IEC 60601-2-25:2011[SECG4]", "JJG 1041-2008[SECG5]", "NIBP simulator check[BPA]" }, Texts(lib.Nodes));

                Driver.Find<RadioButton>(mdi, "radioButton_LibByDevice").Checked = true;
                Assert.Equal(new[] { "BPA", "CMRR3", "CMRR3+", "SECG4", "SECG5" }, Texts(lib.Nodes));
                Assert.Equal(new[] { "IEC 60601-2-25:2011[SECG4]" }, Texts(lib.Nodes.Cast<TreeNode>().Single(n => n.Text == "SECG4").Nodes));

                Driver.Find<RadioButton>(mdi, "radioButton_LibByStd").Checked = true;
                Assert.Equal(new[] { "Common mode rejection (CMRR3)", "Common mode rejection (CMRR3+)",
                    "IEC 60601-2-25:2011", "JJG 1041-2008", "NIBP simulator check" }, Texts(lib.Nodes));
                Assert.Equal(new[] { "BPA[NIBP simulator check]" }, Texts(lib.Nodes.Cast<TreeNode>().Single(n => n.Text == "NIBP simulator check").Nodes));
            }
        }
    }
}
