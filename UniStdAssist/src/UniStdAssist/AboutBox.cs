/*
 * Shows the executing assembly's name and version in a fixed dialog, and links its closing to the
 * CmdCenter command channel. On Shown the form registers the EVT_AboutBox_FormClosed command and
 * calls CmdCenter.ShowDialog. On FormClosed it unregisters the command and logs the event with the
 * form's DialogResult. A command arriving through CmdCenter sets DialogResult, closes the form,
 * which in turn raises FormClosed, then calls CmdCenter.CloseDialog.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using BriteLor;

namespace UniStdAssist
{
    public partial class AboutBox : Form
    {
        #region CMD Command
        //处理其它的Command的可以以此处的Cmd做范例

        CmdCenter.CMD_GENERIC[] WRAPs = null;
        /// <summary>
        /// Adapts CmdCenter's object-array call to the typed handler; argus[0] is the
        /// PARAM_DIALOG_RESULT argument registered with the command.
        /// </summary>
        void WRAP_EVT_AboutBox_FormClosed(object[] argus)
        {
            EVT_AboutBox_FormClosed((DialogResult)argus[0]);
        }

        /// <summary>
        /// 对窗口的通信接口进行注册。
        /// </summary>
        void CmdCenter_registerCommands()
        {
            // The delegate is built once and reused, so every later Shown registers the same
            // delegate instance.
            if (WRAPs == null)
            {
                WRAPs = new CmdCenter.CMD_GENERIC[1];
                WRAPs[0] = new CmdCenter.CMD_GENERIC(WRAP_EVT_AboutBox_FormClosed);
            }

            CmdCenter.RegCmd("EVT_AboutBox_FormClosed", WRAPs[0], new CmdCenter.PARAM_TYPE[] { CmdCenter.PARAM_TYPE.PARAM_DIALOG_RESULT });
        }

        /// <summary>
        /// 反注册。
        /// </summary>
        void CmdCenter_unregisterCommands()
        {
            CmdCenter.UnregCmd("EVT_AboutBox_FormClosed");
        }

        /// <summary>
        /// 窗口的消息接收初始化。
        /// </summary>
        void CmdCenter_init()
        {
            Shown += new EventHandler(CmdCenter_Shown);
            FormClosed += new FormClosedEventHandler(CmdCenter_FormClosed);
        }

        void CmdCenter_Shown(object sender, EventArgs e)
        {
            CmdCenter_registerCommands();
            CmdCenter.ShowDialog();
        }

        void CmdCenter_FormClosed(object sender, EventArgs e)
        {
            CmdCenter_unregisterCommands();
            CmdCenter.LogEvt("EVT_AboutBox_FormClosed", DialogResult);
        }
        #endregion

        void EVT_AboutBox_FormClosed(DialogResult result)
        {
            DialogResult = result;
            // Close must run on the thread that owns the form, so a call from another thread goes
            // through Invoke, which waits for it before CloseDialog runs.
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
        /// Shows the program's name and the version of its assembly.
        /// </summary>
        public AboutBox()
        {
            InitializeComponent();

            AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();
            label_Name.Text = assemblyName.Name;
            label_Version.Text = "Version " + assemblyName.Version.ToString();
            Text = "About " + assemblyName.Name;

            CmdCenter_init();
        }
    }
}
