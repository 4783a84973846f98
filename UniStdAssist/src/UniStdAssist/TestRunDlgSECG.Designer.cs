using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZedGraph;

namespace UniStdAssist
{
    partial class TestRunDlgSECG
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TestRunDlgSECG));
            this.button_Close = new System.Windows.Forms.Button();
            this.panel_Graph = new System.Windows.Forms.Panel();
            this.label_Testing_PlayTime = new System.Windows.Forms.Label();
            this.radioButton_Testing_Graph5 = new System.Windows.Forms.RadioButton();
            this.radioButton_Testing_Graph10 = new System.Windows.Forms.RadioButton();
            this.radioButton_Testing_Graph20 = new System.Windows.Forms.RadioButton();
            this.panel_Testing_Graph = new System.Windows.Forms.Panel();
            this.groupBox_SDK = new System.Windows.Forms.GroupBox();
            this.textBox_SDKRoutines = new System.Windows.Forms.TextBox();
            this.groupBox_Timer = new System.Windows.Forms.GroupBox();
            this.label_TimeCount = new System.Windows.Forms.Label();
            this.label_Up = new System.Windows.Forms.Label();
            this.label_TimeAlarm = new System.Windows.Forms.Label();
            this.groupBox_Prompt = new System.Windows.Forms.GroupBox();
            this.button_PromptContinue = new System.Windows.Forms.Button();
            this.label_PromptPostfix = new System.Windows.Forms.Label();
            this.numericUpDown_PromptValue = new System.Windows.Forms.NumericUpDown();
            this.label_PromptTitle = new System.Windows.Forms.Label();
            this.textBox_Prompt = new System.Windows.Forms.TextBox();
            this.groupBox_Param = new System.Windows.Forms.GroupBox();
            this.textBox_Params = new System.Windows.Forms.TextBox();
            this.timer_updateGraphGUI = new System.Windows.Forms.Timer(this.components);
            this.button_Edit = new System.Windows.Forms.Button();
            this.panel_Graph.SuspendLayout();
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
            this.button_Close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Close.Name = "button_Close";
            this.button_Close.UseVisualStyleBackColor = true;
            // 
            // panel_Graph
            // 
            resources.ApplyResources(this.panel_Graph, "panel_Graph");
            this.panel_Graph.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel_Graph.Controls.Add(this.label_Testing_PlayTime);
            this.panel_Graph.Controls.Add(this.radioButton_Testing_Graph5);
            this.panel_Graph.Controls.Add(this.radioButton_Testing_Graph10);
            this.panel_Graph.Controls.Add(this.radioButton_Testing_Graph20);
            this.panel_Graph.Controls.Add(this.panel_Testing_Graph);
            this.panel_Graph.Name = "panel_Graph";
            // 
            // label_Testing_PlayTime
            // 
            resources.ApplyResources(this.label_Testing_PlayTime, "label_Testing_PlayTime");
            this.label_Testing_PlayTime.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.label_Testing_PlayTime.Name = "label_Testing_PlayTime";
            // 
            // radioButton_Testing_Graph5
            // 
            resources.ApplyResources(this.radioButton_Testing_Graph5, "radioButton_Testing_Graph5");
            this.radioButton_Testing_Graph5.Name = "radioButton_Testing_Graph5";
            this.radioButton_Testing_Graph5.UseVisualStyleBackColor = true;
            this.radioButton_Testing_Graph5.CheckedChanged += new System.EventHandler(this.UpdateGraphScale);
            // 
            // radioButton_Testing_Graph10
            // 
            resources.ApplyResources(this.radioButton_Testing_Graph10, "radioButton_Testing_Graph10");
            this.radioButton_Testing_Graph10.Checked = true;
            this.radioButton_Testing_Graph10.Name = "radioButton_Testing_Graph10";
            this.radioButton_Testing_Graph10.TabStop = true;
            this.radioButton_Testing_Graph10.UseVisualStyleBackColor = true;
            this.radioButton_Testing_Graph10.CheckedChanged += new System.EventHandler(this.UpdateGraphScale);
            // 
            // radioButton_Testing_Graph20
            // 
            resources.ApplyResources(this.radioButton_Testing_Graph20, "radioButton_Testing_Graph20");
            this.radioButton_Testing_Graph20.Name = "radioButton_Testing_Graph20";
            this.radioButton_Testing_Graph20.UseVisualStyleBackColor = true;
            this.radioButton_Testing_Graph20.CheckedChanged += new System.EventHandler(this.UpdateGraphScale);
            // 
            // panel_Testing_Graph
            // 
            resources.ApplyResources(this.panel_Testing_Graph, "panel_Testing_Graph");
            this.panel_Testing_Graph.Name = "panel_Testing_Graph";
            this.panel_Testing_Graph.Resize += new System.EventHandler(this.panel_Testing_Graph_Resize);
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
            this.numericUpDown_PromptValue.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.numericUpDown_PromptValue.Minimum = new decimal(new int[] {
            9999,
            0,
            0,
            -2147483648});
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
            // timer_updateGraphGUI
            // 
            this.timer_updateGraphGUI.Enabled = true;
            this.timer_updateGraphGUI.Tick += new System.EventHandler(this.timer_updateGraphGUI_Tick);
            // 
            // button_Edit
            // 
            resources.ApplyResources(this.button_Edit, "button_Edit");
            this.button_Edit.Name = "button_Edit";
            this.button_Edit.UseVisualStyleBackColor = true;
            // 
            // TestRunDlgSECG
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button_Edit);
            this.Controls.Add(this.groupBox_Prompt);
            this.Controls.Add(this.groupBox_Timer);
            this.Controls.Add(this.groupBox_SDK);
            this.Controls.Add(this.panel_Graph);
            this.Controls.Add(this.groupBox_Param);
            this.Controls.Add(this.button_Close);
            this.Name = "TestRunDlgSECG";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TestRunDlgSECG_FormClosing);
            this.panel_Graph.ResumeLayout(false);
            this.panel_Graph.PerformLayout();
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

        }

        #endregion

        private System.Windows.Forms.Button button_Close;
        private System.Windows.Forms.Panel panel_Graph;
        private System.Windows.Forms.GroupBox groupBox_SDK;
        private System.Windows.Forms.TextBox textBox_SDKRoutines;
        private System.Windows.Forms.GroupBox groupBox_Timer;
        private System.Windows.Forms.Label label_TimeCount;
        private System.Windows.Forms.Label label_Up;
        private System.Windows.Forms.Label label_TimeAlarm;
        private System.Windows.Forms.GroupBox groupBox_Prompt;
        private System.Windows.Forms.TextBox textBox_Prompt;
        private System.Windows.Forms.GroupBox groupBox_Param;
        private System.Windows.Forms.TextBox textBox_Params;
        private System.Windows.Forms.Label label_PromptTitle;
        private System.Windows.Forms.NumericUpDown numericUpDown_PromptValue;
        private System.Windows.Forms.Label label_PromptPostfix;
        private System.Windows.Forms.Button button_PromptContinue;
        private System.Windows.Forms.Panel panel_Testing_Graph;
        private System.Windows.Forms.Label label_Testing_PlayTime;
        public System.Windows.Forms.RadioButton radioButton_Testing_Graph5;
        public System.Windows.Forms.RadioButton radioButton_Testing_Graph10;
        public System.Windows.Forms.RadioButton radioButton_Testing_Graph20;
        private System.Windows.Forms.Timer timer_updateGraphGUI;
        private System.Windows.Forms.Button button_Edit;
    }
}
