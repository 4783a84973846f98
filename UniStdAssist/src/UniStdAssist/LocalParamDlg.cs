/*
 * Builds a scrolling form of editable controls from a list of local parameters and turns the
 * user's edits into one int per parameter. The constructor walks the list in order. For each
 * radio-button parameter it adds a title label and a combo box, and for each up-down parameter a
 * title label and a numeric box. It stores every control in _controls at the same index as its
 * parameter. Values are encoded as ints: a combo box gives its selected index, an integer box its
 * value, and a double box its value times 10000. The same encoding is logged on closing, taken
 * back through the registered SetValues command, and returned by GetValues.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BriteLor;

namespace UniStdAssist
{
    public partial class LocalParamDlg : Form
    {
        /// <summary>
        /// 本地参数列表。
        /// </summary>
        List<assParamBase> _localParamList;

        #region CMD Command
        //处理其它的Command的可以以此处的Cmd做范例

        CmdCenter.CMD_GENERIC[] WRAPs = null;
        /// <summary>
        /// The argument must be an int array, matching the PARAM_ARRAY_INT type registered for this
        /// name.
        /// </summary>
        void WRAP_EVT_LocalParamDlg_SetValues(object[] argus)
        {
            EVT_LocalParamDlg_SetValues((int[])argus[0]);
        }

        void WRAP_EVT_LocalParamDlg_FormClosed(object[] argus)
        {
            EVT_LocalParamDlg_FormClosed((DialogResult)argus[0]);
        }

        /// <summary>
        /// 对窗口的通信接口进行注册。
        /// </summary>
        void CmdCenter_registerCommands()
        {
            // The delegates are created once and reused each time the form is shown and registers
            // again.
            if (WRAPs == null)
            {
                WRAPs = new CmdCenter.CMD_GENERIC[2];
                WRAPs[0] = new CmdCenter.CMD_GENERIC(WRAP_EVT_LocalParamDlg_SetValues);
                WRAPs[1] = new CmdCenter.CMD_GENERIC(WRAP_EVT_LocalParamDlg_FormClosed);
            }

            CmdCenter.RegCmd("EVT_LocalParamDlg_SetValues", WRAPs[0], new CmdCenter.PARAM_TYPE[] { CmdCenter.PARAM_TYPE.PARAM_ARRAY_INT });
            CmdCenter.RegCmd("EVT_LocalParamDlg_FormClosed", WRAPs[1], new CmdCenter.PARAM_TYPE[] { CmdCenter.PARAM_TYPE.PARAM_DIALOG_RESULT });
        }

        /// <summary>
        /// 反注册。
        /// </summary>
        void CmdCenter_unregisterCommands()
        {
            CmdCenter.UnregCmd("EVT_LocalParamDlg_SetValues");
            CmdCenter.UnregCmd("EVT_LocalParamDlg_FormClosed");
        }

        /// <summary>
        /// 窗口的消息接收初始化。
        /// </summary>
        void CmdCenter_init()
        {
            Shown += new EventHandler(CmdCenter_Shown);
            FormClosed += new FormClosedEventHandler(CmdCenter_FormClosed);
        }

        /// <summary>
        /// Commands are registered only while the form is visible; FormClosed unregisters them.
        /// </summary>
        void CmdCenter_Shown(object sender, EventArgs e)
        {
            CmdCenter_registerCommands();
            CmdCenter.ShowDialog();
        }

        void CmdCenter_FormClosed(object sender, EventArgs e)
        {
            CmdCenter_unregisterCommands();
            // FormClosing has already logged the values, so the values event precedes the result
            // event.
            CmdCenter.LogEvt("EVT_LocalParamDlg_FormClosed", DialogResult);
        }
        #endregion

        void EVT_LocalParamDlg_FormClosed(DialogResult result)
        {
            DialogResult = result;
            // Close runs on the form's own thread; Invoke waits for it before CloseDialog is
            // called.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => { Close(); }));
            }
            else
            {
                Close();
            }
            CmdCenter.CloseDialog();
        }

        /// <summary>
        /// 对本地参数列表的值的控件列表。
        /// </summary>
        object[] _controls;

        public LocalParamDlg(assTest test, List<assParamBase> localParamList)
        {
            InitializeComponent();

            _localParamList = localParamList;
            // There is one slot per parameter, so index i names the same parameter in both lists.
            // Parameters of any other node type leave their slot null and come out as 0 in the int
            // arrays.
            _controls = new object[_localParamList.Count];
            // Layout starts at the top-left of the panel's display area and moves down by
            // advancing location.Y.
            Point location = panel_Content.DisplayRectangle.Location;
            for (int i = 0; i < _localParamList.Count; ++i)
            {
                assNodeBase node = _localParamList[i];
                if (node.Type == NODE_TYPE.NODE_RADIO_BUTTON)
                {
                    assRadioBtnParam param = (assRadioBtnParam)node;
                    Label label = new Label() { AutoSize = true, Text = param.Title };
                    panel_Content.Controls.Add(label);
                    label.Location = location;
                    // Margin.All is the form margin, 7 in the designer, so a 29-pixel title label
                    // starts the next row 36 pixels lower.
                    location.Y += label.Height + Margin.All;
                    //创建组合框。
                    bool isNum = param.Btns[0].Key.StartsWith("Item ");
                    ComboBox cb = new ComboBox();
                    foreach (KeyValuePair<string, string> pair in param.Btns)
                    {
                        cb.Items.Add(isNum ? pair.Value : pair.Key);
                    }
                    if (isNum)
                    {
                        // DefaultValue is used as an index into Btns, so it is the same number
                        // SelectedIndex gives for that entry.
                        cb.Text = param.Btns[param.DefaultValue].Value;
                    }
                    else
                    {
                        cb.Text = param.Btns[param.DefaultValue].Key;
                    }
                    panel_Content.Controls.Add(cb);
                    _controls[i] = cb;
                    // The postfix label sits to the right of the control on the same row, because
                    // its position is taken before location.Y advances.
                    if (param.Postfix != null && param.Postfix.Length > 0)
                    {
                        Point postfixLocation = location;
                        postfixLocation.X += cb.Width + Margin.All;
                        Label postfixLabel = new Label() { AutoSize = true, Text = param.Postfix };
                        panel_Content.Controls.Add(postfixLabel);
                        postfixLabel.Location = postfixLocation;
                    }
                    cb.Location = location;
                    // The gap below a control is twice the margin, 14 pixels, against 7 below a
                    // title label.
                    location.Y += cb.Height + 2 * Margin.All;
                }
                else if (node.Type == NODE_TYPE.NODE_NUM_UP_DOWN)
                {
                    assNumUpDownParam param = (assNumUpDownParam)node;
                    Label label = new Label() { AutoSize = true, Text = param.Title };
                    panel_Content.Controls.Add(label);
                    label.Location = location;
                    location.Y += label.Height + Margin.All;
                    //创建数值框。
                    NumericUpDown nd = null;
                    // Doubles show two decimal places, and every other value type shows whole
                    // numbers.
                    if (param.ValueType == API_PARAM_TYPE.PARAM_DOUBLE)
                    {
                        nd = new NumericUpDown()
                        {
                            DecimalPlaces = 2,
                            TextAlign = HorizontalAlignment.Center
                        };
                    }
                    else
                    {
                        nd = new NumericUpDown()
                        {
                            DecimalPlaces = 0,
                            TextAlign = HorizontalAlignment.Center
                        };
                    }
                    // The default must lie between MinValue and MaxValue, or setting Value throws.
                    nd.Maximum = (decimal)param.MaxValue;
                    nd.Minimum = (decimal)param.MinValue;
                    nd.Value = (decimal)param.DefaultValue;
                    panel_Content.Controls.Add(nd);
                    _controls[i] = nd;
                    if (param.Postfix != null && param.Postfix.Length > 0)
                    {
                        Point postfixLocation = location;
                        postfixLocation.X += nd.Width + Margin.All;
                        Label postfixLabel = new Label() { AutoSize = true, Text = param.Postfix };
                        panel_Content.Controls.Add(postfixLabel);
                        postfixLabel.Location = postfixLocation;
                    }
                    nd.Location = location;
                    location.Y += nd.Height + 2 * Margin.All;
                }
            }

            FormClosing += new FormClosingEventHandler(LocalParamDlg_FormClosing);
            CmdCenter_init();
        }

        void LocalParamDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Logs each control's current value as it stands, including a SelectedIndex of -1 when
            // nothing is selected. GetValues replaces that -1 with the default.
            int[] vs = new int[_controls.Length];
            for (int i = 0; i < _controls.Length; ++i)
            {
                object control = _controls[i];
                ComboBox comboBox = control as ComboBox;
                if (comboBox != null)
                {
                    vs[i] = comboBox.SelectedIndex;
                }
                else
                {
                    NumericUpDown numericUpDown = control as NumericUpDown;
                    if (numericUpDown != null)
                    {
                        if (_localParamList[i].ValueType == API_PARAM_TYPE.PARAM_DOUBLE)
                        {
                            // A double is scaled by 10000 and truncated toward zero, so 1.25
                            // becomes 12500.
                            vs[i] = (int)(numericUpDown.Value * 10000);
                        }
                        else
                        {
                            vs[i] = (int)numericUpDown.Value;
                        }
                    }
                }
            }
            CmdCenter.LogEvt("EVT_LocalParamDlg_SetValues", vs);
        }

        void EVT_LocalParamDlg_SetValues(int[] values)
        {
            // values needs at least as many entries as _controls, matched by index; a combo value
            // of -1 clears the selection.
            for (int i = 0; i < _controls.Length; ++i)
            {
                object control = _controls[i];
                ComboBox comboBox = control as ComboBox;
                if (comboBox != null)
                {
                    comboBox.SelectedIndex = values[i];
                }
                else
                {
                    NumericUpDown numericUpDown = control as NumericUpDown;
                    if (numericUpDown != null)
                    {
                        if (_localParamList[i].ValueType == API_PARAM_TYPE.PARAM_DOUBLE)
                        {
                            // Reverses the scaling, so 12500 becomes 1.25; the decoded number must
                            // lie within the box's Minimum and Maximum or the assignment throws.
                            numericUpDown.Value = (decimal)(values[i] / 10000.0);
                        }
                        else
                        {
                            numericUpDown.Value = (decimal)values[i];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取对话框的参数的修改值。
        /// </summary>
        /// <returns>各参数的值，未选择的组合框取默认值。</returns>
        public int[] GetValues()
        {
            int[] vs = new int[_controls.Length];
            for (int i = 0; i < _controls.Length; ++i)
            {
                object control = _controls[i];
                ComboBox comboBox = control as ComboBox;
                if (comboBox != null)
                {
                    // A negative index means no item is selected, so the parameter's DefaultValue
                    // index is returned instead. The cast holds because only radio-button
                    // parameters get combo boxes.
                    if (comboBox.SelectedIndex >= 0)
                    {
                        vs[i] = comboBox.SelectedIndex;
                    }
                    else
                    {
                        assRadioBtnParam param = (assRadioBtnParam)_localParamList[i];
                        vs[i] = param.DefaultValue;
                    }
                }
                else
                {
                    NumericUpDown numericUpDown = control as NumericUpDown;
                    if (numericUpDown != null)
                    {
                        // Uses the same encoding as the closing log, so a value read here matches
                        // what SetValues would restore.
                        if (_localParamList[i].ValueType == API_PARAM_TYPE.PARAM_DOUBLE)
                        {
                            vs[i] = (int)(numericUpDown.Value * 10000);
                        }
                        else
                        {
                            vs[i] = (int)numericUpDown.Value;
                        }
                    }
                }
            }
            return vs;
        }
    }
}
