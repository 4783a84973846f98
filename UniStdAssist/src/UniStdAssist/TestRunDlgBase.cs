/*
 * Runs one assTest against its parameter array in a Windows Forms dialog and shows the run's
 * progress on screen. The constructor subscribes seven handlers to the test's events, and a
 * derived form must then call SetWidget to hand over its controls and hook the form's lifecycle
 * events. When the form is shown, three named commands are registered with CmdCenter and the test
 * is started. Prompt, timer and variable callbacks then update the controls and enable the
 * continue button, whose command resumes the test in one of three ways. On close, post-run
 * settings are applied, the handlers are detached and the test is stopped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using BriteLor;

namespace UniStdAssist
{
    public class TestRunDlgBase : System.Windows.Forms.Form
    {
        #region "CmdCenter"

        /// <summary>
        /// Delegates for the three commands, created on the first registration and reused, so every
        /// later Shown registers the same delegate instances.
        /// </summary>
        private CmdCenter.CMD_GENERIC[] WRAPs;

        /// <summary>
        /// The wrappers adapt CmdCenter's object[] calling form to each handler's own signature.
        /// This command takes no arguments, so argus is ignored.
        /// </summary>
        private void WRAP_CMD_button_PromptContinue_Click(object[] argus)
        {
            CMD_button_PromptContinue_Click();
        }
        private void WRAP_EVT_numericUpDown_PromptValue_ValueChanged(object[] argus)
        {
            // argus[0] is cast straight to Double, which matches the PARAM_DOUBLE type declared
            // for this name in CmdCenter_registerCommands. Any other boxed type throws
            // InvalidCastException.
            EVT_numericUpDown_PromptValue_ValueChanged((Double)argus[0]);
        }
        private void WRAP_CMD_button_Edit_Click(object[] argus)
        {
            CMD_button_Edit_Click();
        }

        /// <summary>
        /// The names must match the strings passed to RunCmd and LogEvt below. The WRAPs index used
        /// for each name must be the slot that holds that name's wrapper.
        /// </summary>
        private void CmdCenter_registerCommands()
        {
            if (WRAPs == null)
            {
                WRAPs = new CmdCenter.CMD_GENERIC[3];
                WRAPs[0] = WRAP_CMD_button_PromptContinue_Click;
                WRAPs[1] = WRAP_EVT_numericUpDown_PromptValue_ValueChanged;
                WRAPs[2] = WRAP_CMD_button_Edit_Click;
            }
            CmdCenter.RegCmd("CMD_button_PromptContinue_Click", WRAPs[0], new CmdCenter.PARAM_TYPE[]{});
            CmdCenter.RegCmd("EVT_numericUpDown_PromptValue_ValueChanged", WRAPs[1], new CmdCenter.PARAM_TYPE[] { CmdCenter.PARAM_TYPE.PARAM_DOUBLE });
            CmdCenter.RegCmd("CMD_button_Edit_Click", WRAPs[2], new CmdCenter.PARAM_TYPE[] { });
        }
        /// <summary>
        /// Removes the same three names that CmdCenter_registerCommands added, so a closed dialog's
        /// handlers can no longer be reached by name.
        /// </summary>
        private void CmdCenter_unregisterCommands()
        {
            CmdCenter.UnregCmd("CMD_button_PromptContinue_Click");
            CmdCenter.UnregCmd("EVT_numericUpDown_PromptValue_ValueChanged");
            CmdCenter.UnregCmd("CMD_button_Edit_Click");
        }
        /// <summary>
        /// Commands exist only from Shown until FormClosing. SetWidget is the only caller, so a
        /// dialog that never calls SetWidget never registers them.
        /// </summary>
        private void CmdCenter_init()
        {
            this.Shown += new EventHandler(CmdCenter_Shown);
            this.FormClosing += new FormClosingEventHandler(CmdCenter_FormClosing);
        }
        void CmdCenter_Shown(object sender, EventArgs e)
        {
            CmdCenter_registerCommands();
        }
        void CmdCenter_FormClosing(object sender, EventArgs e)
        {
            CmdCenter_unregisterCommands();
        }
        #endregion

        /// <summary>
        /// Entries of _paramArray are replaced in place by OnReturnValueTrigger, so this array is
        /// shared with the parent and changes during the run.
        /// </summary>
        protected assTest _test;
        protected KeyValuePair<Int32, Object>[] _paramArray;
        protected MDIChild _parent;

        /// <summary>
        /// The delegate instances are kept so that TestRunDlg_FormClosed can remove exactly these
        /// objects from the test's events.
        /// </summary>
        protected RoutineTriggerDelg _routineDelg;
        protected TimerTriggerDelg _timerDelg;
        protected PromptTriggerDelg _promptDelg;
        protected VariableTriggerDelg _variableDelg;
        protected IterVarUpdateDelg _iterVarDelg;
        protected ReturnValueDelg _returnValueDelg;
        protected ExecuteEndDelg _executeEndDelg;

        /// <summary>
        /// Supplied by the derived form through SetWidget. They stay null until then, and every
        /// test event handler below writes to them.
        /// </summary>
        protected TextBox _textBox_Prompt;
        protected TextBox _textBox_SDKRoutines;
        protected TextBox _textBox_Params;
        protected Label _label_PromptTitle;
        protected NumericUpDown _numericUpDown_PromptValue;
        protected Label _label_PromptPostfix;
        protected Button _button_PromptContinue;
        protected Label _label_TimeCount;
        protected Label _label_Up;
        protected Label _label_TimeAlarm;
        private Button _button_Edit;
        private Button _button_Close;

        /// <summary>
        /// Set by OnVariableTrigger. Read by the continue command and by the value-change handler.
        /// </summary>
        private assVariableRun _variableRec;

        /// <summary>
        /// This default constructor was used for resolving compile errors during code visal editing
        /// </summary>
        protected TestRunDlgBase()
        {

        }

        /// <summary>
        /// Subscribes all seven handlers at construction, before any widget is set, so test must be
        /// non-null. SetWidget still has to run before the form is shown.
        /// </summary>
        protected TestRunDlgBase(assTest test, KeyValuePair<Int32, Object>[] paramArray, MDIChild parent)
        {
            _test = test;
            _paramArray = paramArray;
            _parent = parent;

            _routineDelg = new RoutineTriggerDelg(OnRoutineTrigger);
            _test.OnRoutineTrigger += _routineDelg;

            _timerDelg = new TimerTriggerDelg(OnTimerTrigger);
            _test.OnTimerTrigger += _timerDelg;

            _promptDelg = new PromptTriggerDelg(OnPromptTrigger);
            _test.OnPromptTrigger += _promptDelg;

            _variableDelg = new VariableTriggerDelg(OnVariableTrigger);
            _test.OnVariableTrigger += _variableDelg;

            _iterVarDelg = new IterVarUpdateDelg(OnIterVarUpdater);
            _test.OnIterVarUpdater += _iterVarDelg;

            _returnValueDelg = new ReturnValueDelg(OnReturnValueTrigger);
            _test.OnReturnValueTrigger += _returnValueDelg;

            _executeEndDelg = new ExecuteEndDelg(OnExecuteEndTrigger);
            _test.OnExecuteEndTrigger += _executeEndDelg;
        }

        /// <summary>
        /// The title is built from the record, for example Index 3 and Name "Gain", with two tests
        /// and a test named "A", gives "3 - Gain : A". A simulation marker is appended when the SDK
        /// is not connected. Because CmdCenter_init subscribes to Shown before TestRunDlg_Shown
        /// does, commands are registered before the test starts. The Edit button stays hidden until
        /// a prompt or the end of the run shows it.
        /// </summary>
        protected void SetWidget(TextBox textBox_Params, TextBox textBox_SDKRoutines, TextBox textBox_Prompt, Label label_PromptTitle, 
            NumericUpDown numericUpDown_PromptValue, Label label_PromptPostfix, Button button_PromptContinue, Label label_TimeCount, 
            Label label_Up, Label label_TimeAlarm, Button button_Edit, Button button_Close)
        {
            this.Text = _test.Record().Index + " - " + _test.Record().Name;
            if (_test.Record().Tests.Length > 1)
                this.Text += " : " + _test.Name;
            if (!_test.Standard().SDK.IsConnected)
                this.Text += "   ***** SIMULAION MODE *****";

            _textBox_Params = textBox_Params;
            _textBox_Params.Text = _parent.SolveTestParamStr(_test, _paramArray);

            _textBox_SDKRoutines = textBox_SDKRoutines;
            _textBox_Prompt = textBox_Prompt;

            _label_PromptTitle = label_PromptTitle;
            _numericUpDown_PromptValue = numericUpDown_PromptValue;
            _numericUpDown_PromptValue.ValueChanged += new EventHandler(numericUpDown_PromptValue_ValueChanged);
            _label_PromptPostfix = label_PromptPostfix;

            _button_PromptContinue = button_PromptContinue;
            _button_PromptContinue.Click += new EventHandler(button_PromptContinue_Click);

            _label_TimeCount = label_TimeCount;
            _label_Up = label_Up;
            _label_TimeAlarm = label_TimeAlarm;

            _button_Edit = button_Edit;
            _button_Edit.Visible = false;
            _button_Edit.Click += new EventHandler(button_Edit_Click);
            
            _button_Close = button_Close;

            CmdCenter_init();
            this.FormClosed += new FormClosedEventHandler(TestRunDlg_FormClosed);
            this.Shown += new EventHandler(TestRunDlg_Shown);
        }

        /// <summary>
        /// Appends the line and then selects only the new text. The start is the total length minus
        /// fun.Length minus 2, which skips the trailing CRLF. For example, with "ab\r\n" already
        /// present and fun "xyz", the text has length 9, so the selection starts at 4 with length
        /// 3.
        /// </summary>
        private void OnRoutineTrigger(string fun)
        {
            _textBox_SDKRoutines.Text += fun + "\r\n";
            _textBox_SDKRoutines.Focus();
            _textBox_SDKRoutines.Select(_textBox_SDKRoutines.Text.Length - fun.Length - 2, fun.Length);
            _textBox_SDKRoutines.ScrollToCaret();
        }

        /// <summary>
        /// A negative value marks a countdown, and its magnitude is split into hh:mm:ss. For
        /// example, -3725 gives a countdown with hh 1, mm (3725-3600)/60 = 2 and ss 5, shown as
        /// "01:02:05". Hours are not capped, so past 99 hours the "00" format simply prints more
        /// digits.
        /// </summary>
        private void OnTimerTrigger(Int32 seconds, Boolean isTimerBegin)
        {
            bool isTimerCountDown = false;
            if (seconds < 0)
            {
                isTimerCountDown = true;
                seconds = -seconds;
            }
            int hh = seconds / 3600;
            int mm = (seconds - hh * 3600) / 60;
            int ss = seconds % 60;
            string sTimeAlarm = hh.ToString("00") + ":" + mm.ToString("00") + ":" + ss.ToString("00");

            // A begin call with zero seconds hides both alarm labels and enables continue, and the
            // continue command reads a hidden _label_Up as a pending timer prompt. A non-zero
            // begin shows the target time. For zh-Hant the label text is left as it is. Calls that
            // are not a begin only refresh the running count.
            if (isTimerBegin)
            {
                if (seconds == 0)
                {
                    _label_Up.Visible = false;
                    _label_TimeAlarm.Visible = false;
                    _button_PromptContinue.Enabled = true;
                }
                else
                {
                    if (Thread.CurrentThread.CurrentUICulture.Name == "zh-Hans") // Determine charset by CurrentCulture
                        _label_Up.Text = isTimerCountDown ? "倒数计时" : "累计时间到";
                    else if (Thread.CurrentThread.CurrentUICulture.Name != "zh-Hant")
                        _label_Up.Text = isTimerCountDown ? "Count Down" : "Time Up";
                    _label_TimeAlarm.Text = sTimeAlarm;
                }
            }
            else
            {
                _label_TimeCount.Text = sTimeAlarm;
            }
        }

        /// <summary>
        /// Highlights the new line the same way OnRoutineTrigger does. If PROMPT_EDIT_PARAM is set,
        /// a modal single-cell editor opens, centred on this form, before the continue state is
        /// set. PROMPT_CONTINUE_BUTTON alone decides whether continue is enabled, so a prompt
        /// without that flag disables it.
        /// </summary>
        private void OnPromptTrigger(string text, int flags)
        {
            _textBox_Prompt.Text += text + "\r\n";
            _textBox_Prompt.Focus();
            _textBox_Prompt.Select(_textBox_Prompt.Text.Length - text.Length - 2, text.Length);
            _textBox_Prompt.ScrollToCaret();

            if ((flags & (int)assTest.TEST_PROMPT_FLAG.PROMPT_EDIT_PARAM) != 0)
            {
                Point newLocation = new Point(this.Width / 2, this.Height / 2);
                newLocation = this.PointToScreen(newLocation);

                EditCellDlg editCellDlg = new EditCellDlg(newLocation, _parent, assTest.TEST_SCOPE_E.TEST_SINGLE_CELL, _test, _paramArray);
                editCellDlg.ShowDialog();
                editCellDlg.Dispose();
            }

            _button_PromptContinue.Enabled = (flags & (int)assTest.TEST_PROMPT_FLAG.PROMPT_CONTINUE_BUTTON) != 0;
            // At a continue point, Edit is offered only while the test reports that it is in an
            // infinite loop.
            if (_button_PromptContinue.Enabled && _test.InInfiniteLoop())
                _button_Edit.Visible = true;
        }

        /// <summary>
        /// Keeps the record for the continue step. The title and postfix labels are shown only when
        /// their text is non-empty. A MaxValue of -9999 is replaced by a maximum of 9999, and a
        /// MinValue of 9999 is replaced by a minimum of -9999.
        /// </summary>
        private void OnVariableTrigger(assVariableRun rec)
        {
            _variableRec = rec;
            _textBox_Prompt.Text += rec.Prompt + "\r\n";
            if (rec.Title != null && rec.Title.Length > 0)
            {
                _label_PromptTitle.Text = rec.Title;
                _label_PromptTitle.Visible = true;
            }
            else
            {
                _label_PromptTitle.Visible = false;
            }
            if (rec.Postfix != null && rec.Postfix.Length > 0)
            {
                _label_PromptPostfix.Text = rec.Postfix;
                _label_PromptPostfix.Visible = true;
            }
            else
            {
                _label_PromptPostfix.Visible = false;
            }
            if (rec.MaxValue == -9999)
            {
                _numericUpDown_PromptValue.Maximum = 9999;
            }
            else
            {
                _numericUpDown_PromptValue.Maximum = (decimal)rec.MaxValue;
            }
            if (rec.MinValue == 9999)
            {
                _numericUpDown_PromptValue.Minimum = -9999;
            }
            else
            {
                _numericUpDown_PromptValue.Minimum = (decimal)rec.MinValue;
            }
            // Setting Value raises ValueChanged, which logs the event and may call the variable's
            // API with the initial value. A value outside Minimum..Maximum throws
            // ArgumentOutOfRangeException.
            _numericUpDown_PromptValue.Value = (decimal)rec.InitValue;
            _numericUpDown_PromptValue.Visible = true;

            // The numeric control is now visible, which is how the continue command recognises a
            // variable prompt.
            _button_PromptContinue.Enabled = true;
        }

        /// <summary>
        /// Rebuilds the parameter text after the test changes an iteration variable.
        /// </summary>
        private void OnIterVarUpdater()
        {
            _textBox_Params.Text = _parent.SolveIterParamStr(_test, _paramArray);
        }

        /// <summary>
        /// Return values that do not parse as a float are ignored. Without a pass check, overflow
        /// stays false and the deviation stays 0 before the result is written through the parent.
        /// </summary>
        private void OnReturnValueTrigger(string sRV)
        {
            float floatValue;
            if (!float.TryParse(sRV, out floatValue))
                return;

            Boolean overflow = false;
            float dev = 0;
            assPassCheck check = _test.SolvePassCheck(_paramArray);
            if (check != null)
                check.SolveOverflow(_paramArray, floatValue, out overflow, out dev);

            // Call the MDIChild to update the corresponding cell value and show in EXCEL
            _parent.SetResultValue(floatValue, overflow, dev, _test, _paramArray, null, -1);

            // Because SetResultValue has been called indirectly, here needs to increase rowIdx or colIdx to make retry 
            // mechanism mark the next cell to run test.
            if (_parent.RunScope() == assTest.TEST_SCOPE_E.TEST_WHOLE_ROW)
            {
                // KeyValuePair is immutable, so the entry is replaced, keeping its Value and
                // adding 1 to its Key, for example Key 5 becomes 6. A whole-row run advances the
                // entry at ColIdx, and a whole-column run advances the entry at RowIdx.
                _paramArray[_test.Report.ColIdx] = new KeyValuePair<Int32, Object>(_paramArray[_test.Report.ColIdx].Key + 1, _paramArray[_test.Report.ColIdx].Value);
            }
            else if (_parent.RunScope() == assTest.TEST_SCOPE_E.TEST_WHOLE_COL)
            {
                 _paramArray[_test.Report.RowIdx] = new KeyValuePair<Int32, Object>(_paramArray[_test.Report.RowIdx].Key + 1, _paramArray[_test.Report.RowIdx].Value);
            }
        }

        /// <summary>
        /// When the run ends, Close is shown on the button and Edit is offered. If there are no
        /// return values, the editor opens right away through the command method directly, not
        /// through CmdCenter.RunCmd.
        /// </summary>
        private void OnExecuteEndTrigger()
        {
            _button_Close.Text = "Close";
            _button_Edit.Visible = true;

            if (_test.GetReturnValue() == null || _test.GetReturnValue().Count == 0)
            {
                CMD_button_Edit_Click();
            }
        }

        /// <summary>
        /// Runs after CmdCenter_FormClosing has unregistered the commands. Post-run settings are
        /// applied while the handlers are still attached, and execution is stopped last.
        /// </summary>
        private void TestRunDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            _test.ExecutePostRunSet(_paramArray);
            
            // _test can be released because it's local
            _test.OnRoutineTrigger -= _routineDelg;
            _test.OnTimerTrigger -= _timerDelg;
            _test.OnPromptTrigger -= _promptDelg;
            _test.OnVariableTrigger -= _variableDelg;
            _test.OnIterVarUpdater -= _iterVarDelg;
            _test.OnReturnValueTrigger -= _returnValueDelg;
            _test.OnExecuteEndTrigger -= _executeEndDelg;

            // Force to stop test execution if testing has not been stopped with 'Close' button pressing 
            _test.StopExecute();
        }

        private void TestRunDlg_Shown(object sender, EventArgs e)
        {
            // Lanch test for the first time
            _test.Execute(_paramArray);
        }

        /// <summary>
        /// The click is dispatched through CmdCenter by name instead of calling the handler. The
        /// name must match the one registered on Shown.
        /// </summary>
        private void button_PromptContinue_Click(object sender, EventArgs e)
        {
            CmdCenter.RunCmd("CMD_button_PromptContinue_Click", new object[0]);
        }

        private void CMD_button_PromptContinue_Click()
        {
            // Make button unpressable to make sure there is no operation before respond OK
            _button_PromptContinue.Enabled = false;
            _button_Edit.Visible = false;

            // The order of the checks matters. A hidden _label_Up means a zero-second timer
            // prompt, so the labels are restored and the timer resumes. Otherwise a visible
            // numeric control means a variable prompt, whose decimal value is passed as a float.
            // Anything else is a plain prompt.
            if (!_label_Up.Visible) // Timer prompt
            {
                _label_Up.Visible = true;
                _label_TimeAlarm.Visible = true;
                _test.ContinueTimer();
            }
            else if (_numericUpDown_PromptValue.Visible) // Variable prompt
            {
                _label_PromptTitle.Visible = false;
                _label_PromptPostfix.Visible = false;
                _numericUpDown_PromptValue.Visible = false;
                _test.ContinueVariable(_variableRec.Name, (float)_numericUpDown_PromptValue.Value);
            }
            else // Prompt prompt
            {
                _test.ContinueExec();
            }
        }

        /// <summary>
        /// Every change is logged, whether from the user, from OnVariableTrigger or from a replay.
        /// If the variable names an API, that API runs on the owning test with the value as a
        /// single double argument in string form.
        /// </summary>
        private void numericUpDown_PromptValue_ValueChanged(object sender, EventArgs e)
        {
            // Call to the CmdCenter
            CmdCenter.LogEvt("EVT_numericUpDown_PromptValue_ValueChanged", new object[] { _numericUpDown_PromptValue.Value });
            if (_variableRec.API != null && _variableRec.API.Length > 0)
            {
                KeyValuePair<API_PARAM_TYPE, String>[] arguments = new KeyValuePair<API_PARAM_TYPE, String>[1];
                arguments[0] = new KeyValuePair<API_PARAM_TYPE, String>(API_PARAM_TYPE.PARAM_DOUBLE, _numericUpDown_PromptValue.Value.ToString());
                ((assTest)_variableRec.Parent).ExecuteAPI(_variableRec.API, arguments, null, API_PARAM_TYPE.PARAM_INT, false);
            }
        }

        /// <summary>
        /// Replays a recorded change of the prompt value
        /// </summary>
        /// <param name="value">
        /// new input value
        /// </param>
        private void EVT_numericUpDown_PromptValue_ValueChanged(double value)
        {
            _numericUpDown_PromptValue.Value = (decimal)value;  // Will trigger event
        }

        /// <summary>
        /// Routed through CmdCenter in the same way as the continue button.
        /// </summary>
        private void button_Edit_Click(object sender, EventArgs e)
        {
            CmdCenter.RunCmd("CMD_button_Edit_Click", new object[0]);
        }

        /// <summary>
        /// Opens a modal editor centred on the form and uses the parent's current run scope, not
        /// the fixed single-cell scope of the prompt-triggered editor. The dialog is disposed once
        /// it closes.
        /// </summary>
        private void CMD_button_Edit_Click()
        {
            Point newLocation = new Point(this.Width / 2, this.Height / 2);
            newLocation = this.PointToScreen(newLocation);

            EditCellDlg editCellDlg = new EditCellDlg(newLocation, _parent, _parent.RunScope(), _test, _paramArray);
            editCellDlg.ShowDialog();
            editCellDlg.Dispose();
        }
    }
}
