/*
 * Represents one record under an assStandard parent, holds its tests, and derives a progress
 * percentage and a pass verdict from them. The constructor uses InitEnableParam to split an
 * optional "$" enable condition off the index, and that parsing relies on SolveBoolEnum. The
 * parsed parameter, value and operator are later passed to the standard's CheckGlobalEnable to
 * decide whether the record and each test take part. CompletePercent and IsPass both skip disabled
 * tests and treat a test whose name ends with ")" as paired with the test before it.
 */
using System;

namespace UniStdAssist
{
public class assRecord:assNodeBase
{
	/// <summary>
	/// Tests of this record; null makes CompletePercent return -1 and IsPass return false, while an
	/// empty array gives -1 and true.
	/// </summary>
	public assTest[] Tests;

    /// <summary>
    /// Casts Parent, which the constructor sets to the owning standard; every enable check below
    /// goes through it.
    /// </summary>
    public assStandard Standard() { return (assStandard)Parent; }
	public string Index { get; protected set; }
    public string Name { get; protected set; }
    public string GetFullName()
    {
        string rv = Index + " - " + Name;
        // A negative value means the record is disabled or has no counted tests, so no suffix is
        // added; otherwise the label looks like "3.1 - Power...(75%)".
        int count = CompletePercent();
        if (count >= 0)
        {
            rv += "...(" + count + "%)";
        }
        return rv;
    }
	public string EnableParam { get; protected set; }
    /// <summary>
    /// Comparison value for EnableParam: -1 when nothing was parsed, and fix*100+cycle for a
    /// "cycle|fix" value.
    /// </summary>
    public int EnableParamIdx { get; protected set; }
    public EnumBoolean_E EnableOp { get; protected set; }

