using System.Collections.Generic;
using System.IO;
using System.Linq;
using UniStdAssist;
using Xunit;

namespace UniStdAssist.Tests
{
    public class CoreTests
    {
        const string Sample = "YY1139.SECG4";

        [Fact]
        public void LibraryScanLoadsStandardsAndPairsTheTRF()
        {
            AssistantManager manager = SampleLibrary.Manager;
            assStandard std = manager.FindStandard(Sample);
            Assert.NotNull(std);
            Assert.Equal("YY 1139-2013", std.Name);
            Assert.Equal("SECG4", std.GetSDKName());

            assStandard trf = manager.TRF_list.Single(t => t.GetDirName() == "YY1139.TRF");
            Assert.True(trf.IsTRF);
            Assert.Same(std, trf.RefStandard.Single());
            Assert.True(std.WithTRF);
        }

        [Fact]
        public void GlobalParametersAreSavedAndReadBack()
        {
            assStandard std = SampleLibrary.Open(Sample);
            std.CleanGlobalParameter();
            Assert.True(std.Reload());
            Assert.True(std.Records[1].IsGlobalEnable());

            std.SetGlobalCheckBox((assGlobalCheckBox)std.FindGlobalParam("PaperTest"), false);
            std.SetGlobalRadioBtn((assGlobalRadioBtn)std.FindGlobalParam("Mains"), 1);
            std.SetGlobalTextParam((assTextParam)std.FindGlobalParam("Operator"), 0, "Alice");
            Assert.True(File.Exists(std.GetGlobalParamPath()));

            Assert.True(std.Reload());
            Assert.False(((assCheckBoxParam)((assGlobalCheckBox)std.FindGlobalParam("PaperTest")).CheckBox).Checked);
            Assert.Equal(1, ((assGlobalRadioBtn)std.FindGlobalParam("Mains")).RadioBtn.Select);
            Assert.Equal("Alice", ((assTextParam)std.FindGlobalParam("Operator")).Variables[0]);
            // The paper speed record depends on the check box.
            Assert.False(std.Records[1].IsGlobalEnable());

            std.CleanGlobalParameter();
        }

        [Fact]
        public void TestScriptRunsThroughItsEventsIntoTheReport()
        {
            assStandard std = SampleLibrary.Open(Sample);
            assTest test = std.Records[0].Tests[0];
            test.CleanReportValue();
            var prompts = new List<string>();
            bool ended = false;
            test.OnVariableTrigger += rec => test.ContinueVariable(rec.Name, 10);
            test.OnPromptTrigger += (text, flags) => prompts.Add(text);
            test.OnExecuteEndTrigger += () => ended = true;

            // Column 1 of the report is the 1 mV amplitude.
            test.FillParamArray(-1, 1, -1, out KeyValuePair<int, object>[] paramArray);
            test.Execute(paramArray);
            Assert.Equal(new[] { "Settle 0", "Settle 1", "Trace height 10 mm" }, prompts);
            Assert.False(ended);
            test.ContinueExec();
            Assert.True(ended);

            // The operator enters the trace height as the run dialog's editor does.
            float height = float.Parse(prompts.Last().Split(' ')[2]);
            test.SolvePassCheck(paramArray).SolveOverflow(paramArray, height, out bool overflow, out float dev);
            test.UpdateReportValue(paramArray.Select(kv => kv.Key).ToArray(), height, overflow, dev);
            Assert.True(test.IsPass());

            test.SolvePassCheck(paramArray).SolveOverflow(paramArray, 12.5f, out overflow, out dev);
            test.UpdateReportValue(paramArray.Select(kv => kv.Key).ToArray(), 12.5f, overflow, dev);
            Assert.False(test.IsPass());

            // The value is in the record's result file and reads back.
            Assert.True(File.Exists(test.GetUsrPath()));
            std.Reload();
            assTest reread = std.Records[0].Tests[0];
            Assert.Equal(12.5f, reread.SolveReportValue(-1, -1, 1).Value);
            reread.CleanReportValue();
        }
    }
}
