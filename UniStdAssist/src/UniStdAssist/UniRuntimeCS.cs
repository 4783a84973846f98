/*
 * Defines the node types that make up a test's runtime script: routine calls, countdowns, alarms,
 * branches, loops, prompts, runtime variables, pass checks, table-ignore rules and hint diagrams.
 * Each constructor stores the owning node in Parent and sets a Type tag, which is the only thing
 * that tells some otherwise identical nodes apart. Nodes that produce text or values cast Parent
 * to assTest and pass their expression strings, with the caller's paramArray, to its SolveIntExp,
 * SolveDoubleExp, SolveStrExp and SolveLeadExp solvers. assPassCheck builds a display string and
 * resolves limits in GetContentStr, then resolves them again in SolveOverflow before calling the
 * static IsOverflow. assHintDiagram reuses assPassCheck's static condition test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Windows.Forms;
using ZedGraph;

namespace UniStdAssist
{
    /// <summary>
    /// A routine call holds an API name, its typed argument expressions, a return type and the
    /// ReturnValue flag. Execute passes all of these, together with the caller's parameter array,
    /// to the parent test's ExecuteAPI.
    /// </summary>
    public class assRoutineRun : assNodeBase
    {
        public string API;
        /// <summary>
        /// In ExecRoutineStr, the key of each pair selects which of the parent's solvers turns the
        /// string value into the value shown in the trace.
        /// </summary>
        public KeyValuePair<API_PARAM_TYPE, string>[] Arguments;
        public API_PARAM_TYPE RType;
        public bool ReturnValue;

        public assRoutineRun(assTest parent)
        {
            Parent = parent;
            Type = NODE_TYPE.NODE_ROUTINE;
        }
        /// <summary>
        /// The Parent must be an assTest.
        /// </summary>
        public bool Execute(KeyValuePair<int, object>[] paramArray)
        {
            return ((assTest)Parent).ExecuteAPI(API, Arguments, paramArray, RType, ReturnValue);
        }
        /// <summary>
        /// Builds a readable "API(a, b, ...)" trace of the call with the arguments evaluated. Type
        /// codes of 100 or more are always evaluated as int expressions.
        /// </summary>
        public string ExecRoutineStr(KeyValuePair<int, object>[] paramArray)
        {
            // Each argument is evaluated again here through the parent's solvers with the given
            // paramArray, so the trace shows resolved values rather than the raw expression text.
            string sRet = API + "(";
            if (Arguments != null)
            {
                for (int i = 0; i < Arguments.Length; i++)
                {
                    // This range test runs before the switch, so every key at or above
                    // PARAM_INT_ENUM is printed as an int and never reaches the cases below.
                    if (Arguments[i].Key >= API_PARAM_TYPE.PARAM_INT_ENUM)
                    {
                        int iVal = ((assTest)Parent).SolveIntExp(Arguments[i].Value, paramArray);
                        if (i > 0)
                            sRet += ", ";
                        sRet += iVal;
                        continue;
                    }
                    // A key that matches none of these cases adds nothing to the trace for that
                    // argument.
                    switch (Arguments[i].Key)
                    {
                        case API_PARAM_TYPE.PARAM_BOOL:
                            {
                                bool bVal = ((assTest)Parent).SolveBoolExp(Arguments[i].Value, paramArray);
                                if (i > 0)
                                    sRet += ", ";
                                sRet += bVal;
                                break;
                            }
                        case API_PARAM_TYPE.PARAM_FLOAT:
                        case API_PARAM_TYPE.PARAM_DOUBLE:
                            {
                                double dVal = ((assTest)Parent).SolveDoubleExp(Arguments[i].Value, paramArray);
                                if (i > 0)
                                    sRet += ", ";
                                sRet += dVal;
                                break;
                            }
                        case API_PARAM_TYPE.PARAM_INT:
                        case API_PARAM_TYPE.PARAM_UNSIGNED:
                            {
                                int iVal = ((assTest)Parent).SolveIntExp(Arguments[i].Value, paramArray);
                                if (i > 0)
                                    sRet += ", ";
                                sRet += iVal;
                                break;
                            }
                        // Strings are inserted without quotes. For example, API "SetMode" with an
                        // int argument 3 and a string argument AB gives "SetMode(3, AB)".
                        case API_PARAM_TYPE.PARAM_CHAR_PTR:
                            string sVal = ((assTest)Parent).SolveStrExp(Arguments[i].Value, paramArray);
                            if (i > 0)
                                sRet += ", ";
                            sRet += sVal;
                            break;
                    }
                }
            }
            sRet += ")";
            return sRet;
        }
    }

    /// <summary>
    /// Keeps Second as unparsed text. Nothing in this class reads or converts it.
    /// </summary>
    public class assCountDownRun : assNodeBase
    {
        public string Second;
        public assCountDownRun(assTest parent)
        {
            Parent = parent;
            Type = NODE_TYPE.NODE_COUNT_DOWN;
        }
    }
    /// <summary>
    /// Has the same shape as assCountDownRun. The two are told apart only by their Type tag,
    /// NODE_COUNT_ALARM here.
    /// </summary>
    public class assCountAlarmRun : assNodeBase
    {
        public string Second;
        public assCountAlarmRun(assTest parent)
        {
            Parent = parent;
            Type = NODE_TYPE.NODE_COUNT_ALARM;
        }
    }

    /// <summary>
    /// Holds a conditional branch as data: two operand strings, the comparison in Operand, and the
    /// node arrays for the true and false paths. Nothing in this class evaluates the comparison.
    /// </summary>
    public class assIFRun : assNodeBase
    {
        public string LeftValue;
        public string RightValue;
        public EnumBoolean_E Operand;
        public assNodeBase[] TrueSet;
        public assNodeBase[] FalseSet;
        public assIFRun(assTest parent)
        {
            Parent = parent;
            Type = NODE_TYPE.NODE_IF;
        }
    }
    /// <summary>
    /// Holds a parameter reference string and the nodes of a loop body. This class performs no
    /// iteration itself.
    /// </summary>
    public class assIterParamRun : assNodeBase
    {
        public string Param;
        public assNodeBase[] LoopSet;
        public assIterParamRun(assTest parent)
        {
            Parent = parent;
            Type = NODE_TYPE.NODE_ITER_PARAM;
        }
    }
    /// <summary>
    /// Holds the bounds of a counted loop: start, stop and step are kept as expression strings, and
    /// Operand is the comparison used against StopValue.
    /// </summary>
    public class assForLoopRun : assNodeBase
    {
        /// <summary>
        /// A holder for resolved int step and stop values. Nothing in this class creates or fills
        /// it.
        /// </summary>
        public class runMetaData
        {
            public int StepValue;
            public int StopValue;
        }

        public string StartValue;
        public string StopValue;
        public EnumBoolean_E Operand;
        public string StepValue;
        public assNodeBase[] LoopSet;
        public assForLoopRun(assTest parent)
        {
            Parent = parent;
            Type = NODE_TYPE.NODE_FOR_LOOP;
        }
    }

    /// <summary>
    /// A prompt node whose Text holds "%s" placeholders. GetContentStr fills them from Variables;
    /// MustContinue and TableValue are flags that are not read here.
    /// </summary>
    public class assPromptRun : assNodeBase
    {
        public string Text;
        public KeyValuePair<API_PARAM_TYPE, string>[] Variables;
        public bool MustContinue;
        public bool TableValue;
        public assPromptRun(assTest parent)
        {
            Parent = parent;
            Type = NODE_TYPE.NODE_PROMPT;
        }

        /// <summary>
        /// Works in two passes: first it evaluates every variable with the solver chosen by its
        /// key, then it splices the results into the segments of Text.
        /// </summary>
        public string GetContentStr(KeyValuePair<int, object>[] paramArray)
        {
            if (Variables == null)
                return Text;
            // Holds up to 16 placeholder values; more Variables than that would run past the
            // array.
            string[] outputs = new string[16];
            for (int i = 0; i < Variables.Length; i++)
            {
                // A key outside these four cases leaves outputs[i] null. Concatenating null adds
                // nothing, so that placeholder comes out empty.
                switch (Variables[i].Key)
                {
                    case API_PARAM_TYPE.PARAM_INT:
                        outputs[i] = ((assTest)Parent).SolveIntExp(Variables[i].Value, paramArray).ToString();
                        break;
                    case API_PARAM_TYPE.PARAM_DOUBLE:
                        // The "0.##" format keeps at most two decimals and drops trailing zeros.
                        // For example, 3.14159 gives "3.14", 2.5 gives "2.5" and 4.0 gives "4".
                        outputs[i] = ((assTest)Parent).SolveDoubleExp(Variables[i].Value, paramArray).ToString("0.##");
                        break;
                    case API_PARAM_TYPE.PARAM_CHAR_PTR:
                        outputs[i] = ((assTest)Parent).SolveStrExp(Variables[i].Value, paramArray);
                        break;
                    case API_PARAM_TYPE.LEAD_VALUE_TYPE:
                        outputs[i] = ((assTest)Parent).SolveLeadExp(Variables[i].Value, paramArray);
                        break;
                }
            }
            // Values fill the gaps between the non-empty segments, plus the tail when Text ends
            // with "%s". A leading "%s" has no segment of its own and so gets no value.
            string[] varSegs = Text.Split(new string[] { "%s" }, StringSplitOptions.RemoveEmptyEntries);
            // For example, "Set %s V then %s" splits into ["Set ", " V then "]. nVarNum is then 1,
            // plus 1 for the trailing "%s", which gives 2 values.
            int nVarNum = varSegs.Length - 1;
            if (Text.EndsWith("%s"))
                nVarNum++;
            // With fewer Variables than placeholders, the raw Text is returned with its "%s" still
            // in place. Extra Variables are evaluated but not used.
            if (Variables.Length >= nVarNum)
            {
                string output = "";
                for (int i = 0; i < varSegs.Length; i++)
                {
                    output += varSegs[i];
                    if (i < nVarNum)
                        output += outputs[i];
                }
                return output;
            }
            return Text;
        }
    }

    /// <summary>
    /// A runtime variable definition. MaxValue starts below MinValue (-9999 against 9999), which is
    /// the reverse of a valid range, and nothing in this class updates either one.
    /// </summary>
    public class assVariableRun : assParamBase
    {
        public string Prompt;   // 說明標題
        public string Title;    // 參數顯示標題
        public string Postfix;  // 後置單位
        public string API;      // 回傳值指定
        public double InitValue;    // 初始值
        public double MaxValue = -9999;   // 最大值
        public double MinValue = 9999;    // 最小值
        public assVariableRun(assTest parent)
        {
            Parent = parent;
            Type = NODE_TYPE.NODE_RUNTIME_VAR;
        }
    }

    /// <summary>
    /// A pass-check node. Content is a "%s" template filled from the Checks expressions, and
    /// MaxIdx, MinIdx, DeltaIdx and DefaultIdx each name the Checks slot that supplies that limit.
    /// Two optional conditions decide whether the check applies.
    /// </summary>
    public class assPassCheck : assNodeBase
    {
        public string Content;      // 內容格式
        public int MaxIdx;              // 最大值來源參考
        public int MinIdx;              // 最小值來源參考
        public int DeltaIdx;            // 誤差值來源參考
        public int DefaultIdx;          // 擬合值來源參考
        public bool IsMaxLess;          // 最大值不包含於範圍中
        public bool IsMinMore;          // 最小值不包含於範圍中
        public KeyValuePair<API_PARAM_TYPE, string>[] Checks;    // 變數
        public int CondIdx = -1;        // 執行條件
        public string CondValue;        // 條件值
        public int CondIdx2 = -1;       // 執行條件 2
        public string CondValue2;       // 條件值 2

        /// <summary>
        /// Any limit that resolves to exactly this value is treated as absent by SolveOverflow and
        /// IsOverflow.
        /// </summary>
        public const float UNSOLVED_LIMIT = -9.999F;
        public assPassCheck(assTest parent)
        {
            Parent = parent;
            Type = NODE_TYPE.NODE_PASS_CHECK;
            // -1 never equals a loop index, so no Checks slot feeds a limit until these indices
            // are configured.
            MaxIdx = -1;
            MinIdx = -1;
            DeltaIdx = -1;
            DefaultIdx = -1;
            CondIdx = -1;
            CondIdx2 = -1;
        }
        /// <summary>
        /// A negative index means there is no condition. A checkbox compares its state to "1". Any
        /// other parameter's int key is compared by "&lt;n", "&gt;n" or plain equality, and
        /// int.Parse throws on text that is not a number.
        /// </summary>
        public static bool sSolveCondition(int nCond, string sCond, assTest test, KeyValuePair<int, object>[] paramArray)
        {
            if(nCond < 0)
                return true;
            // nCond indexes both test.Params and paramArray, so paramArray must line up entry for
            // entry with the test's Params.
            if (test.Params[nCond].Type == NODE_TYPE.NODE_CHECK_BOX)
            {
                assCheckBoxParam objCheckBox = (assCheckBoxParam)test.Params[nCond];
                // Any text other than exactly "1", such as "0" or "true", expects the box to be
                // unchecked.
                bool bExpect = (sCond == "1");
                return (objCheckBox.Checked == bExpect);
            }
            else
            {
                // The key of the paramArray entry is the value compared here. For example, with
                // key 2, "<3" is true, ">3" is false and "2" is true.
                int nParamVal = paramArray[nCond].Key;
                int nCondVal;
                // sCond must be non-empty whenever nCond is 0 or more, because its first character
                // is read here.
                if (sCond[0] == '<')
                {
                    nCondVal = int.Parse(sCond.Substring(1));
                    return nParamVal < nCondVal;
                }
                if (sCond[0] == '>')
                {
                    nCondVal = int.Parse(sCond.Substring(1));
                    return nParamVal > nCondVal;
                }
                nCondVal = int.Parse(sCond);
                return nParamVal == nCondVal;
            }
        }
        public bool SolveCondition(KeyValuePair<int, object>[] paramArray)
        {
            assTest test = (assTest)Parent;
            // Both conditions must hold; an unset one counts as true.
            return sSolveCondition(CondIdx, CondValue, test, paramArray) && sSolveCondition(CondIdx2, CondValue2, test, paramArray);
        }
        /// <summary>
        /// Returns the filled-in text and reports the resolved limits and the two boundary flags
        /// through the out parameters, so a caller gets both from one pass.
        /// </summary>
        public string GetContentStr(KeyValuePair<int, object>[] paramArray, out float pMax, out float pMin
            , out float pDelta, out float pDefault, out bool pMaxLess, out bool pMinMore)
        {
            // Every limit starts as UNSOLVED_LIMIT (no limit), and the delta starts at 0.
            pMax = UNSOLVED_LIMIT;
            pMin = UNSOLVED_LIMIT;
            pDelta = 0;
            pDefault = UNSOLVED_LIMIT;
            pMaxLess = false;
            pMinMore = false;
            if (Checks == null)
                return Content;

            string[] outputs = new string[16];
            for (int i = 0; i < Checks.Length; i++)
            {
                // Only the INT and DOUBLE cases can set limits. String and lead slots only
                // contribute text.
                switch (Checks[i].Key)
                {
                    case API_PARAM_TYPE.PARAM_INT:
                        int iVal = ((assTest)Parent).SolveIntExp(Checks[i].Value, paramArray);
                        // The index checks form an else-if chain, so one check slot feeds at most
                        // one limit, in the order max, min, delta, default.
                        if (MaxIdx == i)
                            pMax = iVal;
                        else if (MinIdx == i)
                            pMin = iVal;
                        else if (DeltaIdx == i)
                            pDelta = iVal;
                        else if (DefaultIdx == i)
                            pDefault = iVal;
                        outputs[i] = iVal.ToString();
                        break;
                    case API_PARAM_TYPE.PARAM_DOUBLE:
                        double dVal = ((assTest)Parent).SolveDoubleExp(Checks[i].Value, paramArray);
                        // A double equal to -9.999 is an unfilled reference, so it is shown as a
                        // prompt and never assigned to a limit.
                        if (dVal == -9.999)
                        {
                            outputs[i] = "?(Please fill the ref value)";
                            break;
                        }
                        if (MaxIdx == i)
                            pMax = (float)dVal;
                        else if (MinIdx == i)
                            pMin = (float)dVal;
                        else if (DeltaIdx == i)
                            pDelta = (float)dVal;
                        else if (DefaultIdx == i)
                            pDefault = (float)dVal;
                        outputs[i] = dVal.ToString("0.##");
                        break;
                    case API_PARAM_TYPE.PARAM_CHAR_PTR:
                        outputs[i] = ((assTest)Parent).SolveStrExp(Checks[i].Value, paramArray);
                        break;
                    case API_PARAM_TYPE.LEAD_VALUE_TYPE:
                        outputs[i] = ((assTest)Parent).SolveLeadExp(Checks[i].Value, paramArray);
                        break;
                }
            }
            // The flags are copied only after the null check on Checks. When Checks is null, both
            // are reported as false even if IsMaxLess or IsMinMore is set.
            pMaxLess = IsMaxLess;
            pMinMore = IsMinMore;
            // Uses the same splitting rule as assPromptRun.GetContentStr, so a leading "%s" gets
            // no value.
            string[] varSegs = Content.Split(new string[] { "%s" }, StringSplitOptions.RemoveEmptyEntries);
            int nVarNum = varSegs.Length - 1;
            if (Content.EndsWith("%s"))
                nVarNum++;
            // The placeholders are substituted only when there are enough checks for them;
            // otherwise Content is returned unchanged.
            if (Checks.Length >= nVarNum)
            {
                string output = "";
                for (int i = 0; i < varSegs.Length; i++)
                {
                    output += varSegs[i];
                    if (i < nVarNum)
                        output += outputs[i];
                }
                return output;
            }
            return Content;
        }
        /// <summary>
        /// Resolves the limits again without formatting and tests fValue. Values equal to
        /// UNSOLVED_LIMIT are skipped, so that limit stays open.
        /// </summary>
        public void SolveOverflow(KeyValuePair<int, object>[] paramArray, float fValue, out bool bOverflow, out float pDelta)
        {
            bOverflow = false;
            pDelta = 0;
            if (Checks == null)
                return;
            // Only max, min and delta are resolved here; DefaultIdx is not read.
            float _max = UNSOLVED_LIMIT;
            float _min = UNSOLVED_LIMIT;
            for (int i = 0; i < Checks.Length; i++)
            {
                // Slots that are neither INT nor DOUBLE keep UNSOLVED_LIMIT and so are skipped by
                // the test below.
                float valueCandidate = UNSOLVED_LIMIT;
                if (API_PARAM_TYPE.PARAM_INT == Checks[i].Key)
                    valueCandidate = ((assTest)Parent).SolveIntExp(Checks[i].Value, paramArray);
                else if (API_PARAM_TYPE.PARAM_DOUBLE == Checks[i].Key)
                    valueCandidate = (float)((assTest)Parent).SolveDoubleExp(Checks[i].Value, paramArray);
                if (valueCandidate != UNSOLVED_LIMIT)
                {
                    if (MaxIdx == i)
                        _max = valueCandidate;
                    else if (MinIdx == i)
                        _min = valueCandidate;
                    else if (DeltaIdx == i)
                        pDelta = valueCandidate;
                }
            }
            // pDelta is only handed back to the caller; it plays no part in the overflow decision.
            bOverflow = IsOverflow(fValue, _max, _min, IsMaxLess, IsMinMore);
        }
        /// <summary>
        /// 上下限檢查 function
        /// </summary>
        /// <param name="fValue">檢測數值</param>
        /// <param name="_max">上限值</param>
        /// <param name="_min">下限值</param>
        /// <param name="_IsMaxLess">上限值不包含</param>
        /// <param name="_IsMinMore">下限值不包含</param>
        /// <returns>是否檢測超過限制</returns>
        public static bool IsOverflow(float fValue, float _max, float _min, bool _IsMaxLess, bool _IsMinMore)
        {
            // This method is static and depends only on its arguments, so the limits from
            // GetContentStr can be passed in directly.
            bool bOverflow = false;
            // When max is less than min, the pair is read as two allowed discrete values. For
            // example, with max 1 and min 5, only 1 or 5 pass.
            if (_max != UNSOLVED_LIMIT && _min != UNSOLVED_LIMIT && _max < _min)
            {
                if (fValue != _max && fValue != _min)
                    bOverflow = true;
            }
            else
            {
                // For example, with max 10 and _IsMaxLess set, 10 overflows but 9.9 passes;
                // without the flag, 10 passes.
                if (_max != UNSOLVED_LIMIT)
                {
                    // A limit that is still unsolved is not checked. The flags make the boundary
                    // value itself out of range.
                    if (fValue > _max || (_IsMaxLess && fValue == _max))
                        bOverflow = true;
                }
                // Once the upper limit has failed, the lower test is skipped. For example, with
                // min 0 and _IsMinMore set, 0 overflows.
                if (bOverflow == false && _min != UNSOLVED_LIMIT)
                {
                    if (fValue < _min || (_IsMinMore && fValue == _min))
                        bOverflow = true;
                }
            }
            return bOverflow;
        }
    }

    /// <summary>
    /// Decides whether a table cell is excluded by testing its row and column indices against two
    /// conditions, each with its own comparison operand.
    /// </summary>
    public class assIgnoreTable : assNodeBase
    {
        public EnumBoolean_E CondRowIdx;
        public string CondRow;
        public EnumBoolean_E CondColIdx;
        public string CondCol;
        public assIgnoreTable(assTest parent)
        {
            Parent = parent;
            Type = NODE_TYPE.NODE_IGNORE_TABLE;
        }
        /// <summary>
        /// Both the row test and the column test must match for the cell to be ignored.
        /// </summary>
        public bool MatchCondition(int row, int col)
        {
            // The row index is compared with CondRow using CondRowIdx, and the column index with
            // CondCol using CondColIdx. For example, a greater-than row test with "2" and a column
            // test with "$" ignores only the matching cells from row 3 onward.
            if (matchBoolean(row, col, CondRowIdx, CondRow) && matchBoolean(col, row, CondColIdx, CondCol))
                return true;
            return false;
        }
        private bool matchBoolean(int value, int opposite, EnumBoolean_E operand, string condi)
        {
            int i32condi;
            // A condition starting with "$" compares against the other coordinate, for example
            // "row == col" for the diagonal.
            if (condi[0] == '$')
                i32condi = opposite;
            else
                i32condi = int.Parse(condi);
            bool bAss = false;
            // When SolveBoolResult returns false, the condition counts as unmatched whatever bAss
            // holds, so the cell is not ignored.
            if (assRecord.SolveBoolResult(operand, (decimal)value, (decimal)i32condi, ref bAss))
                return bAss;
            return false;
        }
    }

    /// <summary>
    /// A hint diagram that is shown under the same two-condition rule as assPassCheck, reusing its
    /// static sSolveCondition. An index of -1 leaves a condition unset.
    /// </summary>
    public class assHintDiagram : assNodeBase
    {
        public string File;
        public int CondIdx = -1;        // 執行條件
        public string CondValue;        // 條件值
        public int CondIdx2 = -1;       // 執行條件 2
        public string CondValue2;       // 條件值 2

        public assHintDiagram(assTest parent)
        {
            Parent = parent;
            Type = NODE_TYPE.NODE_HINT_DIAGRAM;
            CondIdx = -1;
            CondIdx2 = -1;
        }
        public bool SolveCondition(KeyValuePair<int, object>[] paramArray)
        {
            assTest test = (assTest)Parent;
            // Both conditions must hold, and an unset one (index below 0) counts as true.
            return assPassCheck.sSolveCondition(CondIdx, CondValue, test, paramArray) && assPassCheck.sSolveCondition(CondIdx2, CondValue2, test, paramArray);
        }
        public string SolveDiagramPath()
        {
            // File is taken as relative to the standard's diagram folder. If File is rooted,
            // Path.Combine returns File unchanged.
            return Path.Combine(((assTest)Parent).Standard().GetDiagramPath(), File);
        }
    }
}
