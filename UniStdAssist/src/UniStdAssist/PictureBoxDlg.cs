/*
 * Shows a titled dialog with a read-only hint and an image loaded from a file, and ties the
 * dialog's lifetime to CmdCenter. The constructor fills the controls and hooks Shown and
 * FormClosed. Shown registers the command EVT_PictureBoxDlg_FormClosed and calls
 * CmdCenter.ShowDialog. FormClosed unregisters the command and logs the final DialogResult. When
 * the command is invoked, its wrapper casts the first argument to DialogResult, the form closes
 * itself on the UI thread, and CmdCenter.CloseDialog follows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BriteLor;

namespace UniStdAssist
{
    public class PictureBoxDlg : Form
    {
        /// <summary>
        /// Created on the first registration and reused after that, so a later Shown registers the
        /// same delegate instance again instead of a new one.
        /// </summary>
        private CmdCenter.CMD_GENERIC[] WRAPs;
        private void WRAP_EVT_PictureBoxDlg_FormClosed(object[] argus)
        {
            // Throws if argus is empty or its first item is not a DialogResult; the registration
            // declares that single parameter type.
            EVT_PictureBoxDlg_FormClosed((DialogResult)argus[0]);
        }
        private void CmdCenter_registerCommands()
        {
            if (WRAPs == null)
            {
                WRAPs = new CmdCenter.CMD_GENERIC[1];
                WRAPs[0] = new CmdCenter.CMD_GENERIC(WRAP_EVT_PictureBoxDlg_FormClosed);
            }

            CmdCenter.RegCmd("EVT_PictureBoxDlg_FormClosed", WRAPs[0],
                new CmdCenter.PARAM_TYPE[] { CmdCenter.PARAM_TYPE.PARAM_DIALOG_RESULT });
        }
        private void CmdCenter_unregisterCommands()
        {
            CmdCenter.UnregCmd("EVT_PictureBoxDlg_FormClosed");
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
            CmdCenter.LogEvt("EVT_PictureBoxDlg_FormClosed", DialogResult);
        }
        private void EVT_PictureBoxDlg_FormClosed(DialogResult result)
        {
            // no need to LogEvt
            // no need to unregister

            // lots of extra code due to cross-threading
            DialogResult = result;
            // Invoke waits until Close has run on the UI thread, so CloseDialog below is reached
            // only after that call returns.
            if (InvokeRequired) Invoke(new Action(() => Close()));
            else Close();

            // close dialog
            CmdCenter.CloseDialog();
        }
        //***************//

        public PictureBoxDlg(String sTitle, String sHint, String sImageFile)
        {
            InitializeComponent();

            this.Text = sTitle;
            this.textBox_Hint.Text = sHint;
            // Image.FromFile throws if the file is missing or is not a readable image, which
            // aborts construction; it also keeps the file open while the image exists.
            this.pictureBox_Image.Image = Image.FromFile(sImageFile);

            // cmd
            CmdCenter_init();
        }

        private System.ComponentModel.IContainer components = null;
        private Button button_Cancel;
        private PictureBox pictureBox_Image;
        private TextBox textBox_Hint;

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
            this.button_Cancel = new Button();
            this.pictureBox_Image = new PictureBox();
            this.textBox_Hint = new TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Image)).BeginInit();
            this.SuspendLayout();
            // 
            // button_Cancel
            // 
            this.button_Cancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.button_Cancel.DialogResult = DialogResult.Cancel;
            this.button_Cancel.Font = new Font("Microsoft Sans Serif", 18F);
            this.button_Cancel.ImeMode = ImeMode.NoControl;
            this.button_Cancel.Location = new Point(634, 460);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new Size(154, 49);
            this.button_Cancel.TabIndex = 4;
            this.button_Cancel.Text = "Close";
            this.button_Cancel.UseVisualStyleBackColor = true;
            // 
            // pictureBox_Image
            // 
            this.pictureBox_Image.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                | AnchorStyles.Left)
                | AnchorStyles.Right)));
            this.pictureBox_Image.Location = new Point(12, 105);
            this.pictureBox_Image.Name = "pictureBox_Image";
            this.pictureBox_Image.Size = new Size(776, 349);
            this.pictureBox_Image.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox_Image.TabIndex = 5;
            this.pictureBox_Image.TabStop = false;
            // 
            // textBox_Hint
            // 
            this.textBox_Hint.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                | AnchorStyles.Right)));
            this.textBox_Hint.Font = new Font("Microsoft Sans Serif", 16F);
            this.textBox_Hint.Location = new Point(12, 12);
            this.textBox_Hint.Multiline = true;
            this.textBox_Hint.Name = "textBox_Hint";
            this.textBox_Hint.ReadOnly = true;
            this.textBox_Hint.Size = new Size(776, 87);
            this.textBox_Hint.TabIndex = 6;
            // 
            // PictureBoxDlg
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 521);
            this.Controls.Add(this.textBox_Hint);
            this.Controls.Add(this.pictureBox_Image);
            this.Controls.Add(this.button_Cancel);
            this.Name = "PictureBoxDlg";
            this.ShowIcon = false;
            this.Text = "PictureBoxDlg";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Image)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
