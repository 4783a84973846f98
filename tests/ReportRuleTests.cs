/*
 * Builds a small standard in XML text and loads it as an assStandard from its own folder beside a
 * copy of the sample SECG4.dll. One record holds three amplitude tests, the third a linked retest;
 * the other record has a report tabbed by a check-box parameter. Values are entered through
 * FillParamArray and UpdateReportValue, one amplitude column at a time, and then completion
 * percentages and pass results are checked. Each Load call rewrites the folder and clears stored
 * values, so every test starts from a standard with no values.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UniStdAssist;
using Xunit;

namespace UniStdAssist.Tests
{
    public class ReportRuleTests
    {
        /// <summary>
        /// An enumeration parameter with three amplitudes, 0.5, 1 and 2 mV; its items are the
        /// report columns, so column 0 is 0.5 mV.
        /// </summary>
        const string Amp = @"<Param Type=""3"" VarName=""Amp"" ValueType=""6"" Clothes=""2"" Title=""Amplitude"" Postfix=""mV"">
            <EnumerateArray Count=""3""> <Label>0.5 mV</Label> <Value>0.5</Value> <Label>1 mV</Label> <Value>1</Value> <Label>2 mV</Label> <Value>2</Value> </EnumerateArray> </Param>";

        static string Check(string condition)
        {
            // Each check's limits are 90 % and 110 % of the amplitude, e.g. 0.9 and 1.1 mV at 1
            // mV. An empty condition gives ConditionIndex -1; any other condition sets index 1
            // with the given value.
            return @"<ReportItem Type=""20"" Content=""Between %s and %s mV"" Min=""0"" Max=""1"" ConditionIndex=""" + (condition == "" ? "-1" : "1") + @""" ConditionValue=""" + condition + @""">
              <VariableArray Count=""2""> <Type>6</Type> <Express>$Amp*0.9</Express> <Type>6</Type> <Express>$Amp*1.1</Express> </VariableArray> </ReportItem>";
        }

        static string Test(string name, string param, string report)
        {
            // Wraps a parameter block and a report in a Test element with empty texts and no runs.
            return @"<Test Name=""" + name + @""" Description="""" Sequence="""" PassCriterion="""">" + param + @"<Run Count=""0"" />" + report + "</Test>";
        }

        static string AmpTest(string name)
        {
            // The amplitude is the only parameter and serves as the report column, with no tab or
            // row parameter and one unconditioned check.
            return Test(name, @"<Parameter Count=""1"">" + Amp + "</Parameter>",
                @"<Report TabParamIdx=""-1"" RowParamIdx=""-1"" ColParamIdx=""0"" Count=""1"">" + Check("") + "</Report>");
        }

        // A retest linked by ")", and a report tabbed by a check box with pass checks for the
        // first two amplitudes only.
        static readonly string Records = @"
  <Record Index=""1"" Name=""Linked"" Count=""3"">"
            + AmpTest("Sine")
            + AmpTest("Square")
            + AmpTest("Square (repeat)")
            + @"</Record>
  <Record Index=""2"" Name=""Paper"" Count=""1"">"
            + Test("Paper", @"<Parameter Count=""2""><Param Type=""1"" VarName=""Paper"" Text=""On paper"" Checked=""TRUE"" />" + Amp + "</Parameter>",
                @"<Report TabParamIdx=""0"" RowParamIdx=""-1"" ColParamIdx=""1"" Count=""2"">" + Check("0") + Check("1") + "</Report>")
            + @"</Record>
</Standard>";

        /// <summary>The records above with the given global parameters, loaded from their own folder
        /// with no values entered.</summary>
        static assStandard Load(params string[] globals)
        {
            // The copy overwrites, so every test can call Load on the same folder.
            string dir = Directory.CreateDirectory(Path.Combine(SampleLibrary.Root, "rules", "Rules.SECG4")).FullName;
            File.Copy(Path.Combine(SampleLibrary.CloudLib, "Assistant", "ECG", "YY1139.SECG4", "SECG4.dll"), Path.Combine(dir, "SECG4.dll"), true);
            // The Standard Count of 2 matches the two Record elements in Records, and the
            // GlobalParameter Count is the number of globals passed in.
            File.WriteAllText(Path.Combine(dir, "Rules.xml"), @"<?xml version=""1.0"" encoding=""utf-8""?>
<Standard Name=""Rules"" Count=""2"" DateTime=""2026-01-10 10:00:00"" ReleaseNote="""">
  <GlobalParameter Count=""" + globals.Length + @""">" + string.Join(" ", globals) + "</GlobalParameter>" + Records);
            assStandard std = new assStandard(Path.Combine(dir, "Rules.xml"), "Rules", false, null, null);
            // Load must succeed before CleanReportValue runs.
            Assert.True(std.Load());
            // Drops any values left in this folder by an earlier test.
            std.CleanReportValue();
            return std;
        }

        static assReportValue Enter(assTest test, int col, float value, bool overflow = false)
        {
            // With tab and row at -1, FillParamArray gives the parameter index pairs for column
            // col, and only their keys go on as indexes. For example, col 2 is the 2 mV amplitude.
            test.FillParamArray(-1, col, -1, out KeyValuePair<int, object>[] paramArray);
            return test.UpdateReportValue(paramArray.Select(kv => kv.Key).ToArray(), value, overflow);
        }

        [Fact]
        public void TextParametersWithTextAroundOrWithoutAPlaceholderLoad()
        {
            // Lead has a %s placeholder with its default in parentheses and text around it; Note
            // is fixed text with no placeholder.
            assStandard std = Load(@"<Param Type=""5"" VarName=""Lead"" ValueType=""8"" Title=""Lead"" Postfix="""" Content=""Lead %s(II) only"" />",
                @"<Param Type=""5"" VarName=""Note"" ValueType=""8"" Title=""Note"" Postfix="""" Content=""No cable"" />");
            // The placeholder %s(II) becomes its default II, and the text around it stays.
            Assert.Equal("Lead II only", ((assTextParam)std.FindGlobalParam("Lead")).GetContentStr());
            // Fixed text has nothing to fill in, so the TRF shows it as passed.
            Assert.Equal("No cable", std.EvalTRF("$Note"));
            Assert.False(std.EvalTRF_ResultFail());
        }

        [Fact]
        public void LinkedRetestReplacesThePartlyDoneTestInTheRecord()
        {
            // Sine gets all three amplitudes and Square only the first (33 %); the retest then
            // gets all three.
            assRecord record = Load().Records[0];
            Enter(record.Tests[0], 0, 0.5f);
            Enter(record.Tests[0], 1, 1f);
            Enter(record.Tests[0], 2, 2f);
            Enter(record.Tests[1], 0, 0.5f);
            Enter(record.Tests[2], 0, 0.5f);
            Enter(record.Tests[2], 1, 1f);
            Enter(record.Tests[2], 2, 2f);
            // The retest's 100 % takes the place of the square's 33 %: (100 + 100) / 2.
            Assert.Equal(100, record.CompletePercent());
            Assert.True(record.IsPass());

            // A partly done retest still excuses the partly done test before it.
            Enter(record.Tests[2], 2, (float)assTest.UNSOLVED_REFERENCE);
            // After one retest value becomes unsolved, the retest is 2 of 3, about 67 %. It still
            // replaces the square, so (100 + 67) / 2 is about 83.
            Assert.Equal(83, record.CompletePercent());
            Assert.True(record.IsPass());
        }

        [Fact]
        public void ReportTabbedByACheckBoxJudgesItsValues()
        {
            // The check box is parameter 0 and tabs the report; the amplitude is parameter 1 and
            // gives the columns.
            assTest test = Load().Records[1].Tests[0];
            // Column 1 is 1 mV, and 1 lies within the 0.9 to 1.1 mV check for that amplitude.
            Enter(test, 1, 1f);
            Assert.True(test.IsPass());
            // Column 2 (2 mV) gets 3 with the overflow flag set, and that alone fails the test.
            assReportValue value = Enter(test, 2, 3f, true);
            Assert.False(test.IsPass());
            // No pass check covers the third amplitude, so its value is no reference for the others.
            test.FillParamArray(-1, 2, -1, out KeyValuePair<int, object>[] paramArray);
            // SyncRefPass gives false for the value entered at the third amplitude.
            Assert.False(test.SyncRefPass(paramArray, value));
        }
    }
}
