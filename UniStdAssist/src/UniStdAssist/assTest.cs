/*
 * Models one test of a record: it resolves small parameter expressions, keeps measured report
 * values and texts mirrored to a per-test text file, runs the test's run-node tree as a resumable
 * interpreter and renders report-format strings. FillParamArray turns a report cell into an array
 * parallel to Params, which the Solve and solve methods read. The Update, Sync and Clean methods
 * change the stored lists and rewrite or delete the file. Execute pushes run arrays on a stack
 * whose depth indexes four 16-slot arrays; a run that waits on the host pauses until a Continue
 * call resumes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using BriteLor;


namespace UniStdAssist
{
    /// <summary>
    /// A test node whose Parent is its assRecord, with Index as its position among the record's
    /// tests, which GetAltinative and GetUsrPath rely on. Params, every parameter array passed
    /// around, and the Report's TabIdx, RowIdx, ColIdx and ListParams share one indexing: slot n of
    /// an array belongs to Params[n].
    /// </summary>
    public class assTest : assNodeBase
    {
        /// <summary>
        /// The cast holds because the constructor stores the record as Parent; Standard,
        /// SolveTitle, license checkout and the value-file path all reach the record through here.
        /// </summary>
        public assRecord Record() { return (assRecord)Parent; }
        /// <summary>
        /// Bit values combined into the int passed to OnPromptTrigger; only PROMPT_CONTINUE_BUTTON
        /// decides whether the prompt pauses execution.
        /// </summary>
        [Flags]
        public enum TEST_PROMPT_FLAG { PROMPT_CONTINUE_BUTTON = 1, PROMPT_EDIT_PARAM = 2 }
        public const string DEFAULT_DESCRIPTION = "Descprition";
        public const string DEFAULT_SEQUENCE = "Sequence";
        public const string DEFAULT_PASS = "Pass Criterion";

        /// <summary>
        /// Marker for a value the SolveDoubleExp family could not solve, and the default Delta
        /// meaning "no delta". Report values are floats, so comparisons cast it to float first. The
        /// report-format evaluator uses UNSOLVED_VALUE (-9999) instead, and the two markers are not
        /// interchangeable.
        /// </summary>
        public const double UNSOLVED_REFERENCE = -9.999;

        public string Name { get; protected set; }
        public int Index { get; protected set; }
        /// <summary>
        /// Name of a global parameter gating this test, together with EnableParamIdx and EnableOp;
        /// all three come from the condition InitEnableParam strips off the raw name. Null or empty
        /// means the test is enabled whenever its record is.
        /// </summary>
        public string EnableParam { get; protected set; }
        public int EnableParamIdx { get; protected set; }
        public EnumBoolean_E EnableOp { get; protected set; }

        public string Descript;
        public string Sequence;
        public string PassCriterion;
        public string Diagram;

        /// <summary>
        /// Parameter definitions; every KeyValuePair&lt;int, object&gt; parameter array has one
        /// slot per entry here, holding the enumeration index (or -1) as key and the resolved value
        /// as value.
        /// </summary>
        public assParamBase[] Params;
        /// <summary>
        /// Run nodes executed by Execute and scanned by SolveTestScope to decide how much of the
        /// report table one execution fills.
        /// </summary>
        public assNodeBase[] Runs;
        public assReport Report;

        /// <summary>
        /// Both lists stay null until the first value or text is stored or read from the file, so
        /// every reader checks for null; changes made through the Update and Sync methods are
        /// written back to the value file.
        /// </summary>
        public List<assReportValue> ReportValueList;
        public List<assReportText> ReportTextList;

        public assStandard Standard() { return Record().Standard(); }

        /// <summary>
        /// InitEnableParam returns the display name with the enable condition removed and hands
        /// back its parts; the decimal index is truncated toward zero by the int cast.
        /// </summary>
        public assTest(string name, assRecord record, int index)
        {
            Type = NODE_TYPE.NODE_TEST;
            Parent = record;
            Index = index;

            string enPrm;
            decimal enPrmIdx;
            EnumBoolean_E enOp;
            Name = assRecord.InitEnableParam(name, out enPrm, out enPrmIdx, out enOp);

            EnableParam = enPrm;
            EnableParamIdx = (int)enPrmIdx;            
            EnableOp = enOp;
        }

        /// <summary>
        /// A name only tells tests apart when the record holds more than one; SolveTitle applies
        /// the same test.
        /// </summary>
        public bool IsNameMeaningful() { return (Record().Tests.Length > 1); }
        /// <summary>
        /// True once at least one measured value is stored; text entries do not count.
        /// </summary>
        public bool WithResult() { return (ReportValueList != null && ReportValueList.Count > 0); }

        /// <summary>
        /// The record's own enable state is checked first, so a disabled record disables every test
        /// in it whatever this test's condition says; only then does the standard evaluate the
        /// test's own global parameter condition.
        /// </summary>
        public bool IsGlobalEnable()
        {
            if (!Record().IsGlobalEnable())
                return false;

            return ((EnableParam == null || EnableParam.Length <= 0) || Standard().CheckGlobalEnable(EnableParam, EnableParamIdx, EnableOp));
        }        

        /// <summary>
        /// Ratio of stored values plus texts to the report's cell count in whole percent, or -1
        /// with no report or no cells. Integer division truncates: 7 entries in a 12-cell table
        /// give 700 / 12 = 58. Texts are counted too, so the sum can exceed the cell count, and the
        /// result is capped at 100.
        /// </summary>
        public int CompletePercent()
        {
            if (Report == null)
                return -1;

            int nTotal = Report.GetTableCellNum();
            if (nTotal == 0)
                return -1;

            int nDone = 0;

            if (ReportValueList != null)
                nDone += ReportValueList.Count;

            if (ReportTextList != null)
                nDone += ReportTextList.Count;

            int rVal = (nDone * 100) / nTotal;

            if (rVal > 100)
                rVal = 100;

            return rVal;
        }

        /// <summary>
        /// A test counts as an alternative when its name holds a '('. GetAltinative looks only at
        /// the test right after this one, found through Index + 1, so Index must equal this test's
        /// position in the record's Tests array.
        /// </summary>
        public bool IsAltinative() { return (Name.Contains('(')); }
        public assTest GetAltinative()
        {
            int nIdx = Index + 1;
            assRecord record = Record();
            if (record.Tests.Length <= nIdx)
                return null;

            if (record.Tests[nIdx].IsAltinative())
                return record.Tests[nIdx];

            return null;
        }

        /// <summary>
        /// Builds the heading from the record's index and name, e.g. record 3 named Voltage gives
        /// "3 - Voltage"; the test name is appended after two spaces only when the record has
        /// several tests.
        /// </summary>
        public string SolveTitle()
        {
            assRecord record = Record();
            string sTitle = record.Index + " - " + record.Name;
            if (Record().Tests.Length > 1)
                sTitle = sTitle + "  " + Name;

            return sTitle;
        }

        /// <summary>
        /// Out-of-range indexes, negative ones included, give null instead of throwing.
        /// </summary>
        public assParamBase SolveParam(int index)
        {
            if (index < 0 || index >= Params.Length)
                return null;

            return Params[index];
        }

        /// <summary>
        /// Pass checks and hint diagrams come from the report for the given parameter array;
        /// without a report both helpers give null.
        /// </summary>
        public assPassCheck SolvePassCheck(KeyValuePair<int,object>[] paramArray)
        {
            if (Report == null)
                return null;

            return Report.SolvePassCheck(paramArray);
        }

        public assHintDiagram SolveHintDiagram(KeyValuePair<int, object>[] paramArray)
        {
            if (Report == null)
                return null;

            return Report.SolveHintDiagram(paramArray);
        }

        /// <summary>
        /// Which record is exempt from checkout depends on the standard: when it defines
        /// NoLicenseRecord only that record is exempt, otherwise the first entry of Records is.
        /// Every other record asks the standard, which fills sErrMsg; on exemption sErrMsg stays
        /// null and true is returned.
        /// </summary>
        public bool CheckoutLicense(out string sErrMsg)
        {
            sErrMsg = null;

            if (Standard().NoLicenseRecord != null)
            {
                if (Record() == Standard().NoLicenseRecord) // NoLicenseRecord doesn't need to checkout
                    return true;
            }
            else if (Record() == Standard().Records[0]) // System Record doesn't need to checkout
            {
                return true;
            }

            return Standard().CheckoutLicense(out sErrMsg);
        }

        /// <summary>
        /// Builds the parameter array for one report cell. Slots at the report's tab, row and
        /// column parameter indexes take nTab, nRow and nCol as enumeration index; if two of those
        /// indexes coincide, tab wins over row and row over column. Report must be set, and any
        /// slot that receives an index must hold an assEnumerateParam.
        /// </summary>
        public void FillParamArray(int nRow, int nCol, int nTab, out KeyValuePair<int, object>[] resultArray)
        {
            resultArray = new KeyValuePair<int, object>[Params.Length];

            int nUnitCloth = -1;
            int nUnitCurr = 0;
            string sUnitExp = "";

            for (int nLoop = 0; nLoop < Params.Length; nLoop++)
            {
                int nEnumIdx = -1;
                if (nLoop == Report.TabIdx)
                    nEnumIdx = nTab;
                else if (nLoop == Report.RowIdx)
                    nEnumIdx = nRow;
                else if (nLoop == Report.ColIdx)
                    nEnumIdx = nCol;

                // An ENUM_CLOTH_INDEX_PRE enumeration with no axis of its own copies the key of
                // the slot before it, so both move together; nLoop > 0 guarantees that slot
                // exists. _advIterParam applies the same rule while iterating.
                if (nEnumIdx == -1 && nLoop > 0 && (Params[nLoop].Type == NODE_TYPE.NODE_ENUMERATION) &&
                    (((assEnumerateParam)Params[nLoop]).Clothes == assEnumerateParam.EnumClothes_E.ENUM_CLOTH_INDEX_PRE))
                {
                    nEnumIdx = resultArray[nLoop - 1].Key;
                }

                object value = null;

                if (-1 != nEnumIdx)
                {
                    // A null GetVoidValue means the option's Value text is an expression, not a
                    // literal. Only its slot, index and text are recorded here, a later such slot
                    // overwriting an earlier one, because the expression may refer to slots not
                    // filled yet.
                    if ((value = ((assEnumerateParam)Params[nLoop]).GetVoidValue(nEnumIdx)) == null)
                    {
                        nUnitCloth = nLoop;
                        nUnitCurr = nEnumIdx;
                        sUnitExp = ((assEnumerateParam)Params[nLoop]).Enums[nEnumIdx].Value;
                    }
                }
                else if ((Params[nLoop].Type == NODE_TYPE.NODE_ENUMERATION) && (((assEnumerateParam)Params[nLoop]).Enums.Length == 1))
                {
                    // An enumeration with a single option has only one possible value, so it is
                    // filled even though no axis selects it; its key stays -1.
                    value = ((assEnumerateParam)Params[nLoop]).GetVoidValue(0);
                }

                // Slots that are neither selected by an axis nor single-option get key -1 and a
                // null value.
                resultArray[nLoop] = new KeyValuePair<int, object>(nEnumIdx, value);
            }

            if (nUnitCloth >= 0)
            {
                // The deferred expression is solved against the completed array; an unsolved
                // result becomes 0 and is boxed as a double, keeping the option index as key.
                double dResult = SolveDoubleExp(sUnitExp, resultArray);
                if (UNSOLVED_REFERENCE == dResult)
                    dResult = 0;

                resultArray[nUnitCloth] = new KeyValuePair<int, object>(nUnitCurr, dResult);
            }
        }

        /// <summary>
        /// Splits "Name(a,b,c)" into the plain name plus tab, row and column, or "Name(a,b)" into
        /// row and column, each part solved by SolveIntExp so it may use loop counters or
        /// parameters. "Gain(1,2,3)" returns "Gain" with nTab 1, nRow 2, nCol 3. A name without '('
        /// or starting with it comes back whole, and any other part count leaves all three at -1.
        /// </summary>
        public string SolveParamName(string sName, KeyValuePair<int, object>[] paramArray,out int nTab, out int nRow, out int nCol)
        {
            nTab = -1;
            nRow = -1;
            nCol = -1;
            int csIdx = sName.IndexOf('(');
            if (csIdx <= 0)
                return sName;

            string[] nmSubArray = sName.Substring(csIdx + 1).Split(new string[] { ",", ")" }, StringSplitOptions.RemoveEmptyEntries);
            if (nmSubArray.Length == 3)
            {
                nTab = SolveIntExp(nmSubArray[0], paramArray);
                nRow = SolveIntExp(nmSubArray[1], paramArray);
                nCol = SolveIntExp(nmSubArray[2], paramArray);
            }
            else if (nmSubArray.Length == 2)
            {
                nRow = SolveIntExp(nmSubArray[0], paramArray);
                nCol = SolveIntExp(nmSubArray[1], paramArray);
            }

            return sName.Substring(0, csIdx);
        }

        /// <summary>
        /// Evaluates at most one operator: it looks for '/', then '*', '+' and '-', splits at the
        /// first occurrence of the first kind found and resolves each side as a single token, so a
        /// further operator on either side is not evaluated. A '-' at position 0 is not an operator
        /// because the index must be above 0. Division is integer division: literal "7/2" gives 3.
        /// </summary>
        public int SolveIntExp(string exp, KeyValuePair<int,object>[] paramArray)
        {
            int idx;
            if (0 < (idx = exp.IndexOf('/')))
            {                
                int operand1 = solveIntToken(exp.Substring(0, idx), paramArray);
                int operand2 = solveIntToken(exp.Substring(idx + 1), paramArray);
                return operand1 / operand2;
            }
            else if (0 < (idx = exp.IndexOf('*')))
            {
                // Multiplication goes through doubles so fractional literals work; adding 0.5
                // before truncation rounds "3*1.5" = 4.5 up to 5.
                double operand1 = solveDoubleToken(exp.Substring(0, idx), paramArray);
                double operand2 = solveDoubleToken(exp.Substring(idx + 1), paramArray);
                return (int)(operand1 * operand2 + 0.5);
            }
            else if (0 < (idx = exp.IndexOf('+')))
            {
                int operand1 = solveIntToken(exp.Substring(0, idx), paramArray);
                int operand2 = solveIntToken(exp.Substring(idx + 1), paramArray);
                return operand1 + operand2;
            }
            else if (0 < (idx = exp.IndexOf('-')))
            {
                int operand1 = solveIntToken(exp.Substring(0, idx), paramArray);
                int operand2 = solveIntToken(exp.Substring(idx + 1), paramArray);
                return operand1 - operand2;
            }
            else
                return solveIntToken(exp, paramArray);
        }

        /// <summary>
        /// Resolves one integer operand, trying in order the "$i" loop counter, a runtime variable
        /// marked with '#', a local parameter whose name occurs in the token, a global parameter
        /// when the token starts with '$', and finally a plain integer literal. Anything left
        /// unparsed becomes 0.
        /// </summary>
        int solveIntToken(string token, KeyValuePair<int, object>[] paramArray)
        {            
            // $i is the counter of the innermost run level, and only when that level is a
            // for-loop; iteration runs and plain sets give 0. It reads the execution stack, so it
            // has a meaning only while execution is in progress.
            if (token == "$i")
            {
                int nCurr = 0;
                if (_execLoopRunNode[_execRunArrayStack.Count - 1] != null && _execLoopRunNode[_execRunArrayStack.Count - 1].Type == NODE_TYPE.NODE_FOR_LOOP)
                    nCurr = _execLoopCurr[_execRunArrayStack.Count - 1];

                return nCurr;
            }

            if(_execVariableList != null)
            {
                // A variable matches when its name occurs right after a '#' past the first
                // character of the token, e.g. "#Temp" for a variable named Temp; only the first
                // occurrence of each name is checked, and the float value is truncated, not
                // rounded.
                foreach (var kv in _execVariableList)
                {
                    int nFound = token.IndexOf(kv.Key);
                    if (nFound > 0 && token[nFound - 1] == '#') // Runtime variable
                        return (int)kv.Value;
                }
            }

            // Local parameters match by substring: the first Params entry whose name occurs
            // anywhere in the token is used, so order matters when one name contains another.
            // Double and float values round half up; PARAM_INT and every type from PARAM_INT_ENUM
            // upward must be a boxed int; any other type gives 0.
            for (int nLoop = 0; nLoop < Params.Length; nLoop++)
            {
                if (token.Contains(Params[nLoop].Name))
                {
                    if (API_PARAM_TYPE.PARAM_DOUBLE == Params[nLoop].ValueType)
                        return (int)((double)paramArray[nLoop].Value + 0.5);
                    else if (API_PARAM_TYPE.PARAM_INT == Params[nLoop].ValueType || (API_PARAM_TYPE.PARAM_INT_ENUM <= Params[nLoop].ValueType))
                        return (int)paramArray[nLoop].Value;
                    else if (API_PARAM_TYPE.PARAM_FLOAT == Params[nLoop].ValueType)
                        return (int)((float)paramArray[nLoop].Value + 0.5);
                    else
                        return 0;
                }
            }

            // Global parameters: a text parameter or radio button substitutes its text for the
            // token, which then goes on to the integer parse below; a table parameter is read at
            // the cell given in parentheses, its unsolved marker becoming 0.
            if (token[0] == '$')
            {
                int nTab, nRow, nCol;
                string sParam = SolveParamName(token.Substring(1), paramArray, out nTab, out nRow, out nCol);

                assParamBase pr = Standard().FindGlobalParam(sParam);
                if (pr != null)
                {
                    if (pr.Type == NODE_TYPE.NODE_TEXT)
                    {
                        assTextParam te = (assTextParam)pr;
                        if (te.Variables[0] != null && te.Variables[0].Length > 0)
                            token = te.Variables[0];
                    }
                    else if (pr.Type == NODE_TYPE.NODE_RADIO_BUTTON)
                    {
                        assGlobalRadioBtn rd = (assGlobalRadioBtn)pr;

                        token = rd.RadioBtn.Btns[rd.RadioBtn.Select].Value;
                    }
                    else if (pr.Type == NODE_TYPE.NODE_TABLE)
                    {
                        float val = ((assTableParam)pr).GetValue(nTab, nRow, nCol);
                        if (val == (float)UNSOLVED_REFERENCE)
                            return 0;

                        return (int)(val + 0.5f);
                    }
                }
            }

            // Int32.Parse accepts no fractions, so a token like "2.5" ends up as 0, not 2.
            try
            {
                return Int32.Parse(token);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Evaluates a double expression of any length by reducing it step by step: with more than
        /// two operands it rewrites part of the text as a number and recurses, with two or one it
        /// evaluates a single operator or token. The split only counts operands; the operators are
        /// located again below.
        /// </summary>
        public double SolveDoubleExp(string exp, KeyValuePair<int, object>[] paramArray)
        {
            string[] result = exp.Split(new string[] { "/", "*", "+", "-", "%" }, StringSplitOptions.RemoveEmptyEntries);
            // Split drops the empty piece before a leading '-', so the sign is put back on the
            // first operand: "-$a+$b" gives "-$a" and "$b".
            if (exp[0] == '-')
                result[0] = "-" + result[0];

            int idx;
            if (result.Length > 2)
            {
                string sSolving = "";

                int nParenStart;
                // Each parenthesized group is solved on its own and replaced by its number, text
                // between groups is copied unchanged, and the rebuilt string is solved again. For
                // "($a+$b)*$c-1" with a=1, b=2, c=3 the group gives 3, the rest is appended, and
                // "3*$c-1" then gives 8. Each '(' is paired with the next ')' after it.
                if (0 <= (nParenStart = exp.IndexOf('(')))
                {
                    int nParenCurrEnd = 0;
                    int nLastParenEnd = 0;

                    do
                    {
                        if((nParenCurrEnd = exp.IndexOf(')', nParenStart + 1)) < 0)
                            return UNSOLVED_REFERENCE;

                        string s = exp.Substring(nParenStart + 1, nParenCurrEnd - nParenStart - 1);

                        // Text before a group that starts with '$' is a parameter name whose
                        // parentheses hold cell arguments, such as "$Tbl(1,2,3)"; the whole
                        // reference becomes one token instead of its arguments being solved as
                        // arithmetic.
                        if (nParenStart != nLastParenEnd)
                        {
                            if (exp[nLastParenEnd] == '$')
                                s = exp.Substring(nLastParenEnd, nParenCurrEnd - nLastParenEnd + 1);
                            else
                                sSolving = sSolving + exp.Substring(nLastParenEnd, nParenStart - nLastParenEnd);
                        }

                        if (s[0] == '$' && s.EndsWith(")"))
                            sSolving = sSolving + solveDoubleToken(s, paramArray).ToString();
                        else
                            sSolving = sSolving + SolveDoubleExp(s, paramArray).ToString();

                        // The loop goes on while another '(' follows; IndexOf returns -1 when none
                        // is left, which is less than the previous start and ends it.
                        nLastParenEnd = nParenCurrEnd + 1;
                    }
                    while (nParenStart <= (nParenStart = exp.IndexOf('(', nLastParenEnd)));
                    if (nLastParenEnd < exp.Length - 1)
                        sSolving = sSolving + exp.Substring(nLastParenEnd);
                }
                else // like $1+$2*$3 etc
                {
                    // Without parentheses the first two operands and the operator between them are
                    // cut off, solved and put back as a number, so evaluation runs strictly left
                    // to right with no precedence. For "$a+$b*$c" with a=1, b=2, c=3 the front
                    // "$a+$b" gives 3 and "3*$c" gives 9, not 7.
                    int nFrontSec = exp.IndexOf(result[1], result[0].Length);
                    nFrontSec += result[1].Length;
                    string sFront = exp.Substring(0, nFrontSec);

                    sSolving = SolveDoubleExp(sFront, paramArray).ToString();
                    sSolving = sSolving + exp.Substring(nFrontSec);
                }

                return SolveDoubleExp(sSolving, paramArray);
            }

            // Two operands: operators are tried in the order / * + - %, so the first kind present
            // decides the split. Division, multiplication, addition and subtraction pass
            // UNSOLVED_REFERENCE on, and division by 0 gives it as well.
            if (0 < (idx = exp.IndexOf('/')))
            {
                double operand1 = solveDoubleToken(exp.Substring(0, idx), paramArray);
                double operand2 = solveDoubleToken(exp.Substring(idx + 1), paramArray);

                if (operand1 == UNSOLVED_REFERENCE || operand2 == UNSOLVED_REFERENCE || operand2 == 0)
                    return UNSOLVED_REFERENCE;

                return operand1 / operand2;
            }
            if (0 < (idx = exp.IndexOf('*')))
            {
                double operand1 = solveDoubleToken(exp.Substring(0, idx), paramArray);
                double operand2 = solveDoubleToken(exp.Substring(idx + 1), paramArray);

                if (operand1 == UNSOLVED_REFERENCE || operand2 == UNSOLVED_REFERENCE)
                    return UNSOLVED_REFERENCE;

                return operand1 * operand2;
            }
            if (0 < (idx = exp.IndexOf('+')))
            {
                double operand1 = solveDoubleToken(exp.Substring(0, idx), paramArray);
                double operand2 = solveDoubleToken(exp.Substring(idx + 1), paramArray);

                if (operand1 == UNSOLVED_REFERENCE || operand2 == UNSOLVED_REFERENCE)
                    return UNSOLVED_REFERENCE;

                return operand1 + operand2;
            }
            // The search starts at index 1 so that a leading minus sign is not taken as
            // subtraction.
            if (0 < (idx = exp.IndexOf('-', 1)))
            {
                double operand1 = solveDoubleToken(exp.Substring(0, idx), paramArray);
                double operand2 = solveDoubleToken(exp.Substring(idx + 1), paramArray);

                if (operand1 == UNSOLVED_REFERENCE || operand2 == UNSOLVED_REFERENCE)
                    return UNSOLVED_REFERENCE;

                return operand1 - operand2;
            }
            // Modulo resolves both sides as integers through solveIntToken before taking the
            // remainder.
            if (0 < (idx = exp.IndexOf('%')))
            {
                int operand1 = solveIntToken(exp.Substring(0, idx), paramArray);
                int operand2 = solveIntToken(exp.Substring(idx + 1), paramArray);

                return operand1 % operand2;
            }

            return solveDoubleToken(exp, paramArray);
        }

        /// <summary>
        /// Resolves one double operand in this order: "$i", a '#' runtime variable, a local
        /// parameter reference, a global '$' parameter and a plain number; an unparsable token
        /// gives 0, not the unsolved marker. Unlike solveIntToken, a local parameter matches only
        /// when its name starts at index 1, and the character in front of it chooses what is read.
        /// </summary>
        double solveDoubleToken(string token, KeyValuePair<int, object>[] paramArray)
        {
            if(token == "$i")
            {
                double nCurr = 0;
                if (_execLoopRunNode[_execRunArrayStack.Count - 1] != null && _execLoopRunNode[_execRunArrayStack.Count - 1].Type == NODE_TYPE.NODE_FOR_LOOP)
                    nCurr = (double)_execLoopCurr[_execRunArrayStack.Count - 1];

                return nCurr;
            }

            if (_execVariableList != null)
            {
                foreach (var kv in _execVariableList)
                {
                    int nFound = token.IndexOf(kv.Key);
                    if (nFound > 0 && token[nFound - 1] == '#') // Runtime variable
                        return kv.Value;
                }
            }

            if (paramArray != null)
            {
                int nIdx;

                for (int nLoop = 0; nLoop < Params.Length; nLoop++)
                {
                    if(1 == (nIdx = token.IndexOf(Params[nLoop].Name)))
                    {
                        // '$' reads the parameter's current value from the array; the value must
                        // be boxed as the type its ValueType names for the unboxing casts to
                        // succeed.
                        if(token[nIdx-1] == '$') // local parameter value
                        {
                            if (API_PARAM_TYPE.PARAM_DOUBLE == Params[nLoop].ValueType)
                                return (double)paramArray[nLoop].Value;
                            else if (API_PARAM_TYPE.PARAM_INT == Params[nLoop].ValueType)
                                return (int)paramArray[nLoop].Value;
                            else if (API_PARAM_TYPE.PARAM_FLOAT == Params[nLoop].ValueType)
                                return (float)paramArray[nLoop].Value;
                            else
                                return 0;
                        }
                        else if(token[nIdx-1] == '#') // cell value
                        {
                            // '#' reads a stored report value: the current enumeration indexes are
                            // copied, the slot before each ENUM_CLOTH_INDEX_PRE enumeration up to
                            // this one is reset to 0, and this parameter's own index comes from an
                            // optional ":n" suffix. For "#Slope:2" the Slope slot is set to 2
                            // before the lookup.
                            int[] paramIdxArray = new int[paramArray.Length];
                            for(int nLoopA = 0; nLoopA < paramArray.Length; nLoopA++)
                                paramIdxArray[nLoopA] = paramArray[nLoopA].Key;

                            // Before reading out report value that, here need to pay attention to the existing of
                            // enumeration parameter like Slope or Interval.  At this example, the head cell of each enum
                            // parameter is not the beginning of report row, so we need to check and simulate the index to
                            // correspond to the beginning of the report row
                            // And we use the index offset of ':' to resolve it.
                            for (int nLoopB = nLoop; nLoopB > 0; nLoopB--)
                            {
                                if (Params[nLoopB].Type == NODE_TYPE.NODE_ENUMERATION &&
                                    ((assEnumerateParam)Params[nLoopB]).Clothes == assEnumerateParam.EnumClothes_E.ENUM_CLOTH_INDEX_PRE)
                                {
                                    paramIdxArray[nLoopB - 1] = 0;
                                }
                            }

                            int nIndexOffset = token.IndexOf(':');
                            if (nIndexOffset > 0)
                            {
                                string sIdx = token.Substring(nIndexOffset + 1);
                                paramIdxArray[nLoop] = System.Convert.ToInt32(sIdx);
                            }
                            else
                            {
                                paramIdxArray[nLoop] = 0;
                            }

                            assReportValue rv = SolveReportValue(paramIdxArray);
                            if (rv != null)
                                return rv.Value;
                            else
                            {
                                // With an explicit ":n" index a missing value is unsolved; without
                                // one the first option's text is parsed as the fallback described
                                // below.
                                if (nIndexOffset > 0)
                                    return UNSOLVED_REFERENCE;

                                // In case of parameter like Interval(60Hz), whose report head is static (60Hz) and
                                // report values are distributed in columns (60Hz), if no correspond report value 
                                // is found, the first enumeration value is taken instead.
                                try
                                {
                                    return double.Parse(((assEnumerateParam)Params[nLoop]).Enums[0].Value);
                                }
                                catch
                                {
                                    return UNSOLVED_REFERENCE;
                                }
                            }
                        }
                        else if(token[nIdx - 1] == '@')
                        {
                            // '@' gives the parameter's enumeration index, the key of its slot,
                            // e.g. 2 when the third option is selected.
                            return paramArray[nLoop].Key;
                        }
                    }
                }
            }

            // Same global lookup as in solveIntToken, except that a table value is returned
            // unrounded.
            if (token[0] == '$')
            {
                int nTab, nRow, nCol;
                string sParam = SolveParamName(token.Substring(1), paramArray, out nTab, out nRow, out nCol);

                assParamBase pr = Standard().FindGlobalParam(sParam);
                if (pr != null)
                {
                    if (pr.Type == NODE_TYPE.NODE_TEXT)
                    {
                        assTextParam te = (assTextParam)pr;
                        if(te.Variables[0] != null && te.Variables[0].Length > 0)
                            token = te.Variables[0];
                    }
                    else if(pr.Type == NODE_TYPE.NODE_RADIO_BUTTON)
                    {
                        assGlobalRadioBtn rd = (assGlobalRadioBtn)pr;

                        token = rd.RadioBtn.Btns[rd.RadioBtn.Select].Value;
                    }
                    else if (pr.Type == NODE_TYPE.NODE_TABLE)
                    {
                        float val = ((assTableParam)pr).GetValue(nTab, nRow, nCol);
                        if (val == (float)UNSOLVED_REFERENCE)
                            return 0;

                        return val;
                    }
                }
            }

            // A token that is not a number, an unmatched name included, yields 0 rather than
            // UNSOLVED_REFERENCE.
            double result = 0;
            try
            {                
                result = Double.Parse(token);
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// A '!' anywhere negates whatever follows it, and text before the '!' is ignored:
        /// "x!$Flag" is the negation of "$Flag".
        /// </summary>
        public bool SolveBoolExp(string exp, KeyValuePair<int, object>[] paramArray)
        {
            int nNot;
            if (0 <= (nNot = exp.IndexOf('!')))
            {
                return (!solveBoolToken(exp.Substring(nNot + 1), paramArray));
            }
            else
                return solveBoolToken(exp, paramArray);
        }

        /// <summary>
        /// The first parameter whose name occurs in the token decides: a PARAM_BOOL slot gives its
        /// boxed bool, any other type gives false. With no parameter match the token is true only
        /// if it contains "TRUE".
        /// </summary>
        bool solveBoolToken(string token, KeyValuePair<int, object>[] paramArray)
        {
            for (int nLoop = 0; nLoop < Params.Length; nLoop++)
            {
                if (token.Contains(Params[nLoop].Name))
                {
                    if (Params[nLoop].ValueType == API_PARAM_TYPE.PARAM_BOOL)
                        return (bool)paramArray[nLoop].Value;
                    else
                        return false;
                }
            }

            return token.Contains("TRUE");  // For those implicit BOOL value, such as ITR.YPP=FALSE
        }

        public string SolveStrExp(string exp, KeyValuePair<int, object>[] paramArray)
        {
            return solveStrToken(exp, paramArray);
        }

        /// <summary>
        /// Only '$' tokens are looked up: the first matching parameter of string type returns its
        /// value and an enumeration returns the Key of its selected option, while a match of
        /// another type is passed over. A '$' token with no usable match gives an empty string; any
        /// other token comes back unchanged.
        /// </summary>
        string solveStrToken(string token, KeyValuePair<int, object>[] paramArray)
        {
            if ('$' == token[0])
            {
                for (int nLoop = 0; nLoop < Params.Length; nLoop++)
                {
                    if (token.Contains(Params[nLoop].Name))
                    {
                        if (API_PARAM_TYPE.PARAM_CHAR_PTR == Params[nLoop].ValueType)
                        {
                            return (string)paramArray[nLoop].Value;
                        }
                        else if (Params[nLoop].Type == NODE_TYPE.NODE_ENUMERATION)
                        {
                            return ((assEnumerateParam)Params[nLoop]).Enums[paramArray[nLoop].Key].Key;
                        }
                    }
                }
            }
            else
                return token;

            return "";
        }

        /// <summary>
        /// The first parameter whose name occurs in the expression supplies a lead ID from its
        /// value, which must be a boxed int; IDs 0 to 8 map to the fixed labels below, and any
        /// other ID, or no matching parameter, gives an empty string.
        /// </summary>
        public string SolveLeadExp(string exp, KeyValuePair<int, object>[] paramArray)
        {
            for (int nLoop = 0; nLoop < Params.Length; nLoop++)
            {
                if (exp.Contains(Params[nLoop].Name))
                {
                    int nEnumID = (int)paramArray[nLoop].Value;

                    // These are the order in EKG_TWO_Standard.xml in lead definition
                    if (nEnumID == 0) return "II";
                    if (1 == nEnumID) return "I";
                    if (2 == nEnumID) return "III";
                    if (3 == nEnumID) return "V1";
                    if (4 == nEnumID) return "V2";
                    if (5 == nEnumID) return "V3";
                    if (6 == nEnumID) return "V4";
                    if (7 == nEnumID) return "V5";
                    if (8 == nEnumID) return "V6";

                    return "";
                }
            }

            return "";
        }

        /// <summary>
        /// Stores one measured value for the cell addressed by a full parameter index array. The
        /// report's tab, row and column parameter indexes pick the three coordinates, -1 where the
        /// report has no such axis, and list-parameter indexes are gathered in order. With TabIdx
        /// -1, RowIdx 1, ColIdx 2 and indexes {0,3,1}, the cell is tab -1, row 3, column 1.
        /// </summary>
        public assReportValue UpdateReportValue(int[] paramIdxArray, float value, bool overflow = false, float delta = (float)UNSOLVED_REFERENCE)
        {
            int nTab = Report.TabIdx < 0 ? -1 : paramIdxArray[Report.TabIdx] ;
            int nRow = Report.RowIdx < 0 ? -1 : paramIdxArray[Report.RowIdx];
            int nCol = Report.ColIdx < 0 ? -1 : paramIdxArray[Report.ColIdx];

            int[] listParamArray = null;
            if(Report.ListParams != null)
            {
                listParamArray = new int[Report.ListParams.Count];
                for (int nLoop = 0; nLoop < listParamArray.Length; nLoop++)
                    listParamArray[nLoop] = paramIdxArray[Report.ListParams[nLoop]];
            }

            // A -1 coordinate matches any stored value in the lookup, so on a report without a tab
            // axis the first value with matching row and column is the one updated.
            assReportValue rVal = SolveReportValue(nTab, nRow, nCol, listParamArray);
            if (rVal == null)
            {
                // An unsolved value is never stored, and writing one over an existing value
                // deletes that entry; reports whose Unit is "BPM" keep even the marker.
                if (value == (float)UNSOLVED_REFERENCE && Report.Unit != "BPM")
                    return null;

                // The constructor takes row, column and tab in that order, unlike the tab, row,
                // column order used in the lookups.
                rVal = new assReportValue(nRow , nCol , nTab, listParamArray);
                if (ReportValueList == null)
                    ReportValueList = new List<assReportValue>();
                ReportValueList.Add(rVal);
            }
            else
            {
                if (value == (float)UNSOLVED_REFERENCE && Report.Unit != "BPM")
                {
                    ReportValueList.Remove(rVal);
                    writeReportValue();
                    return null;
                }
            }

            rVal.Value = value;
            rVal.Overflow = overflow;
            rVal.Delta = delta;

            // The whole file is rewritten on every store, so it always reflects the in-memory
            // lists.
            writeReportValue();

            return rVal;
        }

        /// <summary>
        /// When the changed cell is a reference for pass criteria, the overflow flag of every other
        /// stored value is recomputed: its parameter array is rebuilt from its coordinates, the
        /// pass check for that cell re-judges its value, and differing flags are replaced. The file
        /// is rewritten, and true returned, only if some flag changed.
        /// </summary>
        public bool SyncRefPass(KeyValuePair<int, object>[] changedParamArray, assReportValue changed)
        {
            if (!Report.IsRefPass(changedParamArray) || ReportValueList == null)
                return false;

            bool bOverflow;
            float fCriterion;
            bool bRetOverflow = false;

            foreach (assReportValue rv in ReportValueList)
            {
                if (rv != changed)
                {
                    KeyValuePair<int, object>[] valueParamArray;
                    FillParamArray(rv.RowValue, rv.ColValue, rv.TabValue, out valueParamArray);

                    assPassCheck pck = SolvePassCheck(valueParamArray);
                    if (pck != null)
                    {
                        pck.SolveOverflow(valueParamArray, rv.Value, out bOverflow, out fCriterion);

                        if (bOverflow != rv.Overflow)
                        {
                            rv.Overflow = bOverflow;
                            bRetOverflow = true;
                        }
                    }
                }
            }

            if (bRetOverflow)
                writeReportValue();

            return bRetOverflow;
        }

        /// <summary>
        /// Same coordinate mapping as UpdateReportValue, used for lookups from a parameter index
        /// array.
        /// </summary>
        public assReportValue SolveReportValue(int[] paramIdxArray)
        {
            if (ReportValueList == null)
                return null;

            int nTab = Report.TabIdx < 0 ? -1 : paramIdxArray[Report.TabIdx];
            int nRow = Report.RowIdx < 0 ? -1 : paramIdxArray[Report.RowIdx];
            int nCol = Report.ColIdx < 0 ? -1 : paramIdxArray[Report.ColIdx];

            int[] listParamArray = null;
            if (Report.ListParams != null)
            {
                listParamArray = new int[Report.ListParams.Count];
                for (int nLoop = 0; nLoop < listParamArray.Length; nLoop++)
                    listParamArray[nLoop] = paramIdxArray[Report.ListParams[nLoop]];
            }

            return SolveReportValue(nTab, nRow, nCol, listParamArray);
        }

        /// <summary>
        /// Finds the first stored value at the cell, a negative coordinate acting as a wildcard.
        /// List parameters are compared only when both the request and the stored value have them:
        /// a different length or any differing entry skips the value, while a null on either side
        /// ignores list parameters altogether.
        /// </summary>
        public assReportValue SolveReportValue(int tab, int row, int col, int[] listParamArray = null)
        {
            if (ReportValueList == null)
                return null;

            foreach (assReportValue rv in ReportValueList)
            {
                if (tab < 0 || rv.TabValue == tab)
                {
                    if (row < 0 || rv.RowValue == row)
                    {
                        if (col < 0 || rv.ColValue == col)
                        {
                            if(listParamArray != null && rv.ListParamValue != null)
                            {
                                if (listParamArray.Length != rv.ListParamValue.Count)
                                    continue;

                                int nLoop = 0;
                                for (; nLoop < listParamArray.Length; nLoop++)
                                {
                                    if (listParamArray[nLoop] != rv.ListParamValue[nLoop])
                                        break;
                                }
                                if (nLoop < listParamArray.Length)
                                    continue;
                            }
                            return rv;
                        }
                    }
                }
            }

            return null;
        }

        // Item R or C equal to -1 include all cells
        public void SolveReportValues(int tab, int row, int col, List<float> values)
        {
            // Collects every matching value in list order. Any overflowed value collected sets
            // _EvalTRF_ResultFail, which is how report-format evaluation learns that a referenced
            // result failed.
            if (ReportValueList == null)
                return;

            foreach (assReportValue rv in ReportValueList)
            {
                if (tab < 0 || rv.TabValue == tab)
                {
                    if (row < 0 || rv.RowValue == row)
                    {
                        if (col < 0 || rv.ColValue == col)
                        {
                            if (rv.Overflow)
                                _EvalTRF_ResultFail = true;

                            values.Add(rv.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the whole value file. For each value: a line "tab row col [list...]", then
        /// "value overflow [delta]", with delta written only when it is not the unsolved marker.
        /// Then each text: a line "col row", then the text. The format must stay in step with
        /// ReadReportValue. I/O errors are swallowed; the writer is closed either way.
        /// </summary>
        void writeReportValue()
        {
            // Without a user directory nothing is written; the lists in memory still hold the
            // change.
            string usrPath;
            if ((usrPath = GetUsrPath()) == null)
                return;

            try
            {
                using (StreamWriter sw = new StreamWriter(usrPath))
                {
                    if (ReportValueList != null)
                    {
                        foreach (assReportValue rVal in ReportValueList)
                        {
                            sw.Write(rVal.TabValue.ToString() + " ");
                            sw.Write(rVal.RowValue.ToString() + " ");
                            if (rVal.ListParamValue == null)
                                sw.WriteLine(rVal.ColValue.ToString());
                            else
                            {
                                sw.Write(rVal.ColValue.ToString() + " ");
                                for (int nLoop = 0; nLoop < rVal.ListParamValue.Count; nLoop++)
                                {
                                    if (nLoop == rVal.ListParamValue.Count - 1)
                                        sw.WriteLine(rVal.ListParamValue[nLoop].ToString());
                                    else
                                        sw.Write(rVal.ListParamValue[nLoop].ToString() + " ");
                                }
                            }

                            if(rVal.Delta != (float)UNSOLVED_REFERENCE)
                                sw.WriteLine(rVal.Value.ToString() + " " + rVal.Overflow.ToString() + " " + rVal.Delta.ToString());
                            else
                                sw.WriteLine(rVal.Value.ToString() + " " + rVal.Overflow.ToString());
                        }
                    }

                    if (ReportTextList != null)
                    {
                        foreach (assReportText rVal in ReportTextList)
                        {
                            sw.Write(rVal.ColValue.ToString() + " ");
                            sw.WriteLine(rVal.RowValue.ToString());
                            sw.WriteLine(rVal.Text);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads the value file into the lists, appending to whatever they already hold. A line
        /// with three or more fields starts a value entry whose next line must have two or three
        /// fields; a line with exactly two fields starts a text entry whose next line is the text.
        /// Any other line, a missing follow-up line or a parse error stops reading and keeps the
        /// entries read so far.
        /// </summary>
        public void ReadReportValue()
        {
            string usrPath;
            if ((usrPath = GetUsrPath()) == null)
                return;

            if (!File.Exists(usrPath))
                return;

            // The report's current tab, row and column enumerations are used to drop entries whose
            // indexes no longer fit the table.
            assEnumerateParam tabEP = Report.SolveTabEnum();
            assEnumerateParam rowEP = Report.SolveRowEnum();
            assEnumerateParam colEP = Report.SolveColEnum();

            StreamReader sr = null;
            try
            {
                sr = new StreamReader(usrPath);
                string s;

                while ((s = sr.ReadLine()) != null)
                {
                    string[] sa = s.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (sa.Length >= 3)
                    {
                        int nTabIdx = Int32.Parse(sa[0]);
                        int nRowIdx = Int32.Parse(sa[1]);
                        int nColIdx = Int32.Parse(sa[2]);
                        int[] listParamArray = null;

                        // Fields beyond the third are list-parameter indexes; one that is not an
                        // integer is stored as -1.
                        if(sa.Length > 3)
                        {
                            listParamArray = new int[sa.Length - 3];
                            for (int nLoop = 0; nLoop < listParamArray.Length; nLoop++)
                            {
                                int pVal;
                                if (Int32.TryParse(sa[nLoop + 3], out pVal))
                                {
                                    listParamArray[nLoop] = pVal;
                                }
                                else
                                {
                                    listParamArray[nLoop] = -1;
                                }
                            }
                        }

                        if ((s = sr.ReadLine()) == null)
                        {
                            sr.Close();
                            return;
                        }

                        sa = s.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        if (sa.Length != 2 && sa.Length != 3)
                        {
                            sr.Close();
                            return;
                        }

                        // A positive index is kept only if the axis exists and has more options
                        // than the index, otherwise the entry is skipped after its value line has
                        // been consumed; a zero or negative index becomes 0 when the axis exists
                        // and stays as read when it does not. So tab 2 with a two-option tab
                        // enumeration is skipped, and row -1 with a row enumeration becomes row 0.
                        if(nTabIdx > 0)
                        {
                            if (null == tabEP) continue;
                            if (nTabIdx >= tabEP.Enums.Length) continue;
                        }
                        else
                        {
                            if (null != tabEP) nTabIdx = 0;
                        }

                        if (nRowIdx > 0)
                        {
                            if (null == rowEP) continue;
                            if (nRowIdx >= rowEP.Enums.Length) continue;
                        }
                        else
                        {
                            if (null != rowEP) nRowIdx = 0;
                        }

                        if (nColIdx > 0)
                        {
                            if (null == colEP) continue;
                            if (nColIdx >= colEP.Enums.Length) continue;
                        }
                        else
                        {
                            if (null != colEP) nColIdx = 0;
                        }

                        assReportValue resultV = new assReportValue(nRowIdx, nColIdx, nTabIdx, listParamArray);
                        // Numbers are parsed with the current culture, as the ToString calls in
                        // writeReportValue format them.
                        resultV.Value = float.Parse(sa[0]);
                        resultV.Overflow = bool.Parse(sa[1]);
                        if (sa.Length == 3)
                            resultV.Delta = float.Parse(sa[2]);

                        if (ReportValueList == null)
                            ReportValueList = new List<assReportValue>();
                        ReportValueList.Add(resultV);
                    }
                    else if(sa.Length == 2)
                    {
                        int nColIdx = Int32.Parse(sa[0]);
                        int nRowIdx = Int32.Parse(sa[1]);

                        if ((s = sr.ReadLine()) == null)
                        {
                            sr.Close();
                            return;
                        }

                        assReportText resultT = new assReportText(s, nColIdx, nRowIdx);
                        if(ReportTextList == null)
                            ReportTextList = new List<assReportText>();
                        ReportTextList.Add(resultT);
                    }
                    else
                    {
                        sr.Close();
                        return;
                    }
                }

                sr.Close();
            }
            catch
            {
                if (sr != null)
                    sr.Close();
            }
        }

        /// <summary>
        /// Texts are keyed by column and row, and the default row -1 acts as a wildcard in the
        /// lookup, so any request for that column finds a text stored with row -1. An existing text
        /// is replaced, otherwise a new one is added, and the file is rewritten either way.
        /// </summary>
        public assReportText UpdateReportText(string text, int col, int row = -1)
        {
            assReportText rText = SolveReportText(col , row);
            if (rText == null)
            {
                rText = new assReportText(text, col, row);
                if(ReportTextList == null)
                    ReportTextList = new List<assReportText>();

                ReportTextList.Add(rText);
            }
            else
            {
                rText.Text = text;
            }

            writeReportValue();

            return rText;
        }

        /// <summary>
        /// Returns the first text matching both coordinates, negative values acting as wildcards.
        /// </summary>
        public assReportText SolveReportText(int col, int row = -1)
        {
            if (ReportTextList != null)
            {
                foreach (assReportText rt in ReportTextList)
                {
                    if (row < 0 || rt.RowValue == row)
                    {
                        if (col < 0 || rt.ColValue == col)
                        {
                            return rt;
                        }
                    }
                }
            }

            return null;
        }

        // +1 or -1
        public void SyncTabReportValue(int resultIdx, bool OnOff)
        {
            // Keeps stored tab indexes in step when a tab option is inserted (OnOff true) or
            // removed at resultIdx. Insertion shifts values at or after resultIdx up by one;
            // removal deletes values at resultIdx and shifts later ones down, so removing tab 1
            // from values at tabs 0, 1 and 2 deletes the tab-1 value and turns tab 2 into 1.
            // ReportValueList must exist.
            bool bModified = false;

            if (OnOff)
            {
                foreach (assReportValue rVal in ReportValueList)
                {
                    if (rVal.TabValue >= resultIdx)
                    {
                        rVal.TabValue++;
                        bModified = true;
                    }
                }
            }
            else
            {
                // Values to delete are gathered first, because a List cannot be changed while a
                // foreach is enumerating it.
                List<assReportValue> rmList = new List<assReportValue>();

                foreach (assReportValue rVal in ReportValueList)
                {
                    if (rVal.TabValue == resultIdx)
                        rmList.Add(rVal);
                    else if (rVal.TabValue > resultIdx)
                    {
                        rVal.TabValue--;
                        bModified = true;
                    }
                }

                if (rmList.Count > 0)
                {
                    bModified = true;

                    foreach (assReportValue rm in rmList)
                    {
                        ReportValueList.Remove(rm);
                    }
                }
            }

            if (bModified)
                writeReportValue();
        }

        // +1 or -1
        public void SyncRowReportValue(int resultIdx, bool OnOff)
        {
            // Row counterpart of the tab shift above, applying the same insert and remove rules to
            // RowValue.
            bool bModified = false;

            if (OnOff)
            {
                foreach (assReportValue rVal in ReportValueList)
                {
                    if (rVal.RowValue >= resultIdx)
                    {
                        rVal.RowValue++;
                        bModified = true;
                    }
                }
            }
            else
            {
                List<assReportValue> rmList = new List<assReportValue>();

                foreach (assReportValue rVal in ReportValueList)
                {
                    if (rVal.RowValue == resultIdx)
                        rmList.Add(rVal);
                    else if (rVal.RowValue > resultIdx)
                    {
                        rVal.RowValue--;
                        bModified = true;
                    }
                }

                if (rmList.Count > 0)
                {
                    bModified = true;

                    foreach (assReportValue rm in rmList)
                    {
                        ReportValueList.Remove(rm);
                    }
                }
            }

            if (bModified)
                writeReportValue();
        }

        // +1 or -1
        public void SyncColReportValue(int resultIdx, bool OnOff)
        {
            // Column counterpart of the tab shift above, applying the same rules to ColValue.
            bool bModified = false;

            if (OnOff)
            {
                foreach (assReportValue rVal in ReportValueList)
                {
                    if (rVal.ColValue >= resultIdx)
                    {
                        rVal.ColValue++;
                        bModified = true;
                    }
                }
            }
            else
            {
                List<assReportValue> rmList = new List<assReportValue>();

                foreach (assReportValue rVal in ReportValueList)
                {
                    if (rVal.ColValue == resultIdx)
                        rmList.Add(rVal);
                    else if (rVal.ColValue > resultIdx)
                    {
                        rVal.ColValue--;
                        bModified = true;
                    }
                }

                if (rmList.Count > 0)
                {
                    bModified = true;

                    foreach (assReportValue rm in rmList)
                    {
                        ReportValueList.Remove(rm);
                    }
                }
            }

            if (bModified)
                writeReportValue();
        }

        /// <summary>
        /// When the tab enumeration shrinks to enumNum options, drops every value whose tab index
        /// no longer exists; with enumNum 3, values at tabs 3 and above go. The file is rewritten
        /// only if something was dropped.
        /// </summary>
        public void SyncTabReportValue(int enumNum)
        {
            List<assReportValue> resultList = new List<assReportValue>();

            foreach(assReportValue rVal in ReportValueList)
            {
                if (rVal.TabValue >= enumNum)
                    resultList.Add(rVal);
            }

            if(resultList.Count > 0)
            {
                foreach (assReportValue rVal in resultList)
                {
                    ReportValueList.Remove(rVal);
                }

                writeReportValue();
            }
        }

        /// <summary>
        /// Row counterpart of the trimming above.
        /// </summary>
        public void SyncRowReportValue(int enumNum)
        {
            List<assReportValue> resultList = new List<assReportValue>();

            foreach (assReportValue rVal in ReportValueList)
            {
                if (rVal.RowValue >= enumNum)
                    resultList.Add(rVal);
            }

            if (resultList.Count > 0)
            {
                foreach (assReportValue rVal in resultList)
                {
                    ReportValueList.Remove(rVal);
                }

                writeReportValue();
            }
        }

        /// <summary>
        /// Column counterpart of the trimming above.
        /// </summary>
        public void SyncColReportValue(int enumNum)
        {
            List<assReportValue> resultList = new List<assReportValue>();

            foreach (assReportValue rVal in ReportValueList)
            {
                if (rVal.ColValue >= enumNum)
                    resultList.Add(rVal);
            }

            if (resultList.Count > 0)
            {
                foreach (assReportValue rVal in resultList)
                {
                    ReportValueList.Remove(rVal);
                }

                writeReportValue();
            }
        }

        /// <summary>
        /// Only the value list is emptied; texts stay in memory and return to the file at the next
        /// write. A failure to delete the file is ignored.
        /// </summary>
        public void CleanReportValue()
        {
            if(ReportValueList != null)
                ReportValueList.Clear();

            string usrPath;
            if ((usrPath = GetUsrPath()) == null)
                return;

            if (File.Exists(usrPath))
            {
                try
                {
                    File.Delete(usrPath);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Depth-first search of a run tree for the first iteration or count-alarm run that walks
        /// one of the report's axes. The run's parameter text loses its first character before the
        /// compare, so "$Freq" matches an enumeration named Freq. Walking the row enumeration fills
        /// a whole column and walking the column enumeration a whole row; IF branches (true first)
        /// and for-loop bodies are searched too.
        /// </summary>
        TEST_SCOPE_E _firstIterRun(assNodeBase[] runSet)
        {
            if (runSet == null)
                return TEST_SCOPE_E.TEST_SINGLE_CELL;

            foreach (assNodeBase oneRun in runSet)
            {
                if (oneRun.Type == NODE_TYPE.NODE_ITER_PARAM)
                {
                    string sIterParam = ((assIterParamRun)oneRun).Param.Substring(1);
                    assEnumerateParam iEp = Report.SolveRowEnum();
                    if (iEp != null && sIterParam == iEp.Name)
                    {
                        return TEST_SCOPE_E.TEST_WHOLE_COL;
                    }

                    iEp = Report.SolveColEnum();
                    if (iEp != null && sIterParam == iEp.Name)
                    {
                        return TEST_SCOPE_E.TEST_WHOLE_ROW;
                    }                    
                }
                else if (oneRun.Type == NODE_TYPE.NODE_COUNT_ALARM)
                {
                    string sCountParam = ((assCountAlarmRun)oneRun).Second.Substring(1);
                    assEnumerateParam cEp = Report.SolveRowEnum();
                    if (cEp != null && sCountParam == cEp.Name)
                    {
                        return TEST_SCOPE_E.TEST_WHOLE_COL;
                    }

                    cEp = Report.SolveColEnum();
                    if (cEp != null && sCountParam == cEp.Name)
                    {
                        return TEST_SCOPE_E.TEST_WHOLE_ROW;
                    }
                }
                else if(oneRun.Type == NODE_TYPE.NODE_IF)
                {
                    assIFRun ifRun = (assIFRun)oneRun;

                    TEST_SCOPE_E tScope = TEST_SCOPE_E.TEST_SINGLE_CELL;
                    if(ifRun.TrueSet != null)
                    {
                        if (TEST_SCOPE_E.TEST_SINGLE_CELL != (tScope = _firstIterRun(ifRun.TrueSet)))
                            return tScope;
                    }
                    if(ifRun.FalseSet != null)
                    {
                        if (TEST_SCOPE_E.TEST_SINGLE_CELL != (tScope = _firstIterRun(ifRun.FalseSet)))
                            return tScope;
                    }
                }
                else if(oneRun.Type == NODE_TYPE.NODE_FOR_LOOP)
                {
                    assForLoopRun forRun = (assForLoopRun)oneRun;

                    TEST_SCOPE_E tScope = TEST_SCOPE_E.TEST_SINGLE_CELL;
                    if (forRun.LoopSet != null)
                    {
                        if (TEST_SCOPE_E.TEST_SINGLE_CELL != (tScope = _firstIterRun(forRun.LoopSet)))
                            return tScope;
                    }
                }
            }

            return TEST_SCOPE_E.TEST_SINGLE_CELL;
        }

        /// <summary>
        /// TEST_WHOLE_TABLE is produced only when the report has list parameters.
        /// </summary>
        public enum TEST_SCOPE_E { TEST_SINGLE_CELL, TEST_WHOLE_ROW, TEST_WHOLE_COL, TEST_WHOLE_TABLE };
        /// <summary>
        /// Decides how much of the report table one execution covers. List parameters force the
        /// whole table; otherwise the run tree decides, and if it names no axis a local
        /// report-table enumeration with more than one option still widens the scope, the row
        /// enumeration being checked before the column one.
        /// </summary>
        public TEST_SCOPE_E SolveTestScope()
        {
            if (Report.ListParams != null)
                return TEST_SCOPE_E.TEST_WHOLE_TABLE; // List Param should iter the whole table

            TEST_SCOPE_E tScope = _firstIterRun(Runs);
            if (TEST_SCOPE_E.TEST_SINGLE_CELL == tScope)
            {
                assEnumerateParam rEp = Report.SolveRowEnum();
                if(rEp != null && rEp.IsGlobal == false && rEp.Clothes == assEnumerateParam.EnumClothes_E.ENUM_CLOTH_REPORT_TABLE && rEp.Enums.Length > 1)
                {
                    tScope = TEST_SCOPE_E.TEST_WHOLE_COL;
                }
            }
            if (TEST_SCOPE_E.TEST_SINGLE_CELL == tScope)
            {
                assEnumerateParam rEp = Report.SolveColEnum();
                if (rEp != null && rEp.IsGlobal == false && rEp.Clothes == assEnumerateParam.EnumClothes_E.ENUM_CLOTH_REPORT_TABLE && rEp.Enums.Length > 1)
                {
                    tScope = TEST_SCOPE_E.TEST_WHOLE_ROW;
                }
            }

            return tScope;
        }

        // Execute event to external
        public event RoutineTriggerDelg OnRoutineTrigger;
        /// <summary>
        /// Host callbacks raised by the executor. Only OnRoutineTrigger is checked for a subscriber
        /// before it is raised; the others are invoked directly, so handlers must be attached
        /// before Execute or ExecutePostRunSet is called.
        /// </summary>
        public event TimerTriggerDelg OnTimerTrigger;
        public event PromptTriggerDelg OnPromptTrigger;
        public event VariableTriggerDelg OnVariableTrigger;
        public event IterVarUpdateDelg OnIterVarUpdater;
        public event ReturnValueDelg OnReturnValueTrigger;
        public event ExecuteEndDelg OnExecuteEndTrigger;

        // Execute state parameters
        KeyValuePair<int, object>[] _paramArray;
        /// <summary>
        /// Stack of run arrays being executed, innermost last; its Count - 1 is the depth index
        /// into the four fixed arrays, which together describe each level: the next run to execute,
        /// the loop node driving it, that loop's metadata and its current counter. _paramArray is
        /// the caller's own array object, so iteration runs change the caller's values as well.
        /// </summary>
        List<assNodeBase[]> _execRunArrayStack;
        int[] _execRunArrayIndex = new int[16]; // 16-level depth
        
        assNodeBase[] _execLoopRunNode = new assNodeBase[16]; // corresponding loop node, null means no loop node in this level
        /// <summary>
        /// Holds the Params index (a boxed int) for an iteration run, or an
        /// assForLoopRun.runMetaData for a for-loop.
        /// </summary>
        object[] _execLoopMetaData = new object[16] ;  // meta data of relative loop node
        int[] _execLoopCurr = new int[16] ;            // Loop target var

        /// <summary>
        /// Runtime variables set through ContinueVariable and read by '#' tokens; Execute clears
        /// them.
        /// </summary>
        List<KeyValuePair<string, float>> _execVariableList;
        /// <summary>
        /// One timer serves both count-down and count-alarm runs; a Windows Forms timer raises Tick
        /// through the message loop of the thread that created it.
        /// </summary>
        System.Windows.Forms.Timer _countDownTimer;
        int _countDownSecond;
        /// <summary>
        /// Alarm thresholds in seconds counted from the start of the alarm run; the front entry is
        /// the next one due.
        /// </summary>
        List<int> _countAlarmSeconds;
        int _countAlarmSecond;

        /// <summary>
        /// Return values reported by the host through AppendReturnValue; ContinueExec re-sends the
        /// newest one.
        /// </summary>
        List<string> _RVList;

        // Start execute test run
        public void Execute(KeyValuePair<int, object>[] paramArray)
        {
            // Starts a run from the top: the test's Runs sit at depth 0 and, when the standard
            // defines PreRuns, those are pushed at depth 1, so they execute first and the test's
            // own runs follow once they are popped. PreRuns are re-parented to this test first.
            // Variables and return values from the previous execution are discarded.
            _paramArray = paramArray;
            _execRunArrayStack = new List<assNodeBase[]>();
            _execRunArrayStack.Add(Runs);
            _execRunArrayIndex[0] = 0;
            _execLoopRunNode[0] = null;
            if (Standard().PreRuns != null)
            {
                foreach (assNodeBase nb in Standard().PreRuns)
                    nb.SetParent(this);

                _execRunArrayStack.Add(Standard().PreRuns);
                _execRunArrayIndex[1] = 0;
                _execLoopRunNode[1] = null;
            }

            if (_execVariableList != null)
                _execVariableList.Clear();

            if (_RVList != null)
                _RVList.Clear();

            // Clearing the post-run flag lets the end of this run raise OnExecuteEndTrigger.
            _executingPostRunSet = false;
            
            _continueExecute();
        }

        bool _executingPostRunSet = false;
        /// <summary>
        /// Runs the standard's PostRuns on a fresh stack; the flag set here suppresses
        /// OnExecuteEndTrigger when they finish. Runtime variables, return values and the parameter
        /// array of the last Execute are kept, so these runs see the same state.
        /// </summary>
        public void ExecutePostRunSet(KeyValuePair<int, object>[] paramArray)
        {
            if (Standard().PostRuns == null)
                return;

            _execRunArrayStack = new List<assNodeBase[]>();

            foreach (assNodeBase nb in Standard().PostRuns)
                nb.SetParent(this);

            _execRunArrayStack.Add(Standard().PostRuns);
            _execRunArrayIndex[0] = 0;
            _execLoopRunNode[0] = null;
            _executingPostRunSet = true;

            _continueExecute();
        }

        // Continute execute the next run
        public void ContinueExec()
        {
            // Resumes after a pause the host has finished handling; if return values were
            // collected, the newest is raised through OnReturnValueTrigger before the next run
            // executes.
            if (_RVList != null)
            {
                if(_RVList.Count > 0)
                    OnReturnValueTrigger(_RVList.Last());
            }

            _continueExecute();
        }

        /// <summary>
        /// Stores a runtime variable supplied for a paused variable run, then resumes. An equal
        /// value for an existing name just resumes; a different value removes the old pair and
        /// appends the new one, so each name appears once. UNSOLVED_VALUE serves as the "no earlier
        /// entry found" marker.
        /// </summary>
        public void ContinueVariable(string name, float value)
        {
            if (_execVariableList == null)
                _execVariableList = new List<KeyValuePair<string, float>>();
            else
            {
                float dfValue = UNSOLVED_VALUE;
                foreach (var kv in _execVariableList)
                {
                    if(kv.Key == name)
                    {
                        if (kv.Value == value)
                        {
                            _continueExecute();
                            return;
                        }
                        dfValue = kv.Value;
                        break;
                    }
                }

                if (dfValue != UNSOLVED_VALUE)
                    _execVariableList.Remove(new KeyValuePair<string, float>(name, dfValue));
            }

            _execVariableList.Add(new KeyValuePair<string, float>(name, value));
            _continueExecute();
        }

        /// <summary>
        /// Ends a count-down or count-alarm run and resumes; the timer callbacks call it when their
        /// time is up. _countDownTimer must still be set.
        /// </summary>
        public void ContinueTimer()
        {
            _countDownTimer.Stop();
            _countDownTimer = null;
            _countAlarmSeconds = null;

            _continueExecute();
        }

        /// <summary>
        /// Stops a running timer without touching the run stack, so no further ticks and no
        /// automatic resumption follow.
        /// </summary>
        public void StopExecute()
        {
            if (_countDownTimer != null)
            {
                _countDownTimer.Stop();
                _countDownTimer = null;
            }
        }


        /// <summary>
        /// Executes one run and tells the caller's loop whether to go straight on to the next run
        /// (true) or stop (false). False means either that the run waits for the host, which later
        /// calls a Continue method, or that the run pushed a nested set and already drove execution
        /// through a nested _continueExecute call that handles the rest of the stack.
        /// </summary>
        bool _executeOne(assNodeBase oneRun)
        {            
            if (oneRun.Type == NODE_TYPE.NODE_ROUTINE)
            {
                // A false result from the routine stops the loop just like a waiting run, so the
                // host must resume execution.
                bool commandRV = ((assRoutineRun)oneRun).Execute(_paramArray);

                // Communication between PC and DUT normally need time to sleep, or we may get wrong info.
                System.Threading.Thread.Sleep(20);

                // The routine text is built after execution, logged, and sent to OnRoutineTrigger
                // when a handler is attached.
                string routineStr = ((assRoutineRun)oneRun).ExecRoutineStr(_paramArray);

                CmdCenter.LogError(routineStr);

                if (OnRoutineTrigger != null)
                    OnRoutineTrigger(routineStr);

                return commandRV;
            }
            else if (oneRun.Type == NODE_TYPE.NODE_COUNT_DOWN)
            {
                // The duration is an expression truncated to whole seconds. The host first gets
                // the negated total with the flag set, then the remaining seconds; each one-second
                // tick then counts down and ContinueTimer resumes at zero.
                _countDownSecond = (int)SolveDoubleExp(((assCountDownRun)oneRun).Second, _paramArray);

                OnTimerTrigger(-_countDownSecond, true);
                OnTimerTrigger(_countDownSecond, false);

                _countDownTimer = new System.Windows.Forms.Timer();

                _countDownTimer.Tick += new EventHandler(TimerCallbackCountDown);
                _countDownTimer.Interval = 1000;
                _countDownTimer.Start();

                return false;
            }
            else if(oneRun.Type == NODE_TYPE.NODE_COUNT_ALARM)
            {
                // A '$' duration names an enumeration parameter whose option values, parsed as
                // integers, become the alarm thresholds in order; any other duration is a single
                // literal threshold.
                _countAlarmSeconds = new List<int>();

                assCountAlarmRun carun = (assCountAlarmRun)oneRun;
                if(carun.Second[0] == '$')
                {                    
                    foreach (assParamBase pb in Params)
                    {
                        if (carun.Second.Contains(pb.Name))
                        {
                            if (pb.Type != NODE_TYPE.NODE_ENUMERATION) // Enumerate only
                                break;

                            foreach (var kv in ((assEnumerateParam)pb).Enums)
                            {
                                _countAlarmSeconds.Add(int.Parse(kv.Value));
                            }

                            break;
                        }
                    }
                }
                else
                {
                    _countAlarmSeconds.Add(int.Parse(carun.Second));
                }

                // Trigger the first one
                OnTimerTrigger(_countAlarmSeconds.First(), true);
                // After the first threshold is announced the elapsed count starts at 0 and rises
                // by one per tick; see TimerCallbackCountAlarm.
                OnTimerTrigger(0, false);

                _countAlarmSecond = 0;
                _countDownTimer = new System.Windows.Forms.Timer();
                _countDownTimer.Tick += new EventHandler(TimerCallbackCountAlarm);
                _countDownTimer.Interval = 1000;
                _countDownTimer.Start();

                return false;                
            }
            else if (oneRun.Type == NODE_TYPE.NODE_IF)
            {
                assIFRun ifRun = (assIFRun)oneRun;

                // IF Act
                double lvalue = SolveDoubleExp(ifRun.LeftValue, _paramArray);
                double rvalue = SolveDoubleExp(ifRun.RightValue, _paramArray);

                bool calcV = false;
                bool rv = false;

                // SolveBoolResult compares the two sides as decimals; when it cannot decide, rv
                // stays false and the false branch is taken. A missing or empty chosen branch just
                // continues with the next run.
                if (assRecord.SolveBoolResult(ifRun.Operand, (decimal)lvalue, (decimal)rvalue, ref calcV))
                {
                    rv = calcV;
                }

                // Not result, just skip, exectue next command
                if (rv)
                {
                    if (ifRun.TrueSet == null || ifRun.TrueSet.Length == 0)
                        return true;
                }
                else if (ifRun.FalseSet == null || ifRun.FalseSet.Length == 0)
                    return true;

                // Setup loop params
                _execRunArrayStack.Add(rv ? ifRun.TrueSet : ifRun.FalseSet);
                // The branch is pushed as a plain level with no loop node and run through a nested
                // _continueExecute, which also carries on through the outer levels when the branch
                // ends; returning false keeps the outer loop from running anything twice.
                _execRunArrayIndex[_execRunArrayStack.Count - 1] = 0;
                _execLoopRunNode[_execRunArrayStack.Count - 1] = null;

                _continueExecute();

                return false;
            }
            else if(oneRun.Type == NODE_TYPE.NODE_ITER_PARAM)
            {
                // Iterates a local enumeration parameter: the first Params entry whose name occurs
                // in the run's Param text is chosen, and without a match or a body the run is
                // skipped. The level records the parameter index and a counter starting at 0;
                // _advIterParam writes option 0 into the parameter array and resets the run index
                // before the body starts.
                assIterParamRun itRun = (assIterParamRun)oneRun;

                int paramIdx = 0;
                for (; paramIdx < Params.Length; paramIdx++)
                {
                    if (itRun.Param.Contains(Params[paramIdx].Name))
                        break;
                }

                if (paramIdx == Params.Length)
                    return true;

                if (itRun.LoopSet == null || itRun.LoopSet.Length == 0)
                    return true;

                // Setup loop params
                _execRunArrayStack.Add(itRun.LoopSet);
                _execLoopRunNode[_execRunArrayStack.Count - 1] = itRun;

                _execLoopMetaData[_execRunArrayStack.Count - 1] = paramIdx;
                _execLoopCurr[_execRunArrayStack.Count - 1] = 0;

                // Enumerate local parameter                
                _advIterParam();

                // After advancing, to exectute the first loop element
                _continueExecute();

                return false;
            }
            else if(oneRun.Type == NODE_TYPE.NODE_FOR_LOOP)
            {
                // Start and stop are solved once; the Operand test between them acts like a while
                // condition checked before the first pass, so a false test skips the body
                // entirely.
                assForLoopRun forRun = (assForLoopRun)oneRun;

                if (forRun.LoopSet == null || forRun.LoopSet.Length == 0)
                    return true;

                int startValue = SolveIntExp(forRun.StartValue, _paramArray);
                int stopValue = SolveIntExp(forRun.StopValue, _paramArray);

                bool calcV = false;
                bool rv = false;

                if (assRecord.SolveBoolResult(forRun.Operand, (decimal)startValue, (decimal)stopValue, ref calcV))
                {
                    rv = calcV;
                }

                // Not result, just skip, exectue next command
                if (rv == false)
                    return true;

                // Setup loop params
                _execRunArrayStack.Add(forRun.LoopSet);
                _execRunArrayIndex[_execRunArrayStack.Count - 1] = 0;
                _execLoopRunNode[_execRunArrayStack.Count - 1] = forRun;
                _execLoopCurr[_execRunArrayStack.Count - 1] = startValue;

                assForLoopRun.runMetaData metaData = new assForLoopRun.runMetaData();
                metaData.StopValue = stopValue;
                // The step is solved once too; if it is positive but stop lies below start it is
                // negated so the counter moves toward stop. Start 10, stop 0, step 2 counts 10, 8,
                // 6 and on while the Operand test holds. A step of 0 is what InInfiniteLoop
                // reports.
                metaData.StepValue = SolveIntExp(forRun.StepValue, _paramArray);
                if (metaData.StopValue < _execLoopCurr[_execRunArrayStack.Count - 1] && metaData.StepValue > 0)
                    metaData.StepValue = -metaData.StepValue;

                _execLoopMetaData[_execRunArrayStack.Count - 1] = metaData;

                // After advancing, to exectute the first loop element
                _continueExecute();

                return false;
            }
            else if(oneRun.Type == NODE_TYPE.NODE_PROMPT)
            {
                // Raises the prompt with flags: MustContinue sets bit 1 and TableValue bit 2.
                // Execution waits for ContinueExec only when bit 1 is set; TableValue alone gives
                // type 2, and the next run starts at once.
                assPromptRun promptRun = (assPromptRun)oneRun;
                string dispText = promptRun.GetContentStr(_paramArray);

                int promptType = 0;
                if (promptRun.MustContinue)
                    promptType |= (int)TEST_PROMPT_FLAG.PROMPT_CONTINUE_BUTTON;

                if (promptRun.TableValue)
                    promptType |= (int)TEST_PROMPT_FLAG.PROMPT_EDIT_PARAM;

                OnPromptTrigger(dispText, promptType);

                return (promptType & (int)TEST_PROMPT_FLAG.PROMPT_CONTINUE_BUTTON) == 0;
            }
            else if (oneRun.Type == NODE_TYPE.NODE_RUNTIME_VAR)
            {
                // The host supplies the variable's value through ContinueVariable, which resumes
                // execution.
                assVariableRun varRun = (assVariableRun)oneRun;
                OnVariableTrigger(varRun);

                return false;
            }

            // Any other node type is skipped.
            return true;
        }

        /// <summary>
        /// Main interpreter loop. It runs the top level's runs until one returns false, leaving the
        /// state to resume from. When a level is exhausted, an iteration loop moves to its next
        /// option, a for-loop steps and re-tests its condition, and otherwise the level is popped.
        /// Once the stack empties it is set to null and OnExecuteEndTrigger fires unless the
        /// post-run set was executing.
        /// </summary>
        void _continueExecute()
        {
            while (_execRunArrayStack.Count > 0)
            {
                // still some cmd remain in array
                while (_execRunArrayIndex[_execRunArrayStack.Count - 1] < _execRunArrayStack.Last().Length)
                {
                    // The index is advanced before the run executes, so resuming after a pause
                    // starts with the following run instead of repeating the paused one.
                    if(!_executeOne(_execRunArrayStack.Last()[_execRunArrayIndex[_execRunArrayStack.Count - 1]++]))
                        return;
                }

                // This set is finsh
                // Check loop or not
                if (_execLoopRunNode[_execRunArrayStack.Count - 1] != null)
                {
                    if(_execLoopRunNode[_execRunArrayStack.Count - 1].Type == NODE_TYPE.NODE_ITER_PARAM)
                    {
                        // Iteration ends after the last option, so a three-option enumeration runs
                        // the body for indexes 0, 1 and 2; clearing the loop node lets the level
                        // be popped below.
                        int nParamIdx = (int)_execLoopMetaData[_execRunArrayStack.Count - 1];
                        if (++_execLoopCurr[_execRunArrayStack.Count - 1] >= ((assEnumerateParam)Params[nParamIdx]).Enums.Length)
                            _execLoopRunNode[_execRunArrayStack.Count - 1] = null;
                        else
                        {
                            _advIterParam();
                            continue;
                        }
                    }
                    else if(_execLoopRunNode[_execRunArrayStack.Count - 1].Type == NODE_TYPE.NODE_FOR_LOOP)
                    {
                        // The counter is stepped first and then tested against the stop value with
                        // the loop's Operand, so the body runs again only while the condition
                        // holds for the new value.
                        assForLoopRun.runMetaData metaData = (assForLoopRun.runMetaData)_execLoopMetaData[_execRunArrayStack.Count - 1];
                        _execLoopCurr[_execRunArrayStack.Count - 1] += metaData.StepValue;

                        assForLoopRun loopRun = (assForLoopRun)_execLoopRunNode[_execRunArrayStack.Count - 1];

                        bool calcV = false;
                        bool rv = false;

                        if (assRecord.SolveBoolResult(loopRun.Operand, (decimal)_execLoopCurr[_execRunArrayStack.Count - 1], (decimal)metaData.StopValue, ref calcV))
                        {
                            rv = calcV;
                        }

                        if (rv == true)
                        {
                            _execRunArrayIndex[_execRunArrayStack.Count - 1] = 0;
                            continue;
                        }
                        else
                            _execLoopRunNode[_execRunArrayStack.Count - 1] = null;
                    }
                }

                // Cancel the current level
                _execRunArrayStack.RemoveAt(_execRunArrayStack.Count - 1);
            }

            // It is done here

            _execRunArrayStack = null;

            if (!_executingPostRunSet)
                OnExecuteEndTrigger();
        }

        /// <summary>
        /// Applies the current iteration option to the shared parameter array: the iterated slot
        /// gets option index and value, and each directly following ENUM_CLOTH_INDEX_PRE
        /// enumeration takes the same index, matching FillParamArray. With Params [Freq, Level
        /// (index-pre), Gain] and counter 2, Freq and Level get option 2 and Gain is untouched. The
        /// host is then notified and the level restarts at its first run.
        /// </summary>
        void _advIterParam()
        {
            int nLevel = _execRunArrayStack.Count - 1;
            int nParamIdx = (int)_execLoopMetaData[nLevel];
            assEnumerateParam pBase = (assEnumerateParam)Params[nParamIdx];

            _paramArray[nParamIdx] = new KeyValuePair<int, object>(_execLoopCurr[nLevel], pBase.GetVoidValue(_execLoopCurr[nLevel]));

            for (int nChanged = nParamIdx + 1; nChanged < Params.Length; nChanged++)
            {
                if (Params[nChanged].Type != NODE_TYPE.NODE_ENUMERATION)
                    break;

                if (((assEnumerateParam)Params[nChanged]).Clothes != assEnumerateParam.EnumClothes_E.ENUM_CLOTH_INDEX_PRE)
                    break;

                _paramArray[nChanged] = new KeyValuePair<int, object>(_execLoopCurr[nLevel], ((assEnumerateParam)Params[nChanged]).GetVoidValue(_execLoopCurr[nLevel]));
            }

            OnIterVarUpdater();
            _execRunArrayIndex[nLevel] = 0;
        }

        /// <summary>
        /// Each tick lowers the remaining seconds and reports them, and zero ends the run: for 3
        /// seconds the host sees 2, 1 and 0, then execution resumes.
        /// </summary>
        void TimerCallbackCountDown(Object sender, EventArgs args)
        {
            OnTimerTrigger(--_countDownSecond, false);
            if(_countDownSecond <= 0)
            {
                ContinueTimer();
            }
        }

        /// <summary>
        /// Counts up one per tick and compares with the front threshold. Thresholds are absolute,
        /// since the count is never reset: 5 and 10 fire at ticks 5 and 10. A passed threshold is
        /// removed and the next announced with the flag set; after the last one execution resumes.
        /// A threshold of 0 is never treated as reached, so counting goes on until the host stops
        /// or continues the timer.
        /// </summary>
        void TimerCallbackCountAlarm(Object sender, EventArgs args)
        {
            OnTimerTrigger(++_countAlarmSecond, false);

            if (_countAlarmSeconds.First() != 0 && _countAlarmSecond >= _countAlarmSeconds.First())
            {
                _countAlarmSeconds.RemoveAt(0);

                if (_countAlarmSeconds.Count > 0)
                {
                    OnTimerTrigger(_countAlarmSeconds.First(), true);
                    return;
                }
                else
                {
                    ContinueTimer();
                }
            }
        }

        /// <summary>
        /// Creates the list on first use; Execute clears it at the start of each run.
        /// </summary>
        public void AppendReturnValue(String sRV)
        {
            if (_RVList == null)
                _RVList = new List<String>();

            _RVList.Add(sRV);
        }

        /// <summary>
        /// Returns the live list, or null if nothing was ever appended.
        /// </summary>
        public List<String> GetReturnValue()
        {
            return _RVList;
        }

        /// <summary>
        /// True only when the innermost level is a for-loop whose step is 0. It reads the run
        /// stack, so it applies only while execution is in progress.
        /// </summary>
        public bool InInfiniteLoop()
        {
            if(_execLoopRunNode[_execRunArrayStack.Count - 1] != null)
            {
                if(_execLoopRunNode[_execRunArrayStack.Count-1].Type == NODE_TYPE.NODE_FOR_LOOP)
                {
                    if(((assForLoopRun.runMetaData)_execLoopMetaData[_execRunArrayStack.Count - 1]).StepValue == 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Value file of this test in the standard's user directory: the first test of a record
        /// uses "&lt;record index&gt;.txt", later tests add their 1-based position, so record 4
        /// with Index 2 gives "4_3.txt". Null when the standard has no user directory, which turns
        /// reading and writing into no-ops.
        /// </summary>
        public string GetUsrPath()
        {
            string usrPath;

            if ((usrPath = Standard().GetUsrDir()) == null)
                return null;

            if (Index == 0)
                return Path.Combine(usrPath, Record().Index + ".txt");
            else
                return Path.Combine(usrPath, Record().Index + "_" + (Index+1).ToString() + ".txt");
        }

        /// <summary>
        /// Set during evaluation whenever an overflowed stored value is read, by SolveReportValues
        /// or solveTRFToken; EvalTRF clears it before each evaluation, and MAX_TAB_INDEX clears it
        /// after its own reads.
        /// </summary>
        bool _EvalTRF_ResultFail = false;
        /// <summary>
        /// Entry point for report-format strings; afterwards EvalTRF_ResultFail tells whether a
        /// failed value was used.
        /// </summary>
        public string EvalTRF(string exp)
        {
            _EvalTRF_ResultFail = false;

            return _EvalTRF(exp);
        }

        public bool EvalTRF_ResultFail()
        {
            return _EvalTRF_ResultFail;
        }

        // TRF = "ITR REPORT FORMAT"
        // charactor areas
        //  [] indicate the expression inside will return a set of results and seperate them by " / " symbol, and not start by '?'
        //  {} indicate all result in [] will be substitute to the mark entry
        //  () indicate it has to be solved alone and fait to substitute

        // Group of marks out of []
        //    "%s"    - substuite by sequential values in {}
        //    $param  - this param has to exist in {}, this mark will be substitute to it's current value
        //    ?()     - Evaluate condition in (), if true, continue check the part right side of ":"
        //                                       if false, continue check the part left side of ":", and there must be a correct one
        //    PASS    - Return [P] if in specific test has result and no Critical item. Return [F] if has Critical item. Return [/] if not all done or disable by global parameter
        private string _EvalTRF(string exp)
        {
            // Dispatch follows the first non-blank character: '?' for a condition, '{' for a
            // template, '[' for a list of values, anything else goes to solveTRFStr. The chosen
            // branch text is evaluated again, so conditions, templates and lists can nest.
            exp = exp.TrimStart(' ');
            exp = exp.TrimEnd(' ');

            // Branch evaluate
            if (exp[0] == '?') // condition
            {
                // The condition is the text inside the first pair of parentheses, and if it cannot
                // be decided the result is empty. After ')' a ':' splits the outcomes: a true
                // condition evaluates the text before ':', a false one the text after it. Without
                // ':' a true condition evaluates the rest and a false one gives an empty string.
                int bs = exp.IndexOf('(');
                if (bs < 0)
                    return "";
                int be = exp.IndexOf(')', bs + 1);
                if (be < 0)
                    return "";

                string sCond = exp.Substring(bs + 1, be - bs - 1);
                bool bRV;
                if (!solveTRFBool(sCond, out bRV))
                    return "";

                string right = exp.Substring(be + 1);
                int vs;
                if (0 < (vs = right.IndexOf(':')))
                {
                    if (bRV) // True
                    {
                        return _EvalTRF(right.Substring(0, vs));
                    }
                    else // False
                    {
                        return _EvalTRF(right.Substring(vs + 1));
                    }
                }
                else
                {
                    if (!bRV)
                        return "";

                    return _EvalTRF(right);
                }
            }

            // Template: the text between the first opening quote (straight or curly) and the next
            // quote is the format, and the comma-separated items after it, up to the last '}', are
            // each evaluated, an empty result showing as "?". Items are split on every comma, so
            // an item cannot itself contain one.
            if (exp[0] == '{')
            {
                int vs = exp.IndexOf('"');
                if (vs < 0)
                {
                    if ((vs = exp.IndexOf('“')) < 0)
                        return "";
                }

                int ve;
                if ((ve = exp.IndexOf('"', vs + 1)) < 0)
                {
                    if((ve = exp.IndexOf('“', vs + 1)) < 0)
                    {
                        if((ve = exp.IndexOf('”', vs + 1)) < 0)
                            return "";
                    }
                }

                string sRef = exp.Substring(vs + 1, ve - vs - 1);

                int vals = ve + 1;
                if (exp[vals] == ',')
                    vals++;
                int vale = exp.LastIndexOf('}');
                if (vale < 0)
                    return "";

                string[] dispArray = exp.Substring(vals, vale - vals).Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                string[] evalArray = new string[dispArray.Length];
                for (int nLoop = 0; nLoop < dispArray.Length; nLoop++)
                {
                    string s = _EvalTRF(dispArray[nLoop]);
                    evalArray[nLoop] = s.Length > 0 ? s : "?";
                }


                // The format is cut at each "%s" and the item results are interleaved, an "ABORT"
                // result ending the output at that point. With format "%s / %s" and items giving
                // 1.5 and 2, the leading "%s" takes 1.5, then " / " and 2 follow, giving "1.5 /
                // 2".
                string[] parArray = sRef.Split(new string[] { "%s" }, StringSplitOptions.RemoveEmptyEntries);
                string eRV = "";

                int subIdx = 0;
                if (sRef.StartsWith("%s"))
                {
                    eRV += evalArray[subIdx++];
                }

                for (int nLoop = 0; nLoop < parArray.Length; nLoop++)
                {
                    eRV += parArray[nLoop];

                    if (subIdx < evalArray.Length)
                    {
                        if (evalArray[subIdx] == "ABORT")
                            break;

                        eRV += evalArray[subIdx++];
                    }
                }
                return eRV;
            }

            // List: the text up to the last ']' is solved into values formatted with at most two
            // decimals and joined with " / ". A '%' right after ']' shows each value times 100
            // with a percent sign, "%+" shows its absolute value, and any other suffix is appended
            // after every value. [R1C1]% with a stored 0.0123 gives "1.23%".
            if (exp[0] == '[')
            {
                int vale = exp.LastIndexOf(']');
                if (vale < 0)
                    return "";

                string sExp = exp.Substring(1, vale - 1);
                List<float> results = new List<float>();
                solveTRFExp(sExp, results);

                bool WithPercent = false;
                bool WithAbsolute = false;
                string AdditiveStr = null;
                if (vale != exp.Length - 1)
                {
                    if (exp[vale + 1] == '%')
                    {
                        WithPercent = true;
                        if (vale != exp.Length - 2)
                        {
                            if (exp[vale + 2] == '+')
                            {
                                WithAbsolute = true;
                            }
                        }
                    }
                    else
                    {
                        AdditiveStr = exp.Substring(vale + 1);
                    }
                }

                string eRV = "";
                for (int nLoop = 0; nLoop < results.Count; nLoop++)
                {
                    if (WithPercent)
                    {
                        if (WithAbsolute)
                        {
                            eRV += Math.Abs(results[nLoop] * 100).ToString("0.##") + "%";
                        }
                        else
                            eRV += (results[nLoop] * 100).ToString("0.##") + "%";
                    }
                    else
                        eRV += results[nLoop].ToString("0.##");

                    if (!string.IsNullOrEmpty(AdditiveStr))
                    {
                        eRV += AdditiveStr;
                    }

                    if (nLoop != results.Count - 1)
                        eRV += " / ";
                }

                return eRV;
            }

            return solveTRFStr(exp);
        }

        /// <summary>
        /// Passes when at least one value is stored and no value the report accepts through
        /// IsValueCorrect is overflowed; values it does not accept are left out of the judgement.
        /// </summary>
        public bool IsPass()
        {
            if (ReportValueList == null || ReportValueList.Count == 0)
                return false;

            bool PassVar = true;
            foreach (assReportValue rVar in ReportValueList)
            {
                if (Report.IsValueCorrect(rVar))
                {
                    if (rVar.Overflow == true)
                    {
                        PassVar = false;
                        break;
                    }
                }
            }

            return PassVar;
        }

        /// <summary>
        /// Accepts the straight double quote and both curly double quotes.
        /// </summary>
        public static bool IsQuote(char c)
        {
            return (c == '"' || c == '“' ||c == '”');
        }

        /// <summary>
        /// Looks for a 'P' with a quote directly before and after it. The search starts at index 1
        /// so there is always a character before, and a 'P' in the last position ends the search
        /// with false.
        /// </summary>
        public static bool ContainQuoteP(string content)
        {
            int startIdx = 1;
            int found;
            while (0 < (found = content.IndexOf('P', startIdx)))
            {
                if (found >= content.Length - 1)
                    return false;
                if (IsQuote(content[found - 1]) && IsQuote(content[found + 1]))
                    return true;
                startIdx = found + 1;
            }

            return false;
        }

        /// <summary>
        /// Returns the index of the first quote at or after nStartIdx, or -1. With sFollow the
        /// quote must be directly followed by its first character, and the last position is left
        /// out so that look-ahead stays inside the string; in a"b",c with sFollow "," the result is
        /// 3.
        /// </summary>
        public static int IndexOfQuote(string sStr, int nStartIdx = 1, string sFollow = null)
        {
            int nLen = sStr.Length;
            if (sFollow != null)
                nLen--; // keep what ever follow the quote safty

            for (int nLoop = nStartIdx; nLoop < nLen; nLoop++)
            {
                if (IsQuote(sStr[nLoop]))
                {
                    if (sFollow == null || sStr[nLoop + 1] == sFollow[0])
                        return nLoop;
                }
            }

            return -1;
        }

        /// <summary>
        /// Drops the first and last characters when the first is a quote; the last character is
        /// taken as the closing quote without being checked.
        /// </summary>
        public static string RemoveQuote(string sOri)
        {
            if (string.IsNullOrEmpty(sOri))
                return sOri;

            if (IsQuote(sOri[0]))
                return sOri.Substring(1, sOri.Length-2);
            else
                return sOri;
        }

        /// <summary>
        /// Prefixes recognised in report-format expressions.
        /// </summary>
        const string HEADER_MAX = "MAX(";
        const string HEADER_MAX_TAB_INDEX = "MAX_TAB_INDEX(";
        const string HEADER_MIN = "MIN(";

        /// <summary>
        /// Unsolved marker of the report-format evaluator, distinct from UNSOLVED_REFERENCE;
        /// ContinueVariable also uses it as its not-found marker.
        /// </summary>
        const float UNSOLVED_VALUE = -9999f;

        /// <summary>
        /// Evaluates the operand as a report-format string and takes the largest number in its
        /// result, split on '/' and spaces. A trailing '%' is stripped before parsing and sets
        /// bWithPercent; text that does not parse is skipped. False when nothing parsed, e.g. for a
        /// result of "?".
        /// </summary>
        bool _solveMax(string token, out float fMax, out bool bWithPercent)
        {
            fMax = float.MinValue;
            bWithPercent = false;

            string[] operandArr = _EvalTRF(token).Split(new char[] { '/', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (operandArr.Length == 0)
                return false;

            for (int nLoop = 0; nLoop < operandArr.Length; nLoop++)
            {
                if (operandArr[nLoop].EndsWith("%"))
                {
                    bWithPercent = true;
                    operandArr[nLoop] = operandArr[nLoop].TrimEnd('%');
                }

                float lvalue = float.MinValue;

                try
                {
                    lvalue = float.Parse(operandArr[nLoop]);
                }
                catch { }

                if (lvalue > fMax)
                    fMax = lvalue;
            }

            return (fMax != float.MinValue);
        }

        // Get assistant string from standard 
        string solveTRFStr(string exp)
        {
            // Handles plain terms: a quoted literal, the PASS keywords, ALTERNATIVE,
            // MAX_TAB_INDEX, MAX and MIN, a '$' parameter, and finally an expression over report
            // cells. The keyword checks are case-sensitive and each spelling behaves differently.
            exp = exp.TrimStart(' ');

            if (IsQuote(exp[0]))
                return exp.Substring(1, exp.Length-2);

            // Full status: "N/A" when the test is globally disabled, empty without values, "F"
            // when a value fails, "P" only when the table is filled (CompletePercent above 99),
            // and empty while it is incomplete.
            if (exp.StartsWith("PASS"))
            {
                if (!IsGlobalEnable())
                    return "N/A";

                if (ReportValueList == null || ReportValueList.Count == 0)
                    return "";

                if (IsPass() == false)
                    return "F";
                else if (CompletePercent() > 99)
                    return "P";

                return "";
            }
            else if (exp.StartsWith("pass"))
            {
                // The lower-case form shows only a pass: "P" when enabled and passing, otherwise
                // empty.
                if (!IsGlobalEnable())
                    return "";

                if (!IsPass())
                    return "";
                else
                    return "P";
            }
            else if (exp.StartsWith("Pass"))
            {
                // The mixed-case form ignores enabling and completeness: "F" or "P" as soon as any
                // value exists.
                if (ReportValueList == null || ReportValueList.Count == 0)
                    return "";

                if (IsPass() == false)
                    return "F";
                else
                    return "P";
            }
            else if (exp.StartsWith("ALTERNATIVE"))
            {
                // Gives the text between the first '(' and the last ')' of the test name, so "Gain
                // (fast)" gives "fast"; a '(' at position 0 yields an empty string.
                int bra = Name.IndexOf('(');
                int cra = Name.LastIndexOf(')');
                if (bra > 0 && cra > 0 && cra > bra)
                    return Name.Substring(bra + 1, cra - bra - 1);

                return "";
            }
            else if (exp.StartsWith(HEADER_MAX_TAB_INDEX))
            {
                // Returns the 1-based tab number whose computed expression over stored values is
                // greatest, or "0" when the report has no tab axis, no value is stored, or the
                // bracketed form below is not matched.
                if (Report.TabIdx == -1)
                    return "0";

                if (ReportValueList == null || ReportValueList.Count == 0)
                    return "0";

                // This case is for index calculate
                // it will return index of the greatest vaule by the calculate expression inside

                int bra = exp.LastIndexOf(')');
                if (bra < 0)
                    return "";

                string operandside = exp.Substring(HEADER_MAX_TAB_INDEX.Length, bra - HEADER_MAX_TAB_INDEX.Length);

                int targetIndex = 0;
                if (operandside[0] == '[')
                {
                    bra = operandside.LastIndexOf(']');
                    if (bra < 0)
                        return "";

                    operandside = operandside.Substring(1, bra - 1);
                    int idx;
                    // The bracketed operand is taken apart by position: the text from '(' to '*'
                    // is the first cell reference, the character after '*' the inner operator, the
                    // text up to the first ')' the second reference, the character after ')' the
                    // outer operator, and the rest the third reference.
                    if (0 < (idx = operandside.IndexOf('*')) && operandside[0] == '(')
                    {
                        // Solve first factor
                        string refer = operandside.Substring(1, idx);
                        int tIdx, rIdx, cIdx;
                        solveCellIdx(refer, out tIdx, out rIdx, out cIdx);

                        // Solve Second factor
                        bra = operandside.IndexOf(')');
                        string target = operandside.Substring(idx + 2, bra - (idx + 2));
                        int tIdxA, rIdxA, cIdxA;
                        solveCellIdx(target, out tIdxA, out rIdxA, out cIdxA);

                        // Solve target factor
                        string indexstr = operandside.Substring(bra + 2);
                        int tIdxT, rIdxT, cIdxT;
                        solveCellIdx(indexstr, out tIdxT, out rIdxT, out cIdxT);

                        float fMax = float.MinValue;

                        // For each stored value a concrete expression is built on that value's
                        // tab, and any reference row or column below 1 is replaced by the value's
                        // own row or column, 1-based. For a value at tab 1, row 0, a second
                        // reference "C2" becomes "T2R1C2".
                        foreach (assReportValue rValue in ReportValueList)
                        {
                            int _tIdx = rValue.TabValue + 1;
                            int _cIdx = cIdx < 1 ? rValue.ColValue + 1 : cIdx;
                            int _rIdx = rIdx < 1 ? rValue.RowValue + 1 : rIdx;
                            int _cIdxA = cIdxA < 1 ? rValue.ColValue + 1 : cIdxA;
                            int _rIdxA = rIdxA < 1 ? rValue.RowValue + 1 : rIdxA;
                            int _cIdxT = cIdxT < 1 ? rValue.ColValue + 1 : cIdxT;
                            int _rIdxT = rIdxT < 1 ? rValue.RowValue + 1 : rIdxT;

                            string exEval = "(T" + _tIdx.ToString() +
                                            "R" + _rIdx.ToString() +
                                            "C" + _cIdx.ToString() +
                                            operandside[idx + 1].ToString() +
                                            "T" + _tIdx.ToString() +
                                            "R" + _rIdxA.ToString() +
                                            "C" + _cIdxA.ToString() +
                                            ")" +
                                            operandside[bra + 1].ToString() +
                                            "T" + _tIdx.ToString() +
                                            "R" + _rIdxT.ToString() +
                                            "C" + _cIdxT.ToString();

                            float fTabR = solveTRFExp(exEval);
                            if (fTabR > fMax)
                            {
                                fMax = fTabR;
                                targetIndex = _tIdx;
                            }
                        }
                    }
                }

                // Reading the cells may set the failure flag, which is cleared here because the
                // result is an index, not a measured value.
                _EvalTRF_ResultFail = false;
                return targetIndex.ToString();
            }
            // MAX 
            // example 
            // MAX( $DATA ),      [ 0.1 ], [ 0.2 ]     -> 0.2
            // MAX( $DATA* $IDX), [ 0.1 ], [ 0.2 ]     -> 0.1 (case for DATA show reference one of DATA/IDX )
            // MAX( $DATA ),      [ 0.1 / 0.05 ]       -> 0.1 (case for DATA show reference one in multi values)
            // MAX( $DATA* $IDX), [ 0.1/0.2 ],[ 0.3/0.4]-> 0.2 (case for DATA show reference one of multi values)

            else if(exp.StartsWith(HEADER_MAX))
            {
                int bra = exp.LastIndexOf(')');
                if (bra < 0)
                    return "";                
                
                // The inner text is evaluated as a whole by _solveMax, and the percent sign is
                // kept when any operand carried one.
                string sOperand = exp.Substring(HEADER_MAX.Length, bra - HEADER_MAX.Length);

                float fMaxValue;
                bool bPercent;

                if (_solveMax(sOperand, out fMaxValue, out bPercent))
                {
                    if(!bPercent)
                        return fMaxValue.ToString();
                    else
                        return fMaxValue.ToString() + "%";
                }
                else
                    return "";
            }
            else if(exp.StartsWith(HEADER_MIN))
            {
                int bra = exp.LastIndexOf(')');
                if (bra < 0)
                    return "";

                // Currently only 1 cell target supported
                string sToken = exp.Substring(HEADER_MIN.Length, bra - HEADER_MIN.Length);

                // The reference is 1-based, and an axis it leaves out becomes -1 and matches every
                // stored value, so "MIN(C2)" takes the minimum over all rows and tabs of the
                // second column.
                int tIdx, rIdx, cIdx;
                if (!solveCellIdx(sToken, out tIdx, out rIdx, out cIdx))
                    return "";

                List<float> rpV = new List<float>();

                SolveReportValues(tIdx - 1, rIdx - 1, cIdx - 1, rpV);

                if (rpV.Count <= 0)
                    return "";

                float fValue = float.MaxValue;
                foreach(float f in rpV)
                {
                    if(f < fValue)
                        fValue = f;
                }

                return fValue.ToString();
            }

            string retVal = "";

            // A '$' term names a local parameter, matched by substring, or else a global text
            // parameter. An enumeration gives the Key of the option picked by a 1-based "@n"
            // suffix ("$Freq@2" gives the second option), or all option keys joined with " / "
            // without a suffix. A non-numeric suffix selects the first option because TryParse
            // leaves 0. A matching non-enumeration gives an empty string.
            if (exp[0] == '$')
            {
                string eParam = exp.Substring(1);

                bool bIsTestParam = false;
                for (int nLoop = 0; nLoop < Params.Length; nLoop++)
                {
                    if (eParam.Contains(Params[nLoop].Name))
                    {
                        if (Params[nLoop].Type == NODE_TYPE.NODE_ENUMERATION)
                        {
                            assEnumerateParam ep = (assEnumerateParam)Params[nLoop];
                            int nEnumIdx = eParam.IndexOf('@');
                            if (nEnumIdx > 0)
                            {
                                string sIdx = eParam.Substring(nEnumIdx + 1);
                                int nIdx = 0;
                                if (int.TryParse(sIdx, out nIdx))
                                    nIdx--;
                                retVal = ep.Enums[nIdx].Key;
                            }
                            else
                            {

                                for (int i = 0; i < ep.Enums.Length; i++)
                                {
                                    retVal = retVal + ep.Enums[i].Key;
                                    if (i != ep.Enums.Length - 1)
                                        retVal = retVal + " / ";
                                }
                            }
                        }
                        bIsTestParam = true;
                        break;
                    }
                }

                if (!bIsTestParam)
                {
                    // $:global_text_name
                    assGlobalBase g = Standard().FindGlobalParam(eParam);
                    if (g != null)
                    {
                        if (g.Type == NODE_TYPE.NODE_TEXT)
                        {
                            assTextParam tg = (assTextParam)g;
                            if (tg.Variables != null)
                                retVal = tg.Variables[0];
                        }
                    }
                }
            }
            else
            {
                // Any other term is an expression over report cells; text after a '?' past the
                // first character is the fallback shown when no value results, so "R1C1?none"
                // gives "none" while that cell is empty. Values here are joined with default
                // number formatting, unlike the two-decimal format of '[' lists.
                string sRef = null;
                int refIdx = exp.IndexOf('?');
                if (refIdx > 0)
                {
                    sRef = exp.Substring(refIdx + 1);
                    exp = exp.Substring(0, refIdx);
                }
                List<float> result = new List<float>();
                solveTRFExp(exp, result);

                for (int nLoop = 0; nLoop < result.Count; nLoop++)
                {
                    retVal += result[nLoop].ToString();
                    if (nLoop != result.Count - 1)
                        retVal += " / ";
                }

                if (retVal.Length == 0 && sRef != null)
                    retVal = sRef;
            }

            return retVal;
        }

        /// <summary>
        /// Decides a condition, returning false when it cannot be decided; bRV counts only when
        /// true is returned. "&amp;&amp;" is looked for before "||", and each splits at its first
        /// occurrence, so "a||b&amp;&amp;c" is read as (a||b)&amp;&amp;c. Both short-circuit: the
        /// right side is evaluated only when the left does not settle the result.
        /// </summary>
        bool solveTRFBool(string exp, out bool bRV)
        {
            bRV = false;

            exp = exp.TrimStart(' ');

            int operandIdx;
            string left = null;
            string right = null;

            if (0 < (operandIdx = exp.IndexOf("&&")))
            {
                left = exp.Substring(0, operandIdx);
                if (!solveTRFBool(left, out bRV))
                    return false;

                if (!bRV)
                    return true;

                right = exp.Substring(operandIdx + 2);
                return solveTRFBool(right, out bRV);
            }
            else if (0 < (operandIdx = exp.IndexOf("||")))
            {
                left = exp.Substring(0, operandIdx);
                if (!solveTRFBool(left, out bRV))
                    return false;

                if (bRV)
                    return true;

                right = exp.Substring(operandIdx + 2);
                return solveTRFBool(right, out bRV);
            }
            else if (exp[0] == '$' || (exp[0] == '!' && exp[1] == '$'))
            {
                // A '$' term, optionally preceded by '!', is handed to the standard's boolean
                // evaluator and negated here when the '!' was present.
                bRV = Standard().EvalBoolExp(exp[0] == '!' ? exp.Substring(1) : exp);
                if (exp[0] == '!')
                    bRV = !bRV;

                return true;
            }

            EnumBoolean_E op;

            // A comparison recognised by assRecord.SolveBoolExp evaluates both sides as
            // report-format expressions; an unsolved side leaves the condition undecided.
            if (EnumBoolean_E.MAX_TOKEN != (op = assRecord.SolveBoolExp(exp, ref left, ref right)))
            {
                float lvalue = solveTRFExp(left);
                if (UNSOLVED_VALUE == lvalue)
                    return false;

                float rvalue = solveTRFExp(right);
                if (UNSOLVED_VALUE == rvalue)
                    return false;

                return assRecord.SolveBoolResult(op, (decimal)lvalue, (decimal)rvalue, ref bRV);
            }
            else if (exp == "PASS")
            {
                bRV = IsPass();
                return true;
            }
            else
            {
                // A bare cell reference is true when any stored value matches it, so "R2" is true
                // once any cell of the second row is filled.
                int nt, nr, nc;
                if (solveCellIdx(exp, out nt, out nr, out nc))
                {
                    List<float> rList = new List<float>();
                    SolveReportValues(nt - 1, nr - 1, nc - 1, rList);

                    bRV = (rList.Count > 0);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Characters that, directly after a '*', mark the '*' as an "every index" marker rather
        /// than multiplication.
        /// </summary>
        bool _isDelmChar(char c)
        {
            return (c == ')' || c == '+' || c == '-' || c == '*' || c == '/' || c == '%');
        }
        /// <summary>
        /// Solves a report-format expression into a list of values. A '*' at the end or before a
        /// delimiter stands for "every index", and three shapes expand it: a parenthesized
        /// three-cell formula repeated over tabs and rows, a row-over-row ratio repeated over
        /// columns, and a single reference collecting every matching value. Anything else,
        /// including any text with "MAX(", gives at most one value.
        /// </summary>
        void solveTRFExp(string exp, List<float> results)
        {
            if (!exp.Contains(HEADER_MAX))
            {
                int idx;
                if (0 < (idx = exp.IndexOf('*')))
                {
                    if (idx == exp.Length - 1 || _isDelmChar(exp[idx + 1]))
                    {
                        if (exp[0] == '(')
                        {
                            // 1st factors
                            string refer = exp.Substring(1, idx);
                            int tIdx, rIdx, cIdx;
                            solveCellIdx(refer, out tIdx, out rIdx, out cIdx);

                            // 2nd factors
                            int bra = exp.IndexOf(')');
                            string target = exp.Substring(idx + 2, bra - (idx + 2));
                            int tIdxA, rIdxA, cIdxA;
                            solveCellIdx(target, out tIdxA, out rIdxA, out cIdxA);

                            // Solve target factor
                            string indexstr = exp.Substring(bra + 2);
                            int tIdxT, rIdxT, cIdxT;
                            solveCellIdx(indexstr, out tIdxT, out rIdxT, out cIdxT);

                            // The repeated formula needs a tab axis. A positive tab in the first
                            // reference fixes the tab and repeats over every row option; with no
                            // tab it repeats over every tab and row only when its row is the '*'
                            // marker. Unsolved results are left out of the list.
                            if (Report.TabIdx != -1)
                            {
                                assEnumerateParam tEp = (assEnumerateParam)Params[Report.TabIdx];
                                assEnumerateParam rEp = (assEnumerateParam)Params[Report.RowIdx];

                                if (tIdx <= 0)
                                {
                                    if (rIdx == CORRESPOND_INDEX)
                                    {
                                        for (int nTab = 1; nTab <= tEp.Enums.Length; nTab++)
                                        {
                                            for (int nRow = 1; nRow <= rEp.Enums.Length; nRow++)
                                            {
                                                string exEval = "(T" + nTab.ToString() +
                                                                "R" + nRow.ToString() +
                                                                "C" + cIdx.ToString() +
                                                                exp[idx + 1].ToString() + 
                                                                "T" + nTab.ToString() +
                                                                "R" + nRow.ToString() +
                                                                "C" + cIdxA.ToString() +
                                                                ")" +
                                                                exp[bra + 1].ToString() + 
                                                                "T" + nTab.ToString() +
                                                                "R" + nRow.ToString() +
                                                                "C" + cIdxT.ToString();
                                                float fResult = solveTRFExp(exEval);
                                                if (fResult != UNSOLVED_VALUE)
                                                    results.Add(fResult);
                                            }
                                        }
                                        return;
                                    }

                                    return;
                                }
                                else
                                {
                                    for (int nRow = 1; nRow <= rEp.Enums.Length; nRow++)
                                    {
                                        string exEval = "(T" + tIdx.ToString() +
                                                        "R" + nRow.ToString() +
                                                        "C" + cIdx.ToString() +
                                                        exp[idx + 1].ToString() + 
                                                        "T" + tIdx.ToString() +
                                                        "R" + nRow.ToString() +
                                                        "C" + cIdxA.ToString() +
                                                        ")" +
                                                        exp[bra + 1].ToString() + 
                                                        "T" + tIdx.ToString() +
                                                        "R" + nRow.ToString() +
                                                        "C" + cIdxT.ToString();
                                        float fResult = solveTRFExp(exEval);
                                        if (fResult != UNSOLVED_VALUE)
                                            results.Add(fResult);
                                    }
                                    return;
                                }
                            }
                            else
                            {
                                return;
                            }
                        }
                        else if (0 <= (idx = exp.IndexOf('/')))
                        {
                            // From R2C1 to the max column of that row
                            string left = exp.Substring(0, idx);

                            int tIdxB, rIdxB, cIdxB;
                            solveCellIdx(left, out tIdxB, out rIdxB, out cIdxB);
                            if (rIdxB <= 0 || cIdxB != CORRESPOND_INDEX)
                            {
                                return;
                            }

                            // For right operand
                            string right = exp.Substring(idx + 1);
                            int tIdxC, rIdxC, cIdxC;
                            solveCellIdx(right, out tIdxC, out rIdxC, out cIdxC);

                            if (rIdxC == 0)
                                return ;

                            assEnumerateParam Ep = (assEnumerateParam)Params[Report.ColIdx];
                            for (int nLoop = 1; nLoop <= Ep.Enums.Length; nLoop++)
                            {
                                string exEval = "R" + rIdxB.ToString() +
                                                "C" + nLoop.ToString() +
                                                "/" +
                                                "R" + rIdxC.ToString() +
                                                "C" + nLoop.ToString();
                                float fResult = solveTRFExp(exEval);
                                if (fResult != UNSOLVED_VALUE)
                                    results.Add(fResult);
                            }
                            return ;
                        }
                        else
                        {
                            // A lone wildcard reference collects every matching stored value:
                            // "R2C*" gives every value in the second row, since the '*' column
                            // becomes CORRESPOND_INDEX and a negative column matches all.
                            int tIdx, rIdx, cIdx;
                            if (solveCellIdx(exp, out tIdx, out rIdx, out cIdx))
                            {
                                SolveReportValues(tIdx - 1, rIdx - 1, cIdx - 1, results);
                            }
                            return ;
                        }
                    }
                }
            }

            // Everything else is solved as one value and added unless it is unsolved.
            float fExp = solveTRFExp(exp);
            if (fExp != UNSOLVED_VALUE)
                results.Add(fExp);
        }


        /// <summary>
        /// Splits at the last + - * / outside parentheses (before a trailing quoted literal) and
        /// evaluates the two sides. A '-' with no operand before it is a sign. Operators bind left
        /// to right with no precedence. Division by 0 or any unsolved side gives UNSOLVED_VALUE
        /// (-9999).
        /// </summary>
        float solveTRFExp(string exp)
        {
            // When the text ends in a quoted literal, the scan starts at that literal's opening
            // quote, so operators inside the quotes are never split on.
            int nLeftR = exp.Length - 1;
            if (IsQuote(exp[nLeftR]))
            {
                int nSolveIdx = nLeftR - 1;
                for(; nSolveIdx > 0 ; nSolveIdx--)
                {
                    if(IsQuote(exp[nSolveIdx]))
                        break;
                }
                if (nSolveIdx > 0)
                    nLeftR = nSolveIdx;
            }

            int idx;
            int nDepth = 0;
            // Scanning right to left while counting parentheses finds the last operator outside
            // any group, so "(a+b)*c" splits at '*' and "R1C1-R1C2/2" splits at '/' into
            // (R1C1-R1C2)/2.
            for (idx = nLeftR; idx > 0; idx--)
            {
                if (exp[idx] == ')')
                    nDepth++;
                else if (exp[idx] == '(')
                    nDepth--;
                else if (nDepth == 0 && 0 <= "/-+*".IndexOf(exp[idx]))
                {
                    // A '-' with no operand before it is the sign of the number after it.
                    string sBefore = exp.Substring(0, idx).TrimEnd(' ');
                    // In "3*-2" the '-' follows '*', so the scan moves on to '*' and the right
                    // side "-2" parses as a negative number, giving -6.
                    if (exp[idx] != '-' || (sBefore.Length > 0 && 0 > "/-+*".IndexOf(sBefore[sBefore.Length - 1])))
                        break;
                }
            }
            if (0 < idx)
            {
                float fleft, fright;

                if (solveTRFLeftRight(exp, idx, out fleft, out fright))
                {
                    if (exp[idx] == '/')
                    {
                        if (0 != fright)
                            return fleft / fright;
                    }
                    else
                    {
                        if (exp[idx] == '-')
                            return fleft - fright;
                        else if (exp[idx] == '+')
                            return fleft + fright;
                        else if (exp[idx] == '*')
                            return fleft * fright;
                    }
                }
            }
            else
                return solveTRFToken(exp);

            return UNSOLVED_VALUE;
        }

        /// <summary>
        /// The left side may hold further operators and is solved recursively; the right side lies
        /// after the last top-level operator, so it is resolved as one token, which still handles a
        /// parenthesized group or a quoted number.
        /// </summary>
        bool solveTRFLeftRight(string exp, int operandIdx, out float fLeft, out float fRight)
        {
            fRight = UNSOLVED_VALUE;

            string left = exp.Substring(0, operandIdx);

            if (UNSOLVED_VALUE == (fLeft = solveTRFExp(left)))
                return false;

            string right = exp.Substring(operandIdx + 1);
            if (UNSOLVED_VALUE == (fRight = solveTRFToken(right)))
                return false;

            return true;
        }

        const int CORRESPOND_INDEX = -999; // means there is no correspond C or R index currently, to be filled at later

        /// <summary>
        /// Resolves one operand: a parenthesized group as an expression, "MAX(" as the largest
        /// value at one cell reference, a '$' global parameter (a table read at "(t,r,c)" indexes,
        /// anything else through its numeric value), a number literal, and finally a 1-based cell
        /// reference read without list parameters. A '$' name that is not found falls through and
        /// ends as unsolved.
        /// </summary>
        public float solveTRFToken(string token)
        {
            token = token.TrimStart(' ');
            token = token.TrimEnd(' ');
            token = RemoveQuote(token);

            if (token[0] == '(')
            {
                int bra = token.LastIndexOf(')');
                if (bra < 0)
                    return UNSOLVED_VALUE;

                return solveTRFExp(token.Substring(1, bra - 1));
            } else if (token.StartsWith(HEADER_MAX))
            {
                int bra = token.LastIndexOf(')');
                if (bra < 0)
                    return UNSOLVED_VALUE;

                // Currently only 1 cell target supported
                string sToken = token.Substring(HEADER_MAX.Length, bra - HEADER_MAX.Length);

                int tIdxM, rIdxM, cIdxM;
                if (!solveCellIdx(sToken, out tIdxM, out rIdxM, out cIdxM))
                    return UNSOLVED_VALUE;

                List<float> rpV = new List<float>();

                SolveReportValues(tIdxM - 1, rIdxM - 1, cIdxM - 1, rpV);

                // Max check
                if (rpV.Count <= 0)
                    return UNSOLVED_VALUE;

                float recFl = rpV[0];
                for (int nLp = 1; nLp < rpV.Count; nLp++)
                {
                    if (rpV[nLp] > recFl)
                        recFl = rpV[nLp];
                }

                return recFl;
            }
            if (token[0] == '$')
            {
                int nTabIdx;
                int nRow;
                int nCol;
                // No parameter array is passed, so the table indexes can draw on literals, loop
                // counters and runtime variables but not on local parameters.
                string sName = SolveParamName(token.Substring(1), null, out nTabIdx, out nRow, out nCol);

                assGlobalBase gBase = Standard().FindGlobalParam(sName);
                if (gBase != null)
                {
                    if (gBase.Type == NODE_TYPE.NODE_TABLE)
                    {
                        return ((assTableParam)gBase).GetValue(nTabIdx, nRow, nCol);
                    }
                    else
                        return (float)gBase.SolveNumValue();
                }
            }
            else
            {
                float fParse;
                if (Single.TryParse(token, out fParse))
                    return fParse;
            }

            int tIdx, rIdx, cIdx;
            if (!solveCellIdx(token, out tIdx, out rIdx, out cIdx))
                return UNSOLVED_VALUE;

            // Coordinates are 1-based in the text and 0-based in storage, and a missing axis
            // becomes -1 and matches any value, so "R2C3" reads the first value at row 1, column 2
            // on any tab. An overflowed value still returns its number but marks the evaluation as
            // failed.
            assReportValue rValue = SolveReportValue(tIdx - 1, rIdx - 1, cIdx - 1, null);
            if (rValue == null)
                return UNSOLVED_VALUE;

            if (rValue.Overflow == true)
                _EvalTRF_ResultFail = true;
            return rValue.Value;
        }

        /// <summary>
        /// Reads T, R and C segments, each a letter and a number, in any order and optionally
        /// separated by spaces; '*' in place of a number gives CORRESPOND_INDEX. Parsing stops at
        /// the first character that starts no segment, unparsable numbers are ignored, and the
        /// result is true when any index is non-zero. "T1 R2C*" gives tab 1, row 2, column
        /// CORRESPOND_INDEX.
        /// </summary>
        bool solveCellIdx(string token, out int tabIdx, out int rowIdx, out int colIdx)
        {
            tabIdx = 0;
            rowIdx = 0;
            colIdx = 0;

            int startIdx = 0;
            do
            {
                if (token[startIdx] == ' ')
                {
                    startIdx++;
                    continue;
                }

                bool tabR = false;
                bool rowR = false;
                bool colR = false;

                if (token[startIdx] == 'T')
                    tabR = true;
                else if (token[startIdx] == 'R')
                    rowR = true;
                else if (token[startIdx] == 'C')
                    colR = true;
                else
                {
                    break;
                }

                int ftIdx = startIdx + 1;
                for (; ftIdx < token.Length; ftIdx++)
                {
                    if (token[ftIdx] == 'R' || token[ftIdx] == 'C' || token[ftIdx] == 'T' || token[ftIdx] == ' ')
                        break;
                }

                string rToken = token.Substring(startIdx + 1, ftIdx - startIdx - 1);
                try
                {
                    int nRowCol;
                    if (rToken[0] == '*')
                        nRowCol = CORRESPOND_INDEX;
                    else
                        nRowCol = Int32.Parse(rToken);

                    if (tabR)
                        tabIdx = nRowCol;
                    else if (rowR)
                        rowIdx = nRowCol;
                    else if (colR)
                        colIdx = nRowCol;
                }
                catch
                {
                }

                startIdx = ftIdx;

            } while (startIdx < token.Length);

            return (tabIdx != 0 || rowIdx != 0 || colIdx != 0);
        }

        /// <summary>
        /// Calls an SDK method, defaulting to the current execution's parameter array. With a
        /// threaded SDK the call starts on a new thread together with its timer and false is
        /// returned before it completes; otherwise it runs synchronously, the result is raised
        /// through OnReturnValueTrigger when ReturnValue is set, and true is returned.
        /// </summary>
        public bool ExecuteAPI(string API, KeyValuePair<API_PARAM_TYPE, String>[] Arguments, KeyValuePair<int, object>[] paramArray = null, API_PARAM_TYPE RType = API_PARAM_TYPE.PARAM_INT, bool ReturnValue = false)
        {
            if (paramArray == null)
                paramArray = _paramArray;

            assDeviceSDK sdk = Standard().SDK;

            if (sdk.UseThread)
            {
                InvokeSDKRoutine invokingObj = new InvokeSDKRoutine(Standard().SDK, API, this, Arguments, paramArray, RType, ReturnValue);
                invokingObj.StartTimer();
                System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(invokingObj.Invoke));
                thread.Start();
                return false;
            }
            else
            {
                string rv = sdk.InvokeMethod(API, this, Arguments, paramArray, RType);
                if (ReturnValue)
                    OnReturnValueTrigger(rv);

                return true;
            }
        }
        
    }
}
