namespace UniStdAssist
{
    partial class TRFLicenseDlg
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
            this.label_Info = new System.Windows.Forms.Label();
            this.label_Account = new System.Windows.Forms.Label();
            this.textBox_Account = new System.Windows.Forms.TextBox();
            this.label_Price = new System.Windows.Forms.Label();
            this.listView_Price = new System.Windows.Forms.ListView();
            this.columnHeader_Item = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Price = new System.Windows.Forms.ColumnHeader();
            this.label_Month = new System.Windows.Forms.Label();
            this.numericUpDown_Month = new System.Windows.Forms.NumericUpDown();
            this.button_Login = new System.Windows.Forms.Button();
            this.button_Buy = new System.Windows.Forms.Button();
            this.button_Reset = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Month)).BeginInit();
            this.SuspendLayout();
            // 
            // label_Info
            // 
            this.label_Info.Location = new System.Drawing.Point(12, 9);
            this.label_Info.Name = "label_Info";
            this.label_Info.Size = new System.Drawing.Size(440, 36);
            this.label_Info.TabIndex = 0;
            this.label_Info.Text = "TRF License";
            // 
            // label_Account
            // 
            this.label_Account.AutoSize = true;
            this.label_Account.Location = new System.Drawing.Point(12, 58);
            this.label_Account.Name = "label_Account";
            this.label_Account.Size = new System.Drawing.Size(50, 13);
            this.label_Account.TabIndex = 1;
            this.label_Account.Text = "Account:";
            // 
            // textBox_Account
            // 
            this.textBox_Account.Location = new System.Drawing.Point(90, 55);
            this.textBox_Account.Name = "textBox_Account";
            this.textBox_Account.Size = new System.Drawing.Size(362, 20);
            this.textBox_Account.TabIndex = 2;
            this.textBox_Account.TextChanged += new System.EventHandler(this.textBox_Account_TextChanged);
            // 
            // label_Price
            // 
            this.label_Price.AutoSize = true;
            this.label_Price.Location = new System.Drawing.Point(12, 88);
            this.label_Price.Name = "label_Price";
            this.label_Price.Size = new System.Drawing.Size(54, 13);
            this.label_Price.TabIndex = 3;
            this.label_Price.Text = "Price list:";
            // 
            // listView_Price
            // 
            this.listView_Price.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_Item,
            this.columnHeader_Price});
            this.listView_Price.FullRowSelect = true;
            this.listView_Price.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView_Price.Location = new System.Drawing.Point(90, 88);
            this.listView_Price.MultiSelect = false;
            this.listView_Price.Name = "listView_Price";
            this.listView_Price.Size = new System.Drawing.Size(362, 120);
            this.listView_Price.TabIndex = 4;
            this.listView_Price.UseCompatibleStateImageBehavior = false;
            this.listView_Price.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader_Item
            // 
            this.columnHeader_Item.Text = "Item";
            this.columnHeader_Item.Width = 180;
            // 
            // columnHeader_Price
            // 
            this.columnHeader_Price.Text = "Price";
            this.columnHeader_Price.Width = 160;
            // 
            // label_Month
            // 
            this.label_Month.AutoSize = true;
            this.label_Month.Location = new System.Drawing.Point(12, 223);
            this.label_Month.Name = "label_Month";
            this.label_Month.Size = new System.Drawing.Size(45, 13);
            this.label_Month.TabIndex = 5;
            this.label_Month.Text = "Months:";
            // 
            // numericUpDown_Month
            // 
            this.numericUpDown_Month.Location = new System.Drawing.Point(90, 221);
            this.numericUpDown_Month.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.numericUpDown_Month.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown_Month.Name = "numericUpDown_Month";
            this.numericUpDown_Month.Size = new System.Drawing.Size(60, 20);
            this.numericUpDown_Month.TabIndex = 6;
            this.numericUpDown_Month.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
            // 
            // button_Login
            // 
            this.button_Login.Location = new System.Drawing.Point(134, 258);
            this.button_Login.Name = "button_Login";
            this.button_Login.Size = new System.Drawing.Size(75, 27);
            this.button_Login.TabIndex = 7;
            this.button_Login.Text = "Login";
            this.button_Login.UseVisualStyleBackColor = true;
            this.button_Login.Click += new System.EventHandler(this.button_Login_Click);
            // 
            // button_Buy
            // 
            this.button_Buy.Enabled = false;
            this.button_Buy.Location = new System.Drawing.Point(215, 258);
            this.button_Buy.Name = "button_Buy";
            this.button_Buy.Size = new System.Drawing.Size(75, 27);
            this.button_Buy.TabIndex = 8;
            this.button_Buy.Text = "Buy";
            this.button_Buy.UseVisualStyleBackColor = true;
            this.button_Buy.Click += new System.EventHandler(this.button_Buy_Click);
            // 
            // button_Reset
            // 
            this.button_Reset.Location = new System.Drawing.Point(296, 258);
            this.button_Reset.Name = "button_Reset";
            this.button_Reset.Size = new System.Drawing.Size(75, 27);
            this.button_Reset.TabIndex = 9;
            this.button_Reset.Text = "Reset";
            this.button_Reset.UseVisualStyleBackColor = true;
            this.button_Reset.Click += new System.EventHandler(this.button_Reset_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(377, 258);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 27);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // TRFLicenseDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(464, 297);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.button_Reset);
            this.Controls.Add(this.button_Buy);
            this.Controls.Add(this.button_Login);
            this.Controls.Add(this.numericUpDown_Month);
            this.Controls.Add(this.label_Month);
            this.Controls.Add(this.listView_Price);
            this.Controls.Add(this.label_Price);
            this.Controls.Add(this.textBox_Account);
            this.Controls.Add(this.label_Account);
            this.Controls.Add(this.label_Info);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TRFLicenseDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "TRF License";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Month)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label_Info;
        private System.Windows.Forms.Label label_Account;
        private System.Windows.Forms.TextBox textBox_Account;
        private System.Windows.Forms.Label label_Price;
        private System.Windows.Forms.ListView listView_Price;
        private System.Windows.Forms.ColumnHeader columnHeader_Item;
        private System.Windows.Forms.ColumnHeader columnHeader_Price;
        private System.Windows.Forms.Label label_Month;
        private System.Windows.Forms.NumericUpDown numericUpDown_Month;
        private System.Windows.Forms.Button button_Login;
        private System.Windows.Forms.Button button_Buy;
        private System.Windows.Forms.Button button_Reset;
        private System.Windows.Forms.Button btnCancel;
    }
}
