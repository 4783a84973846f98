using System;
using System.Windows.Forms;
using UniStdAssist.Properties;

namespace UniStdAssist {
	public partial class ASTChild {
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelLeft;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panelUp;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.Button button_CollapseParam;
		private System.Windows.Forms.Button button_CleanGlobalParam;
		private System.Windows.Forms.Button button_Expand;
		private System.Windows.Forms.Button button_Hide;
		private System.Windows.Forms.TabControl tabControl_GlobalParam;
		private System.Windows.Forms.TabPage tabPage_GlobalParam;
		private System.Windows.Forms.TreeView treeView_GlobalParam;
		private System.Windows.Forms.TreeView treeView_Standard;
		private System.Windows.Forms.ToolTip toolTip_Button;
		private System.Windows.Forms.Panel panelDown;
		private System.Windows.Forms.TabControl tabControl_Test;
		private System.Windows.Forms.TabPage tabPage_Report;
		private System.Windows.Forms.Panel panelReport;
		private System.Windows.Forms.TabPage tabPage_Describe;
		private System.Windows.Forms.TextBox textBox_Describe;
		private System.Windows.Forms.TabPage tabPage_Procedure;
		private System.Windows.Forms.TextBox textBox_Procedure;
		private System.Windows.Forms.TabPage tabPage_Pass;
		private System.Windows.Forms.TextBox textBox_Pass;
		private System.Windows.Forms.TabPage tabPage_Diagram;
		private System.Windows.Forms.PictureBox pictureBox_Diagram;
		private System.Windows.Forms.Button button_CleanTable;
		private System.Windows.Forms.Button button_TableExcel;
		private System.Windows.Forms.Button button_TableWord;
		private System.Windows.Forms.Button button_CleanAllTable;
		private System.Windows.Forms.Button button_ExportData;
		private System.Windows.Forms.Button button_ImportData;

