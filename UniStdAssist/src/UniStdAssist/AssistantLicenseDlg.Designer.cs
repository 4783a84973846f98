namespace UniStdAssist
{
    partial class AssistantLicenseDlg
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AssistantLicenseDlg));
            this.label1 = new System.Windows.Forms.Label();
            this.button_Active = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.button_PayPal = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.textBoxKey = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label_ID = new System.Windows.Forms.Label();
            this.textBoxID = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 12F);
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(600, 18);
            this.label1.TabIndex = 1;
            this.label1.Text = "SECG Assistant is a powerful tool to help your product satisfied with  below standards.";
            // 
            // button_Active
            // 
            this.button_Active.Enabled = false;
            this.button_Active.Font = new System.Drawing.Font("Arial", 12F);
            this.button_Active.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button_Active.Location = new System.Drawing.Point(299, 541);
            this.button_Active.Name = "button_Active";
            this.button_Active.Size = new System.Drawing.Size(112, 40);
            this.button_Active.TabIndex = 29;
            this.button_Active.Text = "Activate";
            this.button_Active.UseVisualStyleBackColor = true;
            this.button_Active.Click += new System.EventHandler(this.button_Active_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Arial", 12F);
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(12, 401);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(507, 18);
            this.label4.TabIndex = 28;
            this.label4.Text = "Please input License Key to active authorization or shop through PayPal.";
            // 
            // button_PayPal
            // 
            this.button_PayPal.Font = new System.Drawing.Font("Arial", 12F);
            this.button_PayPal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button_PayPal.Location = new System.Drawing.Point(417, 541);
            this.button_PayPal.Name = "button_PayPal";
            this.button_PayPal.Size = new System.Drawing.Size(112, 40);
            this.button_PayPal.TabIndex = 27;
            this.button_PayPal.Text = "PayPal";
            this.button_PayPal.UseVisualStyleBackColor = true;
            this.button_PayPal.Click += new System.EventHandler(this.button_PayPal_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Arial", 12F);
            this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCancel.Location = new System.Drawing.Point(535, 541);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(112, 40);
            this.btnCancel.TabIndex = 26;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textBoxKey);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label_ID);
            this.groupBox1.Controls.Add(this.textBoxID);
            this.groupBox1.Font = new System.Drawing.Font("Arial", 12F);
            this.groupBox1.Location = new System.Drawing.Point(12, 427);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(635, 102);
            this.groupBox1.TabIndex = 25;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Activation Assistant";
            // 
            // textBoxKey
            // 
            this.textBoxKey.Location = new System.Drawing.Point(148, 65);
            this.textBoxKey.Name = "textBoxKey";
            this.textBoxKey.Size = new System.Drawing.Size(466, 26);
            this.textBoxKey.TabIndex = 3;
            this.textBoxKey.TextChanged += new System.EventHandler(this.textBoxKey_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(6, 68);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(107, 18);
            this.label3.TabIndex = 2;
            this.label3.Text = "Activation Key";
            // 
            // label_ID
            // 
            this.label_ID.AutoSize = true;
            this.label_ID.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label_ID.Location = new System.Drawing.Point(6, 28);
            this.label_ID.Name = "label_ID";
            this.label_ID.Size = new System.Drawing.Size(76, 18);
            this.label_ID.TabIndex = 1;
            this.label_ID.Text = "Device ID";
            // 
            // textBoxID
            // 
            this.textBoxID.Location = new System.Drawing.Point(148, 25);
            this.textBoxID.Name = "textBoxID";
            this.textBoxID.ReadOnly = true;
            this.textBoxID.Size = new System.Drawing.Size(466, 26);
            this.textBoxID.TabIndex = 0;
            this.textBoxID.Text = "None Device Connected !";
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Font = new System.Drawing.Font("Arial", 14F);
            this.panel1.Location = new System.Drawing.Point(15, 41);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(632, 344);
            this.panel1.TabIndex = 30;
            // 
            // AssistantLicenseDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(662, 590);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.button_Active);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.button_PayPal);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AssistantLicenseDlg";
            this.Text = "Activate Assistant License";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button_Active;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button button_PayPal;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox textBoxKey;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label_ID;
        private System.Windows.Forms.TextBox textBoxID;
        private System.Windows.Forms.Panel panel1;
    }
}
