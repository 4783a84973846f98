/*
 * Drives the main and standard windows with the device SDKs connected. Most tests open a standard
 * with Driver.OpenStandard and select a record through the same command a tree click runs. They
 * then run the record's first test with Driver.RunTest and read the report value the run stored.
 * OpenTest clears that value first, so each assert reads only what the run wrote. Other tests
 * cover the tree colours after a connection change, the DLL copy an SDK keeps, the licence gate,
 * and the TRF reference toggle.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BriteLor;
using UniStdAssist;
using Xunit;
using ZedGraph;

namespace UniStdAssist.Tests
{
    public class DeviceTests
    {
        /// <summary>
        /// The int array holds 0 and the record index, which matches the Records[record] read
        /// below. Pump lets the child window handle the selection before its active test is read.
        /// </summary>
        static assTest OpenTest(AssistantMDI mdi, int record)
        {
            CmdCenter.RunCmd("EVT_treeView_Standard_AfterSelect", new int[] { 0, record });
            Driver.Pump();
            assTest test = ((MDIChild)mdi.ActiveMdiChild).Standard.Records[record].Tests[0];
            test.CleanReportValue();
            return test;
        }

        [Fact]
        public void ConnectedDevicesShowInTheTrees()
        {
            assDeviceSDK secg = DeviceSDKManager.Get().FindDeviceSDK("SECG4");
            // Reading SampleLibrary.Manager first makes the shared library load before any device
            // state is checked.
            Assert.NotNull(SampleLibrary.Manager);
            Assert.True(secg.IsConnected);
            Assert.Equal("SECG-SIM-0001", secg.DeviceInfo());
            // The main windows of earlier tests are gone; only this one is to hear the change.
            typeof(DeviceSDKManager).GetField("OnConnectChanged", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(DeviceSDKManager.Get(), null);
            using (AssistantMDI mdi = new AssistantMDI())
            {
                TreeView trf = Driver.Find<TreeView>(mdi, "treeView_TRF");
                // The nodes are emptied first, so the lookup below proves the trigger rebuilt the
                // tree.
                trf.Nodes.Clear();
                // A connection change rebuilds the trees.
                DeviceSDKManager.Get().TriggerConnectChanged(secg);
                // Device nodes sit under the first root node. Single requires exactly one
                // connected device there.
                TreeNode device = trf.Nodes[0].Nodes.Cast<TreeNode>().Single();
                Assert.Equal("SECG4[SECG-SIM-0001]", device.Text);
                Assert.Equal(Color.Blue, device.ForeColor);
                TreeView lib = Driver.Find<TreeView>(mdi, "treeView_Library");
                // Assert.All requires every root node of the library tree to be blue, not just the
                // device node.
                Assert.All(lib.Nodes.Cast<TreeNode>(), n => Assert.Equal(Color.Blue, n.ForeColor));
            }
        }

        [Fact]
        public void DeviceSDKKeepsItsCopyWhenTheSourceLibraryIsGone()
        {
            Assert.NotNull(SampleLibrary.Manager);
            // The copy an earlier start made; the library it came from is no longer there.
            string copy = Path.Combine(RscManager.Get().RscPath, "DLL", "Spare.dll");
            File.WriteAllText(copy, "library");
            // Nothing is ever created at this source path under the sample root.
            assDeviceSDK sdk = DeviceSDKManager.Get().RegisterSDK("Spare", Path.Combine(SampleLibrary.Root, "Spare", "Spare.dll"));
            DeviceSDKManager.Get().Remove(sdk);
            // After the SDK is removed, it still points at the copy, and the copy's contents are
            // unchanged. Registration must neither overwrite the copy nor delete it.
            Assert.Equal(copy, sdk.DllFile);
            Assert.Equal("library", File.ReadAllText(copy));
        }

        [Fact]
        public void TestRunFillsTheReportFromRoutineResults()
        {
            using (AssistantMDI mdi = Driver.OpenStandard("CMRR3.CMRR3"))
            {
                assTest test = OpenTest(mdi, 0);
                Assert.IsType<SDK_CMRR3>(test.Standard().SDK);
                string prompts = null;
                // The residual entered is sent to the device; 20 mV on 10 V gives 53.98 dB, below
                // the 60 dB pass limit.
                Driver.RunTest(1, 2, 20, run => prompts = Driver.Find<TextBox>(run, "textBox_Prompt").Text);
                assReportValue value = test.SolveReportValue(-1, -1, 0);
                // The last argument compares to 2 decimal places.
                Assert.Equal(53.98, value.Value, 2);
                Assert.True(value.Overflow);
                // The prompt text is captured on every step, so the last text seen is the one
                // checked.
                Assert.Contains("The residual is above 5 mV", prompts);
            }
        }

        [Fact]
        public void SECGRunDrawsTheStreamAndContinuesAfterTheCountDown()
        {
            using (AssistantMDI mdi = Driver.OpenStandard("YY1139.SECG4"))
            {
                assTest test = OpenTest(mdi, 2);
                int points = 0;
                Driver.RunTest(2, 2, 0, run =>
                {
                    Assert.IsType<TestRunDlgSECG>(run);
                    ZedGraphControl chart = run.Controls.Find("panel_Testing_Graph", true).Single().Controls.OfType<ZedGraphControl>().Single();
                    // The maximum over all steps is kept, because the curve may be cleared or
                    // redrawn during the run. Points are only required at some step.
                    points = System.Math.Max(points, chart.GraphPane.CurveList[0].NPts);
                });
                Assert.True(points > 0);
                // The amplitude read after the two-second count-down is the 2 mV that was set.
                assReportValue value = test.SolveReportValue(-1, -1, 1);
                // The float is compared exactly with the value set.
                Assert.Equal(2f, value.Value);
                Assert.False(value.Overflow);
            }
        }

        [Fact]
        public void RunParametersAreAskedForAndPassedToTheRoutines()
        {
            using (AssistantMDI mdi = Driver.OpenStandard("JJG1041.SECG5"))
            {
                assTest test = OpenTest(mdi, 0);
                string routines = null;
                // The run-parameter step puts 2.5 in the dialog's only numeric box and picks the
                // first combo item. Driver then presses OK.
                Driver.RunTest(2, 2, 0, run => routines = Driver.Find<TextBox>(run, "textBox_SDKRoutines").Text, local =>
                {
                    Panel content = Driver.Find<Panel>(local, "panel_Content");
                    content.Controls.OfType<NumericUpDown>().Single().Value = 2.5m;
                    content.Controls.OfType<ComboBox>().Single().SelectedIndex = 0;
                });
                // The entered 2.5 is passed to SetSineWave, and combo index 0 is passed to
                // ReadPeriod.
                Assert.Contains("SetSineWave(2.5, 1000)", routines);
                Assert.Contains("ReadPeriod(0)", routines);
                // The report value matches the 1000 passed as SetSineWave's second argument.
                Assert.Equal(1000f, test.SolveReportValue(-1, -1, 1).Value);
            }
        }

        [Fact]
        public void BPARunsItsRoutinesOnWorkerThreads()
        {
            using (AssistantMDI mdi = Driver.OpenStandard("NIBP.BPA"))
            {
                assTest test = OpenTest(mdi, 0);
                // SDK_BPA runs its routines on threads, and the run below must still finish within
                // WhileModal's timeout.
                Assert.True(test.Standard().SDK is SDK_BPA && test.Standard().SDK.UseThread);
                Driver.RunTest(3, 2, 0, run => Assert.IsType<TestRunDlgBPA>(run));
                // Column 2 of the report holds the stored result.
                Assert.Equal(150f, test.SolveReportValue(-1, -1, 2).Value);
            }
        }

        [Fact]
        public void LicenceGateRefusesAnUnlicensedTestAndAWrongKey()
        {
            using (AssistantMDI mdi = Driver.OpenStandard("IEC60601-2-25.SECG4"))
            {
                // The first record of a standard needs no licence; the second does.
                assTest test = ((MDIChild)mdi.ActiveMdiChild).Standard.Records[1].Tests[0];
                // The out argument receives the refusal reason, which is not checked.
                Assert.True(((MDIChild)mdi.ActiveMdiChild).Standard.Records[0].Tests[0].CheckoutLicense(out string reason));
                Assert.False(test.CheckoutLicense(out reason));
                string refusal = null;
                bool keyTried = false;
                // The first step finds the licence dialog, types the key and posts the click.
                // Posting lets the step return before the refusal box opens modally. Later steps
                // close the refusal box and note it, then close the dialog, and they end once the
                // refusal has been seen.
                Driver.WhileModal(() => CmdCenter.RunCmd("EVT_treeView_Standard_AfterSelect", new int[] { 0, 1 }), forms =>
                {
                    Form box = forms.FirstOrDefault(f => f.Text == "License Activation Failed!");
                    if (box != null)
                    {
                        refusal = box.Text;
                        box.Close();
                        return false;
                    }
                    Form dlg = forms.FirstOrDefault(f => f is AssistantLicenseDlg);
                    if (dlg == null)
                        return false;
                    if (!keyTried)
                    {
                        keyTried = true;
                        Driver.Find<TextBox>(dlg, "textBoxKey").Text = "0123-4567-89AB-CDEF";
                        Driver.Post(dlg, () => Driver.Find<Button>(dlg, "button_Active").PerformClick());
                        return false;
                    }
                    // A refused key leaves the dialog open.
                    dlg.Close();
                    return refusal != null;
                });
                // The key that was tried did not unlock the test.
                Assert.False(test.CheckoutLicense(out reason));
                // The unlicensed test shows no report.
                Assert.Empty(Driver.Find<Panel>(mdi.ActiveMdiChild, "panelReport").Controls);
            }
        }

        [Fact]
        public void TRFReferenceToggleWritesUnuseReference()
        {
            Assert.NotNull(SampleLibrary.Manager);
            using (AssistantMDI mdi = new AssistantMDI())
            {
                mdi.Show();
                Driver.Pump();
                assStandard trf = SampleLibrary.Manager.TRF_list.Single(t => t.GetDirName() == "YY1139.TRF");
                int node = SampleLibrary.Manager.TRF_list.IndexOf(trf);
                // The arguments are the TRF's index in TRF_list and reference 0. One click unticks
                // the reference and writes the unuse file.
                CmdCenter.RunCmd("CMD_MDI_treeView_TRF_NodeMouseClick", new int[] { node, 0 });
                Assert.False(trf.RefStandardUsedArray[0]);
                Assert.True(File.Exists(trf.GetUnuseRefPath()));
                trf.RefStandardUsedArray[0] = true;
                // The in-memory flag was set to true. ReadUnuseRefStd turning it back to false
                // proves the file holds the state.
                trf.ReadUnuseRefStd();
                Assert.False(trf.RefStandardUsedArray[0]);
                // A second click toggles the reference back to used.
                CmdCenter.RunCmd("CMD_MDI_treeView_TRF_NodeMouseClick", new int[] { node, 0 });
                Assert.True(trf.RefStandardUsedArray[0]);
            }
        }
    }
}
