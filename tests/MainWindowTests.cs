using System.Linq;
using System.Windows.Forms;
using UniStdAssist;
using Xunit;

namespace UniStdAssist.Tests
{
    public class MainWindowTests
    {
        static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        static string[] Texts(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        [Fact]
        public void MainWindowBuildsTheTRFTreeAndTheLibraryInEachGrouping()
        {
            Assert.NotNull(SampleLibrary.Manager);
            using (AssistantMDI mdi = new AssistantMDI())
            {
                TreeView trf = Find<TreeView>(mdi, "treeView_TRF");
                TreeView lib = Find<TreeView>(mdi, "treeView_Library");
                Assert.EndsWith("(1) ", Find<TabPage>(mdi, "tabPage_TRF").Text);
                Assert.EndsWith("(1) ", Find<TabPage>(mdi, "tabPage_Lib").Text);
                TreeNode trfNode = trf.Nodes.Cast<TreeNode>().Single();
                Assert.Same(SampleLibrary.Manager.TRF_list.Single(), trfNode.Tag);

                // The standard paired with the TRF stays out of the library tree.
                Find<RadioButton>(mdi, "radioButton_LibAll").Checked = true;
                Assert.Equal(new[] { "NIBP simulator check[BPA]" }, Texts(lib.Nodes));

                Find<RadioButton>(mdi, "radioButton_LibByDevice").Checked = true;
                Assert.Equal(new[] { "BPA" }, Texts(lib.Nodes));
                Assert.Equal(new[] { "NIBP simulator check[BPA]" }, Texts(lib.Nodes[0].Nodes));

                Find<RadioButton>(mdi, "radioButton_LibByStd").Checked = true;
                Assert.Equal(new[] { "NIBP simulator check" }, Texts(lib.Nodes));
                Assert.Equal(new[] { "BPA[NIBP simulator check]" }, Texts(lib.Nodes[0].Nodes));
            }
        }
    }
}
