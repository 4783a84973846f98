/*
 * Lays test results out as tabs, rows, columns and list dimensions, each named by an index into
 * the owning test's parameters and resolved through Test.SolveParam into enumeration parameters. A
 * slot number ties these together: 0 is tab, 1 is row, 2 is column, and 3 onward are the list
 * parameters in order. SolveEnumParam, SolveTestParamIdx and SolveEnumParamIdx translate between
 * slots and test parameter indices, and assReportValue.SolveEnumParamIdx reads a value's position
 * by the same slots. GetTableCellNum sizes the result table, while pass checks and hint diagrams
 * are picked by matching their conditions against parameter values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UniStdAssist
{
    /// <summary>
	/// @brief Test report format class
	/// </summary>
	public class assReport
    {
        /// <summary>
        /// These three indices are test parameter indices handed to Test.SolveParam; they fill
        /// slots 0, 1 and 2 of the slot numbering.
        /// </summary>
        public int TabIdx;       //!< Using which variable as a tab
        public int RowIdx;       //!< Using which variable as the row
        public int ColIdx;       //!< Using which variable as the column
        public string Title;    //!< Report title
        /// <summary>
        /// ListParams[i] occupies slot i + 3, so the order of this list fixes the slot numbers of
        /// the list dimensions.
        /// </summary>
        public List<int> ListParams; //!< Using what variables as lists. If null or Count == 0, means don't have a list parameter
        public List<assPassCheck> PassChecks; //!< pass spec formula for the report
        public List<assIgnoreTable> IgnoreTables; //!< ignore table condition array
        public List<assHintDiagram> HintDiagrams; //!< if show hint diagram array

        /// <summary>
        /// The test that the report belong to
        /// </summary>
        public assTest Test
        {
            get;
            protected set;
        }

        /// <summary>
        /// Is this report using multi unit
        /// </summary>
        public string Unit
        {
            get;
            protected set;
        }

        /// <summary>
        /// Set by setUnit only when the unit text is unquoted and contains '/'; in that case Unit
        /// is left as it was.
        /// </summary>
        public string[] UnitCombo
        {
            get;
            protected set;
        }

        /// <summary>
        /// Reads unit[0] first, so it needs a non-empty string. "\"mV\"" gives Unit "mV", "mV/V"
        /// gives UnitCombo {"mV", "V"} with empty pieces dropped, and "mV" gives Unit "mV".
        /// </summary>
        public void setUnit(string unit)
        {
            if(unit[0] == '\"')
            {
                // Drops the first and last characters, which needs at least two characters in the
                // string.
                Unit = unit.Substring(1, unit.Length - 2);
            }
            else if(unit.Contains('/'))
            {
                UnitCombo = unit.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
            }
            else
            {
                Unit = unit;
            }
        }

        /// <summary>
        /// Solve the tab parameter
        /// </summary>
        /// <returns>Found assParamBase or null</returns>
        public assParamBase SolveTabParam()
        {
            // Returns whatever the test resolves, of any node type; the Solve...Enum methods add
            // the enumeration filter.
            return Test.SolveParam(TabIdx);
        }

        public assParamBase SolveRowParam()
        {
            return Test.SolveParam(RowIdx);
        }

        public assParamBase SolveColParam()
        {
            return Test.SolveParam(ColIdx);
        }

        /// <summary>
        /// Returns null both when the tab index does not resolve and when it resolves to a
        /// non-enumeration parameter; the row and column versions below follow the same pattern.
        /// </summary>
        public assEnumerateParam SolveTabEnum()
        {
            assParamBase paramBase = SolveTabParam();
            if (paramBase != null && paramBase.Type == NODE_TYPE.NODE_ENUMERATION)
            {
                return (assEnumerateParam)paramBase;
            }
            return null;
        }

        public assEnumerateParam SolveRowEnum()
        {
            assParamBase paramBase = SolveRowParam();
            if (paramBase != null && paramBase.Type == NODE_TYPE.NODE_ENUMERATION)
            {
                return (assEnumerateParam)paramBase;
            }
            return null;
        }

        public assEnumerateParam SolveColEnum()
        {
            assParamBase paramBase = SolveColParam();
            if (paramBase != null && paramBase.Type == NODE_TYPE.NODE_ENUMERATION)
            {
                return (assEnumerateParam)paramBase;
            }
            return null;
        }

        /// <summary>
        /// The index is a position in ListParams, not a slot number. A null list or an index at or
        /// beyond Count gives null, as does a non-enumeration parameter.
        /// </summary>
        public assEnumerateParam SolveListParam(int localListParamIdx)
        {
            if (ListParams != null && ListParams.Count > localListParamIdx)
            {
                assParamBase paramBase = Test.SolveParam(ListParams[localListParamIdx]);
                if (paramBase != null && paramBase.Type == NODE_TYPE.NODE_ENUMERATION)
                {
                    return (assEnumerateParam)paramBase;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps a slot to its enumeration; for example slot 4 becomes SolveListParam(1), which
        /// resolves ListParams[1].
        /// </summary>
        public assEnumerateParam SolveEnumParam(int globalListParamIdx)
        {
            //Tab
            if (globalListParamIdx == 0)
            {
                return SolveTabEnum();
            }            
            //Row
            else if (globalListParamIdx == 1)
            {
                return SolveRowEnum();
            }            
            //Col
            else if (globalListParamIdx == 2)
            {
                return SolveColEnum();
            }            
            //List
            else
            {
                return SolveListParam(globalListParamIdx - 3);
            }
        }

        /// <summary>
        /// Inverse of SolveTestParamIdx: turns a test parameter index into a slot. Tab, row, column
        /// and the list are checked in that order, so the first match wins. Example: TabIdx 5 and
        /// ListParams {7, 9} with input 9 returns 1 + 3 = 4.
        /// </summary>
        public int SolveEnumParamIdx(int testParamIdx)
        {
            if (testParamIdx < 0)
            {
                return -1;
            }
            else if (testParamIdx == TabIdx)
            {
                return 0;
            }
            else if (testParamIdx == RowIdx)
            {
                return 1;
            }
            else if (testParamIdx == ColIdx)
            {
                return 2;
            }
            else if (ListParams != null)
            {
                for (int i = 0; i < ListParams.Count; i++)
                {
                    if (testParamIdx == ListParams[i])
                    {
                        return i + 3;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Compares by reference against the resolved enumerations. If a slot does not resolve to
        /// an enumeration, its Solve call returns null, so a null argument matches that slot. List
        /// entries are compared with Test.SolveParam directly, without the enumeration filter.
        /// </summary>
        public int SolveEnumParamIdxByParam(assParamBase param)
        {
            if(param == SolveTabEnum())
            {
                return 0;
            }
            else if(param == SolveRowEnum())
            {
                return 1;
            }
            else if (param == SolveColEnum())
            {
                return 2;
            }
            else if (ListParams != null)
            {
                for (int i = 0; i < ListParams.Count; i++)
                {
                    if (param == Test.SolveParam(ListParams[i]))
                    {
                        return i + 3;
                    }
                }
            }
            return -1;
        }

        //get param idx in global list 
        public int SolveTestParamIdx(int globalListParamIdx)
        {
            if (globalListParamIdx < 0)
            {
                return -1;
            }
            //Tab
            if (globalListParamIdx == 0)
            {
                return TabIdx;
            }
            //Row
            else if (globalListParamIdx == 1)
            {
                return RowIdx;
            }
            //Col
            else if (globalListParamIdx == 2)
            {
                return ColIdx;
            }
            //List
            else if(ListParams != null)
            {
                return ListParams[globalListParamIdx - 3];
            }

            return -1;
        }

        /// <summary>
        /// Get result table cell number
        /// </summary>
        /// <returns></returns>
        public int GetTableCellNum()
        {
            // The column must resolve to an enumeration, otherwise the table has no cells and 0 is
            // returned.
            assParamBase paramBase = SolveColParam();
            //Invalid col Report
            if(paramBase == null || paramBase.Type != NODE_TYPE.NODE_ENUMERATION)
            {
                return 0;
            }
            int totalCellNum = ((assEnumerateParam)paramBase).Enums.Length;

            paramBase = SolveRowParam();
            // Row and tab count as a factor of 1 when they are not enumerations, so a report can
            // have only columns.
            int iRow = 1;
            if (paramBase != null && paramBase.Type == NODE_TYPE.NODE_ENUMERATION)
            {
                iRow = ((assEnumerateParam)paramBase).Enums.Length;
            }
            totalCellNum *= iRow;

            paramBase = SolveTabParam();
            int iTab = 1;
            if (paramBase != null && paramBase.Type == NODE_TYPE.NODE_ENUMERATION)
            {
                iTab = ((assEnumerateParam)paramBase).Enums.Length;
            }
            totalCellNum *= iTab;

            // Every list parameter multiplies the count. Example: 3 columns, 4 rows, 2 tabs and
            // one list of 5 give 3 * 4 * 2 * 5 = 120 cells.
            if (ListParams != null)
            {
                for (int i = 0; i < ListParams.Count; i++)
                {
                    // The result is dereferenced, so each list entry must resolve to an
                    // enumeration here.
                    totalCellNum *= SolveListParam(i).Enums.Length;
                }
            }

            int reduceCellNum = 0;
            if (IgnoreTables != null)
            {
                // With ignore tables present, both row and column must resolve to enumerations,
                // because their lengths drive the loops below.
                assEnumerateParam rowEnumParam = SolveRowEnum();
                assEnumerateParam colEnumParam = SolveColEnum();

                for (int i = 0; i < rowEnumParam.Enums.Length; i++)
                {
                    for (int j = 0; j < colEnumParam.Enums.Length; j++)
                    {
                        for (int k = 0; k < IgnoreTables.Count; k++)
                        {
                            // Row and column positions are passed one-based. Each matching ignore
                            // table counts separately, so a cell matched by two tables is
                            // subtracted twice.
                            if (IgnoreTables[k].MatchCondition(i + 1, j + 1))
                            {
                                reduceCellNum++;
                            }
                        }
                    }
                }
                // Ignored cells repeat once per tab but are not multiplied by the list factors.
                // Example: 2 ignored cells and 2 tabs subtract 4, so 120 becomes 116.
                reduceCellNum *= iTab;
            }

            return totalCellNum - reduceCellNum;
        }

        /// <summary>
        /// Check if the param is match this test report
        /// </summary>
        /// <param name="value">Param value in the report, -1 means that param is invalid</param>
        /// <returns></returns>
        public bool IsValueCorrect(assReportValue value)
        {
            // Each dimension is checked against 0 to Enums.Length - 1 only when it resolves to an
            // enumeration; other dimensions and the list values accept any value.
            assEnumerateParam tabEnumParam = SolveTabEnum();
            if (tabEnumParam != null)
            {
                if (value.TabValue < 0 || value.TabValue >= tabEnumParam.Enums.Length)
                {
                    return false;
                }
            }

            assEnumerateParam rowEnumParam = SolveRowEnum();
            if (rowEnumParam != null)
            {
                if (value.RowValue < 0 || value.RowValue >= rowEnumParam.Enums.Length)
                {
                    return false;
                }
            }

            assEnumerateParam colEnumParam = SolveColEnum();
            if (colEnumParam != null)
            {
                if (value.ColValue < 0 || value.ColValue >= colEnumParam.Enums.Length)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Solve assPassCheck by paramArray
        /// </summary>
        /// <param name="paramArray">param idx - value</param>
        public assPassCheck SolvePassCheck(KeyValuePair<int, object>[] paramArray)
        {
            // A single pass check is returned without evaluating its condition. With several
            // checks, the first in list order whose condition holds is returned, and null is
            // returned if none match.
            if (PassChecks == null || PassChecks.Count == 0)
            {
                return null;
            }
            else if(1 == PassChecks.Count)
            {
                return PassChecks[0];
            }

            foreach(assPassCheck passCheck in PassChecks)
            {
                if(passCheck.SolveCondition(paramArray))
                {
                    return passCheck;
                }
            }
            
            return null;
        }

        /// <summary>
        /// Solve assHintDiagram by paramArray
        /// </summary>
        /// <param name="paramArray">param idx - value</param>
        public assHintDiagram SolveHintDiagram(KeyValuePair<int, object>[] paramArray)
        {
            // Uses the same selection rule as SolvePassCheck: no entries gives null, one entry is
            // returned unconditionally, and otherwise the first matching entry is returned.
            if (HintDiagrams == null || HintDiagrams.Count == 0)
            {
                return null;
            }
            else if (1 == HintDiagrams.Count)
            {
                return HintDiagrams[0];
            }

            foreach (assHintDiagram hintDiagram in HintDiagrams)
            {
                if (hintDiagram.SolveCondition(paramArray))
                {
                    return hintDiagram;
                }
            }

            return null;        
        }

        /// <summary>
        /// a report param is refer spec
        /// </summary>
        public bool IsRefPass(KeyValuePair<int, object>[] paramArray)
        {
            // Needs at least two pass checks, so the selection below always evaluates conditions.
            // The result is true only when the selected check has both MaxIdx and MinIdx equal to
            // -1.
            if(PassChecks == null || PassChecks.Count < 2)
            {
                return false;
            }
            assPassCheck passCheck = SolvePassCheck(paramArray);
            if(passCheck == null || passCheck.MaxIdx != -1 || passCheck.MinIdx != -1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public assReport(assTest test)
        {
            // Test can be set only here, and every Solve method dereferences it.
            Test = test;
        }
    }

    /// <summary>
    /// Report Text last row
    /// </summary>
    public class assReportText
    {
        public string Text; 

        public int RowValue
        {
            get;
            protected set;
        }

        public int ColValue
        {
            get;
            protected set;
        }

        /// <summary>
        /// Row defaults to -1 when only a column is given.
        /// </summary>
        public assReportText(string text, int col, int row = -1)
        {
            Text = text;
            ColValue = col;
            RowValue = row;
        }
    }

    /// <summary>
    /// @brief The operation proccess value of the test
    /// </summary>
    public class assReportValue
    {
        /// <summary>
        /// The coordinate constructor starts Delta at UNSOLVED_DELTA while Value stays at the float
        /// default of 0.
        /// </summary>
        public const float UNSOLVED_VALUE = -9.999f;
        public const float UNSOLVED_DELTA = -9.999f;

        public int TabValue;              //!< The tab value
        public int RowValue;            //!< The row value
        public int ColValue;            //!< The column value
        public List<int> ListParamValue;    //!< The list param value

        public float Value;                 //!< The packaged PV value of the operation proccess
        public bool Overflow;               //!< if it is overflow. It is not overflow by default.
        public float Delta;                 //!< limit = Value + Overflow

        /// <summary>
        /// Arguments come in the order row, column, tab; tab defaults to -1. The list values are
        /// copied into a new list, and a null array leaves ListParamValue null.
        /// </summary>
        public assReportValue(int row, int col, int tab = -1, int[] listParamArray = null)
        {
            TabValue = tab;
            RowValue = row;
            ColValue = col;
            Delta = UNSOLVED_DELTA;

            if (listParamArray != null)
            {
                ListParamValue = new List<int>();
                foreach (int item in listParamArray)
                {
                    ListParamValue.Add(item);
                }
            }
        }

        /// <summary>
        /// The list is copied into a new List, so changing the copy's list does not affect the
        /// source.
        /// </summary>
        public assReportValue(assReportValue src)
        {
            TabValue = src.TabValue;
            RowValue = src.RowValue;
            ColValue = src.ColValue;
            Value = src.Value;
            Overflow = src.Overflow;
            Delta = src.Delta;
            if (src.ListParamValue != null)
                ListParamValue = new List<int>(src.ListParamValue);
        }

        /// <summary>
        /// Solve enum idx by param idx
        /// </summary>
        /// <param name="paramIdx"></param>
        /// <returns>-1 means that this report value is invalid to the param</returns>
        public int SolveEnumParamIdx(int paramIdx)
        {
            // Uses the same slot numbering as assReport, so slot 4 reads ListParamValue[1]. A
            // negative slot, or a list slot with no list values, gives -1.
            if (paramIdx < 0)
            {
                return -1;
            }
            //Tab
            if (paramIdx == 0)
            {
                return TabValue;
            }
            //Row
            else if (paramIdx == 1)
            {
                return RowValue;
            }
            //Col
            else if (paramIdx == 2)
            {
                return ColValue;
            }
            //List
            else if (ListParamValue != null)
            {
                return ListParamValue[paramIdx - 3];
            }
            return -1;
        }
    }
}