		/// <summary>
		/// The tooltip is owned by components and is released here, before the base form disposes
		/// its controls.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Docking runs from the last added control to the first. panelLeft takes the left 350
		/// pixels, splitter1 the next 6, panelUp the top 183, and splitter2 the next 6. panelDown,
		/// added first, fills the remaining 545x279.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.panelLeft = new System.Windows.Forms.Panel();
			this.button_CollapseParam = new System.Windows.Forms.Button();
			this.button_CleanGlobalParam = new System.Windows.Forms.Button();
			this.button_Expand = new System.Windows.Forms.Button();
			this.button_Hide = new System.Windows.Forms.Button();
			this.tabControl_GlobalParam = new System.Windows.Forms.TabControl();
			this.tabPage_GlobalParam = new System.Windows.Forms.TabPage();
			this.treeView_GlobalParam = new System.Windows.Forms.TreeView();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panelUp = new System.Windows.Forms.Panel();
			this.button_ImportData = new System.Windows.Forms.Button();
			this.button_ExportData = new System.Windows.Forms.Button();
			this.button_CleanAllTable = new System.Windows.Forms.Button();
			this.treeView_Standard = new System.Windows.Forms.TreeView();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.toolTip_Button = new System.Windows.Forms.ToolTip(this.components);
			this.button_TableWord = new System.Windows.Forms.Button();
			this.button_TableExcel = new System.Windows.Forms.Button();
			this.button_CleanTable = new System.Windows.Forms.Button();
			this.panelDown = new System.Windows.Forms.Panel();
			this.tabControl_Test = new System.Windows.Forms.TabControl();
			this.tabPage_Report = new System.Windows.Forms.TabPage();
			this.panelReport = new System.Windows.Forms.Panel();
			this.tabPage_Describe = new System.Windows.Forms.TabPage();
			this.textBox_Describe = new System.Windows.Forms.TextBox();
			this.tabPage_Procedure = new System.Windows.Forms.TabPage();
			this.textBox_Procedure = new System.Windows.Forms.TextBox();
			this.tabPage_Pass = new System.Windows.Forms.TabPage();
			this.textBox_Pass = new System.Windows.Forms.TextBox();
			this.tabPage_Diagram = new System.Windows.Forms.TabPage();
			this.pictureBox_Diagram = new System.Windows.Forms.PictureBox();
			this.panelLeft.SuspendLayout();
			this.tabControl_GlobalParam.SuspendLayout();
			this.tabPage_GlobalParam.SuspendLayout();
			this.panelUp.SuspendLayout();
			this.panelDown.SuspendLayout();
			this.tabControl_Test.SuspendLayout();
			this.tabPage_Report.SuspendLayout();
			this.tabPage_Describe.SuspendLayout();
			this.tabPage_Procedure.SuspendLayout();
			this.tabPage_Pass.SuspendLayout();
			this.tabPage_Diagram.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_Diagram)).BeginInit();
			this.SuspendLayout();
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.button_CollapseParam);
			this.panelLeft.Controls.Add(this.button_CleanGlobalParam);
			this.panelLeft.Controls.Add(this.button_Expand);
			this.panelLeft.Controls.Add(this.button_Hide);
			this.panelLeft.Controls.Add(this.tabControl_GlobalParam);
			this.panelLeft.Dock = DockStyle.Left;
			this.panelLeft.Location = new System.Drawing.Point(0, 0);
			this.panelLeft.Margin = new System.Windows.Forms.Padding(0);
			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(350, 468);
			this.panelLeft.TabIndex = 0;
			// 
            // button_CollapseParam
            // 
            this.button_CollapseParam.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
            this.button_CollapseParam.BackgroundImage = Resources.folder_arrow_icon_48;
            this.button_CollapseParam.BackgroundImageLayout = ImageLayout.Stretch; 
            this.button_CollapseParam.Location = new System.Drawing.Point(39, 432);
            this.button_CollapseParam.Name = "button_CollapseParam";
            this.button_CollapseParam.Size = new System.Drawing.Size(40, 40);
            this.button_CollapseParam.TabIndex = 13;
            this.toolTip_Button.SetToolTip(this.button_CollapseParam, "Collapse to Parameter");
            this.button_CollapseParam.UseVisualStyleBackColor = true;
            // 
            // button_CleanGlobalParam
            // 
            this.button_CleanGlobalParam.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
            this.button_CleanGlobalParam.BackgroundImage = Resources.brush_icon_48;
            this.button_CleanGlobalParam.BackgroundImageLayout = ImageLayout.Stretch;
            this.button_CleanGlobalParam.Location = new System.Drawing.Point(119, 432);
            this.button_CleanGlobalParam.Name = "button_CleanGlobalParam";
            this.button_CleanGlobalParam.Size = new System.Drawing.Size(40, 40);
            this.button_CleanGlobalParam.TabIndex = 12;
            this.toolTip_Button.SetToolTip(this.button_CleanGlobalParam, "Clean Global Parameters Setting");
            this.button_CleanGlobalParam.UseVisualStyleBackColor = true;
            this.button_CleanGlobalParam.Click += new System.EventHandler(this.button_CleanGlobalParam_Click);
            // 
            // button_Expand
            // 
            this.button_Expand.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
            this.button_Expand.BackgroundImage = Resources.folder_open_icon_48;
            this.button_Expand.BackgroundImageLayout = ImageLayout.Stretch;
            this.button_Expand.Location = new System.Drawing.Point(79, 432);
            this.button_Expand.Name = "button_Expand";
            this.button_Expand.Size = new System.Drawing.Size(40, 40);
            this.button_Expand.TabIndex = 11;
            this.toolTip_Button.SetToolTip(this.button_Expand, "Expand All");
            this.button_Expand.UseVisualStyleBackColor = true;
            // 
            // button_Hide
            // 
            this.button_Hide.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
            this.button_Hide.BackgroundImage = Resources.playback_prev_icon_48;
            this.button_Hide.BackgroundImageLayout = ImageLayout.Stretch;
            this.button_Hide.Location = new System.Drawing.Point(-1, 432);
            this.button_Hide.Name = "button_Hide";
            this.button_Hide.Size = new System.Drawing.Size(40, 40);
            this.button_Hide.TabIndex = 10;
            this.button_Hide.UseVisualStyleBackColor = true;
            // 
			// tabControl_GlobalParam
			// 
			this.tabControl_GlobalParam.Alignment = System.Windows.Forms.TabAlignment.Left;
			this.tabControl_GlobalParam.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl_GlobalParam.Controls.Add(this.tabPage_GlobalParam);
			this.tabControl_GlobalParam.Location = new System.Drawing.Point(0, 0);
			this.tabControl_GlobalParam.Margin = new System.Windows.Forms.Padding(0);
			this.tabControl_GlobalParam.Multiline = true;
			this.tabControl_GlobalParam.Name = "tabControl_GlobalParam";
			this.tabControl_GlobalParam.Padding = new System.Drawing.Point(0, 0);
			this.tabControl_GlobalParam.SelectedIndex = 0;
			this.tabControl_GlobalParam.Size = new System.Drawing.Size(348, 432);
			this.tabControl_GlobalParam.TabIndex = 9;
			// 
			// tabPage_GlobalParam
			// 
            this.tabPage_GlobalParam.Controls.Add(this.treeView_GlobalParam);
            this.tabPage_GlobalParam.Location = new System.Drawing.Point(32, 4);
			this.tabPage_GlobalParam.Name = "tabPage_GlobalParam";
			this.tabPage_GlobalParam.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage_GlobalParam.Size = new System.Drawing.Size(312, 424);
			this.tabPage_GlobalParam.TabIndex = 0;
			this.tabPage_GlobalParam.Text = "Global Parameters";
			this.tabPage_GlobalParam.UseVisualStyleBackColor = true;
            // 
            // treeView_GlobalParam
            // 
            this.treeView_GlobalParam.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView_GlobalParam.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.treeView_GlobalParam.Location = new System.Drawing.Point(3, 3);
            this.treeView_GlobalParam.Name = "treeView_GlobalParam";
            this.treeView_GlobalParam.ShowRootLines = false;
            this.treeView_GlobalParam.Size = new System.Drawing.Size(306, 418);
            this.treeView_GlobalParam.TabIndex = 0;
			// 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.splitter1.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this.splitter1.Location = new System.Drawing.Point(350, 0);
            this.splitter1.Margin = new System.Windows.Forms.Padding(0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(6, 468);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            this.splitter1.SplitterMoving += new System.Windows.Forms.SplitterEventHandler(this.splitter_SplitterMoving);
            this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter_SplitterMoved);
			// 
			// panelUp
			// 
			this.panelUp.Controls.Add(this.button_ImportData);
			this.panelUp.Controls.Add(this.button_ExportData);
			this.panelUp.Controls.Add(this.button_CleanAllTable);
			this.panelUp.Controls.Add(this.treeView_Standard);
			this.panelUp.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelUp.Location = new System.Drawing.Point(356, 0);
			this.panelUp.Name = "panelUp";
			this.panelUp.Padding = new System.Windows.Forms.Padding(3);
			this.panelUp.Size = new System.Drawing.Size(545, 183);
			this.panelUp.TabIndex = 2;
			// 
			// button_ImportData
			// 
			this.button_ImportData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.button_ImportData.BackgroundImage = global::UniStdAssist.Properties.Resources.doc_import_icon_48;
			this.button_ImportData.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.button_ImportData.Location = new System.Drawing.Point(506, 82);
			this.button_ImportData.Name = "button_ImportData";
			this.button_ImportData.Size = new System.Drawing.Size(40, 40);
			this.button_ImportData.TabIndex = 5;
			this.toolTip_Button.SetToolTip(this.button_ImportData, "Import Table & Parameter Data");
			this.button_ImportData.UseVisualStyleBackColor = true;
			this.button_ImportData.Click += new System.EventHandler(this.button_ImportData_Click);
			// 
			// button_ExportData
			// 
			this.button_ExportData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.button_ExportData.BackgroundImage = global::UniStdAssist.Properties.Resources.doc_export_icon_48;
			this.button_ExportData.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.button_ExportData.Location = new System.Drawing.Point(506, 42);
			this.button_ExportData.Name = "button_ExportData";
			this.button_ExportData.Size = new System.Drawing.Size(40, 40);
			this.button_ExportData.TabIndex = 4;
			this.toolTip_Button.SetToolTip(this.button_ExportData, "Export Table & Parameter Data");
			this.button_ExportData.UseVisualStyleBackColor = true;
			this.button_ExportData.Click += new System.EventHandler(this.button_ExportData_Click);
			// 
			// button_CleanAllTable
			// 
			this.button_CleanAllTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.button_CleanAllTable.BackgroundImage = global::UniStdAssist.Properties.Resources.doc_delete_icon_48;
			this.button_CleanAllTable.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.button_CleanAllTable.Location = new System.Drawing.Point(506, 2);
			this.button_CleanAllTable.Name = "button_CleanAllTable";
			this.button_CleanAllTable.Size = new System.Drawing.Size(40, 40);
			this.button_CleanAllTable.TabIndex = 3;
			this.toolTip_Button.SetToolTip(this.button_CleanAllTable, "Clean All Tables");
			this.button_CleanAllTable.UseVisualStyleBackColor = true;
			this.button_CleanAllTable.Click += new System.EventHandler(this.button_CleanAllTable_Click);
			// 
			// treeView_Standard
			// 
			this.treeView_Standard.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.treeView_Standard.FullRowSelect = true;
			this.treeView_Standard.HideSelection = false;
			this.treeView_Standard.Location = new System.Drawing.Point(3, 3);
			this.treeView_Standard.Name = "treeView_Standard";
			this.treeView_Standard.ShowRootLines = false;
			this.treeView_Standard.Size = new System.Drawing.Size(503, 177);
			this.treeView_Standard.TabIndex = 1;
            
            // 
            // splitter2
            // 
            this.splitter2.BackColor = System.Drawing.SystemColors.ControlDark;
            this.splitter2.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.splitter2.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter2.Location = new System.Drawing.Point(356, 183);
            this.splitter2.Margin = new System.Windows.Forms.Padding(0);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(545, 6);
            this.splitter2.TabIndex = 3;
            this.splitter2.TabStop = false;
            this.splitter2.SplitterMoving += new System.Windows.Forms.SplitterEventHandler(this.splitter_SplitterMoving);
            this.splitter2.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter_SplitterMoved);
			// 
			// button_TableWord
			// 
			this.button_TableWord.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.button_TableWord.BackgroundImage = global::UniStdAssist.Properties.Resources.doc_empty_icon_48;
			this.button_TableWord.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.button_TableWord.Font = new System.Drawing.Font("Times New Roman", 18F, System.Drawing.FontStyle.Bold);
			this.button_TableWord.ForeColor = System.Drawing.Color.Blue;
			this.button_TableWord.Location = new System.Drawing.Point(494, 42);
			this.button_TableWord.Name = "button_TableWord";
			this.button_TableWord.Size = new System.Drawing.Size(40, 40);
			this.button_TableWord.TabIndex = 3;
			this.button_TableWord.Text = "W";
			this.toolTip_Button.SetToolTip(this.button_TableWord, "Output Table to Word");
			this.button_TableWord.UseVisualStyleBackColor = true;
			this.button_TableWord.Click += new System.EventHandler(this.button_TableWord_Click);
			// 
			// button_TableExcel
			// 
			this.button_TableExcel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.button_TableExcel.BackgroundImage = global::UniStdAssist.Properties.Resources.doc_empty_icon_48;
			this.button_TableExcel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.button_TableExcel.Enabled = false;
			this.button_TableExcel.Font = new System.Drawing.Font("Times New Roman", 18F, System.Drawing.FontStyle.Bold);
			this.button_TableExcel.ForeColor = System.Drawing.Color.DarkGreen;
			this.button_TableExcel.Location = new System.Drawing.Point(494, 82);
			this.button_TableExcel.Name = "button_TableExcel";
			this.button_TableExcel.Size = new System.Drawing.Size(40, 40);
			this.button_TableExcel.TabIndex = 4;
			this.button_TableExcel.Text = "X";
			this.toolTip_Button.SetToolTip(this.button_TableExcel, "Output Table to Excel");
			this.button_TableExcel.UseVisualStyleBackColor = true;
			this.button_TableExcel.Visible = false;
			this.button_TableExcel.Click += new System.EventHandler(this.button_TableExcel_Click);
			// 
			// button_CleanTable
			// 
			this.button_CleanTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.button_CleanTable.BackgroundImage = global::UniStdAssist.Properties.Resources.doc_empty_icon_48;
			this.button_CleanTable.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.button_CleanTable.Location = new System.Drawing.Point(494, 2);
			this.button_CleanTable.Name = "button_CleanTable";
			this.button_CleanTable.Size = new System.Drawing.Size(40, 40);
			this.button_CleanTable.TabIndex = 2;
			this.toolTip_Button.SetToolTip(this.button_CleanTable, "Clean Report Table");
			this.button_CleanTable.UseVisualStyleBackColor = true;
			this.button_CleanTable.Click += new System.EventHandler(this.button_CleanTable_Click);
			// 
			// panelDown
			// 
			this.panelDown.Controls.Add(this.tabControl_Test);
			this.panelDown.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelDown.Location = new System.Drawing.Point(356, 189);
			this.panelDown.Name = "panelDown";
			this.panelDown.Padding = new System.Windows.Forms.Padding(3, 3, 3, 5);
			this.panelDown.Size = new System.Drawing.Size(545, 279);
			this.panelDown.TabIndex = 4;
			// 
			// tabControl_Test
			// 
			this.tabControl_Test.Alignment = System.Windows.Forms.TabAlignment.Bottom;
			this.tabControl_Test.Controls.Add(this.tabPage_Report);
			this.tabControl_Test.Controls.Add(this.tabPage_Describe);
			this.tabControl_Test.Controls.Add(this.tabPage_Procedure);
			this.tabControl_Test.Controls.Add(this.tabPage_Pass);
			this.tabControl_Test.Controls.Add(this.tabPage_Diagram);
			this.tabControl_Test.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl_Test.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F);
			this.tabControl_Test.ImageList = this.imageList_Node;
			this.tabControl_Test.Location = new System.Drawing.Point(3, 3);
			this.tabControl_Test.Name = "tabControl_Test";
			this.tabControl_Test.SelectedIndex = 0;
			this.tabControl_Test.ShowToolTips = true;
			this.tabControl_Test.Size = new System.Drawing.Size(539, 271);
			this.tabControl_Test.TabIndex = 7;
			// 
			// tabPage_Report
			// 
			this.tabPage_Report.Controls.Add(this.button_TableExcel);
			this.tabPage_Report.Controls.Add(this.button_TableWord);
			this.tabPage_Report.Controls.Add(this.button_CleanTable);
			this.tabPage_Report.Controls.Add(this.panelReport);
			this.tabPage_Report.ImageKey = "Report";
			this.tabPage_Report.Location = new System.Drawing.Point(4, 4);
			this.tabPage_Report.Name = "tabPage_Report";
			this.tabPage_Report.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage_Report.Size = new System.Drawing.Size(531, 233);
			this.tabPage_Report.TabIndex = 0;
			this.tabPage_Report.Text = "Report";
			this.tabPage_Report.UseVisualStyleBackColor = true;
			// 
			// panelReport
			// 
			this.panelReport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.panelReport.AutoScroll = true;
			this.panelReport.AutoScrollMinSize = new System.Drawing.Size(20, 0);
			this.panelReport.BackColor = System.Drawing.Color.Transparent;
			this.panelReport.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelReport.Location = new System.Drawing.Point(3, 3);
			this.panelReport.Name = "panelReport";
			this.panelReport.Size = new System.Drawing.Size(492, 227);
			this.panelReport.TabIndex = 1;
			// 
			// tabPage_Describe
			// 
			this.tabPage_Describe.Controls.Add(this.textBox_Describe);
			this.tabPage_Describe.ImageKey = "Describe";
			this.tabPage_Describe.Location = new System.Drawing.Point(4, 4);
			this.tabPage_Describe.Name = "tabPage_Describe";
			this.tabPage_Describe.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage_Describe.Size = new System.Drawing.Size(531, 233);
			this.tabPage_Describe.TabIndex = 1;
			this.tabPage_Describe.Text = "Description";
			this.tabPage_Describe.UseVisualStyleBackColor = true;
			// 
			// textBox_Describe
			// 
			this.textBox_Describe.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox_Describe.Location = new System.Drawing.Point(3, 3);
			this.textBox_Describe.Multiline = true;
			this.textBox_Describe.Name = "textBox_Describe";
			this.textBox_Describe.ReadOnly = true;
			this.textBox_Describe.Size = new System.Drawing.Size(525, 227);
			this.textBox_Describe.TabIndex = 1;
			// 
			// tabPage_Procedure
			// 
			this.tabPage_Procedure.Controls.Add(this.textBox_Procedure);
			this.tabPage_Procedure.ImageKey = "Procedure";
			this.tabPage_Procedure.Location = new System.Drawing.Point(4, 4);
			this.tabPage_Procedure.Name = "tabPage_Procedure";
			this.tabPage_Procedure.Size = new System.Drawing.Size(531, 233);
			this.tabPage_Procedure.TabIndex = 2;
			this.tabPage_Procedure.Text = "Procedure";
			this.tabPage_Procedure.UseVisualStyleBackColor = true;
			// 
			// textBox_Procedure
			// 
			this.textBox_Procedure.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox_Procedure.Location = new System.Drawing.Point(0, 0);
			this.textBox_Procedure.Multiline = true;
			this.textBox_Procedure.Name = "textBox_Procedure";
			this.textBox_Procedure.ReadOnly = true;
			this.textBox_Procedure.Size = new System.Drawing.Size(531, 233);
			this.textBox_Procedure.TabIndex = 1;
			// 
			// tabPage_Pass
			// 
			this.tabPage_Pass.Controls.Add(this.textBox_Pass);
			this.tabPage_Pass.ImageKey = "Pass";
			this.tabPage_Pass.Location = new System.Drawing.Point(4, 4);
			this.tabPage_Pass.Name = "tabPage_Pass";
			this.tabPage_Pass.Size = new System.Drawing.Size(531, 233);
			this.tabPage_Pass.TabIndex = 3;
			this.tabPage_Pass.Text = "Pass Criterion";
			this.tabPage_Pass.UseVisualStyleBackColor = true;
			// 
			// textBox_Pass
			// 
			this.textBox_Pass.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBox_Pass.Location = new System.Drawing.Point(0, 0);
			this.textBox_Pass.Multiline = true;
			this.textBox_Pass.Name = "textBox_Pass";
			this.textBox_Pass.ReadOnly = true;
			this.textBox_Pass.Size = new System.Drawing.Size(531, 233);
			this.textBox_Pass.TabIndex = 1;
			// 
			// tabPage_Diagram
			// 
			this.tabPage_Diagram.Controls.Add(this.pictureBox_Diagram);
			this.tabPage_Diagram.ImageKey = "Diagram";
			this.tabPage_Diagram.Location = new System.Drawing.Point(4, 4);
			this.tabPage_Diagram.Name = "tabPage_Diagram";
			this.tabPage_Diagram.Size = new System.Drawing.Size(531, 233);
			this.tabPage_Diagram.TabIndex = 4;
			this.tabPage_Diagram.Text = "Diagram";
			this.tabPage_Diagram.UseVisualStyleBackColor = true;
			// 
			// pictureBox_Diagram
			// 
			this.pictureBox_Diagram.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox_Diagram.Location = new System.Drawing.Point(0, 0);
			this.pictureBox_Diagram.Name = "pictureBox_Diagram";
			this.pictureBox_Diagram.Size = new System.Drawing.Size(531, 233);
			this.pictureBox_Diagram.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBox_Diagram.TabIndex = 0;
			this.pictureBox_Diagram.TabStop = false;
			// 
			// ASTChild
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(901, 468);
			this.Controls.Add(this.panelDown);
			this.Controls.Add(this.splitter2);
			this.Controls.Add(this.panelUp);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panelLeft);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
			this.Margin = new System.Windows.Forms.Padding(6);
			this.Name = "ASTChild";
			this.Text = "ASTChild";
			this.panelLeft.ResumeLayout(false);
			this.tabControl_GlobalParam.ResumeLayout(false);
			this.tabPage_GlobalParam.ResumeLayout(false);
			this.panelUp.ResumeLayout(false);
			this.panelDown.ResumeLayout(false);
			this.tabControl_Test.ResumeLayout(false);
			this.tabPage_Report.ResumeLayout(false);
			this.tabPage_Describe.ResumeLayout(false);
			this.tabPage_Describe.PerformLayout();
			this.tabPage_Procedure.ResumeLayout(false);
			this.tabPage_Procedure.PerformLayout();
			this.tabPage_Pass.ResumeLayout(false);
			this.tabPage_Pass.PerformLayout();
			this.tabPage_Diagram.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_Diagram)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
