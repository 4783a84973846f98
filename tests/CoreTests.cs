/*
 * Checks the core model without windows: the library scan and how a TRF is paired with its
 * standard, reading a standard file that was cut short, how enumerated rows are expanded,
 * expression solving, and how global parameters and report values are saved. Most tests reopen a
 * sample standard from the shared SampleLibrary by its directory name. Unlisted writes a standard
 * into a new directory under the sample root and builds it outside the manager's lists. Tests that
 * write user data call a Clean method first or last, so the shared sample is not left changed for
 * the other tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UniStdAssist;
using Xunit;

namespace UniStdAssist.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Directory name of the standard most tests open. The first test shows it is named "YY
        /// 1139-2013" and bound to the SECG4 SDK.
        /// </summary>
        const string Sample = "YY1139.SECG4";

        [Fact]
        public void LibraryScanLoadsStandardsAndPairsTheTRF()
        {
            AssistantManager manager = SampleLibrary.Manager;
            assStandard std = manager.FindStandard(Sample);
            Assert.NotNull(std);
            Assert.Equal("YY 1139-2013", std.Name);
            Assert.Equal("SECG4", std.GetSDKName());

            // The TRF is looked up by its directory name. Single fails if the scan listed it twice
            // or not at all.
            assStandard trf = manager.TRF_list.Single(t => t.GetDirName() == "YY1139.TRF");
            Assert.True(trf.IsTRF);
            // Assert.Same requires the very object the manager returned for the standard, not an
            // equal copy, so the pairing is by instance.
            Assert.Same(std, trf.RefStandard.Single());
            Assert.True(std.WithTRF);
        }

        /// <summary>A standard read from the given text, kept outside the library.</summary>
        static assStandard Unlisted(string dirName, string xml)
        {
            // Directory.CreateDirectory returns the existing directory when there is one, so a
            // second call with the same name overwrites that Standard.xml.
            string path = Path.Combine(Directory.CreateDirectory(Path.Combine(SampleLibrary.Root, dirName)).FullName, "Standard.xml");
            File.WriteAllText(path, xml);
            return new assStandard(path, dirName, false, null, null, true);
        }

        [Fact]
        public void StandardCutShortIsReadAgainOnTheNextLoad()
        {
            // A copy of the sample that ends inside its second record.
            string xml = File.ReadAllText(SampleLibrary.Manager.FindStandard(Sample).XMLPath);
            // The cut keeps only the first ten characters of the tag that opens record 4.3. Load
            // must report the broken file by returning false; an exception would fail the test.
            assStandard std = Unlisted("Cut.SECG4", xml.Substring(0, xml.IndexOf("<Record Index=\"4.3") + 10));
            Assert.False(std.Load());

            // Once the file is whole, the next Load reads all of it.
            File.WriteAllText(std.XMLPath, xml);
            // Load runs again on the same object. The failed attempt must not leave state that
            // keeps the whole file from being read.
            Assert.True(std.Load());
            // Entries can be null, so only the non-null records are counted.
            Assert.Equal(4, std.Records.Count(r => r != null));
        }

        [Fact]
        public void ReportTableEnumKeepsItemsAfterAnExpandingGroup()
        {
            // Up and Down both expand Level; Full follows them.
            assStandard std = Unlisted("Expand", @"<Standard Name=""Expand"" Count=""0"">
  <GlobalParameter Count=""2"">
    <Param Type=""3"" VarName=""Level"" ValueType=""6"" Clothes=""0"" Title=""Level"" Postfix="""">
      <EnumerateArray Count=""2""> <Label>1 mV</Label> <Value>1</Value> <Label>2 mV</Label> <Value>2</Value> </EnumerateArray>
    </Param>
    <Param Type=""3"" VarName=""Rows"" ValueType=""6"" Clothes=""2"" Title=""Rows"" Postfix="""">
      <EnumerateArray Count=""4""> <Label>Zero</Label> <Value>0</Value> <Label>$Level up</Label> <Value>$Level</Value>
        <Label>$Level down</Label> <Value>$Level</Value> <Label>Full</Label> <Value>9</Value> </EnumerateArray>
    </Param>
  </GlobalParameter>
</Standard>");
            Assert.True(std.Load());
            var rows = ((assGlobalEnum)std.FindGlobalParam("Rows")).Enum.Enums;
            // Level has two labels, so each $Level row is repeated per label. The consecutive rows
            // run as one group: 1 mV up, 1 mV down, then 2 mV up, 2 mV down. The 4 rows become 6,
            // and Full must still come last.
            Assert.Equal(new[] { "Zero", "1 mV up", "1 mV down", "2 mV up", "2 mV down", "Full" }, rows.Select(kv => kv.Key));
        }

        [Fact]
        public void ExpressionsWithNegativePartsAreSolved()
        {
            // Strictly left to right: 2*(1-4) is 2*-3, then -6-1.
            Assert.Equal("-7", assStandard.SolveExpression("2*(1-4)-1"));
            assTest test = SampleLibrary.Open(Sample).Records[0].Tests[0];
            // 1-5-2 is -6 only when read left to right as (1-5)-2. Grouping from the right,
            // 1-(5-2), would give -2.
            Assert.Equal(-6, test.SolveDoubleExp("1-5-2", null));
            // TRF operands: a negative number, a group after an operator, three operands.
            Assert.Equal(-3f, test.solveTRFToken("(-3)"));
            // The inner (1+3) is solved first, giving 2*4 = 8.
            Assert.Equal(8f, test.solveTRFToken("(2*(1+3))"));
            Assert.Equal(-6f, test.solveTRFToken("(1-5-2)"));
        }

        [Fact]
        public void GlobalParametersAreSavedAndReadBack()
        {
            assStandard std = SampleLibrary.Open(Sample);
            // With no saved global file, Records[1] shows the default state, which is enabled.
            std.CleanGlobalParameter();
            Assert.True(std.Reload());
            Assert.True(std.Records[1].IsGlobalEnable());

            // Each Set call writes the global parameter file, which the next assert checks exists.
            std.SetGlobalCheckBox((assGlobalCheckBox)std.FindGlobalParam("PaperTest"), false);
            std.SetGlobalRadioBtn((assGlobalRadioBtn)std.FindGlobalParam("Mains"), 1);
            std.SetGlobalTextParam((assTextParam)std.FindGlobalParam("Operator"), 0, "Alice");
            Assert.True(File.Exists(std.GetGlobalParamPath()));

            // After Reload, every parameter is looked up again, so the asserts see the values read
            // from the file.
            Assert.True(std.Reload());
            Assert.False(((assCheckBoxParam)((assGlobalCheckBox)std.FindGlobalParam("PaperTest")).CheckBox).Checked);
            Assert.Equal(1, ((assGlobalRadioBtn)std.FindGlobalParam("Mains")).RadioBtn.Select);
            Assert.Equal("Alice", ((assTextParam)std.FindGlobalParam("Operator")).Variables[0]);
            // The paper speed record depends on the check box.
            Assert.False(std.Records[1].IsGlobalEnable());

            // Removes the saved file again so that later tests opening the sample start from the
            // defaults.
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
            // Every runtime variable the script asks for is answered at once with 10. That value
            // is what appears in the last prompt.
            test.OnVariableTrigger += rec => test.ContinueVariable(rec.Name, 10);
            test.OnPromptTrigger += (text, flags) => prompts.Add(text);
            test.OnExecuteEndTrigger += () => ended = true;

            // Column 1 of the report is the 1 mV amplitude.
            test.FillParamArray(-1, 1, -1, out KeyValuePair<int, object>[] paramArray);
            test.Execute(paramArray);
            Assert.Equal(new[] { "Settle 0", "Settle 1", "Trace height 10 mm" }, prompts);
            // Execute returns while the script waits for a continue, so the end event has not
            // fired yet.
            Assert.False(ended);
            test.ContinueExec();
            Assert.True(ended);

            // The operator enters the trace height as the run dialog's editor does.
            float height = float.Parse(prompts.Last().Split(' ')[2]);
            // The height is the third word of "Trace height 10 mm", which is 10. SolveOverflow
            // sets overflow and dev for that value under the pass check picked for these
            // parameters.
            test.SolvePassCheck(paramArray).SolveOverflow(paramArray, height, out bool overflow, out float dev);
            test.UpdateReportValue(paramArray.Select(kv => kv.Key).ToArray(), height, overflow, dev);
            Assert.True(test.IsPass());

            // 12.5 in place of 10 must turn the result into a failure.
            test.SolvePassCheck(paramArray).SolveOverflow(paramArray, 12.5f, out overflow, out dev);
            test.UpdateReportValue(paramArray.Select(kv => kv.Key).ToArray(), 12.5f, overflow, dev);
            Assert.False(test.IsPass());

            // The value is in the record's result file and reads back.
            Assert.True(File.Exists(test.GetUsrPath()));
            // Reload rebuilds the tests, so reread can only get its value from the result file.
            std.Reload();
            assTest reread = std.Records[0].Tests[0];
            Assert.Equal(12.5f, reread.SolveReportValue(-1, -1, 1).Value);
            reread.CleanReportValue();
        }
    }
}
