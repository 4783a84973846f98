/*
 * Shows a modal entry box that collects one free-text value under a title and an optional unit,
 * and links its closing to CmdCenter by command name. The constructor places the form at the given
 * desktop point, fills the labels and text, and hooks FormClosing, then the Shown and FormClosed
 * pair through CmdCenter_init. While the form is shown, two named commands are registered: one
 * writes text into the box and one closes the form with a given result. On closing, the typed text
 * and then the dialog result are logged under those same names.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriteLor;

namespace UniStdAssist
{
    public partial class EnumOtherDlg : Form
    {
        #region CMD Command
        //处理其它的Command的可以以此处的Cmd做范例

        CmdCenter.CMD_GENERIC[] WRAPs = null;
        /// <summary>
        /// Casts the single argument to string, which matches the PARAM_STRING type registered for
        /// this name below.
        /// </summary>
        void WRAP_EVT_EnumOtherDlg_SetText(object[] argus)
        {
            EVT_EnumOtherDlg_SetText((string)argus[0]);
        }

        /// <summary>
        /// argus[0] arrives as the PARAM_DIALOG_RESULT argument, parsed from the logged name
        /// such as "OK".
        /// </summary>
        void WRAP_EVT_EnumOtherDlg_FormClosed(object[] argus)
        {
            EVT_EnumOtherDlg_FormClosed((DialogResult)argus[0]);
        }

        /// <summary>
        /// 对窗口的通信接口进行注册。
        /// </summary>
        void CmdCenter_registerCommands()
        {
            // The delegates are built once and kept in WRAPs, so showing the form again registers
            // the same instances.
            if (WRAPs == null)
            {
                WRAPs = new CmdCenter.CMD_GENERIC[2];
                WRAPs[0] = new CmdCenter.CMD_GENERIC(WRAP_EVT_EnumOtherDlg_SetText);
                WRAPs[1] = new CmdCenter.CMD_GENERIC(WRAP_EVT_EnumOtherDlg_FormClosed);
            }

            // These name strings must match the ones passed to LogEvt and UnregCmd exactly, or the
            // logged events and registered handlers no longer line up.
            CmdCenter.RegCmd("EVT_EnumOtherDlg_SetText", WRAPs[0], new CmdCenter.PARAM_TYPE[] { CmdCenter.PARAM_TYPE.PARAM_STRING });
            CmdCenter.RegCmd("EVT_EnumOtherDlg_FormClosed", WRAPs[1], new CmdCenter.PARAM_TYPE[] { CmdCenter.PARAM_TYPE.PARAM_DIALOG_RESULT });
        }

        /// <summary>
        /// 反注册。
        /// </summary>
        void CmdCenter_unregisterCommands()
        {
            CmdCenter.UnregCmd("EVT_EnumOtherDlg_SetText");
            CmdCenter.UnregCmd("EVT_EnumOtherDlg_FormClosed");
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
        /// Registration happens on Shown rather than in the constructor, so the commands exist only
        /// while the form is on screen; FormClosed removes them.
        /// </summary>
        void CmdCenter_Shown(object sender, EventArgs e)
        {
            CmdCenter_registerCommands();
            CmdCenter.ShowDialog();
        }

        void CmdCenter_FormClosed(object sender, EventArgs e)
        {
            CmdCenter_unregisterCommands();
            // FormClosing has already run by this point, so the text event is logged before the
            // result event.
            CmdCenter.LogEvt("EVT_EnumOtherDlg_FormClosed", DialogResult);
        }
        #endregion

        void EVT_EnumOtherDlg_FormClosed(DialogResult result)
        {
            DialogResult = result;
            // Close must run on the thread that owns the form; from another thread it goes through
            // Invoke, which waits for it to finish before CloseDialog is called.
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
        /// 对话框初始化。
        /// </summary>
        /// <param name="deskLocation">显示位置。</param>
        /// <param name="title">标题。</param>
        /// <param name="unit">单位。</param>
        /// <param name="value">初始值，null代表没有初始值。</param>
        public EnumOtherDlg(Point deskLocation, string title, string unit, string value=null)
        {
            InitializeComponent();

            StartPosition = FormStartPosition.Manual;
            Location = deskLocation;
            label_Title.Text = title;
            // A null or empty unit hides the label rather than leaving the designer placeholder
            // text.
            if (unit != null && unit.Length > 0)
            {
                label_Unit.Text = unit;
            }
            else
            {
                label_Unit.Visible = false;
            }
            // The text box gets focus only when there is an initial value to show.
            if (value != null && value.Length > 0)
            {
                textBox_Value.Text = value;
                textBox_Value.Select();
            }

            FormClosing += new FormClosingEventHandler(EnumOtherDlg_FormClosing);
            CmdCenter_init();
        }

        void EnumOtherDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // An empty box logs nothing, so only a non-empty entry produces a SetText event.
            if (textBox_Value.Text.Length > 0)
            {
                CmdCenter.LogEvt("EVT_EnumOtherDlg_SetText", textBox_Value.Text);
            }
        }

        void EVT_EnumOtherDlg_SetText(string text)
        {
            textBox_Value.Text = text;
        }

        /// <summary>
        /// 获取输入的值。
        /// </summary>
        /// <returns>输入框中的文本。</returns>
        public string Value()
        {
            return textBox_Value.Text;
        }
    }
}
