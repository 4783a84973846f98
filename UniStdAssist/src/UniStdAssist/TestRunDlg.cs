/*
 * Hosts a test run: the constructor builds the controls, hands them to the base class through
 * SetWidget, then hooks Shown and FormClosed. While the window is visible, the hub can close it by
 * a named command carrying a DialogResult. That command is registered on Shown and removed on
 * FormClosed, so it exists only between those two events. Separately, a one-second timer counts
 * elapsed seconds into a time label.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using UniStdAssist.Properties;
using BriteLor;

namespace UniStdAssist
{
    /// <summary>
    /// Test-run window; the base class drives the widgets passed to SetWidget, and the hub can
    /// close it.
    /// </summary>
    public class TestRunDlg : TestRunDlgBase
    {
        private CmdCenter.CMD_GENERIC[] WRAPs;
        /// <summary>
        /// Adapts the hub's untyped argument array to the typed handler; the registration declares
        /// a single dialog-result parameter, which arrives as argus[0].
        /// </summary>
        private void WRAP_EVT_TestRunDlg_FormClosed(object[] argus)
        {
            EVT_TestRunDlg_FormClosed((DialogResult)argus[0]);
        }
        private void CmdCenter_registerCommands()
        {
            // A new delegate is built on each registration, unlike the cached wrapper used in the
            // other dialogs.
            CmdCenter.RegCmd("EVT_TestRunDlg_FormClosed", new CmdCenter.CMD_GENERIC(WRAP_EVT_TestRunDlg_FormClosed),
                new CmdCenter.PARAM_TYPE[] { CmdCenter.PARAM_TYPE.PARAM_DIALOG_RESULT });
        }
        /// <summary>
        /// Removes the command by the same name string used in RegCmd; the two strings must stay
        /// identical.
        /// </summary>
        private void CmdCenter_unregisterCommands()
        {
            CmdCenter.UnregCmd("EVT_TestRunDlg_FormClosed");
        }

        //***************//
        private void CmdCenter_init()
        {
            // Registering on Shown rather than in the constructor keeps the command unavailable
            // until the window is actually on screen.
            this.Shown += new EventHandler(CmdCenter_Shown);
            this.FormClosed += new FormClosedEventHandler(CmdCenter_FormClosed);
        }
        private void CmdCenter_Shown(object sender, EventArgs e)
        {
            //cmd
            CmdCenter_registerCommands();
            // show events
            CmdCenter.ShowDialog();
        }
        /// <summary>
        /// Here the event is logged before unregistering, the reverse of the other dialogs.
        /// </summary>
        private void CmdCenter_FormClosed(object sender, EventArgs e)
        {
            // dump
            CmdCenter.LogEvt("EVT_TestRunDlg_FormClosed", DialogResult);
            //unregister
            CmdCenter_unregisterCommands();
        }
        /// <summary>
        /// Close raises FormClosed, whose handler already logs the event and unregisters the
        /// command, so this path does neither itself.
        /// </summary>
        private void EVT_TestRunDlg_FormClosed(DialogResult result)
        {
            // no need to LogEvt
            // no need to unregister

            // lots of extra code due to cross-threading
            DialogResult = result;
            // Close is marshalled to the UI thread; Invoke waits for it before CloseDialog runs.
            if (InvokeRequired) Invoke(new Action(() => Close()));
            else Close();

            // close dialog
            CmdCenter.CloseDialog();
        }
        //***************//


        public TestRunDlg(assTest test, 
            KeyValuePair<int, object>[] paramArray, MDIChild parent)
            : base(test, paramArray, parent)
        {
            // Controls must exist before SetWidget hands them to the base class.
            InitializeComponent();
            // Set Widgets
            SetWidget(textBox_Params, textBox_SDKRoutines,
                textBox_Prompt, label_PromptTitle, numericUpDown_PromptValue, label_PromptPostfix, button_PromptContinue,
                label_TimeCount, label_Up, label_TimeAlarm, button_Edit, button_Close);

            // cmd
            CmdCenter_init();
        }
        /// <summary>
        /// Seconds elapsed since the form was built; the timer starts enabled and ticks every 1000
        /// ms.
        /// </summary>
        private int sTime;
        private void timer_updateGraphGUI_Tick(object sender, EventArgs e)
        {
            sTime++;
            int h, m, s;
            // Splits seconds into h:m:s, e.g. 3725 gives 1, 2 and 5, shown as 01:02:05.
            int t = sTime;
            // Hours are not wrapped at 24 or capped, so the "00" format only sets a minimum width,
            // e.g. 360000 seconds gives 100:00:00.
            h = t / 3600;
            m = (t - h * 3600) / 60;
            s = t - h * 3600 - m * 60;
            //----<hh:mm:ss>----
            string text = h.ToString("00") + ":" 
                + m.ToString("00") + ":" + s.ToString("00");
            // The label is assigned only when the text changes, which avoids needless repaints.
            if (text != label_Testing_PlayTime.Text)
            {
                label_Testing_PlayTime.Text = text;
            }
        }

        private System.ComponentModel.IContainer components = null;
        private Button button_Close;
        private GroupBox groupBox_SDK;
        private TextBox textBox_SDKRoutines;
        private GroupBox groupBox_Timer;
        private Label label_TimeCount;
        private Label label_Up;
        private Label label_TimeAlarm;
        private GroupBox groupBox_Prompt;
        private TextBox textBox_Prompt;
        private Label label_PromptTitle;
        private NumericUpDown numericUpDown_PromptValue;
        private Label label_PromptPostfix;
        private Button button_PromptContinue;
        /// <summary>
        /// Created with the components container, so Dispose on the form also disposes the timer
        /// and stops further ticks.
        /// </summary>
        private Timer timer_updateGraphGUI;
        private Label label_Testing_PlayTime;
        private Label label1;
        private GroupBox groupBox_Param;
        private TextBox textBox_Params;
        private Button button_Edit;

        protected override void Dispose(bool disposing)
        {
            // components is non-null here because InitializeComponent creates it for the timer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Most sizes, positions and texts come from the form's resources through ApplyResources,
        /// so layout changes belong there. The prompt value accepts -9999.00 to 9999.00, the set
        /// sign bit in the Minimum constructor making it negative. Both Close and Edit carry
        /// DialogResult.Cancel, so either one closes the form when it is shown modally.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TestRunDlg));
            this.button_Close = new Button();
            this.groupBox_SDK = new GroupBox();
            this.textBox_SDKRoutines = new TextBox();
            this.groupBox_Timer = new GroupBox();
            this.label_TimeCount = new Label();
            this.label_Up = new Label();
            this.label_TimeAlarm = new Label();
            this.groupBox_Prompt = new GroupBox();
            this.button_PromptContinue = new Button();
            this.label_PromptPostfix = new Label();
            this.numericUpDown_PromptValue = new NumericUpDown();
            this.label_PromptTitle = new Label();
            this.textBox_Prompt = new TextBox();
            this.timer_updateGraphGUI = new Timer(this.components);
            this.label_Testing_PlayTime = new Label();
            this.label1 = new Label();
            this.groupBox_Param = new GroupBox();
            this.textBox_Params = new TextBox();
            this.button_Edit = new Button();
            this.groupBox_SDK.SuspendLayout();
            this.groupBox_Timer.SuspendLayout();
            this.groupBox_Prompt.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_PromptValue)).BeginInit();
            this.groupBox_Param.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_Close
            // 
            resources.ApplyResources(this.button_Close, "button_Close");
            this.button_Close.DialogResult = DialogResult.Cancel;
            this.button_Close.Name = "button_Close";
            this.button_Close.UseVisualStyleBackColor = true;
            // 
            // groupBox_SDK
            // 
            resources.ApplyResources(this.groupBox_SDK, "groupBox_SDK");
            this.groupBox_SDK.Controls.Add(this.textBox_SDKRoutines);
            this.groupBox_SDK.Name = "groupBox_SDK";
            this.groupBox_SDK.TabStop = false;
            // 
            // textBox_SDKRoutines
            // 
            this.textBox_SDKRoutines.BackColor = System.Drawing.SystemColors.Desktop;
            resources.ApplyResources(this.textBox_SDKRoutines, "textBox_SDKRoutines");
            this.textBox_SDKRoutines.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.textBox_SDKRoutines.Name = "textBox_SDKRoutines";
            this.textBox_SDKRoutines.ReadOnly = true;
            // 
            // groupBox_Timer
            // 
            resources.ApplyResources(this.groupBox_Timer, "groupBox_Timer");
            this.groupBox_Timer.Controls.Add(this.label_TimeCount);
            this.groupBox_Timer.Controls.Add(this.label_Up);
            this.groupBox_Timer.Controls.Add(this.label_TimeAlarm);
            this.groupBox_Timer.Name = "groupBox_Timer";
            this.groupBox_Timer.TabStop = false;
            // 
            // label_TimeCount
            // 
            resources.ApplyResources(this.label_TimeCount, "label_TimeCount");
            this.label_TimeCount.ForeColor = System.Drawing.Color.DodgerBlue;
            this.label_TimeCount.Name = "label_TimeCount";
            // 
            // label_Up
            // 
            resources.ApplyResources(this.label_Up, "label_Up");
            this.label_Up.Name = "label_Up";
            // 
            // label_TimeAlarm
            // 
            resources.ApplyResources(this.label_TimeAlarm, "label_TimeAlarm");
            this.label_TimeAlarm.ForeColor = System.Drawing.Color.Crimson;
            this.label_TimeAlarm.Name = "label_TimeAlarm";
            // 
            // groupBox_Prompt
            // 
            resources.ApplyResources(this.groupBox_Prompt, "groupBox_Prompt");
            this.groupBox_Prompt.Controls.Add(this.button_PromptContinue);
            this.groupBox_Prompt.Controls.Add(this.label_PromptPostfix);
            this.groupBox_Prompt.Controls.Add(this.numericUpDown_PromptValue);
            this.groupBox_Prompt.Controls.Add(this.label_PromptTitle);
            this.groupBox_Prompt.Controls.Add(this.textBox_Prompt);
            this.groupBox_Prompt.Name = "groupBox_Prompt";
            this.groupBox_Prompt.TabStop = false;
            // 
            // button_PromptContinue
            // 
            resources.ApplyResources(this.button_PromptContinue, "button_PromptContinue");
            this.button_PromptContinue.Name = "button_PromptContinue";
            this.button_PromptContinue.UseVisualStyleBackColor = true;
            // 
            // label_PromptPostfix
            // 
            resources.ApplyResources(this.label_PromptPostfix, "label_PromptPostfix");
            this.label_PromptPostfix.Name = "label_PromptPostfix";
            // 
            // numericUpDown_PromptValue
            // 
            resources.ApplyResources(this.numericUpDown_PromptValue, "numericUpDown_PromptValue");
            this.numericUpDown_PromptValue.DecimalPlaces = 2;
            this.numericUpDown_PromptValue.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            this.numericUpDown_PromptValue.Minimum = new decimal(new int[] { 9999, 0, 0, -2147483648 });
            this.numericUpDown_PromptValue.Name = "numericUpDown_PromptValue";
            // 
            // label_PromptTitle
            // 
            resources.ApplyResources(this.label_PromptTitle, "label_PromptTitle");
            this.label_PromptTitle.Name = "label_PromptTitle";
            // 
            // textBox_Prompt
            // 
            resources.ApplyResources(this.textBox_Prompt, "textBox_Prompt");
            this.textBox_Prompt.Name = "textBox_Prompt";
            this.textBox_Prompt.ReadOnly = true;
            // 
            // timer_updateGraphGUI
            // 
            this.timer_updateGraphGUI.Enabled = true;
            this.timer_updateGraphGUI.Interval = 1000;
            this.timer_updateGraphGUI.Tick += new EventHandler(this.timer_updateGraphGUI_Tick);
            // 
            // label_Testing_PlayTime
            // 
            resources.ApplyResources(this.label_Testing_PlayTime, "label_Testing_PlayTime");
            this.label_Testing_PlayTime.BackColor = System.Drawing.Color.FromArgb(255, 192, 192);
            this.label_Testing_PlayTime.Name = "label_Testing_PlayTime";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox_Param
            // 
            resources.ApplyResources(this.groupBox_Param, "groupBox_Param");
            this.groupBox_Param.BackColor = System.Drawing.SystemColors.ControlLight;
            this.groupBox_Param.Controls.Add(this.textBox_Params);
            this.groupBox_Param.Name = "groupBox_Param";
            this.groupBox_Param.TabStop = false;
            // 
            // textBox_Params
            // 
            resources.ApplyResources(this.textBox_Params, "textBox_Params");
            this.textBox_Params.Name = "textBox_Params";
            this.textBox_Params.ReadOnly = true;
            // 
            // button_Edit
            // 
            resources.ApplyResources(this.button_Edit, "button_Edit");
            this.button_Edit.DialogResult = DialogResult.Cancel;
            this.button_Edit.Name = "button_Edit";
            this.button_Edit.UseVisualStyleBackColor = true;
            // 
            // TestRunDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.button_Edit);
            this.Controls.Add(this.groupBox_Param);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label_Testing_PlayTime);
            this.Controls.Add(this.groupBox_Prompt);
            this.Controls.Add(this.groupBox_Timer);
            this.Controls.Add(this.groupBox_SDK);
            this.Controls.Add(this.button_Close);
            this.Name = "TestRunDlg";
            this.groupBox_SDK.ResumeLayout(false);
            this.groupBox_SDK.PerformLayout();
            this.groupBox_Timer.ResumeLayout(false);
            this.groupBox_Timer.PerformLayout();
            this.groupBox_Prompt.ResumeLayout(false);
            this.groupBox_Prompt.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_PromptValue)).EndInit();
            this.groupBox_Param.ResumeLayout(false);
            this.groupBox_Param.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
