/*
 * Models the parameter nodes of a test standard: a text parameter whose content string holds "%s"
 * placeholders, a table parameter that stores sparse numeric cells, and a category node that
 * groups child parameters. The text parameter parses its content once, in the constructor, into
 * parallel per-placeholder arrays of defaults, prompts, pass/fail operators and ranges. It later
 * rebuilds display text from the current values, and when a value changes it notifies the
 * enumerate parameters in referedList. The table parameter sizes and labels its three dimensions
 * from integer literals or from "$name" references to other global parameters. It saves each cell
 * change through Standard().WriteGlobalParam().
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace UniStdAssist
{
    public class assTextParam : assGlobalBase
    {
        public string Title;        // 參數顯示標題
        public string Postfix;      // 後置單位
        public string Content;      // 字串輸出格式
        /// <summary>
        /// Variables and the arrays below are parallel and indexed by placeholder order. The
        /// constructor sizes them, and they all stay null when the content has no placeholder.
        /// </summary>
        public string[] Variables;  // 可調整變數，像是 input
        public string[] Defaults;   // 預設值
        /// <summary>
        /// A prompt keeps the colon that ended it in the binding, e.g. "V:".
        /// </summary>
        public string[] Prompts;    // 個別輸入框說明
        /// <summary>
        /// The value 99 marks a placeholder with no pass/fail operator, and IsPass skips such
        /// entries.
        /// </summary>
        public int[] Passes;        // 各變數綁定的 Pass/Fail 條件
        public string[] MINs;       // 最小值，用在警示及限值判斷
        public string[] MAXs;       // 最大值，用在警示及限值判斷

        public assTextParam(assTest parent, string content)
        {
            Parent = parent;
            Type = NODE_TYPE.NODE_TEXT;
            Content = content;

            // The placeholder count comes from the segments. Interior placeholders sit between
            // segments, and a leading or trailing "%s" adds one each, because RemoveEmptyEntries
            // drops the empty edge segment. For "A%sB" the split gives ["A","B"] and 1 slot; for
            // "%s-%s" it gives ["-"], so 0 + 1 + 1 = 2 slots.
            string[] varSegs = content.Split(new string[] { "%s" }, StringSplitOptions.RemoveEmptyEntries);
            int nVarNum = varSegs.Length - 1;
            if (content.StartsWith("%s"))
                nVarNum++;
            if (content.EndsWith("%s"))
                nVarNum++;
            if (nVarNum > 0)
            {
                Variables = new string[nVarNum];
                Defaults = new string[nVarNum];
                Prompts = new string[nVarNum];
                Passes = new int[nVarNum];
                MINs = new string[nVarNum];
                MAXs = new string[nVarNum];
                // The segment after placeholder i configures variable i. Text before a first
                // placeholder binds nothing and is skipped, and a slot with no segment after it
                // keeps no default.
                int nSkip = content.StartsWith("%s") ? 0 : 1;
                for (int nIdx = 0; nIdx + nSkip < varSegs.Length; nIdx++)
                {
                    // The sentinel is set before the binding is parsed, so a segment without a
                    // valid "(...)" prefix leaves the slot unbound, with no default.
                    Passes[nIdx] = 99;
                    if (varSegs[nIdx + nSkip][0] == '(')
                    {
                        int nPos = 0;
                        // A closing parenthesis at index 1 means an empty "()", which is ignored.
                        // The binding text is what lies between the parentheses, e.g. "(V:5)mV"
                        // gives the candidate "V:5", the prompt "V:" and the binding "5".
                        if (1 < (nPos = varSegs[nIdx + nSkip].IndexOf(')')))
                        {
                            string candidate = varSegs[nIdx + nSkip].Substring(1, nPos - 1);
                            int nColon = candidate.IndexOf(':');
                            string sBinding;
                            // A colon at index 0 does not split, so the whole candidate, colon
                            // included, is treated as the binding.
                            if (nColon > 0)
                            {
                                Prompts[nIdx] = candidate.Substring(0, nColon + 1);
                                sBinding = candidate.Substring(nColon + 1);
                            }
                            else
                                sBinding = candidate;
                            if (sBinding.Length > 0)
                            {
                                string sDefValue = null;
                                string sValueMin = null;
                                string sValueMax = null;
                                // A comparison operator takes priority. The binding is read as a
                                // default with an optional range only when no operator is
                                // recognised. Either helper may fill sDefValue, which becomes both
                                // the default and the starting value.
                                EnumBoolean_E operand = assRecord.SolveBoolEnum(sBinding, ref sDefValue);
                                if (EnumBoolean_E.ENUM_BOOLEAN_NULL != operand)
                                    Passes[nIdx] = (int)operand;
                                else if (assRecord.SolveDefaultRange(sBinding, ref sDefValue, ref sValueMin, ref sValueMax))
                                {
                                    MINs[nIdx] = sValueMin;
                                    MAXs[nIdx] = sValueMax;
                                }
                                Defaults[nIdx] = sDefValue;
                                Variables[nIdx] = Defaults[nIdx];
                            }
                        }
                    }
                }
            }
        }
        public string GetContentStr()
        {
            // Walks the same segments as the constructor. Each "(...)" binding prefix is dropped
            // and the literal text after it is kept; after each segment the next value (or "?"
            // when empty) and any visible postfix are appended. For example, Content "A%s(5)B"
            // with value "7" and Postfix "mV" yields "A7 mVB".
            string[] varSegs = Content.Split(new string[] { "%s" }, StringSplitOptions.RemoveEmptyEntries);
            string output = "";
            int nIdx = 0;
            // A leading placeholder has no segment before it, so its value is emitted before any
            // segment text.
            if (Content.StartsWith("%s"))
            {
                if (Variables[nIdx] == null || Variables[nIdx].Length == 0)
                    output += "?";
                else
                    output += Variables[nIdx];
                // A postfix starting with "@" is never displayed; WithPostfix applies the same
                // rule.
                if (Postfix != null && Postfix.Length > 0 && !Postfix.StartsWith("@"))
                    output += " " + Postfix;
                nIdx++;
            }
            for (int i = 0; i < varSegs.Length; i++)
            {
                bool bBinding = false;
                if (varSegs[i][0] == '(')
                {
                    int nPos = 0;
                    if (1 < (nPos = varSegs[i].IndexOf(')')))
                    {
                        if (nPos < varSegs[i].Length - 1)
                            output += varSegs[i].Substring(nPos + 1);
                        bBinding = true;
                    }
                }
                if (!bBinding)
                    output += varSegs[i];
                // This bound stops a value being appended after the last segment when the content
                // does not end with "%s".
                if (Variables != null && nIdx < Variables.Length)
                {
                    if (Variables[nIdx] == null || Variables[nIdx].Length == 0)
                        output += "?";
                    else
                        output += Variables[nIdx];
                    if (Postfix != null && Postfix.Length > 0 && !Postfix.StartsWith("@"))
                        output += " " + Postfix;
                    nIdx++;
                }
            }
            return output;
        }
        public string GetVariableStr(int nIdx = 0)
        {
            string output = "";
            // Renders one slot as prompt, then value or "?", then the visible postfix, e.g. "V:7
            // mV".
            if (Prompts[nIdx] != null && Prompts[nIdx].Length > 0)
                output += Prompts[nIdx];

            if (Variables[nIdx] == null || Variables[nIdx].Length == 0)
                output += "?";
            else
                output += Variables[nIdx];
            if (Postfix != null && Postfix.Length > 0 && !Postfix.StartsWith("@"))
                output += " " + Postfix;
            return output;
        }
        public bool WithPostfix()
        {
            return (Postfix != null && Postfix.Length > 0 && !Postfix.StartsWith("@"));
        }
        public void SetText(int itemIdx, string value)
        {
            // Empty input restores the slot's default rather than storing an empty string.
            if (value == null || value.Length == 0)
                Variables[itemIdx] = Defaults[itemIdx];
            else
                Variables[itemIdx] = value;
            // Each referring enumerate parameter is told only after the value is stored, so it
            // reads the new value.
            if (referedList != null)
            {
                foreach (assEnumerateParam epItem in referedList)
                    epItem.ReferGlobalParamChanged(Name, Standard());
            }
        }
        public override double SolveNumValue()
        {
            // Only the first slot supplies the numeric value. No slots, or a first value such as
            // "abc", yields UNSOLVED_REFERENCE.
            if (Variables == null || Variables.Length < 1)
                return assStandard.UNSOLVED_REFERENCE;
            double value;
            if (double.TryParse(Variables[0], out value))
                return value;
            return assStandard.UNSOLVED_REFERENCE;
        }
        public override bool IsPass()
        {
            // No slots means there is nothing to check. Any empty slot fails. A bound slot
            // compares its current value with its default under the stored operator, and fails
            // only when SolveBoolResult succeeds and reports false. Values that do not parse, or a
            // ValueType other than int or double, skip the comparison.
            if (Variables == null)
                return true;
            for (int i = 0; i < Variables.Length; i++)
            {
                if (string.IsNullOrEmpty(Variables[i]))
                    return false;
                if (Passes[i] != 99)
                {
                    if (ValueType == API_PARAM_TYPE.PARAM_INT)
                    {
                        int currValue, refValue;
                        if (int.TryParse(Variables[i], out currValue) && int.TryParse(Defaults[i], out refValue))
                        {
                            bool pass = true;
                            if (assRecord.SolveBoolResult((EnumBoolean_E)Passes[i], (decimal)currValue, (decimal)refValue, ref pass) && pass == false)
                                return false;
                        }
                    }
                    else if (ValueType == API_PARAM_TYPE.PARAM_DOUBLE)
                    {
                        double currValue, refValue;
                        if (double.TryParse(Variables[i], out currValue) && double.TryParse(Defaults[i], out refValue))
                        {
                            bool pass = true;
                            if (assRecord.SolveBoolResult((EnumBoolean_E)Passes[i], (decimal)currValue, (decimal)refValue, ref pass) && pass == false)
                                return false;
                        }
                    }
                }
            }
            return true;
        }
        public override string SolveStrValue()
        {
            string output = GetContentStr();
            int nPos;
            // Cuts the text at the first "(" past index 0. An output of exactly "?" means the only
            // slot is empty, so "" is returned.
            if (0 < (nPos = output.IndexOf("(")))
                return output.Substring(0, nPos);
            if (output == "?")
                return "";
            return output;
        }
        public bool CheckValueValid(int itemIdx, string value)
        {
            // Returns true when the slot's current value is empty, when no minimum is set, or when
            // any of the three values fails to parse. Otherwise the range is inclusive: with MIN
            // "0" and MAX "10", "10" passes and "10.5" fails.
            if (string.IsNullOrEmpty(Variables[itemIdx]) || string.IsNullOrEmpty(MINs[itemIdx]))
                return true;
            decimal currValue, refMin, refMax;
            if (!decimal.TryParse(value, out currValue) || !decimal.TryParse(MINs[itemIdx], out refMin)
                || !decimal.TryParse(MAXs[itemIdx], out refMax))
                return true;
            return currValue >= refMin && currValue <= refMax;
        }
    }
    /// <summary>
    /// table 與 text 雖然性質相近但是難以抽替整合，所以另外寫一個 class
    /// </summary>
    public class assTableParam : assGlobalBase
    {
        public string Title;        // 參數顯示標題
        public string Postfix;      // 後置單位
        /// <summary>
        /// Tab, Row and Col each hold either an integer literal or "$" followed by the name of a
        /// global parameter.
        /// </summary>
        public string Tab;          // 第三維
        public string Row;          // 第一維
        public string Col;          // 第二維，通常都有用到
        /// <summary>
        /// A sparse cell store in which a cell with no record reads as UNSOLVED_VALUE.
        /// </summary>
        public List<assReportValue> ReportValueList;

        public assTableParam(assTest parent)
        {
            Parent = parent;
            Type = NODE_TYPE.NODE_TABLE;
        }
        private int solveDimension(string sDim)
        {
            // The size is the number of entries of a referenced enumeration, the first value of a
            // referenced text parameter parsed as an int, or the literal itself. For example, "8"
            // gives 8, while an empty, unparseable or unresolved dimension gives 0.
            if (sDim == null || sDim.Length == 0)
                return 0;
            if ('$' == sDim[0])
            {
                assGlobalBase gl_obj = Standard().FindGlobalParam(sDim.Substring(1));
                if (gl_obj == null)
                    return 0;
                if (gl_obj.Type == NODE_TYPE.NODE_ENUMERATION)
                    return ((assGlobalEnum)gl_obj).Enum.Enums.Length;
                else
                {
                    int nValue;
                    if (gl_obj.Type == NODE_TYPE.NODE_TEXT && int.TryParse(((assTextParam)gl_obj).Variables[0], out nValue))
                        return nValue;
                }
            }
            else
            {
                int nDim;
                if (int.TryParse(sDim, out nDim))
                    return nDim;
            }
            return 0;
        }
        public int SolveTabDim()
        {
            return solveDimension(Tab);
        }
        public int SolveRowDim()
        {
            return solveDimension(Row);
        }
        public int SolveColDim()
        {
            return solveDimension(Col);
        }
        private string solveTitle(string sDim)
        {
            // Only "$" references carry a title; a literal dimension has none.
            if (sDim == null || sDim.Length == 0)
                return "";
            if ('$' == sDim[0])
            {
                assGlobalBase gl_obj = Standard().FindGlobalParam(sDim.Substring(1));
                if (gl_obj == null)
                    return "";
                if (gl_obj.Type == NODE_TYPE.NODE_ENUMERATION)
                    return ((assGlobalEnum)gl_obj).Enum.Title;
                else if (gl_obj.Type == NODE_TYPE.NODE_TEXT)
                    return ((assTextParam)gl_obj).Title;
            }
            return "";
        }
        public string SolveTabTitle()
        {
            return solveTitle(Tab);
        }
        public string SolveRowTitle()
        {
            return solveTitle(Row);
        }
        public string SolveColTitle()
        {
            return solveTitle(Col);
        }
        private string solveHeader(string sDim, int nIdx)
        {
            // A header is the enumeration entry key at nIdx, or a one-based suffix. For nIdx 0, a
            // text parameter titled "Ch" gives "Ch_1" and a literal dimension gives "Value_1".
            if (sDim == null || sDim.Length == 0)
                return "";
            if ('$' == sDim[0])
            {
                assGlobalBase gl_obj = Standard().FindGlobalParam(sDim.Substring(1));
                if (gl_obj == null)
                    return "";
                if (gl_obj.Type == NODE_TYPE.NODE_ENUMERATION)
                    return ((assGlobalEnum)gl_obj).Enum.Enums[nIdx].Key;
                else if (gl_obj.Type == NODE_TYPE.NODE_TEXT)
                    return ((assTextParam)gl_obj).Title + "_" + (nIdx + 1);
            }
            else
                return "Value_" + (nIdx + 1);
            return "";
        }
        public string SolveTabHeader(int nIdx)
        {
            return solveHeader(Tab, nIdx);
        }
        public string SolveRowHeader(int nIdx)
        {
            return solveHeader(Row, nIdx);
        }
        public string SolveColHeader(int nIdx)
        {
            return solveHeader(Col, nIdx);
        }
        public void RemoveValue(assReportValue value)
        {
            // The standard is rewritten only when a record was actually removed.
            if (ReportValueList.Remove(value))
                Standard().WriteGlobalParam();
        }
        public void UpdateValue(assReportValue valueRec, string sValue)
        {
            float fValue;
            // Skips the write when the text does not parse or when the value is unchanged.
            if (float.TryParse(sValue, out fValue) && fValue != valueRec.Value)
            {
                valueRec.Value = fValue;
                Standard().WriteGlobalParam();
            }
        }
        public assReportValue AddValue(int nTab, int nRow, int nCol, string sValue)
        {
            float fValue;
            // Non-numeric input adds nothing and returns null. No check is made for a record
            // already at the same coordinates, and GetValue returns the earliest matching record
            // in list order.
            if (float.TryParse(sValue, out fValue))
            {
                // The record constructor takes row, column, tab, unlike this method's tab, row,
                // column order.
                assReportValue newValue = new assReportValue(nRow, nCol, nTab);
                newValue.Value = fValue;
                if (ReportValueList == null)
                    ReportValueList = new List<assReportValue>();
                ReportValueList.Add(newValue);
                Standard().WriteGlobalParam();
                return newValue;
            }
            return null;
        }
        public float GetValue(int nTab, int nRow, int nCol)
        {
            if (ReportValueList != null)
            {
                // A linear scan that returns the first record whose three coordinates all match.
                foreach (assReportValue vRec in ReportValueList)
                {
                    if (vRec.TabValue == nTab && vRec.RowValue == nRow && vRec.ColValue == nCol)
                        return vRec.Value;
                }
            }
            return assReportValue.UNSOLVED_VALUE;
        }
    }
    /// <summary>
    /// 用人眼和心機把參數分類的 class
    /// </summary>
    public class assCategory : assGlobalBase
    {
        /// <summary>
        /// Holds the child parameter nodes grouped under this category, whose parent is the
        /// standard itself.
        /// </summary>
        public assParamBase[] Children;

        public assCategory(assStandard parent)
        {
            Type = NODE_TYPE.NODE_CATEGORY;
            Parent = parent;
        }
    }
}
