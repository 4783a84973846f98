namespace UniStdAssist
{
    partial class TextParamDlg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TextParamDlg
            // 
            this.Name = "TextParamDlg";
            this.Text = "Text Parameter";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
