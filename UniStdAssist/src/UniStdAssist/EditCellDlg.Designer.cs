namespace UniStdAssist
{
    partial class EditCellDlg
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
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
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditCellDlg));
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_Apply = new System.Windows.Forms.Button();
            this.label_Unit = new System.Windows.Forms.Label();
            this.label_Title = new System.Windows.Forms.Label();
            this.comboBox_Value = new System.Windows.Forms.ComboBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupBox_Param = new System.Windows.Forms.GroupBox();
            this.textBox_Params = new System.Windows.Forms.TextBox();
            this.groupBox_Pass = new System.Windows.Forms.GroupBox();
            this.textBox_Pass = new System.Windows.Forms.TextBox();
            this.button_Diagram = new System.Windows.Forms.Button();
            this.textBox_Value = new System.Windows.Forms.TextBox();
            this.button_Right = new System.Windows.Forms.Button();
            this.button_Left = new System.Windows.Forms.Button();
            this.button_Down = new System.Windows.Forms.Button();
            this.button_Up = new System.Windows.Forms.Button();
            this.button_OK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox_Param.SuspendLayout();
            this.groupBox_Pass.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_Cancel
            // 
            resources.ApplyResources(this.button_Cancel, "button_Cancel");
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            // 
            // button_Apply
            // 
            resources.ApplyResources(this.button_Apply, "button_Apply");
            this.button_Apply.Name = "button_Apply";
            this.button_Apply.UseVisualStyleBackColor = true;
            this.button_Apply.Click += new System.EventHandler(this.button_Apply_Click);
            // 
            // label_Unit
            // 
            resources.ApplyResources(this.label_Unit, "label_Unit");
            this.label_Unit.Name = "label_Unit";
            // 
            // label_Title
            // 
            resources.ApplyResources(this.label_Title, "label_Title");
            this.label_Title.Name = "label_Title";
            // 
            // comboBox_Value
            // 
            resources.ApplyResources(this.comboBox_Value, "comboBox_Value");
            this.comboBox_Value.FormattingEnabled = true;
            this.comboBox_Value.Name = "comboBox_Value";
            this.comboBox_Value.SelectedIndexChanged += new System.EventHandler(this.comboBox_Value_SelectedIndexChanged);
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.groupBox_Param);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.groupBox_Pass);
            // 
            // groupBox_Param
            // 
            this.groupBox_Param.BackColor = System.Drawing.SystemColors.ControlLight;
            this.groupBox_Param.Controls.Add(this.textBox_Params);
            resources.ApplyResources(this.groupBox_Param, "groupBox_Param");
            this.groupBox_Param.Name = "groupBox_Param";
            this.groupBox_Param.TabStop = false;
            // 
            // textBox_Params
            // 
            resources.ApplyResources(this.textBox_Params, "textBox_Params");
            this.textBox_Params.Name = "textBox_Params";
            this.textBox_Params.ReadOnly = true;
            // 
            // groupBox_Pass
            // 
            this.groupBox_Pass.BackColor = System.Drawing.SystemColors.ControlLight;
            this.groupBox_Pass.Controls.Add(this.textBox_Pass);
            resources.ApplyResources(this.groupBox_Pass, "groupBox_Pass");
            this.groupBox_Pass.Name = "groupBox_Pass";
            this.groupBox_Pass.TabStop = false;
            // 
            // textBox_Pass
            // 
            resources.ApplyResources(this.textBox_Pass, "textBox_Pass");
            this.textBox_Pass.Name = "textBox_Pass";
            this.textBox_Pass.ReadOnly = true;
            // 
            // button_Diagram
            // 
            resources.ApplyResources(this.button_Diagram, "button_Diagram");
            this.button_Diagram.Name = "button_Diagram";
            this.button_Diagram.UseVisualStyleBackColor = true;
            this.button_Diagram.Click += new System.EventHandler(this.button_Diagram_Click);
            // 
            // textBox_Value
            // 
            resources.ApplyResources(this.textBox_Value, "textBox_Value");
            this.textBox_Value.Name = "textBox_Value";
            this.textBox_Value.TextChanged += new System.EventHandler(this.textBox_Value_TextChanged);
            // 
            // button_Right
            // 
            resources.ApplyResources(this.button_Right, "button_Right");
            this.button_Right.Image = global::UniStdAssist.Properties.Resources.sq_next_icon_48;
            this.button_Right.Name = "button_Right";
            this.button_Right.UseVisualStyleBackColor = true;
            this.button_Right.Click += new System.EventHandler(this.button_Down_Click);
            // 
            // button_Left
            // 
            resources.ApplyResources(this.button_Left, "button_Left");
            this.button_Left.Image = global::UniStdAssist.Properties.Resources.sq_prev_icon_48;
            this.button_Left.Name = "button_Left";
            this.button_Left.UseVisualStyleBackColor = true;
            this.button_Left.Click += new System.EventHandler(this.button_Up_Click);
            // 
            // button_Down
            // 
            resources.ApplyResources(this.button_Down, "button_Down");
            this.button_Down.Image = global::UniStdAssist.Properties.Resources.sq_down_icon_48;
            this.button_Down.Name = "button_Down";
            this.button_Down.UseVisualStyleBackColor = true;
            this.button_Down.Click += new System.EventHandler(this.button_Down_Click);
            // 
            // button_Up
            // 
            resources.ApplyResources(this.button_Up, "button_Up");
            this.button_Up.Image = global::UniStdAssist.Properties.Resources.sq_up_icon_48;
            this.button_Up.Name = "button_Up";
            this.button_Up.UseVisualStyleBackColor = true;
            this.button_Up.Click += new System.EventHandler(this.button_Up_Click);
            // 
            // button_OK
            // 
            resources.ApplyResources(this.button_OK, "button_OK");
            this.button_OK.Name = "button_OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // EditCellDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Right);
            this.Controls.Add(this.button_Left);
            this.Controls.Add(this.button_Down);
            this.Controls.Add(this.button_Up);
            this.Controls.Add(this.textBox_Value);
            this.Controls.Add(this.button_Diagram);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.comboBox_Value);
            this.Controls.Add(this.label_Title);
            this.Controls.Add(this.label_Unit);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_Apply);
            this.Name = "EditCellDlg";
            this.ShowIcon = false;
            this.Shown += new System.EventHandler(this.EditCellDlg_Shown);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox_Param.ResumeLayout(false);
            this.groupBox_Param.PerformLayout();
            this.groupBox_Pass.ResumeLayout(false);
            this.groupBox_Pass.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Button button_Apply;
        private System.Windows.Forms.Label label_Unit;
        private System.Windows.Forms.Label label_Title;
        private System.Windows.Forms.ComboBox comboBox_Value;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox groupBox_Param;
        private System.Windows.Forms.TextBox textBox_Params;
        private System.Windows.Forms.GroupBox groupBox_Pass;
        private System.Windows.Forms.TextBox textBox_Pass;
        private System.Windows.Forms.Button button_Diagram;
        private System.Windows.Forms.TextBox textBox_Value;
        private System.Windows.Forms.Button button_Down;
        private System.Windows.Forms.Button button_Up;
        private System.Windows.Forms.Button button_Right;
        private System.Windows.Forms.Button button_Left;
        private System.Windows.Forms.Button button_OK;
    }
}