    /// <summary>
    /// Compares value with nComp as operand says and stores the outcome in bRV; any other operand,
    /// such as ENUM_BOOLEAN_NULL, returns false and leaves bRV unchanged.
    /// </summary>
    public static bool SolveBoolResult(EnumBoolean_E operand, decimal value, decimal nComp, ref bool bRV)
    {
        switch (operand)
        {
            case EnumBoolean_E.ENUM_BOOLEAN_EQUAL: bRV = (value == nComp); break;
            case EnumBoolean_E.ENUM_BOOLEAN_NOT_EQUAL: bRV = (value != nComp); break;
            case EnumBoolean_E.ENUM_BOOLEAN_LESS_THAN: bRV = (value < nComp); break;
            case EnumBoolean_E.ENUM_BOOLEAN_EQUAL_LESS: bRV = (value <= nComp); break;
            case EnumBoolean_E.ENUM_BOOLEAN_GREAT_THAN: bRV = (value > nComp); break;
            case EnumBoolean_E.ENUM_BOOLEAN_EQUAL_GREAT: bRV = (value >= nComp); break;
            default: return false;
        }
        return true;
    }
    public static EnumBoolean_E SolveBoolEnum(string sExp, ref string sOperand)
    {
        // Reads a leading operator and returns the rest in sOperand: ">=10" gives EQUAL_GREAT and
        // "10", "<5" gives LESS_THAN and "5"; with no leading operator the whole text comes back
        // with ENUM_BOOLEAN_NULL.
        if (sExp[0] == '>')
        {
            if (sExp[1] == '=')
            {
                sOperand = sExp.Substring(2);
                return EnumBoolean_E.ENUM_BOOLEAN_EQUAL_GREAT;
            }
            else
            {
                sOperand = sExp.Substring(1);
                return EnumBoolean_E.ENUM_BOOLEAN_GREAT_THAN;
            }
        }
        else if (sExp[0] == '<')
        {
            if (sExp[1] == '=')
            {
                sOperand = sExp.Substring(2);
                return EnumBoolean_E.ENUM_BOOLEAN_EQUAL_LESS;
            }
            else
            {
                sOperand = sExp.Substring(1);
                return EnumBoolean_E.ENUM_BOOLEAN_LESS_THAN;
            }
        }
        else if (sExp[0] == '=')
        {
            if (sExp[1] == '=') sOperand = sExp.Substring(2);   //"==10"
            else sOperand = sExp.Substring(1);  //"=10"
            return EnumBoolean_E.ENUM_BOOLEAN_EQUAL;
        }
        sOperand = sExp;
        return EnumBoolean_E.ENUM_BOOLEAN_NULL;
    }
    // "xxx<=yy<=zzz"
    public static bool SolveDefaultRange(string sExp, ref string sDefault, ref string sMin, ref string sMax)
    {
        // Splitting "1<=5<=10" yields three pieces, so default 5, min 1, max 10; any other piece
        // count returns false with the whole text as default and sMin and sMax unchanged.
        string[] sArr = sExp.Split(new string[] { "<=" }, StringSplitOptions.RemoveEmptyEntries);
        if (sArr.Length == 3)
        {
            sDefault = sArr[1]; sMin = sArr[0]; sMax = sArr[2];
            return true;
        }
        sDefault = sExp;
        return false;
    }
    public static EnumBoolean_E SolveBoolExp(string sExp, ref string sLeftOperand, ref string sRightOperand)
    {
        // Splits at the first operator character: "mode>=3" gives left "mode" and right "3" with
        // EQUAL_GREAT; with no operator, both operands are left unchanged.
        int idx = sExp.IndexOfAny(new char[] { '>', '<', '=' });
        if (idx < 0) return EnumBoolean_E.ENUM_BOOLEAN_NULL;
        sLeftOperand = sExp.Substring(0, idx);
        return SolveBoolEnum(sExp.Substring(idx), ref sRightOperand);
    }
    public static string InitEnableParam(string index, out string EnableParam, out decimal EnableParamIdx, out EnumBoolean_E EnableOp)
    {
        // Defaults kept when the index carries no condition: no parameter, value -1, equality.
        EnableParam = null;
        EnableParamIdx = decimal.MinusOne;  // default
        EnableOp = EnumBoolean_E.ENUM_BOOLEAN_EQUAL;

        string newIndex; int idx;
        // Everything after the first '$' is the condition, and the part before it is returned as
        // the index, so "4.2$mode:>=3" returns "4.2".
        if ((idx = index.IndexOf('$')) >= 0)
        {
            newIndex = index.Substring(0, idx);
            EnableParam = index.Substring(idx + 1);

            idx = EnableParam.IndexOf(':');
            // Colon form needs a non-empty name and text after the colon; otherwise the operator
            // form below is tried.
            if (0 < idx && idx < EnableParam.Length - 1)   // param:[opt]
            {
                string sRight = null;
                EnumBoolean_E eOp = SolveBoolEnum(EnableParam.Substring(idx + 1), ref sRight);
                if (eOp == EnumBoolean_E.ENUM_BOOLEAN_NULL)
                {
                    sRight = EnableParam.Substring(idx + 1);    // "12|34"
                }
                else
                {
                    EnableOp = eOp;
                }

                int pos;
                // A '|' past the first character packs two numbers: "12|34" gives cycle 12 and fix
                // 34, so the value is 34*100+12 = 3412; non-numeric parts make Convert.ToInt32
                // throw FormatException.
                if ((pos = sRight.IndexOf('|')) > 0)
                {
                    int cycle = System.Convert.ToInt32(sRight.Substring(0, pos));
                    int fix = System.Convert.ToInt32(sRight.Substring(pos + 1));
                    EnableParamIdx = fix * 100 + cycle;
                }
                else
                {
                    EnableParamIdx = System.Convert.ToInt32(sRight);
                }

                // Trims the name to the text before the colon, so "mode:>=3" leaves "mode".
                EnableParam = EnableParam.Substring(0, idx);
            }
            // param==5 / param>5 / param<5
            else if ((idx = EnableParam.IndexOf("==")) > 0 ||
                (idx = EnableParam.IndexOf(">")) > 0 ||
                (idx = EnableParam.IndexOf("<")) > 0)
            {
                // posParam assumes a two-character operator such as "==", ">=" or "<="; a bare '>'
                // or '<' steps it back by one. For "mode>5", idx is 4 and the value starts at 5,
                // giving 5 and the name "mode"; "==" keeps the default equality.
                int posParam = idx + 2;

                if (EnableParam[idx] == '>')
                {
                    if (EnableParam[idx + 1] == '=')
                    {
                        EnableOp = EnumBoolean_E.ENUM_BOOLEAN_EQUAL_GREAT;
                    }
                    else
                    {
                        EnableOp = EnumBoolean_E.ENUM_BOOLEAN_GREAT_THAN;
                        posParam--;
                    }
                }
                else if (EnableParam[idx] == '<')
                {
                    if (EnableParam[idx + 1] == '=')
                    {
                        EnableOp = EnumBoolean_E.ENUM_BOOLEAN_EQUAL_LESS;
                    }
                    else
                    {
                        EnableOp = EnumBoolean_E.ENUM_BOOLEAN_LESS_THAN;
                        posParam--;
                    }
                }

                string sValue = EnableParam.Substring(posParam);
                EnableParamIdx = System.Convert.ToDecimal(sValue);
                EnableParam = EnableParam.Substring(0, idx);
            }
        }
        else
        {
            newIndex = index;
        }

        return newIndex;
    }
    public bool IsGlobalEnable() {
        // A record with no condition is enabled; otherwise the owning standard evaluates the
        // parameter against EnableParamIdx using EnableOp.
        return EnableParam == null || EnableParam.Length <= 0 || Standard().CheckGlobalEnable(EnableParam, EnableParamIdx, EnableOp);
    }

