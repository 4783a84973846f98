namespace UniStdAssist
{
    partial class CloudLibDlg
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TabControl tabControl_Lib;
        private System.Windows.Forms.TabPage tabPage_Lib;
        private System.Windows.Forms.RadioButton radioButton_LibByStd;
        private System.Windows.Forms.RadioButton radioButton_LibByDevice;
        private System.Windows.Forms.RadioButton radioButton_LibAll;
        private System.Windows.Forms.TreeView treeView_Library;
        private System.Windows.Forms.TabPage tabPage_TRF;
        private System.Windows.Forms.TreeView treeView_TRF;
        private System.Windows.Forms.TabControl tabControl_Local;
        private System.Windows.Forms.TabPage tabPage_LocalLib;
        private System.Windows.Forms.RadioButton radioButton_LocalByStd;
        private System.Windows.Forms.RadioButton radioButton_LocalByDevice;
        private System.Windows.Forms.RadioButton radioButton_LocalAll;
        private System.Windows.Forms.TreeView treeView_LocalLibrary;
        private System.Windows.Forms.TabPage tabPage_LocalTRF;
        private System.Windows.Forms.TreeView treeView_LocalTRF;
        private System.Windows.Forms.Button button_Download;
        private System.Windows.Forms.Button button_Update;
        private System.Windows.Forms.Button button_Remove;
        private System.Windows.Forms.ImageList imageList_Cloud;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TextBox textBox_LocalInfo;
        private System.Windows.Forms.TextBox textBox_CloudInfo;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Local TRF");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CloudLibDlg));
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("Local Library");
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Cloud TRF");
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("Cloud Library");
            this.button_Cancel = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tabControl_Local = new System.Windows.Forms.TabControl();
            this.tabPage_LocalTRF = new System.Windows.Forms.TabPage();
            this.treeView_LocalTRF = new System.Windows.Forms.TreeView();
            this.imageList_Cloud = new System.Windows.Forms.ImageList(this.components);
            this.tabPage_LocalLib = new System.Windows.Forms.TabPage();
            this.radioButton_LocalByStd = new System.Windows.Forms.RadioButton();
            this.radioButton_LocalByDevice = new System.Windows.Forms.RadioButton();
            this.radioButton_LocalAll = new System.Windows.Forms.RadioButton();
            this.treeView_LocalLibrary = new System.Windows.Forms.TreeView();
            this.tabControl_Lib = new System.Windows.Forms.TabControl();
            this.tabPage_TRF = new System.Windows.Forms.TabPage();
            this.treeView_TRF = new System.Windows.Forms.TreeView();
            this.tabPage_Lib = new System.Windows.Forms.TabPage();
            this.radioButton_LibByStd = new System.Windows.Forms.RadioButton();
            this.radioButton_LibByDevice = new System.Windows.Forms.RadioButton();
            this.radioButton_LibAll = new System.Windows.Forms.RadioButton();
            this.treeView_Library = new System.Windows.Forms.TreeView();
            this.button_Download = new System.Windows.Forms.Button();
            this.button_Update = new System.Windows.Forms.Button();
            this.button_Remove = new System.Windows.Forms.Button();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.textBox_CloudInfo = new System.Windows.Forms.TextBox();
            this.textBox_LocalInfo = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.tabControl_Local.SuspendLayout();
            this.tabPage_LocalTRF.SuspendLayout();
            this.tabPage_LocalLib.SuspendLayout();
            this.tabControl_Lib.SuspendLayout();
            this.tabPage_TRF.SuspendLayout();
            this.tabPage_Lib.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_Cancel
            // 
            this.button_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Cancel.BackColor = System.Drawing.SystemColors.Control;
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.button_Cancel.Location = new System.Drawing.Point(768, 675);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(117, 41);
            this.button_Cancel.TabIndex = 24;
            this.button_Cancel.Text = "Close";
            this.button_Cancel.UseVisualStyleBackColor = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.tabControl_Local, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.tabControl_Lib, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 13);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(873, 568);
            this.tableLayoutPanel1.TabIndex = 25;
            // 
            // tabControl_Local
            // 
            this.tabControl_Local.Alignment = System.Windows.Forms.TabAlignment.Left;
            this.tabControl_Local.Controls.Add(this.tabPage_LocalTRF);
            this.tabControl_Local.Controls.Add(this.tabPage_LocalLib);
            this.tabControl_Local.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl_Local.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabControl_Local.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F);
            this.tabControl_Local.Location = new System.Drawing.Point(443, 9);
            this.tabControl_Local.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.tabControl_Local.Multiline = true;
            this.tabControl_Local.Name = "tabControl_Local";
            this.tabControl_Local.SelectedIndex = 0;
            this.tabControl_Local.Size = new System.Drawing.Size(422, 550);
            this.tabControl_Local.TabIndex = 2;
            this.tabControl_Local.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabControl_Local_DrawItem);
            this.tabControl_Local.SelectedIndexChanged += new System.EventHandler(this.TabControl_Local_SelectedIndexChanged);
            this.tabControl_Local.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl_Local_Selected);
            // 
            // tabPage_LocalTRF
            // 
            this.tabPage_LocalTRF.Controls.Add(this.treeView_LocalTRF);
            this.tabPage_LocalTRF.Location = new System.Drawing.Point(33, 4);
            this.tabPage_LocalTRF.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.tabPage_LocalTRF.Name = "tabPage_LocalTRF";
            this.tabPage_LocalTRF.Padding = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.tabPage_LocalTRF.Size = new System.Drawing.Size(385, 542);
            this.tabPage_LocalTRF.TabIndex = 1;
            this.tabPage_LocalTRF.Text = "TRF Generator";
            this.tabPage_LocalTRF.UseVisualStyleBackColor = true;
            // 
            // treeView_LocalTRF
            // 
            this.treeView_LocalTRF.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView_LocalTRF.HideSelection = false;
            this.treeView_LocalTRF.ImageIndex = 0;
            this.treeView_LocalTRF.ImageList = this.imageList_Cloud;
            this.treeView_LocalTRF.Location = new System.Drawing.Point(6, 7);
            this.treeView_LocalTRF.Name = "treeView_LocalTRF";
            treeNode3.ForeColor = System.Drawing.Color.Blue;
            treeNode3.ImageKey = "Local";
            treeNode3.Name = "Node0";
            treeNode3.SelectedImageKey = "Local";
            treeNode3.Text = "Local TRF";
            this.treeView_LocalTRF.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode3});
            this.treeView_LocalTRF.SelectedImageIndex = 0;
            this.treeView_LocalTRF.ShowRootLines = false;
            this.treeView_LocalTRF.Size = new System.Drawing.Size(373, 528);
            this.treeView_LocalTRF.TabIndex = 0;
            this.treeView_LocalTRF.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_LocalLibrary_AfterSelect);
            // 
            // imageList_Cloud
            // 
            this.imageList_Cloud.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_Cloud.ImageStream")));
            this.imageList_Cloud.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_Cloud.Images.SetKeyName(0, "book_side_icon&48.png");
            this.imageList_Cloud.Images.SetKeyName(1, "Device");
            this.imageList_Cloud.Images.SetKeyName(2, "SECG");
            this.imageList_Cloud.Images.SetKeyName(3, "SECG5");
            this.imageList_Cloud.Images.SetKeyName(4, "SEEG");
            this.imageList_Cloud.Images.SetKeyName(5, "CMRR");
            this.imageList_Cloud.Images.SetKeyName(6, "BPA");
            this.imageList_Cloud.Images.SetKeyName(7, "TRF");
            this.imageList_Cloud.Images.SetKeyName(8, "BPA_Type");
            this.imageList_Cloud.Images.SetKeyName(9, "ECG_Type");
            this.imageList_Cloud.Images.SetKeyName(10, "EEG_Type");
            this.imageList_Cloud.Images.SetKeyName(11, "Cloud");
            this.imageList_Cloud.Images.SetKeyName(12, "Local");
            // 
            // tabPage_LocalLib
            // 
            this.tabPage_LocalLib.Controls.Add(this.radioButton_LocalByStd);
            this.tabPage_LocalLib.Controls.Add(this.radioButton_LocalByDevice);
            this.tabPage_LocalLib.Controls.Add(this.radioButton_LocalAll);
            this.tabPage_LocalLib.Controls.Add(this.treeView_LocalLibrary);
            this.tabPage_LocalLib.Location = new System.Drawing.Point(33, 4);
            this.tabPage_LocalLib.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.tabPage_LocalLib.Name = "tabPage_LocalLib";
            this.tabPage_LocalLib.Padding = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.tabPage_LocalLib.Size = new System.Drawing.Size(385, 624);
            this.tabPage_LocalLib.TabIndex = 0;
            this.tabPage_LocalLib.Text = "Standard Library";
            this.tabPage_LocalLib.UseVisualStyleBackColor = true;
            // 
            // radioButton_LocalByStd
            // 
            this.radioButton_LocalByStd.AutoSize = true;
            this.radioButton_LocalByStd.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.radioButton_LocalByStd.Location = new System.Drawing.Point(182, 9);
            this.radioButton_LocalByStd.Name = "radioButton_LocalByStd";
            this.radioButton_LocalByStd.Size = new System.Drawing.Size(129, 28);
            this.radioButton_LocalByStd.TabIndex = 3;
            this.radioButton_LocalByStd.Text = "By Standard";
            this.radioButton_LocalByStd.UseVisualStyleBackColor = true;
            this.radioButton_LocalByStd.CheckedChanged += new System.EventHandler(this.radioButton_LocalByStd_CheckedChanged);
            // 
            // radioButton_LocalByDevice
            // 
            this.radioButton_LocalByDevice.AutoSize = true;
            this.radioButton_LocalByDevice.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.radioButton_LocalByDevice.Location = new System.Drawing.Point(64, 9);
            this.radioButton_LocalByDevice.Name = "radioButton_LocalByDevice";
            this.radioButton_LocalByDevice.Size = new System.Drawing.Size(112, 28);
            this.radioButton_LocalByDevice.TabIndex = 2;
            this.radioButton_LocalByDevice.Text = "By Device";
            this.radioButton_LocalByDevice.UseVisualStyleBackColor = true;
            this.radioButton_LocalByDevice.CheckedChanged += new System.EventHandler(this.radioButton_LocalByDevice_CheckedChanged);
            // 
            // radioButton_LocalAll
            // 
            this.radioButton_LocalAll.AutoSize = true;
            this.radioButton_LocalAll.Checked = true;
            this.radioButton_LocalAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.radioButton_LocalAll.Location = new System.Drawing.Point(9, 9);
            this.radioButton_LocalAll.Name = "radioButton_LocalAll";
            this.radioButton_LocalAll.Size = new System.Drawing.Size(49, 28);
            this.radioButton_LocalAll.TabIndex = 1;
            this.radioButton_LocalAll.TabStop = true;
            this.radioButton_LocalAll.Text = "All";
            this.radioButton_LocalAll.UseVisualStyleBackColor = true;
            this.radioButton_LocalAll.CheckedChanged += new System.EventHandler(this.radioButton_LocalAll_CheckedChanged);
            // 
            // treeView_LocalLibrary
            // 
            this.treeView_LocalLibrary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeView_LocalLibrary.HideSelection = false;
            this.treeView_LocalLibrary.ImageIndex = 0;
            this.treeView_LocalLibrary.ImageList = this.imageList_Cloud;
            this.treeView_LocalLibrary.Location = new System.Drawing.Point(3, 46);
            this.treeView_LocalLibrary.Name = "treeView_LocalLibrary";
            treeNode4.ForeColor = System.Drawing.Color.MidnightBlue;
            treeNode4.ImageKey = "Local";
            treeNode4.Name = "Node0";
            treeNode4.SelectedImageKey = "Local";
            treeNode4.Text = "Local Library";
            this.treeView_LocalLibrary.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode4});
            this.treeView_LocalLibrary.SelectedImageIndex = 0;
            this.treeView_LocalLibrary.ShowRootLines = false;
            this.treeView_LocalLibrary.Size = new System.Drawing.Size(378, 574);
            this.treeView_LocalLibrary.TabIndex = 0;
            this.treeView_LocalLibrary.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_LocalLibrary_AfterSelect);
            // 
            // tabControl_Lib
            // 
            this.tabControl_Lib.Alignment = System.Windows.Forms.TabAlignment.Left;
            this.tabControl_Lib.Controls.Add(this.tabPage_TRF);
            this.tabControl_Lib.Controls.Add(this.tabPage_Lib);
            this.tabControl_Lib.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl_Lib.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabControl_Lib.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F);
            this.tabControl_Lib.Location = new System.Drawing.Point(8, 9);
            this.tabControl_Lib.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.tabControl_Lib.Multiline = true;
            this.tabControl_Lib.Name = "tabControl_Lib";
            this.tabControl_Lib.SelectedIndex = 0;
            this.tabControl_Lib.Size = new System.Drawing.Size(421, 550);
            this.tabControl_Lib.TabIndex = 1;
            this.tabControl_Lib.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabControl_Lib_DrawItem);
            this.tabControl_Lib.SelectedIndexChanged += new System.EventHandler(this.TabControl_Lib_SelectedIndexChanged);
            this.tabControl_Lib.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl_Lib_Selected);
            // 
            // tabPage_TRF
            // 
            this.tabPage_TRF.Controls.Add(this.treeView_TRF);
            this.tabPage_TRF.Location = new System.Drawing.Point(33, 4);
            this.tabPage_TRF.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.tabPage_TRF.Name = "tabPage_TRF";
            this.tabPage_TRF.Padding = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.tabPage_TRF.Size = new System.Drawing.Size(384, 542);
            this.tabPage_TRF.TabIndex = 1;
            this.tabPage_TRF.Text = "Standard TRF";
            this.tabPage_TRF.UseVisualStyleBackColor = true;
            // 
            // treeView_TRF
            // 
            this.treeView_TRF.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView_TRF.HideSelection = false;
            this.treeView_TRF.ImageIndex = 0;
            this.treeView_TRF.ImageList = this.imageList_Cloud;
            this.treeView_TRF.Location = new System.Drawing.Point(6, 7);
            this.treeView_TRF.Name = "treeView_TRF";
            treeNode5.ForeColor = System.Drawing.Color.SkyBlue;
            treeNode5.ImageKey = "Cloud";
            treeNode5.Name = "Node0";
            treeNode5.SelectedImageKey = "Cloud";
            treeNode5.Text = "Cloud TRF";
            this.treeView_TRF.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode5});
            this.treeView_TRF.SelectedImageIndex = 0;
            this.treeView_TRF.ShowRootLines = false;
            this.treeView_TRF.Size = new System.Drawing.Size(372, 528);
            this.treeView_TRF.TabIndex = 0;
            this.treeView_TRF.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_Library_AfterSelect);
            // 
            // tabPage_Lib
            // 
            this.tabPage_Lib.Controls.Add(this.radioButton_LibByStd);
            this.tabPage_Lib.Controls.Add(this.radioButton_LibByDevice);
            this.tabPage_Lib.Controls.Add(this.radioButton_LibAll);
            this.tabPage_Lib.Controls.Add(this.treeView_Library);
            this.tabPage_Lib.Location = new System.Drawing.Point(33, 4);
            this.tabPage_Lib.Margin = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.tabPage_Lib.Name = "tabPage_Lib";
            this.tabPage_Lib.Padding = new System.Windows.Forms.Padding(6, 7, 6, 7);
            this.tabPage_Lib.Size = new System.Drawing.Size(384, 624);
            this.tabPage_Lib.TabIndex = 0;
            this.tabPage_Lib.Text = "Standard Assistant";
            this.tabPage_Lib.UseVisualStyleBackColor = true;
            // 
            // radioButton_LibByStd
            // 
            this.radioButton_LibByStd.AutoSize = true;
            this.radioButton_LibByStd.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.radioButton_LibByStd.Location = new System.Drawing.Point(182, 9);
            this.radioButton_LibByStd.Name = "radioButton_LibByStd";
            this.radioButton_LibByStd.Size = new System.Drawing.Size(129, 28);
            this.radioButton_LibByStd.TabIndex = 3;
            this.radioButton_LibByStd.Text = "By Standard";
            this.radioButton_LibByStd.UseVisualStyleBackColor = true;
            this.radioButton_LibByStd.CheckedChanged += new System.EventHandler(this.radioButton_LibByStd_CheckedChanged);
            // 
            // radioButton_LibByDevice
            // 
            this.radioButton_LibByDevice.AutoSize = true;
            this.radioButton_LibByDevice.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.radioButton_LibByDevice.Location = new System.Drawing.Point(64, 9);
            this.radioButton_LibByDevice.Name = "radioButton_LibByDevice";
            this.radioButton_LibByDevice.Size = new System.Drawing.Size(112, 28);
            this.radioButton_LibByDevice.TabIndex = 2;
            this.radioButton_LibByDevice.Text = "By Device";
            this.radioButton_LibByDevice.UseVisualStyleBackColor = true;
            this.radioButton_LibByDevice.CheckedChanged += new System.EventHandler(this.radioButton_LibByDevice_CheckedChanged);
            // 
            // radioButton_LibAll
            // 
            this.radioButton_LibAll.AutoSize = true;
            this.radioButton_LibAll.Checked = true;
            this.radioButton_LibAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.radioButton_LibAll.Location = new System.Drawing.Point(9, 9);
            this.radioButton_LibAll.Name = "radioButton_LibAll";
            this.radioButton_LibAll.Size = new System.Drawing.Size(49, 28);
            this.radioButton_LibAll.TabIndex = 1;
            this.radioButton_LibAll.TabStop = true;
            this.radioButton_LibAll.Text = "All";
            this.radioButton_LibAll.UseVisualStyleBackColor = true;
            this.radioButton_LibAll.CheckedChanged += new System.EventHandler(this.radioButton_LibAll_CheckedChanged);
            // 
            // treeView_Library
            // 
            this.treeView_Library.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeView_Library.HideSelection = false;
            this.treeView_Library.ImageIndex = 0;
            this.treeView_Library.ImageList = this.imageList_Cloud;
            this.treeView_Library.Location = new System.Drawing.Point(3, 46);
            this.treeView_Library.Name = "treeView_Library";
            treeNode6.ForeColor = System.Drawing.Color.SkyBlue;
            treeNode6.ImageKey = "Cloud";
            treeNode6.Name = "Node0";
            treeNode6.SelectedImageKey = "Cloud";
            treeNode6.Text = "Cloud Library";
            this.treeView_Library.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode6});
            this.treeView_Library.SelectedImageIndex = 0;
            this.treeView_Library.ShowRootLines = false;
            this.treeView_Library.Size = new System.Drawing.Size(377, 574);
            this.treeView_Library.TabIndex = 0;
            this.treeView_Library.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_Library_AfterSelect);
            // 
            // button_Download
            // 
            this.button_Download.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_Download.Enabled = false;
            this.button_Download.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.button_Download.Location = new System.Drawing.Point(53, 675);
            this.button_Download.Name = "button_Download";
            this.button_Download.Size = new System.Drawing.Size(117, 41);
            this.button_Download.TabIndex = 26;
            this.button_Download.Text = "Download";
            this.button_Download.UseVisualStyleBackColor = true;
            this.button_Download.Click += new System.EventHandler(this.button_Download_Click);
            // 
            // button_Update
            // 
            this.button_Update.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_Update.Enabled = false;
            this.button_Update.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.button_Update.Location = new System.Drawing.Point(176, 675);
            this.button_Update.Name = "button_Update";
            this.button_Update.Size = new System.Drawing.Size(117, 41);
            this.button_Update.TabIndex = 27;
            this.button_Update.Text = "Update";
            this.button_Update.UseVisualStyleBackColor = true;
            this.button_Update.Click += new System.EventHandler(this.button_Update_Click);
            // 
            // button_Remove
            // 
            this.button_Remove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Remove.Enabled = false;
            this.button_Remove.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.button_Remove.Location = new System.Drawing.Point(645, 675);
            this.button_Remove.Name = "button_Remove";
            this.button_Remove.Size = new System.Drawing.Size(117, 41);
            this.button_Remove.TabIndex = 28;
            this.button_Remove.Text = "Remove";
            this.button_Remove.UseVisualStyleBackColor = true;
            this.button_Remove.Click += new System.EventHandler(this.button_Remove_Click);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.textBox_CloudInfo, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.textBox_LocalInfo, 1, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(13, 587);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 77F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(871, 77);
            this.tableLayoutPanel2.TabIndex = 29;
            // 
            // textBox_CloudInfo
            // 
            this.textBox_CloudInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox_CloudInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.textBox_CloudInfo.Location = new System.Drawing.Point(3, 3);
            this.textBox_CloudInfo.Multiline = true;
            this.textBox_CloudInfo.Name = "textBox_CloudInfo";
            this.textBox_CloudInfo.ReadOnly = true;
            this.textBox_CloudInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox_CloudInfo.Size = new System.Drawing.Size(429, 71);
            this.textBox_CloudInfo.TabIndex = 2;
            // 
            // textBox_LocalInfo
            // 
            this.textBox_LocalInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox_LocalInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.textBox_LocalInfo.Location = new System.Drawing.Point(438, 3);
            this.textBox_LocalInfo.Multiline = true;
            this.textBox_LocalInfo.Name = "textBox_LocalInfo";
            this.textBox_LocalInfo.ReadOnly = true;
            this.textBox_LocalInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox_LocalInfo.Size = new System.Drawing.Size(430, 71);
            this.textBox_LocalInfo.TabIndex = 1;
            // 
            // CloudLibDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(897, 729);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Controls.Add(this.button_Remove);
            this.Controls.Add(this.button_Update);
            this.Controls.Add(this.button_Download);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.button_Cancel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CloudLibDlg";
            this.Text = "Cloud Library Management";
            this.Shown += new System.EventHandler(this.CloudLibDlg_Shown);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tabControl_Local.ResumeLayout(false);
            this.tabPage_LocalTRF.ResumeLayout(false);
            this.tabPage_LocalLib.ResumeLayout(false);
            this.tabPage_LocalLib.PerformLayout();
            this.tabControl_Lib.ResumeLayout(false);
            this.tabPage_TRF.ResumeLayout(false);
            this.tabPage_Lib.ResumeLayout(false);
            this.tabPage_Lib.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
