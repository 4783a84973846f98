namespace UniStdAssist
{
    partial class DownloadDlg
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.progressBar_Current = new System.Windows.Forms.ProgressBar();
            this.button_Abort = new System.Windows.Forms.Button();
            this.label_Current = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // progressBar_Current
            // 
            this.progressBar_Current.Location = new System.Drawing.Point(32, 80);
            this.progressBar_Current.Name = "progressBar_Current";
            this.progressBar_Current.Size = new System.Drawing.Size(549, 40);
            this.progressBar_Current.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar_Current.TabIndex = 4;
            // 
            // button_Abort
            // 
            this.button_Abort.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.button_Abort.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.button_Abort.Location = new System.Drawing.Point(248, 135);
            this.button_Abort.Name = "button_Abort";
            this.button_Abort.Size = new System.Drawing.Size(96, 29);
            this.button_Abort.TabIndex = 5;
            this.button_Abort.Text = "Abort";
            this.button_Abort.UseVisualStyleBackColor = true;
            // 
            // label_Current
            // 
            this.label_Current.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.label_Current.Location = new System.Drawing.Point(30, 18);
            this.label_Current.Name = "label_Current";
            this.label_Current.Size = new System.Drawing.Size(550, 50);
            this.label_Current.TabIndex = 6;
            this.label_Current.Text = "Analyzing...";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 200;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // DownloadDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(605, 179);
            this.Controls.Add(this.label_Current);
            this.Controls.Add(this.button_Abort);
            this.Controls.Add(this.progressBar_Current);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "DownloadDlg";
            this.Text = "Downloading ...";
            this.Shown += new System.EventHandler(this.DownloadDlg_Shown);
            this.ResumeLayout(false);

        }

        #endregion

        protected System.Windows.Forms.ProgressBar progressBar_Current;
        protected System.Windows.Forms.Button button_Abort;
        protected System.Windows.Forms.Label label_Current;
        protected System.Windows.Forms.Timer timer1;
    }
}