    public int CompletePercent()
    {
        if (!IsGlobalEnable()) return -1;   // 不使能，不计算总进度
        if (Tests == null) return -1;
        // count is the number of tests in the average and countCounted their summed percentages;
        // preResult is the last counted result still open for pairing, or -1 when none is.
        int count = 0, countCounted = 0;
        int preResult = -1;
        foreach (assTest test in Tests)
        {
            if (test.EnableParam == null || test.EnableParam.Length <= 0 || Standard().CheckGlobalEnable(test.EnableParam, test.EnableParamIdx, test.EnableOp))
            {
                int result = test.CompletePercent();
                if (result >= 0)
                {
                    // A ")" test right after a counted one replaces that result if it is higher,
                    // adds no entry and closes the pair: results 40, 80 on the ")" test, then 100
                    // sum 40, 80, 180 over a count of 2, giving 90.
                    if (test.Name.EndsWith(")") && preResult >= 0) {
                        if (result > preResult) {
                            countCounted -= preResult;
                            countCounted += result;
                        }
                        preResult = -1;
                        continue;
                    }
                    countCounted += result;
                    count++;
                    preResult = result;
                }
            }
        }
        // Integer division truncates, so 40, 50 and 100 average to 63.
        if (count == 0) return -1;
        return countCounted / count;
    }

    public bool IsPass()
    {
        if (EnableParam != null && EnableParam.Length > 0 && !Standard().CheckGlobalEnable(EnableParam, EnableParamIdx, EnableOp)) return false;      // 使能控制，水过无痕
        if (Tests == null) return false;
        // ispercent turns false when a partial test is deferred to the ")" test that follows it.
        bool isPass = true;
        bool ispercent = true;
        for(var testIdx = 0; testIdx < Tests.Length; testIdx ++)
        {
            var test = Tests[testIdx];
            if (test.EnableParam == null || test.EnableParam.Length <= 0 || Standard().CheckGlobalEnable(test.EnableParam, test.EnableParamIdx, test.EnableOp))
            {
                int result = test.CompletePercent();
                // Results of zero or below are skipped and do not fail the record.
                if (result > 0)
                {
                    if (result < 100)
                    {
                        if (test.Name.EndsWith(")"))
                        {
                            // A ")" test reached after a deferral resets the flag and moves on.
                            if (!ispercent) { ispercent = true; continue; }
                        }
                        // A partial test whose next test ends with ")" is not failed here; the
                        // decision moves to that next test.
                        if (testIdx != Tests.Length - 1 && Tests[testIdx + 1].Name.EndsWith(")")) {
                            ispercent = false;
                            continue;
                        }
                        isPass = false; break;
                    } else
                    {   // result == 100
                        // A test at 100 percent still fails the record unless its own IsPass
                        // holds.
                        if (!test.IsPass())
                        {
                            isPass = false; break;
                        }
                    }
                }
            }
        }
        return isPass;
    }

    public assRecord(string index, string name, assStandard standard)
	{
        Type = NODE_TYPE.NODE_RECORD;
        Parent = standard;
		
        // The "$" condition is cut off the index before the index is stored.
        Index = InitEnableParam(index, out string sEnableParam, out decimal nEnableParam, out EnumBoolean_E eOp);
        EnableParam = sEnableParam;
        // The parsed value is truncated to int, so a condition such as "mode>2.5" is compared
        // against 2.
        EnableParamIdx = (int)nEnableParam;
        EnableOp = eOp;

        // A leading '*' is dropped from the name, and this record becomes the standard's
        // NoLicenseRecord.
        if (name.StartsWith("*"))
        {
            Name = name.Substring(1);
            standard.NoLicenseRecord = this;
        }
        else
            Name = name;
    }
};

} // UniStd
