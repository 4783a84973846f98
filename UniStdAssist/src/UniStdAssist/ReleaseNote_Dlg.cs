/*
 * Shows a text file in a read-only scrollable box and ties the dialog's lifetime to CmdCenter. The
 * constructor loads the file, puts focus on Close, and hooks Shown and FormClosed. Shown registers
 * EVT_ReleaseNote_Dlg_FormClosed and calls CmdCenter.ShowDialog. FormClosed unregisters that
 * command and logs the DialogResult. Invoking the command sets the result, closes the form on the
 * UI thread, and then calls CmdCenter.CloseDialog.
 */
using System;
using System.Windows.Forms;
using System.IO;
using BriteLor;

namespace UniStdAssist
{
    public class ReleaseNote_Dlg : Form
    {
        public ReleaseNote_Dlg(String file)
        {
            InitializeComponent();

            // Any read failure, such as a missing file, is swallowed, so the dialog still opens
            // with an empty text box.
            try
            {
                StreamReader textfile = new StreamReader(file);
                textBox_Content.Text = textfile.ReadToEnd();
                textfile.Close();
            }
            catch { }

            // Focus starts on Close rather than in the text box, so Enter or Space activates the
            // button straight away.
            this.ActiveControl = button_Close;

            CmdCenter_init();
        }

        private CmdCenter.CMD_GENERIC[] WRAPs;
        private void WRAP_EVT_ReleaseNote_Dlg_FormClosed(object[] argus)
        {
            // Throws if argus is empty or its first item is not a DialogResult, the one parameter
            // type declared at registration.
            EVT_ReleaseNote_Dlg_FormClosed((DialogResult)argus[0]);
        }
        private void CmdCenter_registerCommands()
        {
            if (WRAPs == null)
            {
                WRAPs = new CmdCenter.CMD_GENERIC[1];
                WRAPs[0] = new CmdCenter.CMD_GENERIC(WRAP_EVT_ReleaseNote_Dlg_FormClosed);
            }

            CmdCenter.RegCmd("EVT_ReleaseNote_Dlg_FormClosed", WRAPs[0],
                new CmdCenter.PARAM_TYPE[] { CmdCenter.PARAM_TYPE.PARAM_DIALOG_RESULT });
        }
        private void CmdCenter_unregisterCommands()
        {
            CmdCenter.UnregCmd("EVT_ReleaseNote_Dlg_FormClosed");
        }

        //***************//
        private void CmdCenter_init()
        {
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
        private void CmdCenter_FormClosed(object sender, EventArgs e)
        {
            // unregister
            CmdCenter_unregisterCommands();
            // dump
            CmdCenter.LogEvt("EVT_ReleaseNote_Dlg_FormClosed", DialogResult);
        }
        private void EVT_ReleaseNote_Dlg_FormClosed(DialogResult result)
        {
            // no need to LogEvt
            // no need to unregister

            // lots of extra code due to cross-threading
            DialogResult = result;
            // Invoke blocks until Close runs on the UI thread, so a caller on another thread
            // returns only after the close request has been made.
            if (InvokeRequired) Invoke(new Action(() => Close()));
            else Close();

            // close dialog
            CmdCenter.CloseDialog();
        }
        //***************//

        private System.ComponentModel.IContainer components = null;
        private TextBox textBox_Content;
        /// <summary>
        /// Its DialogResult is Cancel, so when the form is shown modally, clicking it closes the
        /// form with Cancel, which CmdCenter_FormClosed then logs.
        /// </summary>
        private Button button_Close;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReleaseNote_Dlg));
            this.textBox_Content = new TextBox();
            this.button_Close = new Button();
            this.SuspendLayout();
            // 
            // textBox_Content
            // 
            this.textBox_Content.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                | AnchorStyles.Left)
                | AnchorStyles.Right)));
            this.textBox_Content.Font = new System.Drawing.Font("Consolas", 14F);
            this.textBox_Content.Location = new System.Drawing.Point(12, 12);
            this.textBox_Content.Multiline = true;
            this.textBox_Content.Name = "textBox_Content";
            this.textBox_Content.ReadOnly = true;
            this.textBox_Content.ScrollBars = ScrollBars.Both;
            this.textBox_Content.Size = new System.Drawing.Size(678, 272);
            this.textBox_Content.TabIndex = 0;
            // 
            // button_Close
            // 
            this.button_Close.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.button_Close.DialogResult = DialogResult.Cancel;
            this.button_Close.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.button_Close.Location = new System.Drawing.Point(611, 294);
            this.button_Close.Name = "button_Close";
            this.button_Close.Size = new System.Drawing.Size(79, 34);
            this.button_Close.TabIndex = 10;
            this.button_Close.Text = "Close";
            this.button_Close.UseVisualStyleBackColor = true;
            // 
            // ReleaseNote_Dlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(702, 340);
            this.Controls.Add(this.button_Close);
            this.Controls.Add(this.textBox_Content);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ReleaseNote_Dlg";
            this.Text = "Release Note";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
