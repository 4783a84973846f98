/*
 * Edits one value of a test's report table and passes it back to the parent MDI child through
 * SetResultValue. A constructor picks a single cell by label or list-row index. For whole-row,
 * whole-column and whole-table scopes it steps through cells instead: nextValue and prevValue move
 * the position, and _setParam reloads that cell's parameters, pass limits, value, unit or choice
 * list and hint diagram. The limits loaded by _setParam decide the red or blue colour of the value
 * box, and OK and Apply report that colour as the out-of-range flag. User actions go through
 * CmdCenter by name and are logged, and the EVT_/CMD_ methods registered while the dialog is shown
 * let CmdCenter run the same actions with typed arguments.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using UniStdAssist.Properties;
using System.Resources;
using BriteLor;

namespace UniStdAssist
{
    // 編輯表格欄位資料對話塊
    public partial class EditCellDlg : Form
    {
        // cmd center related: start
        CmdCenter.CMD_GENERIC[] WRAPs = null;

        /// <summary>
        /// Each wrapper unpacks the object[] that CmdCenter passes and casts its elements to the
        /// types declared for that command in CmdCenter_registerCommands, so the order and types
        /// there must match these casts.
        /// </summary>
        void WRAP_EVT_textBox_Value_TextChanged(object[] argus) { EVT_textBox_Value_TextChanged((string)argus[0]); }
        void WRAP_EVT_comboBox_Value_SelectedIndexChanged(object[] argus) { EVT_comboBox_Value_SelectedIndexChanged((int)argus[0]); }
        void WRAP_CMD_button_Diagram_Click(object[] argus) { CMD_button_Diagram_Click(); }
        void WRAP_CMD_button_Down_Click(object[] argus) { CMD_button_Down_Click(); }
        void WRAP_CMD_button_Up_Click(object[] argus) { CMD_button_Up_Click(); }
        void WRAP_CMD_button_OK_Click(object[] argus) { CMD_button_OK_Click(); }
        void WRAP_EVT_EditCellDlg_FormClosed(object[] argus) { EVT_EditCellDlg_FormClosed((DialogResult)argus[0]); }

        /// <summary>
        /// The delegates are built once and kept in WRAPs, so every later registration of this
        /// dialog hands CmdCenter the same delegate instances.
        /// </summary>
        void CmdCenter_registerCommands()
        {
            if (WRAPs == null)
            {
                WRAPs = new CmdCenter.CMD_GENERIC[7];
                WRAPs[0] = new CmdCenter.CMD_GENERIC(WRAP_EVT_textBox_Value_TextChanged);
                WRAPs[1] = new CmdCenter.CMD_GENERIC(WRAP_EVT_comboBox_Value_SelectedIndexChanged);
                WRAPs[2] = new CmdCenter.CMD_GENERIC(WRAP_CMD_button_Diagram_Click);
                WRAPs[3] = new CmdCenter.CMD_GENERIC(WRAP_CMD_button_Down_Click);
                WRAPs[4] = new CmdCenter.CMD_GENERIC(WRAP_CMD_button_Up_Click);
                WRAPs[5] = new CmdCenter.CMD_GENERIC(WRAP_CMD_button_OK_Click);
                WRAPs[6] = new CmdCenter.CMD_GENERIC(WRAP_EVT_EditCellDlg_FormClosed);
            }
            // The PARAM_TYPE arrays give each command's argument list: one string for the text,
            // one int for the combo index, a DialogResult for closing, and none for the buttons.
            CmdCenter.RegCmd("EVT_textBox_Value_TextChanged", WRAPs[0], new CmdCenter.PARAM_TYPE[] { CmdCenter.PARAM_TYPE.PARAM_STRING });
            CmdCenter.RegCmd("EVT_comboBox_Value_SelectedIndexChanged", WRAPs[1], new CmdCenter.PARAM_TYPE[] { CmdCenter.PARAM_TYPE.PARAM_INT });
            CmdCenter.RegCmd("CMD_button_Diagram_Click", WRAPs[2], new CmdCenter.PARAM_TYPE[] { });
            CmdCenter.RegCmd("CMD_button_Down_Click", WRAPs[3], new CmdCenter.PARAM_TYPE[] { });
            CmdCenter.RegCmd("CMD_button_Up_Click", WRAPs[4], new CmdCenter.PARAM_TYPE[] { });
            CmdCenter.RegCmd("CMD_button_OK_Click", WRAPs[5], new CmdCenter.PARAM_TYPE[] { });
            CmdCenter.RegCmd("EVT_EditCellDlg_FormClosed", WRAPs[6], new CmdCenter.PARAM_TYPE[] { CmdCenter.PARAM_TYPE.PARAM_DIALOG_RESULT });
        }

        /// <summary>
        /// Removes every name registered above; it runs on FormClosed, so the commands exist only
        /// while the dialog is open.
        /// </summary>
        void CmdCenter_unregisterCommands()
        {
            CmdCenter.UnregCmd("EVT_textBox_Value_TextChanged");
            CmdCenter.UnregCmd("EVT_comboBox_Value_SelectedIndexChanged");
            CmdCenter.UnregCmd("CMD_button_Diagram_Click");
            CmdCenter.UnregCmd("CMD_button_Down_Click");
            CmdCenter.UnregCmd("CMD_button_Up_Click");
            CmdCenter.UnregCmd("CMD_button_OK_Click");
            CmdCenter.UnregCmd("EVT_EditCellDlg_FormClosed");
        }

        /// <summary>
        /// Called at the end of each constructor. The designer has already subscribed
        /// EditCellDlg_Shown, so positioning and focus run before the commands are registered.
        /// </summary>
        void CmdCenter_init()
        {
            Shown += CmdCenter_Shown;
            FormClosed += CmdCenter_FormClosed;
        }

        void CmdCenter_Shown(object sender, EventArgs e)
        {
            CmdCenter_registerCommands();
            // Registration comes first, so the dialog's commands are available by the time
            // CmdCenter.ShowDialog is told about the dialog.
            CmdCenter.ShowDialog();
        }

        void CmdCenter_FormClosed(object sender, EventArgs e)
        {
            CmdCenter_unregisterCommands();
            // Logs the DialogResult the form closed with, after the commands are unregistered.
            CmdCenter.LogEvt("EVT_EditCellDlg_FormClosed", DialogResult);
        }
        // cmd center related: end

        void EVT_EditCellDlg_FormClosed(DialogResult result)
        {
            // The result is set before closing, so the caller of ShowDialog reads the logged
            // result. Close is marshalled to the UI thread when this is invoked from another
            // thread.
            DialogResult = result;
            if (InvokeRequired)
            {
                Invoke(new Action(() => {
                    Close();
                }));
            }
            else
            {
                Close();
            }
            CmdCenter.CloseDialog();
        }

    /// <summary>
    /// Desktop point where the dialog should open; EditCellDlg_Shown may shift it so the dialog
    /// stays on the primary screen.
    /// </summary>
    private Point _originPt;
    private MDIChild _parent;
    private assTest _test;
    private assTest.TEST_SCOPE_E _runScope;
    /// <summary>
    /// The caller's array, written in place as the dialog moves between cells, so it always
    /// describes the current cell.
    /// </summary>
    private KeyValuePair<int, object>[] _paramArray;
    /// <summary>
    /// Scratch copy used only by the look-ahead scans in nextValue and prevValue, so probing
    /// neighbours never changes _paramArray. Its enumerated slot is filled during each scan.
    /// </summary>
    private KeyValuePair<int, object>[] _cloneParamArray;
    private Label _currLabel, _prevLabel, _nextLabel;
    private assHintDiagram _diagram;
    /// <summary>
    /// Index into _test.Params of the enumerated parameter being stepped through; -1 means no
    /// enumeration.
    /// </summary>
    private int _enumParamIdx = -1;
    /// <summary>
    /// Enum indices of the current cell and of the nearest neighbours that have a label; -1 means
    /// none. _currEnumIdx at -1 also marks that nextValue has not run yet.
    /// </summary>
    private int _currEnumIdx = -1, _prevEnumIdx = -1, _nextEnumIdx = -1;
    private int _rowIdx = -1, _rowIdxMax;
    /// <summary>
    /// The limits start at the UNSOLVED_LIMIT sentinel; _setParam overwrites them from the pass
    /// check of each cell.
    /// </summary>
    private float _min = assPassCheck.UNSOLVED_LIMIT, _max = assPassCheck.UNSOLVED_LIMIT, _delta, _default = assPassCheck.UNSOLVED_LIMIT;
    private bool _IsMaxLess , _IsMinMore;

        public EditCellDlg(
            Point deskLocation, MDIChild parent,
            assTest.TEST_SCOPE_E runScope, assTest test,
            KeyValuePair<int, object>[] paramArray)
        {
            InitializeComponent();
          
            _originPt = deskLocation;
            _parent = parent;
            _runScope = runScope;
            _test = test;
            _paramArray = paramArray;

            assReport report = test.Report;
            // A single cell is found by row index when the report has list parameters, otherwise
            // by its label.
            if (_runScope == assTest.TEST_SCOPE_E.TEST_SINGLE_CELL)
            {
                if (report.ListParams != null)
                {
                    _rowIdx = _parent.SolveRowIndex(_test, _paramArray);
                }
                else
                {
                    _currLabel = _parent.SolveLabel(_test, _paramArray);
                }
                _setParam();
            }
            else if (_runScope == assTest.TEST_SCOPE_E.TEST_WHOLE_TABLE)
            {
                button_Apply.Visible = true;

                // Whole-table mode walks rows 0 to _rowIdxMax - 1. _rowIdx starts at -1, so the
                // first nextValue call lands on row 0 with Up still disabled.
                _rowIdxMax = _parent.SolveMaxRowIndex();

                button_Up.Visible = true;
                button_Up.Enabled = false;
                button_Down.Visible = true;

                nextValue();
            }
            else
            {
                button_Apply.Visible = true;

                if (_runScope == assTest.TEST_SCOPE_E.TEST_WHOLE_ROW)
                {
                    // Stepping along a row moves across columns, so the column parameter is the
                    // one enumerated; a column walk enumerates the row parameter.
                    _enumParamIdx = report.ColIdx;
                  
                    button_Left.Visible = true;
                    button_Left.Enabled = false;
                    button_Right.Visible = true;
                    
                }
                else if (_runScope == assTest.TEST_SCOPE_E.TEST_WHOLE_COL)
                {
                    _enumParamIdx = report.RowIdx;
                   
                    button_Up.Visible = true;
                    button_Up.Enabled = false;
                    button_Down.Visible = true;
                }

                // Every slot except the enumerated one is copied once here. The look-ahead scans
                // only rewrite the enumerated slot.
                _cloneParamArray = new KeyValuePair<int, object>[_paramArray.Length];

                for (int paramIdx = 0; paramIdx < _cloneParamArray.Length; paramIdx++)
                {
                    if (paramIdx != _enumParamIdx)
                    {
                        _cloneParamArray[paramIdx] = _paramArray[paramIdx];
                    }
                }

                nextValue();
            }

            CmdCenter_init();
        }

        /// <summary>
        /// Edits the cell shown by editLabel. No scope is set and no navigation button is made
        /// visible, so the dialog stays on this one cell.
        /// </summary>
        public EditCellDlg(
            Point deskLocation, MDIChild parent, Label editLabel,
            assTest test,
            KeyValuePair<int, object>[] paramArray)
        {
            InitializeComponent();
            
            _originPt = deskLocation;
            _parent = parent;
            _test = test;
            _paramArray = paramArray;
            _currLabel = editLabel;
            _setParam();

            CmdCenter_init();
        }

        /// <summary>
        /// Edits row rowIdx of a list table, again without navigation.
        /// </summary>
        public EditCellDlg(
            Point deskLocation, MDIChild parent, int rowIdx,
            assTest test,
            KeyValuePair<int, object>[] paramArray)
        {
            InitializeComponent();

            _originPt = deskLocation;
            _parent = parent;
            _test = test;
            _paramArray = paramArray;
            _rowIdx = rowIdx;
            _setParam();

            CmdCenter_init();
        }

        private void EditCellDlg_Shown(object sender, EventArgs e)
        {
            // Flips the dialog to the other side of the point when it would run off the primary
            // screen. For example, with a 1920-pixel-wide screen, X = 1700 and Width = 400, 2100 >
            // 1920, so X becomes 1300.
            if (_originPt.X + this.Width > Screen.PrimaryScreen.Bounds.Width)
            {
                _originPt.X -= this.Width;
            }
            if (_originPt.Y + this.Height > Screen.PrimaryScreen.Bounds.Height)
            {
                _originPt.Y -= this.Height;
            }
            
            DesktopLocation = _originPt;

            if (textBox_Value.Visible)
            {
                textBox_Value.Focus();
                textBox_Value.SelectAll();
            }
        }

        private void textBox_Value_TextChanged(object sender, EventArgs e)
        {
            CmdCenter.LogEvt("EVT_textBox_Value_TextChanged", textBox_Value.Text);

            // When both limits still hold the -9.999 sentinel there is no pass check for this
            // cell, so the text is never judged and is shown black, as neither passing nor out
            // of range.
            if ((_max == assPassCheck.UNSOLVED_LIMIT) && (_min == assPassCheck.UNSOLVED_LIMIT))
            {
                textBox_Value.ForeColor = Color.Black;
                return;
            }

            // Text that does not parse as a float is shown black, like the no-limit case.
            float curv;
            if (!float.TryParse(textBox_Value.Text, out curv))
            {
                textBox_Value.ForeColor = Color.Black;
                return;
            }
            bool isOver = 
                assPassCheck.IsOverflow(curv, _max, _min, _IsMaxLess, _IsMinMore);
            // The colour is more than a display choice: CMD_button_OK_Click reads Color.Red as the
            // value's out-of-range flag.
            textBox_Value.ForeColor = (isOver)? Color.Red : Color.Blue; 
        }
        /// <summary>
        /// Setting Text raises textBox_Value_TextChanged when the text changes, so colouring and
        /// logging run as if typed.
        /// </summary>
        void EVT_textBox_Value_TextChanged(string textValue) { textBox_Value.Text = textValue; }

        private void comboBox_Value_SelectedIndexChanged(object sender, EventArgs e)
        {
            CmdCenter.LogEvt("EVT_comboBox_Value_SelectedIndexChanged", comboBox_Value.SelectedIndex);

            // The selected index itself becomes the value. For example, picking the third item
            // writes "2" into the hidden text box, which is what OK stores. -1 (no selection) is
            // ignored.
            float selv = comboBox_Value.SelectedIndex;
            if (selv < 0) return;
            textBox_Value.Text = selv.ToString();
        }
        void EVT_comboBox_Value_SelectedIndexChanged(int selIdx) { comboBox_Value.SelectedIndex = selIdx; }

        private void button_Diagram_Click(object sender, EventArgs e)
        {
            CmdCenter.RunCmd("CMD_button_Diagram_Click");
        }
        void CMD_button_Diagram_Click()
        {
            // The diagram's own test supplies the title; the pass-check text is shown next to the
            // picture in a modal dialog.
            assTest test = _diagram.Test();
            PictureBoxDlg dlg = new PictureBoxDlg(
                test.SolveTitle(), textBox_Pass.Text, 
                _diagram.SolveDiagramPath());
            dlg.ShowDialog();
        }

        /// <summary>
        /// Reloads everything for the cell named by _currLabel, or by _rowIdx when there is no
        /// label. All navigation steps and the single-cell constructors use it.
        /// </summary>
        private void _setParam()
        {
            string editStr = null;
            if (_currLabel != null)
            {
                editStr = _parent.SolveEditParamStrByLabel(_currLabel);
            }
            else if (_rowIdx >= 0)
            {
                editStr = _parent.SolveEditParamStrByRowIdx(_rowIdx);
            }
            if ((editStr != null) && (editStr.Length > 0))
            {
                textBox_Params.Text = editStr;
            }
            else
            {
                textBox_Params.Text = "";
            }

            // The limits are loaded before textBox_Value.Text is set below. That assignment raises
            // TextChanged, which colours the value against these new limits.
            assPassCheck check = _test.SolvePassCheck(_paramArray);
            if (check != null)
            {
                string content = check.GetContentStr(
                    _paramArray,
                    out _max, out _min, out _delta, out _default,
                    out _IsMaxLess , out _IsMinMore);
                textBox_Pass.Text = content;
            }
            else
            {
                // With no pass check, the sentinel limits make TextChanged paint the value black,
                // and _delta is zeroed so OK passes no stale offset.
                _min = _max = _default = assPassCheck.UNSOLVED_LIMIT;
                _delta = 0f;
                textBox_Pass.Text = "";
            }

            string title = _test.Report.Title;
            if ((title != null) && (title.Length > 0))
            {
                label_Title.Text = title;
            }
            else
            {
                label_Title.Visible = false;
            }

            // The current value comes from the label text or the list cell. When it does not
            // parse, the limit default is used, and failing that the box is left empty.
            float curv = assReportValue.UNSOLVED_VALUE;
            if (_currLabel != null)
            {
                if (!float.TryParse(_currLabel.Text, out curv))
                {
                    curv = assReportValue.UNSOLVED_VALUE;
                }
            }
            else if (_rowIdx >= 0)
            {
                if (!float.TryParse(_parent.SolveListTableValue(_rowIdx), out curv))
                {
                    curv = assReportValue.UNSOLVED_VALUE;
                }
            }
            if (curv != assReportValue.UNSOLVED_VALUE)
            {
                textBox_Value.Text = curv.ToString();
            }
            else if (_default != assPassCheck.UNSOLVED_LIMIT)
            {
                textBox_Value.Text = _default.ToString();
            }
            else
            {
                textBox_Value.Text = "";
            }

            assReport report = _test.Report;
            if (report.UnitCombo != null)
            {
                comboBox_Value.Items.Clear();
                comboBox_Value.Items.AddRange(report.UnitCombo);
                comboBox_Value.Visible = true;

                // A numeric value is read as an item index, truncated to int, and selected only
                // when it lies between 0 and UnitCombo.Length - 1.
                if (curv != assReportValue.UNSOLVED_VALUE)
                {
                    int cmbIdx = (int)curv;
                    if ((cmbIdx >= 0) && (cmbIdx < report.UnitCombo.Length))
                    {
                        comboBox_Value.SelectedIndex = cmbIdx;
                    }
                }

                // In choice mode the combo replaces the text box and unit label. The hidden text
                // box still carries the value that OK reads.
                textBox_Value.Visible = false;
                label_Unit.Visible = false;
            }
            else if (report.Unit != null && report.Unit.Length > 0)
            {
                label_Unit.Text = report.Unit;
            }
            else
            {
                label_Unit.Visible = false;
            }

            _diagram = null;
            if (report != null)
            {
                _diagram = report.SolveHintDiagram(_paramArray);
            }
            // The Diagram button is shown only when a hint diagram exists for this cell's
            // parameters, because CMD_button_Diagram_Click uses _diagram without a null check.
            button_Diagram.Visible = (_diagram != null);

            if (textBox_Value.Visible)
            {
                textBox_Value.Focus();
                textBox_Value.SelectAll();
            }
        }

        private void nextValue()
        {
            if (_runScope == assTest.TEST_SCOPE_E.TEST_WHOLE_TABLE)
            {
                // FillParamIndexArrayByRowIndex rewrites _paramArray for the new row before
                // _setParam reads it. For example, with _rowIdxMax = 3 the walk goes 0 → 1 → 2,
                // enabling Up at row 1 and disabling Down at row 2.
                _rowIdx++;
                _parent.FillParamIndexArrayByRowIndex(_rowIdx, _paramArray);

                if (_rowIdx != 0)
                {
                    button_Up.Enabled = true;
                }

                // Down is disabled on the last row, whose index is _rowIdxMax - 1, also when that
                // is row 0.
                if (_rowIdx == (_rowIdxMax - 1))
                    button_Down.Enabled = false;

                _setParam();
            }
            else
            {
                assEnumerateParam enumeratePrm =
                    (assEnumerateParam)_test.Params[_enumParamIdx];
                // On the first call, scans from index 0 for the first enum value that has a label.
                // If none has one, the loop ends with _currEnumIdx equal to Enums.Length and
                // _currLabel null.
                if (-1 == _currEnumIdx)
                {
                    // 起始狀態
                    for (_currEnumIdx = 0; _currEnumIdx < enumeratePrm.Enums.Length; _currEnumIdx++)
                    {
                        _paramArray[_enumParamIdx] = new KeyValuePair<int, object>(
                            _currEnumIdx, enumeratePrm.GetVoidValue(_currEnumIdx));
                        _currLabel = _parent.SolveLabel(_test, _paramArray);
                        if (null != _currLabel)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // Later calls step onto the neighbour found by the previous look-ahead,
                    // keeping the old cell as the one-step back target.
                    _prevEnumIdx = _currEnumIdx;
                    _prevLabel = _currLabel;

                    // Later calls come from the navigation commands, once the dialog is shown, so
                    // Visible tells the row walk (Left) from the column walk (Up).
                    if (button_Left.Visible)
                        button_Left.Enabled = true;
                    else
                        button_Up.Enabled = true;

                    _currEnumIdx = _nextEnumIdx;
                    _paramArray[_enumParamIdx] = new KeyValuePair<int, object>(
                        _currEnumIdx, enumeratePrm.GetVoidValue(_currEnumIdx));
                    _currLabel = _nextLabel;
                }
           
                _setParam();

                // Look-ahead: skips enum values without a label, so cells missing from the table
                // are never visited. For example, with labels only at 0, 2 and 3 out of 5, the
                // walk goes 0 → 2 → 3. At 3 the scan finds nothing and forward is disabled.
                for (_nextEnumIdx = _currEnumIdx + 1; _nextEnumIdx < enumeratePrm.Enums.Length; _nextEnumIdx++)
                {
                    _cloneParamArray[_enumParamIdx] = new KeyValuePair<int, object>(
                        _nextEnumIdx, enumeratePrm.GetVoidValue(_nextEnumIdx));
                    _nextLabel = _parent.SolveLabel(_test, _cloneParamArray);
                    if (null != _nextLabel)
                    {
                        break;
                    }
                }
                if (_nextEnumIdx >= enumeratePrm.Enums.Length)
                {
                    _nextEnumIdx = -1;
                    _nextLabel = null;
                }

                // The first call comes from the constructor, before the dialog is shown, when
                // Visible still reads false; the scope tells which forward button is in use.
                if (_runScope == assTest.TEST_SCOPE_E.TEST_WHOLE_ROW)
                {
                    button_Right.Enabled = (-1 != _nextEnumIdx);
                }
                else
                {
                    button_Down.Enabled = (-1 != _nextEnumIdx);
                }
            }
        }

        /// <summary>
        /// Mirrors nextValue one step back. The new back target is found by a fresh backward scan,
        /// because only one previous position is kept.
        /// </summary>
        private void prevValue()
        {
            if (_runScope == assTest.TEST_SCOPE_E.TEST_WHOLE_TABLE)
            {
                _rowIdx--;
                _parent.FillParamIndexArrayByRowIndex(_rowIdx, _paramArray);

                button_Down.Enabled = true;

                if (_rowIdx == 0)
                    button_Up.Enabled = false;

                _setParam();
            }
            else
            {
                // The cell being left becomes the forward target, so Right or Down is enabled
                // again without a scan.
                _nextEnumIdx = _currEnumIdx;
                _nextLabel = _currLabel;

                if (button_Right.Visible)
                    button_Right.Enabled = true;
                else
                    button_Down.Enabled = true;

                _currEnumIdx = _prevEnumIdx;
                _currLabel = _prevLabel;

                assEnumerateParam enumeratePrm =
                    (assEnumerateParam)_test.Params[_enumParamIdx];
                _paramArray[_enumParamIdx] = new KeyValuePair<int, object>(
                    _currEnumIdx, enumeratePrm.GetVoidValue(_currEnumIdx));

                _setParam();

                // Backward look-ahead on the clone, skipping enum values without a label. It ends
                // at -1 when there is no earlier cell.
                for (_prevEnumIdx = _currEnumIdx - 1; _prevEnumIdx >= 0; _prevEnumIdx--)
                {
                    _cloneParamArray[_enumParamIdx] = new KeyValuePair<int, object>(
                        _prevEnumIdx, enumeratePrm.GetVoidValue(_prevEnumIdx));
                    _prevLabel = _parent.SolveLabel(_test, _cloneParamArray);
                    if (null != _prevLabel)
                    {
                        break;
                    }
                }
                if (_prevEnumIdx < 0)
                {
                    _prevEnumIdx = -1;
                    _prevLabel = null;
                }

                if (button_Left.Visible)
                {
                    button_Left.Enabled = (-1 != _prevEnumIdx);
                }
                else
                {
                    button_Up.Enabled = (-1 != _prevEnumIdx);
                }
            }
        }

        /// <summary>
        /// The designer wires button_Right to this handler as well as button_Down, so both advance.
        /// </summary>
        private void button_Down_Click(object sender, EventArgs e)
        {
            CmdCenter.RunCmd("CMD_button_Down_Click");
        }
        void CMD_button_Down_Click()
        {
            nextValue();
        }

        /// <summary>
        /// Shared by button_Left and button_Up; both step back.
        /// </summary>
        private void button_Up_Click(object sender, EventArgs e)
        {
            CmdCenter.RunCmd("CMD_button_Up_Click");
        }
        void CMD_button_Up_Click()
        {
            prevValue();
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            CmdCenter.RunCmd("CMD_button_OK_Click");
            // The dialog closes only after the value is stored: Mono closes a modal form as soon
            // as a button's DialogResult is applied, before the button's Click runs.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Stores the value through the same command as OK but leaves the dialog open, so a user
        /// walking a row, column or table can keep stepping.
        /// </summary>
        private void button_Apply_Click(object sender, EventArgs e)
        {
            CmdCenter.RunCmd("CMD_button_OK_Click");
        }
        /// <summary>
        /// Stores the value of the current cell, given by _currLabel or _rowIdx. Unparsable text is
        /// passed on as UNSOLVED_VALUE.
        /// </summary>
        void CMD_button_OK_Click()
        {
            float curv = assReportValue.UNSOLVED_VALUE;
            if (!float.TryParse(textBox_Value.Text, out curv))
            {
                curv = assReportValue.UNSOLVED_VALUE;
            }
            // For a "BPM" unit, unparsable text is not stored unless it is exactly "--", which is
            // passed through as the unsolved value.
            if ((_test.Report.Unit == "BPM") && (curv == assReportValue.UNSOLVED_VALUE) && (textBox_Value.Text != "--") )
                return; 

            // The out-of-range flag is taken from the red colour set in textBox_Value_TextChanged,
            // not computed again here.
            _parent.SetResultValue(
                curv,
                (textBox_Value.ForeColor == Color.Red) ? true : false,
                _delta, _test, _paramArray, _currLabel, _rowIdx);
        }
    }
}
