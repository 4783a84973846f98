/*
 * Shows one standard in an MDI child form, with three views: a tree of global parameters, a tree
 * of records and tests with their completeness, and a tabbed test view whose Report page is
 * rebuilt for each test. The report is a grid of labels, a folded grid, a tab set of grids, a list
 * table or a text view. Clicks on trees, cells and menus go to the command center by name and then
 * reach the CMD_ and EVT_ methods. Those methods find the node or cell again from an index path or
 * a grid position, so the same steps can be logged and replayed. A derived form passes its
 * controls in through SetWidget, which hooks the events, loads the standard and builds both trees,
 * and it is told of changes through the virtual after… hooks. Handlers, context menus and dialogs
 * share state through fields such as _ActionNode, _ActionLabel, _rowIdx and _ActionRunScope, so
 * each menu command acts on whatever the last click stored.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using assStd;
using System.Drawing.Drawing2D;
using System.Collections.Generic;


namespace UniStdAssist
{
    public partial class MDIChild : System.Windows.Forms.Form
    {
#region MyCmdCenter initialize
        /// <summary>
        /// Delegates registered with the command center. Indexes 0–13 follow the RegCmd calls
        /// below.
        /// </summary>
        private BriteLor.CmdCenter.CMD_GENERIC[] WRAPs = null;
        // list 1.2.7: CMD_treeView_GlobalParam_NodeMouseClick
        private void WRAP_CMD_treeView_GlobalParam_NodeMouseClick(object[] argus)
        {
            // Arguments arrive as object[] in the order of the PARAM_TYPE list given at
            // registration, so the casts must follow that order.
            CMD_treeView_GlobalParam_NodeMouseClick((int[])argus[0], (Point)argus[1]);
        }
        // list 1.2.8: CMD_toolStripMenuItem_Node_Edit_Click
        private void WRAP_CMD_toolStripMenuItem_Node_Edit_Click(object[] argus)
        {
            // This command is registered without a parameter list, so argus carries nothing and is
            // ignored. The same holds for the other menu and button wrappers below that take no
            // arguments.
            CMD_toolStripMenuItem_Node_Edit_Click();
        }
        // list 1.2.9: CMD_toolStripMenuItem_Node_Up_Click
        private void WRAP_CMD_toolStripMenuItem_Node_Up_Click(object[] argus)
        {
            CMD_toolStripMenuItem_Node_Up_Click();
        }
        // list 1.2.10: CMD_toolStripMenuItem_Node_Down_Click
        private void WRAP_CMD_toolStripMenuItem_Node_Down_Click(object[] argus)
        {
            CMD_toolStripMenuItem_Node_Down_Click();
        }
        // list 1.2.11: CMD_toolStripMenuItem_Node_Delete_Click
        private void WRAP_CMD_toolStripMenuItem_Node_Delete_Click(object[] argus)
        {
            CMD_toolStripMenuItem_Node_Delete_Click();
        }
        // list 1.2.12: CMD_MDIChild_button_Hide_Click
        private void WRAP_CMD_MDIChild_button_Hide_Click(object[] argus)
        {
            CMD_MDIChild_button_Hide_Click();
        }
        // list 1.2.16: EVT_treeView_Standard_AfterSelect
        private void WRAP_EVT_treeView_Standard_AfterSelect(object[] argus)
        {
            // The index path is the position of the selected node in the standard tree, one child
            // index per level. The target method turns it back into a node.
            EVT_treeView_Standard_AfterSelect((int[])argus[0]);
        }
        // list 1.2.20: EVT_tabControl_Test_SelectedIndexChanged
        private void WRAP_EVT_tabControl_Test_SelectedIndexChanged(object[] argus)
        {
            // The logged value is the selected page index of the test tab control. The cast
            // expects a boxed int, which matches the PARAM_INT type given when this name is
            // registered.
            EVT_tabControl_Test_SelectedIndexChanged((int)argus[0]);
        }
        // list 1.2.23: EVT_tabControl_Report_SelectedIndexChanged
        private void WRAP_EVT_tabControl_Report_SelectedIndexChanged(object[] argus)
        {
            // The index here is of the report's own tab control, the one built by _updateReport
            // when the report has a tab axis. It is not the index of the test tab control.
            EVT_tabControl_Report_SelectedIndexChanged((int)argus[0]);
        }
        // list 1.2.25: CMD_tableView_CellMouseClick
        private void WRAP_CMD_tableView_CellMouseClick(object[] argus)
        {
            // The three casts follow the registered order: row index, column index, then the click
            // point inside the cell. Changing the registration list without changing these casts
            // would throw on replay.
            CMD_tableView_CellMouseClick((int)argus[0], (int)argus[1], (Point)argus[2]);
        }
        // list 1.2.27-29: EVT_cellLabel_Click
        private void WRAP_EVT_cellLabel_Click(object[] argus)
        {
            // Both values are grid positions in the report TableLayoutPanel, as GetColumn and
            // GetRow returned them. They are not enum indexes, so replay only finds the same label
            // if the grid has the same layout.
            EVT_cellLabel_Click((int)argus[0], (int)argus[1]);
        }
        // list 1.2.30: CMD_toolStripMenuItem_Play_Click
        private void WRAP_CMD_toolStripMenuItem_Play_Click(object[] argus)
        {
            CMD_toolStripMenuItem_Play_Click();
        }
        // list 1.2.31: CMD_toolStripMenuItem_Edit_Click
        private void WRAP_CMD_toolStripMenuItem_Edit_Click(object[] argus)
        {
            CMD_toolStripMenuItem_Edit_Click();
        }
        // list 1.2.32: CMD_toolStripMenuItem_MultiEdit_Click
        private void WRAP_CMD_toolStripMenuItem_MultiEdit_Click(object[] argus)
        {
            CMD_toolStripMenuItem_MultiEdit_Click();
        }

        /// <summary>
        /// Registers every command name with the command center. A name whose target takes
        /// arguments also gets a PARAM_TYPE list, and that list must have the same length and order
        /// as the casts in its wrapper, because the arguments come back only as an object[] in that
        /// order.
        /// </summary>
        private void CmdCenter_registerCommands()
        {
            // The delegate array is built once per form. Registration runs on every activation and
            // unregistration on every deactivation or close, so only the active child answers the
            // shared command names.
            if (this.WRAPs == null)
            {
                // 设置重复调用的判截条件，只处理一次
                this.WRAPs = new BriteLor.CmdCenter.CMD_GENERIC[14];
                // list 1.2.7: CMD_treeView_GlobalParam_NodeMouseClick
                this.WRAPs[0] = new BriteLor.CmdCenter.CMD_GENERIC(WRAP_CMD_treeView_GlobalParam_NodeMouseClick);
                // list 1.2.8: CMD_toolStripMenuItem_Node_Edit_Click
                this.WRAPs[1] = new BriteLor.CmdCenter.CMD_GENERIC(WRAP_CMD_toolStripMenuItem_Node_Edit_Click);
                // list 1.2.9: CMD_toolStripMenuItem_Node_Up_Click
                this.WRAPs[2] = new BriteLor.CmdCenter.CMD_GENERIC(WRAP_CMD_toolStripMenuItem_Node_Up_Click);
                // list 1.2.10: CMD_toolStripMenuItem_Node_Down_Click
                this.WRAPs[3] = new BriteLor.CmdCenter.CMD_GENERIC(WRAP_CMD_toolStripMenuItem_Node_Down_Click);
                // list 1.2.11: CMD_toolStripMenuItem_Node_Delete_Click
                this.WRAPs[4] = new BriteLor.CmdCenter.CMD_GENERIC(WRAP_CMD_toolStripMenuItem_Node_Delete_Click);
                // list 1.2.12: CMD_MDIChild_button_Hide_Click
                this.WRAPs[5] = new BriteLor.CmdCenter.CMD_GENERIC(WRAP_CMD_MDIChild_button_Hide_Click);
                // list 1.2.16: EVT_treeView_Standard_AfterSelect
                this.WRAPs[6] = new BriteLor.CmdCenter.CMD_GENERIC(WRAP_EVT_treeView_Standard_AfterSelect);
                // list 1.2.20: EVT_tabControl_Test_SelectedIndexChanged
                this.WRAPs[7] = new BriteLor.CmdCenter.CMD_GENERIC(WRAP_EVT_tabControl_Test_SelectedIndexChanged);
                // list 1.2.23: EVT_tabControl_Report_SelectedIndexChanged
                this.WRAPs[8] = new BriteLor.CmdCenter.CMD_GENERIC(WRAP_EVT_tabControl_Report_SelectedIndexChanged);
                // list 1.2.25: CMD_tableView_CellMouseClick
                this.WRAPs[9] = new BriteLor.CmdCenter.CMD_GENERIC(WRAP_CMD_tableView_CellMouseClick);
                // list 1.2.27-29: EVT_cellLabel_Click
                this.WRAPs[10] = new BriteLor.CmdCenter.CMD_GENERIC(WRAP_EVT_cellLabel_Click);
                // list 1.2.30: CMD_toolStripMenuItem_Play_Click
                this.WRAPs[11] = new BriteLor.CmdCenter.CMD_GENERIC(WRAP_CMD_toolStripMenuItem_Play_Click);
                // list 1.2.31: CMD_toolStripMenuItem_Edit_Click
                this.WRAPs[12] = new BriteLor.CmdCenter.CMD_GENERIC(WRAP_CMD_toolStripMenuItem_Edit_Click);
                // list 1.2.32: CMD_toolStripMenuItem_MultiEdit_Click
                this.WRAPs[13] = new BriteLor.CmdCenter.CMD_GENERIC(WRAP_CMD_toolStripMenuItem_MultiEdit_Click);
            }
            // list 1.2.7: CMD_treeView_GlobalParam_NodeMouseClick
            BriteLor.CmdCenter.RegCmd("CMD_treeView_GlobalParam_NodeMouseClick",
                this.WRAPs[0],
                new BriteLor.CmdCenter.PARAM_TYPE[] {
                    BriteLor.CmdCenter.PARAM_TYPE.PARAM_ARRAY_INT,
                    BriteLor.CmdCenter.PARAM_TYPE.PARAM_POINT
                } );
            // list 1.2.8: CMD_toolStripMenuItem_Node_Edit_Click
            BriteLor.CmdCenter.RegCmd("CMD_toolStripMenuItem_Node_Edit_Click", this.WRAPs[1]);
            // list 1.2.9: CMD_toolStripMenuItem_Node_Up_Click
            BriteLor.CmdCenter.RegCmd("CMD_toolStripMenuItem_Node_Up_Click", this.WRAPs[2]);
            // list 1.2.10: CMD_toolStripMenuItem_Node_Down_Click
            BriteLor.CmdCenter.RegCmd("CMD_toolStripMenuItem_Node_Down_Click", this.WRAPs[3]);
            // list 1.2.11: CMD_toolStripMenuItem_Node_Delete_Click
            BriteLor.CmdCenter.RegCmd("CMD_toolStripMenuItem_Node_Delete_Click", this.WRAPs[4]);
            // list 1.2.12: CMD_MDIChild_button_Hide_Click
            BriteLor.CmdCenter.RegCmd("CMD_MDIChild_button_Hide_Click", this.WRAPs[5]);
            // list 1.2.16: EVT_treeView_Standard_AfterSelect
            BriteLor.CmdCenter.RegCmd("EVT_treeView_Standard_AfterSelect",
                this.WRAPs[6],
                new BriteLor.CmdCenter.PARAM_TYPE[] {
                    BriteLor.CmdCenter.PARAM_TYPE.PARAM_ARRAY_INT
                } );
            // list 1.2.20: EVT_tabControl_Test_SelectedIndexChanged
            BriteLor.CmdCenter.RegCmd("EVT_tabControl_Test_SelectedIndexChanged",
                this.WRAPs[7],
                new BriteLor.CmdCenter.PARAM_TYPE[] {
                    BriteLor.CmdCenter.PARAM_TYPE.PARAM_INT
                } );
            // list 1.2.23: EVT_tabControl_Report_SelectedIndexChanged
            BriteLor.CmdCenter.RegCmd("EVT_tabControl_Report_SelectedIndexChanged",
                this.WRAPs[8],
                new BriteLor.CmdCenter.PARAM_TYPE[] {
                    BriteLor.CmdCenter.PARAM_TYPE.PARAM_INT
                } );
            // list 1.2.25: CMD_tableView_CellMouseClick
            BriteLor.CmdCenter.RegCmd("CMD_tableView_CellMouseClick",
                this.WRAPs[9],
                new BriteLor.CmdCenter.PARAM_TYPE[] {
                    BriteLor.CmdCenter.PARAM_TYPE.PARAM_INT,
                    BriteLor.CmdCenter.PARAM_TYPE.PARAM_INT,
                    BriteLor.CmdCenter.PARAM_TYPE.PARAM_POINT
                } );
            // list 1.2.27-29: EVT_cellLabel_Click
            BriteLor.CmdCenter.RegCmd("EVT_cellLabel_Click",
                this.WRAPs[10],
                new BriteLor.CmdCenter.PARAM_TYPE[] {
                    BriteLor.CmdCenter.PARAM_TYPE.PARAM_INT,
                    BriteLor.CmdCenter.PARAM_TYPE.PARAM_INT
                } );
            // list 1.2.30: CMD_toolStripMenuItem_Play_Click
            BriteLor.CmdCenter.RegCmd("CMD_toolStripMenuItem_Play_Click", this.WRAPs[11]);
            // list 1.2.31: CMD_toolStripMenuItem_Edit_Click
            BriteLor.CmdCenter.RegCmd("CMD_toolStripMenuItem_Edit_Click", this.WRAPs[12]);
            // list 1.2.32: CMD_toolStripMenuItem_MultiEdit_Click
            BriteLor.CmdCenter.RegCmd("CMD_toolStripMenuItem_MultiEdit_Click", this.WRAPs[13]);
        }

        /// <summary>
        /// Each name registered above is removed again by the same string. The register and
        /// unregister lists must be kept in step whenever a command is added or renamed.
        /// </summary>
        private void CmdCenter_unregisterCommands()
        {
            // list 1.2.7: CMD_treeView_GlobalParam_NodeMouseClick
            BriteLor.CmdCenter.UnregCmd("CMD_treeView_GlobalParam_NodeMouseClick");
            // list 1.2.8: CMD_toolStripMenuItem_Node_Edit_Click
            BriteLor.CmdCenter.UnregCmd("CMD_toolStripMenuItem_Node_Edit_Click");
            // list 1.2.9: CMD_toolStripMenuItem_Node_Up_Click
            BriteLor.CmdCenter.UnregCmd("CMD_toolStripMenuItem_Node_Up_Click");
            // list 1.2.10: CMD_toolStripMenuItem_Node_Down_Click
            BriteLor.CmdCenter.UnregCmd("CMD_toolStripMenuItem_Node_Down_Click");
            // list 1.2.11: CMD_toolStripMenuItem_Node_Delete_Click
            BriteLor.CmdCenter.UnregCmd("CMD_toolStripMenuItem_Node_Delete_Click");
            // list 1.2.12: CMD_MDIChild_button_Hide_Click
            BriteLor.CmdCenter.UnregCmd("CMD_MDIChild_button_Hide_Click");
            // list 1.2.16: EVT_treeView_Standard_AfterSelect
            BriteLor.CmdCenter.UnregCmd("EVT_treeView_Standard_AfterSelect");
            // list 1.2.20: EVT_tabControl_Test_SelectedIndexChanged
            BriteLor.CmdCenter.UnregCmd("EVT_tabControl_Test_SelectedIndexChanged");
            // list 1.2.23: EVT_tabControl_Report_SelectedIndexChanged
            BriteLor.CmdCenter.UnregCmd("EVT_tabControl_Report_SelectedIndexChanged");
            // list 1.2.25: CMD_tableView_CellMouseClick
            BriteLor.CmdCenter.UnregCmd("CMD_tableView_CellMouseClick");
            // list 1.2.27-29: EVT_cellLabel_Click
            BriteLor.CmdCenter.UnregCmd("EVT_cellLabel_Click");
            // list 1.2.30: CMD_toolStripMenuItem_Play_Click
            BriteLor.CmdCenter.UnregCmd("CMD_toolStripMenuItem_Play_Click");
            // list 1.2.31: CMD_toolStripMenuItem_Edit_Click
            BriteLor.CmdCenter.UnregCmd("CMD_toolStripMenuItem_Edit_Click");
            // list 1.2.32: CMD_toolStripMenuItem_MultiEdit_Click
            BriteLor.CmdCenter.UnregCmd("CMD_toolStripMenuItem_MultiEdit_Click");
        }

        /// <summary>
        /// Ties command registration to the form's activation, deactivation and closing. SetWidget
        /// calls it once. A second call would add each handler again, because += does not check for
        /// duplicates.
        /// </summary>
        private void CmdCenter_init()
        {
            // WRAP the event sender to ACTOR
            this.Activated += new EventHandler(CmdCenter_Activated);
            // Deactivating removes the commands, so another child can register the same names.
            this.Deactivate += new EventHandler(CmdCenter_Deactivate);
            // The closing handler unregisters as well, so a form that closes while it is still
            // active also drops its names.
            this.FormClosing += new FormClosingEventHandler(CmdCenter_FormClosing);
        }

        private void CmdCenter_Activated(object sender, EventArgs e)
        {
            // Each activation registers the names again. The delegates come from WRAPs, which is
            // built on the first call.
            this.CmdCenter_registerCommands();
        }
        private void CmdCenter_Deactivate(object sender, EventArgs e)
        {
            // Mono raises a newly shown child's Activated before the former child's Deactivate:
            // the names then belong to the active child already.
            if (this.MdiParent != null && this.MdiParent.ActiveMdiChild != null && this.MdiParent.ActiveMdiChild != this)
                return;
            // This is reached when the form has no MDI parent, when the parent reports no active
            // child, or when this form is still the active one.
            this.CmdCenter_unregisterCommands();

        }
        private void CmdCenter_FormClosing(object sender, EventArgs e)
        {
            this.CmdCenter_unregisterCommands();
        }
#endregion

        /// <summary>
        /// The cell tooltip uses this font twice: Popup measures the text with it and Draw paints
        /// with it. Both must use the same font, or the painted text will not fit the measured box.
        /// </summary>
        private Font tooltipFont = new Font("calibri", 16);
        // global param
        private Color _ParamDisableColor = Color.LightGray;
        /// <summary>
        /// This is the text color of enabled check-box and radio entries that are not checked. It
        /// is deliberately not _ParamDisableColor, because that color alone is what marks a
        /// parameter node as disabled.
        /// </summary>
        private Color _ParamUncheckColor = Color.DarkGray;

        // note: the maximum param screen width in case side panel has close
        int _backupWidth = -1; // backup child width
        /// <summary>
        /// The derived form supplies these controls through SetWidget. The base class never creates
        /// them, so they stay null until SetWidget has run, and no handler that touches them may
        /// run before that.
        /// </summary>
        private System.Windows.Forms.Panel _panelLeft;
        private System.Windows.Forms.Panel _panelUp;
        private System.Windows.Forms.Panel _panel_Report;
        private System.Windows.Forms.TabControl _tabControl_GlobalParam;
        private System.Windows.Forms.TabControl _tabControl_Test;
        private System.Windows.Forms.TabPage _tabPage_GlobalParam;
        private System.Windows.Forms.TabPage _tabPage_Report;
        private System.Windows.Forms.TabPage _tabPage_Procedure;
        private System.Windows.Forms.TabPage _tabPage_Pass;
        private System.Windows.Forms.TabPage _tabPage_Diagram;

		/// <summary>
		/// This tree holds one node per global parameter. The node's Tag is the parameter object,
		/// and the rows for a parameter's entries are untagged children.
		/// </summary>
		private System.Windows.Forms.TreeView _treeView_GlobalParam;
        /// <summary>
        /// This tree holds the records and tests of the standard. Each node is classed by its
        /// ImageKey ("Standard", "Category", "Record", "Method"), and its Tag holds the record or
        /// the test.
        /// </summary>
        private System.Windows.Forms.TreeView _treeView_Standard;
        private System.Windows.Forms.Button _button_Hide;
        private System.Windows.Forms.ToolTip _toolTip_Button;
		private System.Windows.Forms.TextBox _textBox_Describe;
        private System.Windows.Forms.TextBox _textBox_Procedure;
        private System.Windows.Forms.TextBox _textBox_Pass;
        private System.Windows.Forms.PictureBox _pictureBox_Diagram;
		// Brush
		private Brush _BackColor = new SolidBrush(Color.LightGray);
		/// <summary>
		/// This brush draws the text of unchecked check-box parameters in
		/// treeView_GlobalParam_DrawNode.
		/// </summary>
		private Brush _DisableColor = new SolidBrush(Color.DarkGray);
		private	Brush _TextColor = new SolidBrush(Color.Black);
        /// <summary>
        /// Parameter values are drawn in two colors. IsAssistantParam decides which: values it
        /// accepts use _AssistColor and all the others use _TRFColor.
        /// </summary>
        private Brush _TRFColor = new SolidBrush(Color.FromArgb(102, 153, 196));
        private Brush _AssistColor = new SolidBrush(Color.MidnightBlue);
        // Table
        protected Color _RowHeaderColor = Color.FromArgb(102, 153, 196);
        /// <summary>
        /// These are the fill and text colors of the column title and column key cells in the
        /// report grids. _RowHeaderColor above fills the row headers, the selection highlight of
        /// both trees and the vertical parameter tab.
        /// </summary>
        private Color _ColHeaderColor = Color.FromArgb(51, 111, 176);
        private Color _ColHeaderTextColor = Color.White;
        private Color _CellColor = Color.FromArgb(209, 227, 241);
        /// <summary>
        /// highlineActiveCell paints the cells in the current run scope with this color, and
        /// unhighlineActiveCell paints them back to _CellColor.
        /// </summary>
        private Color _ActiveColor = Color.FromArgb(255, 192, 192);
        /// <summary>
        /// These buttons are optional and come from SetTableButtons. Any of them may stay null, and
        /// _EnableTableRelated checks each one.
        /// </summary>
        private System.Windows.Forms.Button _button_CleanTable;
        private System.Windows.Forms.Button _button_TableWord;
        private System.Windows.Forms.Button _button_TableExcel;
        /// <summary>
        /// This owner-drawn tooltip is created in the constructor. The text stored for each data
        /// label also serves as the cell's parameter description.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip_TableCell;

        /// <summary>
        /// These are the Windows system-command message and its maximize and restore codes,
        /// compared in WndProc.
        /// </summary>
        private const int WM_SYSCOMMAND = 0x0112;
        private const int SC_MAXIMIZE = 0xF030;
        private const int SC_RESTORE = 0xF120;

        // ref 1.2.7
        private System.Windows.Forms.TreeNode _ActionNode = null;
        /// <summary>
        /// This is the screen point of the last parameter-tree click. The Other value dialog, the
        /// text and table dialogs and the Other context menu all open here.
        /// </summary>
        private Point _ActionOriginPt;

        // ref 1.2.32
        protected const int MAX_COLUMN_NUM = 9;
        /// <summary>
        /// This is the base row height in pixels of the report grids. Normal rows take one less
        /// than this, the column-key rows one less than twice this, and the grid height is a
        /// multiple of it.
        /// </summary>
        private const int TABLE_ROW_HEIGHT = 40;

        // ref 1.2.22
        public assStandard Standard
        {
            get;
            protected set;
        }
        /// <summary>
        /// This scope comes from the last cell click or list click. It decides which cells
        /// highlineActiveCell paints and which axes SolveTestParamStr describes. Edit forces it to
        /// single cell, and other classes read it through RunScope.
        /// </summary>
        private assTest.TEST_SCOPE_E _ActionRunScope;
        /// <summary>
        /// This is the grid label of the last cell click. _updateTest sets it back to null, and the
        /// edit and highlight paths use it before falling back to the list row in _rowIdx.
        /// </summary>
        private Label _ActionLabel = null;
        /// <summary>
        /// This is the screen point where the cell context menu and EditCellDlg open. It is set by
        /// both a grid label click and a list cell click.
        /// </summary>
        private Point _ActionWidgetOriginPt;
        /// <summary>
        /// The first expiry warning sets this flag, and nothing in this class clears it again.
        /// </summary>
        private static bool _hasShowSoonExpired = false;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// This menu is shown for user Other values of a global enum. Its Edit, Move Up, Move Down
        /// and Delete items all act on _ActionNode.
        /// </summary>
        private ContextMenuStrip contextMenuStrip_OtherNode;
        private ToolStripMenuItem toolStripMenuItem_Node_Edit;
        private ToolStripMenuItem toolStripMenuItem_Node_Up;
        private ToolStripMenuItem toolStripMenuItem_Node_Down;
        private ToolStripMenuItem toolStripMenuItem_Node_Delete;
        /// <summary>
        /// This menu is shown for report cells and list rows. The text of Play and MultiEdit, and
        /// whether they are enabled or visible, are set again before each show.
        /// </summary>
        private ContextMenuStrip contextMenuStrip_TableCell;
        private ToolStripMenuItem toolStripMenuItem_Play;
        private ToolStripMenuItem toolStripMenuItem_Edit;
        private ToolStripMenuItem toolStripMenuItem_MultiEdit;
        /// <summary>
        /// Both trees and the test tab control share this image list. The state of a node is stored
        /// as one of the image keys named in InitializeComponent, and the tree code compares those
        /// key strings.
        /// </summary>
        protected ImageList imageList_Node;

        /// <summary>
        /// This constructor skips InitializeComponent and the tooltip setup. The menus, the image
        /// list and toolTip_TableCell therefore stay null when it is used.
        /// </summary>
        protected MDIChild()
        {
        }
        /// <summary>
        /// Builds the designer components and the owner-drawn cell tooltip, and stores the
        /// standard. The trees and the test view are only built later, when the derived form calls
        /// SetWidget with its controls.
        /// </summary>
        protected MDIChild(assStandard standard)
        {
            InitializeComponent();
            this.toolTip_TableCell = new ToolTip()
                                        {
                                            ShowAlways = true
                                        };
            // With OwnerDraw on, the painting goes to toolTip_TableCell_Draw, and the Popup
            // handler sets the size first.
            this.toolTip_TableCell.OwnerDraw = true;
            // The delays are in milliseconds: the tooltip appears after 200 ms on a cell and
            // closes after 10 s.
            this.toolTip_TableCell.InitialDelay = 200;
            this.toolTip_TableCell.AutoPopDelay = 10000;
            this.toolTip_TableCell.Popup += this.toolTip_TableCell_Popup;
            this.toolTip_TableCell.Draw += this.toolTip_TableCell_Draw;

            this.Standard = standard;
        }
        /// <summary>
        /// Stores the derived form's controls, hooks the drawing, click and selection handlers and
        /// the form events, and registers for command-center activation. It then loads the standard
        /// and fills both trees. Call it once, after the controls exist: a second call would attach
        /// every handler again and reload the standard.
        /// </summary>
        protected void SetWidget(System.Windows.Forms.Panel panelLeft,
            System.Windows.Forms.Panel panelUp,
            System.Windows.Forms.Panel panel_Report,
            System.Windows.Forms.TabControl tabControl_GlobalParam,
            System.Windows.Forms.TabControl tabControl_Test,
            System.Windows.Forms.TabPage tabPage_GlobalParam,
            System.Windows.Forms.TabPage tabPage_Report,
            System.Windows.Forms.TabPage tabPage_Procedure,
            System.Windows.Forms.TabPage tabPage_Pass,
            System.Windows.Forms.TabPage tabPage_Diagram,
            System.Windows.Forms.TreeView treeView_GlobalParam,
            System.Windows.Forms.TreeView treeView_Standard,
            System.Windows.Forms.Button button_Hide,
            System.Windows.Forms.ToolTip toolTip_Button,
            System.Windows.Forms.TextBox textBox_Describe,
            System.Windows.Forms.TextBox textBox_Procedure,
            System.Windows.Forms.TextBox textBox_Pass,
            System.Windows.Forms.PictureBox pictureBox_Diagram)
        {
            _panelLeft = panelLeft;
            _panelUp = panelUp;
            _panel_Report = panel_Report;

            _tabControl_GlobalParam = tabControl_GlobalParam;
            // Owner drawing lets tabControl_GlobalParam_DrawItem paint the single parameter tab
            // with its label turned sideways.
            _tabControl_GlobalParam.DrawMode = TabDrawMode.OwnerDrawFixed;
            _tabControl_GlobalParam.DrawItem += this.tabControl_GlobalParam_DrawItem;
            _tabControl_GlobalParam.MouseClick += this.tabControl_GlobalParam_MouseClick;
            _tabControl_Test = tabControl_Test;
            // The test tab control shares the node image list, so its pages can use the same keys.
            _tabControl_Test.ImageList = this.imageList_Node;
            _tabControl_Test.SelectedIndexChanged += this.tabControl_Test_SelectedIndexChanged;

            _tabPage_GlobalParam = tabPage_GlobalParam;
            _tabPage_Report = tabPage_Report;
            _tabPage_Procedure = tabPage_Procedure;
            _tabPage_Pass = tabPage_Pass;
            _tabPage_Diagram = tabPage_Diagram;
            _treeView_GlobalParam = treeView_GlobalParam;
            _treeView_GlobalParam.ImageList = imageList_Node;
            _treeView_GlobalParam.BeforeSelect += this.treeView_GlobalParam_BeforeSelect;
            // The DrawMode of this tree is not set here, only the handler. How the handler is used
            // depends on the mode the derived form gives the tree.
            _treeView_GlobalParam.DrawNode += this.treeView_GlobalParam_DrawNode;
            _treeView_GlobalParam.NodeMouseClick += this.treeView_GlobalParam_NodeMouseClick;
            _treeView_Standard = treeView_Standard;
            _treeView_Standard.ImageList = imageList_Node;
            _treeView_Standard.AfterSelect += this.treeView_Standard_AfterSelect;
            // Only the text is owner-drawn. The TreeView still draws the icons, the expand glyphs
            // and the lines.
            _treeView_Standard.DrawMode = TreeViewDrawMode.OwnerDrawText;
            _treeView_Standard.DrawNode += this.treeView_Standard_DrawNode;
            _button_Hide = button_Hide;
            _button_Hide.Click += this.button_Hide_Click; 
            _toolTip_Button = toolTip_Button; 
            // The button toggles between hiding and showing the parameter panel, and its tooltip
            // names the parameter tab. CMD_MDIChild_button_Hide_Click swaps the text between
            // "Hide" and "Show".
            _toolTip_Button.SetToolTip( _button_Hide, "Hide " + _tabPage_GlobalParam.Text );
			_textBox_Describe = textBox_Describe;
            _textBox_Procedure = textBox_Procedure;
            _textBox_Pass = textBox_Pass;
            _pictureBox_Diagram = pictureBox_Diagram;

            // This handler runs on each activation next to CmdCenter_Activated, which
            // CmdCenter_init below adds.
            this.Activated += this.AssistantChild_Activated;
            this.Load += this.AssistantChild_Load;
            this.ResizeBegin += this.AssistantChild_ResizeBegin;
            this.ResizeEnd += this.AssistantChild_ResizeEnd;
            this.Shown += this.AssistantChild_Shown;
            // The cell tooltip was created in code and not added to components, so the Disposed
            // handler releases it.
            this.Disposed += AssistantChild_Disposed;

            this.CmdCenter_init();

            // Load must come before the two builds, because _updateGlobalParam and _updateStandard
            // read the standard's loaded parameters and records.
            Standard.Load();
            this._updateGlobalParam();
            this._updateStandard();
        }

        /// <summary>
        /// This call is optional. A derived form without these buttons can skip it, and the fields
        /// then stay null.
        /// </summary>
        protected void SetTableButtons(System.Windows.Forms.Button button_CleanTable, 
            System.Windows.Forms.Button button_TableWord,
            System.Windows.Forms.Button button_TableExcel)
        {
            this._button_CleanTable = button_CleanTable;
            this._button_TableWord = button_TableWord;
            this._button_TableExcel = button_TableExcel;
        }
        /// <summary>
        /// Enables or disables whichever of the three table buttons were supplied.
        /// _updateStandardNodeSelected calls it each time with whether a report control was built.
        /// </summary>
        private void _EnableTableRelated(bool OnOff)
        {
            if (this._button_CleanTable != null)
            {
                this._button_CleanTable.Enabled = OnOff;
            }
            if (this._button_TableWord != null)
            {
                this._button_TableWord.Enabled = OnOff;
            }
            if (this._button_TableExcel != null)
            {
                this._button_TableExcel.Enabled = OnOff;
            }
        }

        #region Draw Table Cell Tooltip
        /// <summary>
        /// Paints the cell tooltip in this order: background, border, the optional info icon from
        /// the image list, then the text in tooltipFont.
        /// </summary>
        private void toolTip_TableCell_Draw(object sender, DrawToolTipEventArgs e)
        {
            e.DrawBackground();
            e.DrawBorder();

            Point origin = e.Bounds.Location;
            // The icon is looked up by key. If the list has no "Info" image, the text starts at
            // the corner of the bounds.
            Image infoImage = this.imageList_Node.Images["Info"];
            if (infoImage != null)
            {
                // The icon is inset by (5, 3), and the text starts 2 px after it.
                origin.X += 5;
                origin.Y += 3;

                e.Graphics.DrawImage(infoImage, origin);
                origin.X += infoImage.Width + 2;
                // After the icon is drawn, the text goes back up the 3 px, so its top lines up
                // with the bounds.
                origin.Y -= 3;
            }
            e.Graphics.DrawString(e.ToolTipText, this.tooltipFont, Brushes.Black, origin);
        }

        /// <summary>
        /// Runs before Draw and gives the tooltip a size that fits the owner-drawn content instead
        /// of the default text layout.
        /// </summary>
        private void toolTip_TableCell_Popup(object sender, PopupEventArgs e)
        {
            string toolTipString = this.toolTip_TableCell.GetToolTip(e.AssociatedControl);
            // The size is measured with the same font that Draw uses, and widened by the info
            // icon that Draw puts before the text: its 5 px inset, its width and the 2 px gap.
            e.ToolTipSize = TextRenderer.MeasureText(toolTipString, this.tooltipFont);
            if (this.imageList_Node.Images.ContainsKey("Info"))
            {
                // The list's ImageSize is used instead of the width of the icon itself. ImageList
                // stores every image at ImageSize, so this matches the width Draw adds.
                e.ToolTipSize = new Size(e.ToolTipSize.Width + 5 + this.imageList_Node.ImageSize.Width + 2, e.ToolTipSize.Height);
            }
        }
        #endregion

        #region Global Parameter
        /// <summary>
        /// Fills the tab with the row-header color and draws its label turned 270°. The label is
        /// always the first page's text, whichever tab is being drawn.
        /// </summary>
        private void tabControl_GlobalParam_DrawItem(object sender, DrawItemEventArgs e)
        {
            TabControl control = (TabControl)sender;

            // Set a background
            e.Graphics.FillRectangle(new SolidBrush(this._RowHeaderColor), e.Bounds);

            // Translate so that we can draw vertical text 
            SizeF sizeF = e.Bounds.Size;
            // Moves the origin to the tab centre and rotates by 270°, so the text runs
            // bottom-to-top and is centred in the tab.
            e.Graphics.TranslateTransform(e.Bounds.Left + sizeF.Width / 2, e.Bounds.Top + sizeF.Height / 2);

            // Rotate 90 degrees
            e.Graphics.RotateTransform(270);

            // Measure that string you want to draw 
            SizeF textSize = e.Graphics.MeasureString(control.TabPages[0].Text, e.Font);

            // Draw that string at the appropriate coordinates... 
            e.Graphics.DrawString(control.TabPages[0].Text, e.Font, new SolidBrush(Color.Black), -(textSize.Width / 2), -(textSize.Height / 2));

            // Reset Transform 
            e.Graphics.ResetTransform();
        }
        /// <summary>
        /// While the panel is collapsed, the narrow vertical tab is all that shows. A click inside
        /// the first tab rectangle opens the panel again, and clicks while the panel is open do
        /// nothing.
        /// </summary>
        private void tabControl_GlobalParam_MouseClick(object sender, MouseEventArgs e)
        {
            if (this._backupWidth != -1)
            {
                // While collapsed, clicking the vertical tab header restores the panel.
                if (this._tabControl_GlobalParam.GetTabRect(0).Contains(e.Location))
                {
                    // The call goes through the button handler and not to the CMD_ method, so the
                    // toggle is run and logged as a command.
                    this.button_Hide_Click(null, null);
                }
            }
        }
        /// <summary>
        /// Clears the stored results of the test selected in the standard tree. With no test
        /// selected, or with a multi-test record or category selected, nothing happens.
        /// </summary>
        public void CleanTable()
        {
            assTest test = this._solveFocusTest();
            if (test == null)
            {
                return;
            }

            // Only the focused test's values are cleared. The completeness and report are then
            // refreshed.
            test.CleanReportValue();
            // The completeness of the record node and the root is computed again from the cleared
            // values, and then the report is redrawn with them.
            this._syncFocusCompleteness();
            this._syncReportChanged();
        }
        // 1.3.47 interface for derived class
        protected virtual void afterStandardReload()
        {
        }
        /// <summary>
        /// Resets the standard's global parameters and rebuilds every view from the reloaded data.
        /// The hook for the derived form runs last, so it sees the rebuilt trees.
        /// </summary>
        public void CleanGlobalParameter()
        {
            // Clearing is followed by a reload and a full rebuild of both trees, and the test view
            // is emptied.
            this.Standard.CleanGlobalParameter();
            this.Standard.Reload();
            this._updateGlobalParam();
            this._updateStandard();
            // Passing null empties the report, clears the text pages and forgets the test shown
            // before. The next selection then rebuilds the view in full.
            this._updateTest(null);
            this.afterStandardReload();
        }
        /// <summary>
        /// Clears the result values of this standard and its used reference standards, then
        /// refreshes the tree labels and the report in place, without reloading the standard.
        /// </summary>
        public void CleanUsrData()
        {
            // TRF standards keep their own report values. Only the used reference standards are
            // cleared.
            if (!this.Standard.IsTRF)
            {
                this.Standard.CleanReportValue();
            }
            if ( this.Standard.RefStandard != null )
            {
                // RefStandardUsedArray is read with the same index as RefStandard, so both arrays
                // must have the same length.
                for (int n = 0; n < this.Standard.RefStandard.Length; n++)
                {
                    if (this.Standard.RefStandardUsedArray[n])
                    {
                        this.Standard.RefStandard[n].CleanReportValue();
                    }
                }
            }
            this._syncStandardTreeChanged();
            this._syncReportChanged();
        }
        /// <summary>
        /// Copies the files that sit directly in a standard's user-data folder into a subfolder of
        /// fullPath named after the standard. Subfolders are not copied. Each failure shows a
        /// message box and ends the copy with false, and files copied before the failure stay in
        /// place.
        /// </summary>
        private bool _copyUsrDir( string fullPath, assStandard standard )
        {
			string dirPath = System.IO.Path.Combine(fullPath, standard.GetDirName());
			try
			{
				// CreateDirectory does nothing when the folder already exists, so a repeat export
				// reaches the copy step. There the first file that is already present fails,
				// because the copy does not overwrite.
				System.IO.Directory.CreateDirectory(dirPath);
			}
			catch (Exception e)
			{
				MessageBox.Show( "Create Output Forlder:\n\t" + dirPath + "\nFailed for:\n\t" + e.Message, "Export User Data Failed" );
                return false;
			}
			string usrPath = standard.GetUsrDir();
            string[] usrFiles;
            try
            {
                // GetFiles lists only the top level and returns full paths that begin with
                // usrPath. The Substring below relies on that prefix.
                usrFiles = System.IO.Directory.GetFiles(usrPath);
            }
            catch (Exception e)
            {
                MessageBox.Show("Get User Data File in:\n\t" + usrPath + "\nFailed for:\n\t" + e.Message, "Export User Data Failed");
                return false;
            }
            foreach (string sFile in usrFiles)
			{
				try
				{
					// The path relative to the user folder is taken by stripping the folder prefix
					// and its separator. Export fails on the first file that already exists at the
					// target, while import overwrites.
					System.IO.File.Copy(sFile, System.IO.Path.Combine(dirPath, sFile.Substring(usrPath.Length + 1)));
				}
				catch (Exception e)
				{
					MessageBox.Show( "Copy User Data File:\n\t" + sFile + "\nFailed for:\n\t" + e.Message, "Export User Data Failed" );
                    return false;
				}
			}
            return true;
        }
        /// <summary>
        /// Writes the user data of the main standard and of each used reference standard into
        /// fullPath, one subfolder per standard. It stops at the first failure, and returns true
        /// only when every folder was copied.
        /// </summary>
        public bool ExportUsrData(string fullPath)
        {
            // create if not exist( it wouldn't try to create if the full path exist )
			try
			{
				System.IO.Directory.CreateDirectory(fullPath);
			}
			catch (Exception e)
			{
				MessageBox.Show( "Create Export Forlder:\n\t" + fullPath + "\nFailed for:\n\t" + e.Message, "Export User Data Failed" );
                return false;
			}

            // The names of the exported folders are collected here for the closing message, each
            // on its own tab-indented line.
            string sFolders = "\t";

            // main
			if (!this._copyUsrDir( fullPath, this.Standard ))
			{
				return false;
			}
            sFolders = sFolders + this.Standard.GetDirName();
			// ref 
            if (this.Standard.RefStandard != null)
            {
                for (int n = 0; n < this.Standard.RefStandard.Length; n++)
                {
                    if (this.Standard.RefStandardUsedArray[n])
                    {
                        assStandard refStandard = this.Standard.RefStandard[n];
			            if (!this._copyUsrDir(fullPath, refStandard))
			            {
				            return false;
			            }
                        sFolders += "\n\t" + refStandard.GetDirName();
                    }
                }
            }
            // if replaying, do not show "export succeed" message
            if (!BriteLor.CmdCenter.IsReplay())
            {
                MessageBox.Show("Export user data folder:\n" + sFolders + "\nto:\n\t" + fullPath, "Export User Data Succeed");
            }

            // True here means every folder was copied. During replay no message is shown, but the
            // return value is the same.
            return true;
        }
        /// <summary>
        /// Copies each subfolder of folderPath whose name matches the main standard or a reference
        /// standard into the application's user-data path, overwriting files. It then resets unused
        /// references, rebuilds the parent's tree, reloads this standard and rebuilds all views.
        /// The first error stops the import, and folders copied before it stay.
        /// </summary>
        public bool ImportUsrData(string folderPath) // ref 1.3.42
        {
            string[] subFolders;
            try
            {
                // Only the immediate subfolders are looked at. Loose files in folderPath, and
                // folders nested deeper, are ignored.
                subFolders = System.IO.Directory.GetDirectories(folderPath);
            }
            catch (Exception e)
            {
                MessageBox.Show("Get Directory in:\n\t" + folderPath + "\nFailed for:\n\t" + e.Message, "Import User Data Failed");
                return false;
            }
            // for MAIN standard or REF standard
            string dirNames = "";
            foreach (string sSubPath in subFolders)
            {
                // GetFileName on a directory path returns its last segment, which is the name
                // compared with GetDirName.
                string dirName = System.IO.Path.GetFileName(sSubPath);
                bool isMatched = false;
                // Only subfolders named after the main or a reference standard are imported.
                // Others are ignored.
                if (dirName == this.Standard.GetDirName())
                {
                    isMatched = true;
                }
                else if (this.Standard.RefStandard != null)
                {
                    // Every reference standard is checked here, used or not, so data for an unused
                    // reference is imported too.
                    foreach ( assStandard refStandard in this.Standard.RefStandard )
                    {
                        if (dirName == refStandard.GetDirName())
                        {
                            isMatched = true;
                            break;
                        }
                    }
                }
                // copy
                if (isMatched)
                {
                    // create if not exist standard fold
                    string dirPath = System.IO.Path.Combine(RscManager.Get().UsrPath, dirName);
                    // The target folder is created only when missing. Files already in it that
                    // have no counterpart in the import are left alone.
                    if (!System.IO.Directory.Exists(dirPath))
                    {
			            try
			            {
				            System.IO.Directory.CreateDirectory(dirPath);
			            }
			            catch (Exception e)
			            {
				            MessageBox.Show("Create User Data Forlder:\n\t" + dirPath + "\nFailed for:\n\t" + e.Message, "Import User Data Failed");
                            return false;
			            }
                    }
                    // copy
                    string[] subFiles;
                    try
                    {
                        subFiles = System.IO.Directory.GetFiles(sSubPath);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show("Get User Data File in:\n\t" + sSubPath + "\nFailed for:\n\t" + e.Message, "Import User Data Failed");
                        return false;
                    }
                    foreach (string sFile in subFiles)
                    {
                        try
                        {
                            // The third argument allows overwriting, so an imported file replaces
                            // an existing file with the same name.
                            System.IO.File.Copy(sFile, System.IO.Path.Combine(dirPath, sFile.Substring(sSubPath.Length + 1)), true);
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show("Copy User Data File:\n\t" + sFile + "\nFailed for:\n\t" + e.Message, "Import User Data Failed");
                            return false;
                        }
                    }
                    // collect dir name
                    dirNames += ( "\n\t" + dirName );
                }
            }
            // sync
            this.Standard.ResetUnuseRef();
            ((AssistantMDI)this.ParentForm).RebuildTree();
            // The reload comes after the parent's tree rebuild and before the local trees are
            // rebuilt, so both trees read the imported data.
            this.Standard.Reload();
            this._updateGlobalParam();
            this._updateStandard();
            this._updateTest(null);
            this.afterStandardReload(); // 1.3.47 interface for derived class
            // if replaying, do not show "import succeed" message
            if (!BriteLor.CmdCenter.IsReplay())
            {
                MessageBox.Show("Import user data folder:" + dirNames + "\nfrom:\n\t" + folderPath, "Import User Data Succeed");
            }
            
            return true;
		}
        #endregion

        /// <summary>
        /// Writes the parameter panel width, the collapsed flag and the upper panel height into the
        /// application settings object. This method does not call Save on the settings.
        /// </summary>
        public virtual void SaveSetting()
        {
            // The assignment inside the condition stores the collapsed flag and tests it at the
            // same time. When collapsed, the saved width is the expanded width, not the narrow
            // current width.
            if (Properties.Settings.Default.ChildLeftShrinked = (this._backupWidth > 0))
            {
                Properties.Settings.Default.ChildLeftWidth = this._backupWidth;
            }
            else
            {
                Properties.Settings.Default.ChildLeftWidth = this._panelLeft.Width;
            }
            // The upper panel height is stored whether or not the left panel is collapsed.
            Properties.Settings.Default.ChildUpHeight = this._panelUp.Height;
        }
        // form
        private void AssistantChild_Load(object sender, EventArgs e)
        {
            // Saved layout is restored only for the standard that was last active.
            if (this.Standard.GetDirName() == Properties.Settings.Default.LastActivedStandard)
            {
                // A stored width of zero or less counts as unset, and the designer width stays.
                if (Properties.Settings.Default.ChildLeftWidth > 0)
                {
                    this._panelLeft.Width = Properties.Settings.Default.ChildLeftWidth;
                }
                if (Properties.Settings.Default.ChildUpHeight > 0)
                {
                    this._panelUp.Height = Properties.Settings.Default.ChildUpHeight;
                }
            }
        }
        private void AssistantChild_Shown(object sender, EventArgs e)
        {
            // The collapsed state is restored only for the standard named in LastActivedStandard.
            // This is the same test Load uses for the sizes.
            if (this.Standard.GetDirName() == Properties.Settings.Default.LastActivedStandard)
            {
                if (Properties.Settings.Default.ChildLeftShrinked)
                {
                    // Runs on Shown instead of Load, so the panel width is known before it
                    // collapses.
                    this.CMD_MDIChild_button_Hide_Click();
                }
            }
        }
        /// <summary>
        /// On each activation, tells the parent whether this standard is TRF and reruns the
        /// selection logic. That logic checks the license of the selected test again and updates
        /// the table buttons here and on the parent.
        /// </summary>
        private void AssistantChild_Activated(object sender, EventArgs e)
        {
            ((AssistantMDI)this.ParentForm).EnableTRFRelated(this.Standard.IsTRF);
            this._updateStandardNodeSelected();
        }
        private void AssistantChild_Disposed(object sender, EventArgs e)
        {
            // The tooltip was created with new ToolTip() and not through the components container.
            // Disposing the container does not release it, so it is released here.
            if (this.toolTip_TableCell != null)
            {
                this.toolTip_TableCell.Dispose();
            }
        }
#region MDIChild resize by report table
        // ref 1.2.40
        public void ReprotTableInvisible()
        {
            // Hidden only when a report exists and its tab is in front. Otherwise there is nothing
            // to relayout.
            if (this._panel_Report.Visible && this._panel_Report.Controls.Count > 0
                && this._tabControl_Test != null
                && this._tabControl_Test.SelectedTab == this._tabPage_Report )
            {
                this._panel_Report.Visible = false;
            }
        }
        /// <summary>
        /// Shows the report panel again after a resize or a maximize. It does nothing when the
        /// panel is already visible.
        /// </summary>
        public void ReprotTableVisible()
        {
            if (!this._panel_Report.Visible)
            {
                this._panel_Report.Visible = true;
            }
        }
        /// <summary>
        /// The report panel is hidden for the whole drag. Its grids then lay out once, at the end,
        /// and not on every size step.
        /// </summary>
        private void AssistantChild_ResizeBegin(object sender, EventArgs e)
        {
            this.ReprotTableInvisible();
        }
        private void AssistantChild_ResizeEnd(object sender, EventArgs e)
        {
            this.ReprotTableVisible();
        }
#endregion

        // for maximize or restore by spliter command  
        protected override void WndProc(ref Message m)
        {
            bool bTable = false;
            if (m.Msg == WM_SYSCOMMAND)
            {
                // The low four bits of a WM_SYSCOMMAND wParam are masked off before comparing with
                // SC_ values.
                int cmd = (m.WParam.ToInt32() & 0xfff0);
                // Maximize and restore both hide the report, so the grid is laid out once at the
                // new size.
                if (cmd == SC_MAXIMIZE ||
                    cmd == SC_RESTORE)
                {
                    this.ReprotTableInvisible();
                    bTable = true;
                }
            }
            // The report table stays hidden while the base window handles maximize or restore, and
            // is shown again after.
            base.WndProc(ref m);
            if (bTable)
            {
                this.ReprotTableVisible();
            }
        }

#region Global Param
        private bool _isParamNodeEnable(TreeNode node)
        {
            // Enable state of a parameter node is encoded in its ForeColor alone. Giving a node
            // _ParamDisableColor for any other reason makes it unclickable.
            return (node.ForeColor != this._ParamDisableColor);
        }
        /// <summary>
        /// Sets a parameter node's color to show its enable state. The enabled color depends on the
        /// node's ImageKey, so callers must set the key before they call this, or the node gets
        /// WindowText.
        /// </summary>
        private void _updateParamEnable(TreeNode node, bool enabled)
        {
            if (!enabled)
            {
                node.ForeColor = this._ParamDisableColor;
            }
            else
            {
                // Unchecked, radio-off and add-other nodes keep their own colors when they are
                // enabled.
                if (node.ImageKey == "Unchecked" || node.ImageKey == "RadioOff")
                {
                    node.ForeColor = this._ParamUncheckColor;
                }
                else if (node.ImageKey == "AddOther")
                {
                    node.ForeColor = Color.Blue;
                }
                else
                {
                    node.ForeColor = SystemColors.WindowText;
                }
            }
        }
        /// <summary>
        /// A check-box node keeps its state in three places: the Checked flag, which the caller
        /// sets, the image key and the fore color. This method sets the last two from isChecked.
        /// </summary>
        private void _updateCheckBoxChecked(TreeNode node, bool isChecked)
        {
            node.ImageKey = isChecked ? "Checked" : "Unchecked";
            node.SelectedImageKey = node.ImageKey;
            node.ForeColor = isChecked ? SystemColors.WindowText : this._ParamUncheckColor;
        }
        /// <summary>
        /// Works like the check-box version but uses the radio images. The caller sets Checked on
        /// the node and clears it on the previously selected entry.
        /// </summary>
        private void _updateRadioBtnChecked(TreeNode node, bool isChecked)
        {
            node.ImageKey = isChecked ? "RadioOn" : "RadioOff";
            node.SelectedImageKey = node.ImageKey;
            node.ForeColor = isChecked ? SystemColors.WindowText : this._ParamUncheckColor;
        }
        /// <summary>
        /// Returns the text shown for the selected radio entry: its Key for a normal entry, its
        /// Value for an Other entry that has been filled in, and "?" while the selected Other entry
        /// is still empty.
        /// </summary>
        private string _solveRadioBtnSelectd(assRadioBtnParam radioBtnParam)
        {
            if (radioBtnParam.IsOtherSelected())
            {
                if (radioBtnParam.IsOtherEmpty(radioBtnParam.Select))
                {
                    return "?";
                }
                return radioBtnParam.Btns[radioBtnParam.Select].Value;
            }
            return radioBtnParam.Btns[radioBtnParam.Select].Key;
        }
        /// <summary>
        /// Builds the text of the radio parent node as "Title: selection", with " Postfix" added
        /// when the postfix is not empty.
        /// </summary>
        private string _solveRadioBtnText(assRadioBtnParam radioBtnParam)
        {
            if ( radioBtnParam.Postfix.Length > 0)
            {
                return radioBtnParam.Title + ": " + this._solveRadioBtnSelectd(radioBtnParam) + " " + radioBtnParam.Postfix;
            }
            return radioBtnParam.Title + ": " + this._solveRadioBtnSelectd(radioBtnParam);
        }
        /// <summary>
        /// Joins the keys of the checked enum entries with ", ", then adds the user Other values of
        /// a global enum. With A and C checked and Other value "5" with postfix "V", the result is
        /// "A, C, 5 V".
        /// </summary>
        private string _solveEnumSelectedText(assGlobalEnum globalEnum)
        {
            assEnumerateParam enumParam = globalEnum.GlobalEnum;
            string selectedText = "";
            for (int n = 0; n < enumParam.Enums.Length; n++)
            {
                if (globalEnum.CheckedArray[n])
                {
                    if (selectedText.Length > 0)
                    {
                        selectedText += ", ";
                    }
                    selectedText += enumParam.Enums[n].Key;
                }
            }
            if (enumParam.IsGlobal && globalEnum.OtherList != null)
            {
                foreach (string sValue in globalEnum.OtherList)
                {
                    if (selectedText.Length > 0)
                    {
                        selectedText += ", ";
                    }
                    selectedText += sValue;
                    // Each Other value gets its own postfix right after it, so two values give "5
                    // V, 6 V".
                    if (enumParam.Postfix.Length > 0)
                    {
                        selectedText = selectedText + " " + enumParam.Postfix;
                    }
                }
            }
            return selectedText;
        }
        private string _solveEnumText(assGlobalEnum globalEnum)
        {
            return globalEnum.GlobalEnum.Title + ": " + this._solveEnumSelectedText(globalEnum);
        }
        /// <summary>
        /// Adds the tree nodes for one parameter under Nodes. The layout follows param.Type, and
        /// the method recurses into the children of categories. parentDisable forces the whole
        /// subtree to be disabled, and otherwise each parameter's IsEnabled decides. A parameter
        /// node's Tag holds the parameter, while its entry rows have no Tag, and the click handling
        /// relies on that difference.
        /// </summary>
        private void _createOneGlobalParamNode(System.Windows.Forms.TreeNodeCollection Nodes, assParamBase param, bool parentDisable = false)
        {
            if (param.Type == NODE_TYPE.NODE_CATEGORY)
            {
                assCategory category = (assCategory)param;
                System.Windows.Forms.TreeNode root = null;
                bool enabled;
                // An unnamed category makes no node of its own. Its children hang under the
                // preceding check-box node and follow that box's checked state. An empty
                // collection, or a non-check-box predecessor with the parent enabled, leaves root
                // null here.
                if (category.Name.Length == 0) // 分组节点，自身没有创建节点，其子节点使用了父节点的勾选框
                {
                    if (Nodes[Nodes.Count - 1].Tag != null &&
                        ((assParamBase)Nodes[Nodes.Count - 1].Tag).Type == NODE_TYPE.NODE_CHECK_BOX)
                    {
                        root = Nodes[Nodes.Count - 1];
                    }
                    if (parentDisable)
                    {
                        enabled = false;
                    }
                    else
                    {
                        // The children are enabled exactly when the preceding box shows the
                        // "Checked" image. Unchecking that box therefore disables this unnamed
                        // group.
                        enabled = root.ImageKey == "Checked";
                    }
                }
                else
                {
                    if (parentDisable)
                    {
                        enabled = false;
                    }
                    else
                    {
                        enabled = category.IsEnabled();
                    }
                }
                if (root == null)
                {
                    root = Nodes.Add(category.Name);
                    root.SelectedImageKey = root.ImageKey = "Category";
                    root.Tag = category;
                    this._updateParamEnable(root, enabled);
                }
                foreach (assParamBase childParam in category.Children)
                {
                    // A disabled category passes true down, so every node below it starts
                    // disabled, whatever its own switch says.
                    this._createOneGlobalParamNode(root.Nodes, childParam, !enabled);
                }
            }
            else if (param.Type == NODE_TYPE.NODE_RADIO_BUTTON)
            {
                assGlobalRadioBtn globalRadioBtn = (assGlobalRadioBtn)param;
                assRadioBtnParam radioBtnParam = globalRadioBtn.RadioBtn;
                // The parameter is the parent node, followed by one child per button in Btns
                // order. Each child's Index is therefore its button index, which the click handler
                // compares with Select.
                System.Windows.Forms.TreeNode parentTN = Nodes.Add(this._solveRadioBtnText(radioBtnParam));
                parentTN.Tag = globalRadioBtn;
                parentTN.SelectedImageKey = parentTN.ImageKey = "RadioBtn";
                bool enabled;
                if (parentDisable)
                {
                    enabled = false;
                }
                else
                {
                    enabled = globalRadioBtn.IsEnabled();
                }
                this._updateParamEnable(parentTN, enabled);
                for (int n = 0; n < radioBtnParam.Btns.Length; n++)
                {
                    System.Windows.Forms.TreeNode chkTN = parentTN.Nodes.Add(radioBtnParam.Btns[n].Key);
                    // Only the child whose index equals Select starts checked, and the others
                    // start with the radio-off image.
                    chkTN.Checked = (n == radioBtnParam.Select);
                    this._updateRadioBtnChecked(chkTN, chkTN.Checked);
                    this._updateParamEnable(chkTN, enabled);
                }
            }
            else if (param.Type == NODE_TYPE.NODE_ENUMERATION)
            {
                assGlobalEnum globalEnum = (assGlobalEnum)param;
                assEnumerateParam enumParam = globalEnum.GlobalEnum;

                // INDEX_PRE and REPORT_TABLE enums belong to test tables and are not listed among
                // global parameters.
                if (enumParam.Clothes == assEnumerateParam.EnumClothes_E.ENUM_CLOTH_INDEX_PRE || enumParam.Clothes == assEnumerateParam.EnumClothes_E.ENUM_CLOTH_REPORT_TABLE)
                {
                    return;
                }
                
                System.Windows.Forms.TreeNode parentTN = Nodes.Add(this._solveEnumText(globalEnum));
                parentTN.Tag = globalEnum;
                parentTN.ImageKey = "Enum";
                parentTN.SelectedImageKey = "Enum";
                bool enabled;
                if (parentDisable)
                {
                    enabled = false;
                }
                else
                {
                    enabled = globalEnum.IsEnabled();
                }
                this._updateParamEnable(parentTN, enabled);
                for (int n = 0; n < enumParam.Enums.Length; n++)
                {
                    System.Windows.Forms.TreeNode cbTN;
                    // The first character of the key decides whether the entry is nested under the
                    // previous one ('@'), shown as fixed and disabled ('!'), or becomes a normal
                    // check entry.
                    char c = enumParam.Enums[n].Key[0];
                    // A key starting with '@' is nested under the previous node. A key starting
                    // with '!' is shown disabled. A child of a '!' parent is grayed, while other
                    // parents are expanded. A nested key before any top-level key has no node to
                    // attach to.
                    if ('@' == c) // add to last
                    {
                        TreeNode lastTN = parentTN.Nodes[parentTN.Nodes.Count - 1];
                        cbTN = lastTN.Nodes.Add(enumParam.Enums[n].Key);
                        if (lastTN.Text[0] == '!')
                        {
                            cbTN.ForeColor = Color.DarkGray;
                        }
                        else
                        {
                            lastTN.Expand();
                        }
                    }
                    else // fixed
                    {
                        cbTN = parentTN.Nodes.Add(enumParam.Enums[n].Key);
                        if ('!' == c) // disabled
                        {
                            cbTN.ForeColor = Color.DarkGray;
                        }
                        else // enable
                        {
                            // Only normal fixed entries get a check image and a checked state from
                            // CheckedArray. Nested '@' entries and '!' entries never get a check
                            // image here.
                            cbTN.Checked = globalEnum.CheckedArray[n];
                            this._updateCheckBoxChecked(cbTN, cbTN.Checked);
                        }
                    }
                    // This call comes last for every entry, so the final color of the entry is
                    // decided here.
                    this._updateParamEnable(cbTN, enabled);
                }
                // Only global enums carry user "Other" values. These are followed by the "Add
                // Other..." node, whose position is nCount + nOtherCount.
                if (enumParam.IsGlobal)
                {
                    if (globalEnum.OtherList != null)
                    {
                        foreach (string sValue in globalEnum.OtherList)
                        {
                            string sName = sValue;
                            if (enumParam.Postfix.Length > 0)
                            {
                                sName = sName + " " + enumParam.Postfix;
                            }
                            System.Windows.Forms.TreeNode cbTN = parentTN.Nodes.Add(sName);
                            cbTN.ForeColor = Color.Blue;
                            cbTN.SelectedImageKey = cbTN.ImageKey = "Other";
                            this._updateParamEnable(cbTN, enabled);
                        }
                    }
                    // 准备增加Other
                    System.Windows.Forms.TreeNode cbTNX = parentTN.Nodes.Add("Add Other...");
                    // The "AddOther" image key is what makes _updateParamEnable color this node
                    // blue while it is enabled.
                    cbTNX.ImageKey = cbTNX.SelectedImageKey = "AddOther";
                    this._updateParamEnable(cbTNX, enabled);
                }
            }
            else if (param.Type == NODE_TYPE.NODE_CHECK_BOX)
            {
                assGlobalCheckBox globalCheckBox = (assGlobalCheckBox)param;
                assCheckBoxParam checkBoxParam = globalCheckBox.CheckBox;
                System.Windows.Forms.TreeNode parentTN = Nodes.Add(checkBoxParam.Text);
                parentTN.Tag = globalCheckBox;
                // The node's Checked flag, its image and its color all start from the stored
                // checkbox value.
                parentTN.Checked = checkBoxParam.Checked;
                this._updateCheckBoxChecked(parentTN, checkBoxParam.Checked);
                bool enabled;
                if (parentDisable)
                {
                    enabled = false;
                }
                else
                {
                    enabled = globalCheckBox.IsEnabled();
                }
                this._updateParamEnable(parentTN, enabled);
            }
            else if (param.Type == NODE_TYPE.NODE_TEXT)
            {
                assTextParam textParam = (assTextParam)param;
                // This node text is used when the node is selected, when its text is measured for
                // the selection fill, and by code that reads Text. Unselected enabled text nodes
                // are painted piece by piece from Content in treeView_GlobalParam_DrawNode.
                System.Windows.Forms.TreeNode parentTN = Nodes.Add(textParam.Title + " : " + textParam.GetContentStr());
                parentTN.Tag = textParam;
                parentTN.ImageKey = "TextParam";
                parentTN.SelectedImageKey = "TextParam";
                bool enabled;
                if (parentDisable)
                {
                    enabled = false;
                }
                else
                {
                    enabled = textParam.IsEnabled();
                }
                this._updateParamEnable(parentTN, enabled);
                if (textParam.Variables != null)
                {
                    // A single variable is edited on the node itself; "@" postfixes mark file or
                    // folder values. Multiple variables each get a child node.
                    if (1 == textParam.Variables.Length)
                    {
                        // A single variable with an '@' postfix shows the File icon on the
                        // parameter node itself. Any other single variable keeps the "TextParam"
                        // icon.
                        if (textParam.Postfix.StartsWith("@"))
                        {
                            parentTN.SelectedImageKey = parentTN.ImageKey = "File";
                        }
                    }
                    else
                    {
                        for (int n = 0; n < textParam.Variables.Length; n++)
                        {
                            // Child row n shows variable n, so the row's Index is the variable
                            // index that _EditTextParam reads back.
                            System.Windows.Forms.TreeNode chdTN = parentTN.Nodes.Add(textParam.GetVariableStr(n));
                            if (textParam.Postfix.StartsWith("@"))
                            {
                                chdTN.SelectedImageKey = chdTN.ImageKey = "File";
                            }
                            else
                            {
                                chdTN.SelectedImageKey = chdTN.ImageKey = "Describe";
                            }
                            this._updateParamEnable(chdTN, enabled);
                        }
                    }
                }
            }
            else if (param.Type == NODE_TYPE.NODE_TABLE)
            {
                assTableParam tableParam = (assTableParam)param;
                string szSize;
                int tabDim;

                // A table is shown as tab x row x col when it has a tab dimension, and as row x
                // col otherwise.
                if ( 0 < (tabDim = tableParam.SolveTabDim()) )
                {
                    // For example, 2 tabs of 3 rows and 4 columns give " (2 x 3 x 4)".
                    szSize = " (" + tabDim + " x " + tableParam.SolveRowDim() + " x " + tableParam.SolveColDim() + ")";
                }
                else
                {
                    szSize = " (" + tableParam.SolveRowDim() + " x " + tableParam.SolveColDim() + ")";
                }
                System.Windows.Forms.TreeNode parentTN = Nodes.Add(tableParam.Title + szSize);
                parentTN.Tag = tableParam;
                parentTN.ImageKey = "TableParam";
                parentTN.SelectedImageKey = "TableParam";
                bool enabled;
                if (parentDisable)
                {
                    enabled = false;
                }
                else
                {
                    enabled = tableParam.IsEnabled();
                }
                this._updateParamEnable(parentTN, enabled);
            }
        }
        /// <summary>
        /// Rebuilds the whole parameter tree from the standard's GlobalParams, after pulling the
        /// TRF values into the used reference standards. The old expansion state is lost, and for
        /// TRF standards only the enabled parts are expanded again.
        /// </summary>
        private void _updateGlobalParam()
        {
            if (this.Standard.RefStandard != null)
            {
                for (int n = 0; n < this.Standard.RefStandard.Length; n++)
                {
                    if (this.Standard.RefStandardUsedArray[n])
                    {
                        // Reference standards pull the current TRF global values before the tree
                        // is rebuilt.
                        this.Standard.RefStandard[n].SyncTRFGlobalParam(this.Standard);
                    }
                }
            }
            System.Windows.Forms.TreeView view = this._treeView_GlobalParam;
            // The tree's Tag points at the standard, and each parameter node's Tag points at one
            // of its parameters.
            view.Tag = this.Standard;
            view.Nodes.Clear();
            // Old nodes are gone after Clear, so the stored action node is dropped with them.
            _ActionNode = null;
            if (this.Standard.GlobalParams == null || this.Standard.GlobalParams.Length == 0)
            {
                return;
            }
            foreach (assParamBase gp in this.Standard.GlobalParams)
            {
                this._createOneGlobalParamNode(view.Nodes, gp);
            }
            // For TRF standards, only enabled categories and checked boxes are expanded.
            if (this.Standard.IsTRF)
            {
                // 勾选项如果打开了，后面的参数就显示出来了
                foreach (TreeNode root in this._treeView_GlobalParam.Nodes)
                {
                    this._collapseParamNode(root);
                }
            }
            else
            {
                // Non-TRF standards leave the new nodes collapsed and only turn on the root lines.
                this._treeView_GlobalParam.ShowRootLines = true;
            }
        }
        /// <summary>
        /// Sets the enable state of every descendant of node, depth first. The node itself is left
        /// to the caller.
        /// </summary>
        private void _hierUpdateParamEnable(System.Windows.Forms.TreeNode node, bool enabled)
        {
            foreach (TreeNode childTN in node.Nodes)
            {
                this._updateParamEnable(childTN, enabled);
                if (childTN.Nodes.Count > 0)
                {
                    this._hierUpdateParamEnable(childTN, enabled);
                }
            }
        }
        /// <summary>
        /// Walks the whole parameter tree and checks again every node whose switch names
        /// referedParam. It recurses into the children of tagged nodes only, so untagged entry rows
        /// and the nodes below them are skipped.
        /// </summary>
        private void _hierUpdateParamEnable(System.Windows.Forms.TreeNodeCollection Nodes, assGlobalBase referedParam)
        {
            foreach (TreeNode node in Nodes)
            {
                if (node.Tag != null)
                {
                    assGlobalBase globalParam = (assGlobalBase)node.Tag;
                    // Only parameters whose enable switch names the changed parameter are
                    // re-evaluated. Their subtrees follow the new state.
                    if (globalParam.IsRefering() && globalParam.EnableParam == referedParam.Name) // 开关引用了被操作的开关
                    {
                        bool enabled = globalParam.IsEnabled();
                        // A node whose state already matches keeps its expansion as the user left
                        // it.
                        if (enabled != this._isParamNodeEnable(node))
                        {
                            this._updateParamEnable(node, enabled);
                            this._hierUpdateParamEnable(node, enabled);
                            if (enabled)
                            {
                                this._collapseParamNode(node);
                            }
                            else 
                            {
                                node.Collapse();
                            }
                        }
                    }
                    if (node.Nodes.Count > 0 )
                    {
                        this._hierUpdateParamEnable(node.Nodes, referedParam);
                    }
                }
            }
        }
        /// <summary>
        /// Entry point for derived forms that know a parameter by name. It searches from the roots
        /// of the parameter tree.
        /// </summary>
        protected TreeNode findGlobalParamNode( string nameExp )
        {
            return this._findGlobalParamNode(this._treeView_GlobalParam.Nodes, nameExp);
        }
        private TreeNode _findGlobalParamNode(System.Windows.Forms.TreeNodeCollection Nodes, string nameExp)
        {
            foreach (TreeNode node in Nodes)
            {
                if (node.Tag != null)
                {
                    assGlobalBase globalParam = (assGlobalBase)node.Tag;
                    // Matches the first node whose parameter name occurs anywhere in nameExp,
                    // searching depth first, so shorter names can match early.
                    if (nameExp.Contains( globalParam.Name) )
                    {
                        return node;
                    }
                    else if (node.Nodes.Count > 0 )
                    {
                        TreeNode foundNode;
                        if ( (foundNode = this._findGlobalParamNode(node.Nodes, nameExp)) != null)
                        {
                            return foundNode;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Finds the node whose Tag is this parameter object. _updateReport uses it to jump to an
        /// empty file parameter for editing.
        /// </summary>
        protected TreeNode findGlobalParamNode( assGlobalBase param )
        {
            return this._findGlobalParamNode(this._treeView_GlobalParam.Nodes, param);
        }
        private TreeNode _findGlobalParamNode(System.Windows.Forms.TreeNodeCollection Nodes, assGlobalBase param)
        {
            foreach (TreeNode node in Nodes)
            {
                if (node.Tag != null)
                {
                    if (param == (assGlobalBase)node.Tag)
                    {
                        return node;
                    }
                    else if (node.Nodes.Count > 0 )
                    {
                        TreeNode foundNode;
                        if ( (foundNode = this._findGlobalParamNode(node.Nodes, param)) != null)
                        {
                            return foundNode;
                        }
                    }
                }
            }
            return null;
        }
		private void treeView_GlobalParam_NodeMouseClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
		{
            // Clicks to the left of the node's icon (the expand glyph area) are ignored, so
            // expanding a node does not also toggle it.
            if (e.Location.X < e.Node.Bounds.Left - e.Node.Bounds.Height)
            {
                return;
            }

            // The node is passed as an index path, so the command center can log it and find the
            // same node again on replay.
            int[] indexPath = BriteLor.CmdCenter.SolveHierPathFromTreeNode( e.Node );

            // RunCmd reaches CMD_treeView_GlobalParam_NodeMouseClick through the registered
            // wrapper. The location stays in tree coordinates and is converted to screen
            // coordinates there.
            BriteLor.CmdCenter.RunCmd("CMD_treeView_GlobalParam_NodeMouseClick", new object[] { indexPath, e.Location } );
        }
        /// <summary>
        /// Handles a click in the parameter tree. It finds the parameter the node belongs to and
        /// applies the change to the standard according to the parameter type. It then syncs
        /// dependent switches, the reference standards, the standard tree and the report. A click
        /// that changes nothing returns before any of this sync.
        /// </summary>
        private void CMD_treeView_GlobalParam_NodeMouseClick( int[] indexPath, Point location )
        {
            // list 1.2.7: CMD_treeView_GlobalParam_NodeMouseClick
            TreeNode node = BriteLor.CmdCenter.SolveTreeNodeFromHierPath( _treeView_GlobalParam, indexPath );
            // Disabled nodes ignore clicks.
            if (!this._isParamNodeEnable(node))
			{
				return;
			}
			// 临时保存，供ContextMenu使用
            this._ActionNode = node;
            // Screen coordinates let the dialogs and the Other menu open at the click point.
            this._ActionOriginPt = this._treeView_GlobalParam.PointToScreen(location);
            // 判定勾选项
            assGlobalBase globalParam = null;
            // A tagged node is a parameter itself. An untagged node is an entry row, and its
            // parameter is the Tag of its parent.
            if (this._ActionNode.Tag != null)
            {
                // A click on the parameter node itself acts only for check boxes, single-variable
                // text parameters and tables. For the other types the click only expands the node.
                if (((assParamBase)this._ActionNode.Tag).Type == NODE_TYPE.NODE_CHECK_BOX)
                {
                    globalParam = (assGlobalBase)this._ActionNode.Tag;
                }
                else if (((assParamBase)this._ActionNode.Tag).Type == NODE_TYPE.NODE_TEXT)
                {
                    assTextParam textParam = (assTextParam)this._ActionNode.Tag;
                    if (textParam.Variables != null && 1 == textParam.Variables.Length)
                    {
                        globalParam = textParam;
                    }
                }
                else if (((assParamBase)this._ActionNode.Tag).Type == NODE_TYPE.NODE_TABLE)
                {
                    globalParam = (assGlobalBase)this._ActionNode.Tag;
                }
                // add expend
                if (node.Nodes.Count > 0)
                {
                    if (!node.IsExpanded)
                    {
                        node.Expand();
                    }
                }
            }
            else if (this._ActionNode.Parent.Tag != null && this._ActionNode.Text[0] != '!')
            {
                // An entry whose text starts with '!' is display-only. globalParam stays null, and
                // the click ends below.
                globalParam = (assGlobalBase)this._ActionNode.Parent.Tag;
            }
            if (globalParam == null)
            {
                return;
            }

            assStandard standard = this.Standard;
            bool bTRFParamChanged = false;
            if (NODE_TYPE.NODE_CHECK_BOX == globalParam.Type)
            {
                // The node's check state is flipped first and then written to the standard, so the
                // node and the standard hold the same value.
                this._ActionNode.Checked = !this._ActionNode.Checked;
                this._updateCheckBoxChecked(this._ActionNode, this._ActionNode.Checked);
                assGlobalCheckBox globalCheckBox = (assGlobalCheckBox)globalParam;
                standard.SetGlobalCheckBox(globalCheckBox, this._ActionNode.Checked);
                if (this._ActionNode.Nodes.Count > 0)
                {
                    // The children follow the box: checking enables and expands them, unchecking
                    // disables and collapses them.
                    this._hierUpdateParamEnable(this._ActionNode, this._ActionNode.Checked);
                    if (this._ActionNode.Checked)
                    {
                        this._collapseParamNode(this._ActionNode);
                    }
                    else
                    {
                        this._ActionNode.Collapse();
                    }

                    this._ActionNode.EnsureVisible();
                }
                bTRFParamChanged = true;
            }
            else if (NODE_TYPE.NODE_RADIO_BUTTON == globalParam.Type) // 单选项
            {
                assGlobalRadioBtn globalRadioBtn = (assGlobalRadioBtn)globalParam;
                assRadioBtnParam radioBtnParam = globalRadioBtn.RadioBtn;
                // Clicking the already-selected radio entry only reopens the "Other" editor. The
                // selection does not change.
                if (this._ActionNode.Index == radioBtnParam.Select)
                {
                    if (radioBtnParam.IsOther(this._ActionNode.Index))
                    {
                        this._EditOther();
                    }
                    return;
                }
                System.Windows.Forms.TreeNode parentTN = this._ActionNode.Parent;
                // The radio entry nodes are indexed like Btns, so the node of the old selection is
                // the child at Select.
                System.Windows.Forms.TreeNode preTN = parentTN.Nodes[radioBtnParam.Select];
                preTN.Checked = false;
                this._updateRadioBtnChecked(preTN, false);
                this._ActionNode.Checked = true;
                this._updateRadioBtnChecked(this._ActionNode, true);
                // The standard is updated before the parent text is rebuilt, because the text is
                // read from the new Select.
                standard.SetGlobalRadioBtn(globalRadioBtn, this._ActionNode.Index);
                parentTN.Text = this._solveRadioBtnText(radioBtnParam);
                // Selecting an empty "Other" entry asks for its value at once.
                if (radioBtnParam.IsOtherEmpty(this._ActionNode.Index))
                {
                    this._EditOther();
                }
                bTRFParamChanged = true;
                // no need enable control
            }
            else if (NODE_TYPE.NODE_ENUMERATION == globalParam.Type)
            {
                // An enum node has three kinds of children in order: the Enums entries, then the
                // user Other values, then "Add Other...". Which branch below runs depends on where
                // the clicked entry falls in that order.
                assGlobalEnum globalEnum = (assGlobalEnum)globalParam;
                assEnumerateParam enumParam = globalEnum.GlobalEnum;
                int nCount = enumParam.Enums.Length; // note: 1.3.46 must count children
                int nOtherCount;
                if (enumParam.IsGlobal && globalEnum.OtherList != null )
                {
                    nOtherCount = globalEnum.OtherList.Count;
                }
                else
                {
                    nOtherCount = 0;
                }
                // 落在Enums的范围内的都是勾选项
                int nIndex = this._ActionNode.Index;
                // Enum keys starting with '@' become children of the previous node, so the flat
                // Enums index must add every child of earlier siblings. If sibling 0 has 2
                // children, sibling 1 is Enums index 3.
                for (int n = 0; n < this._ActionNode.Index; n++)
                {
                    nIndex += this._ActionNode.Parent.Nodes[n].Nodes.Count;
                }
                // The Enums entries come first, then the user Other values, then the "Add
                // Other..." node as the last child.
                if (nIndex < nCount)
                {
                    // An entry inside the Enums range toggles like a check box.
                    this._ActionNode.Checked = !this._ActionNode.Checked;
                    this._updateCheckBoxChecked(this._ActionNode, this._ActionNode.Checked);
                    // 尝试update子项
                    standard.SetGlobalEnum(globalEnum, nIndex, this._ActionNode.Checked, true);
                    // 同步子项checked
                    for (int l = 0; l < this._ActionNode.Nodes.Count; l++)
                    {
                        // Nested children take the Enums slots right after their parent, so child
                        // l is at nIndex + l + 1 and takes the parent's new state.
                        standard.SetGlobalEnum(globalEnum, nIndex + l + 1, this._ActionNode.Checked, true);
                    }
                    this._ActionNode.Parent.Text = this._solveEnumText(globalEnum);
                    bTRFParamChanged = true;
                }
                else if ( nIndex == nCount + nOtherCount ) // 落在Other后面的为添加项
                {
                    // _AddOther returns true for OK, even when the entered value is empty and
                    // nothing was stored.
                    if (this._AddOther())
                        bTRFParamChanged = true;
                }
                else // 落在Other的范围内的Other项
                {
                    // Move Up and Move Down are enabled only where a neighbouring Other value
                    // exists.
                    this.toolStripMenuItem_Node_Up.Enabled = nIndex > nCount;
                    this.toolStripMenuItem_Node_Down.Enabled = nIndex < nCount + nOtherCount - 1;
                    // The menu acts through the menu item commands, which read _ActionNode.
                    this.contextMenuStrip_OtherNode.Show(this._ActionOriginPt);
                    // wait result in callback function
                }
            }
            else if (NODE_TYPE.NODE_TEXT == globalParam.Type)
            {
                // True only when a value, empty or not, was stored. A cancelled dialog or rejected
                // input gives false, and the sync is skipped.
                if (this._EditTextParam())
                    bTRFParamChanged = true;
            }
            else if (NODE_TYPE.NODE_TABLE == globalParam.Type)
            {
                if(_EditTableParam())
                    bTRFParamChanged = true;
            }
            // Unchanged edits stop here, so no sync or rebuild happens.
            if (!bTRFParamChanged)
            {
                return;
            }
			// 如果开关变化了，要使开关失效
            if (globalParam.Refered)
            {
                // The dependent nodes are checked again only when other parameters use this one as
                // their switch.
                this._hierUpdateParamEnable(this._treeView_GlobalParam.Nodes, globalParam);
                this._ActionNode.EnsureVisible();
            }
            // 如果是TRF的变量，同步给ATS相同的变量
            if (standard.RefStandard != null)
            {
                for (int n = 0; n < this.Standard.RefStandard.Length; n++)
                {
                    if (this.Standard.RefStandardUsedArray[n])
                    {
                        assGlobalBase outGlobalParam;
                        // The sync result replaces globalParam, so the flags checked below come
                        // from the last used reference standard that holds the parameter.
                        if ( (outGlobalParam = this.Standard.RefStandard[n].SyncOneTRFGlobalParam(globalParam)) != null )
                        {
                            globalParam = outGlobalParam;
                        }
                    }
                }
            }
            // ATS项目可能会影响ATS的项目选择
            if (globalParam.EnableRefered)
            {
                // When EnableRefered is set, the enable states and the completeness in the
                // standard tree are synced again.
                this._syncStandardTreeChanged();
            }
            // Enum changes always rebuild the report, because enums can add or remove tabs and
            // table cells.
            if (globalParam.referedList != null 
                || NODE_TYPE.NODE_ENUMERATION == globalParam.Type)// ATS项目展示可能会影响ATS的Report表格 和 分页控件 ,分页与勾选项也会动态增加（删除）
            {
                this._syncReportChanged();
            }
            // The hook receives the parameter as it stands after the reference sync. It may be a
            // reference standard's copy, not the one that was clicked.
            this.afterParamChanged(globalParam);


        }
        protected virtual void afterParamChanged(assGlobalBase param)
        {
        }
        private void treeView_GlobalParam_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
        }
        /// <summary>
        /// Opens EnumOtherDlg to add a value, when _ActionNode is the "Add Other..." node, or to
        /// edit one, when it is an Other value. It then updates the standard and the node texts.
        /// Returns true on OK, and false on cancel or when there is no action node.
        /// </summary>
        private bool _AddOther()
        {
            if (this._ActionNode == null)
            {
                return false;
            }
            TreeNode parentTN = this._ActionNode.Parent;
            assGlobalEnum globalEnum = (assGlobalEnum)parentTN.Tag;
            assEnumerateParam enumParam = globalEnum.GlobalEnum;
            int nCount = enumParam.Enums.Length; // note: 1.3.46 must count children
            // Nested '@' entries are children of earlier nodes, so they are taken off to count the
            // fixed nodes among the enum node's direct children.
            foreach (TreeNode fixedTN in parentTN.Nodes)
            {
                nCount -= fixedTN.Nodes.Count;
            }
            // With no OtherList yet, the add node comes right after the fixed entries.
            int nOtherCount = globalEnum.OtherList == null ? 0 : globalEnum.OtherList.Count;
            // The "Add Other..." node sits right after all the Other values. Any other index means
            // an existing value is being edited.
            bool isAdd = this._ActionNode.Index == nCount + nOtherCount;
            string originalValue;
            if (!isAdd)
            {
                // get other value
                if ( enumParam.Postfix.Length > 0 )
                {
                    // Removes the " " + postfix that was appended for display. With postfix "V",
                    // "12 V" becomes "12".
                    originalValue = this._ActionNode.Text.Substring(0, this._ActionNode.Text.Length - enumParam.Postfix.Length - 1 );
                }
                else
                {
                    originalValue = this._ActionNode.Text;
                }
            }
            else
            {
                originalValue = null;
            }
            // A null originalValue tells the dialog that the value is new and there is nothing to
            // prefill.
            EnumOtherDlg dlg = new EnumOtherDlg(this._ActionOriginPt, enumParam.Title, enumParam.Postfix, originalValue);
            if (DialogResult.OK == dlg.ShowDialog())
            {
                string sValue = dlg.Value();
                // On OK an empty value changes nothing, but the method still returns true.
                if (sValue.Length > 0)
                {
                    // The Other slot is the node index minus the fixed Enums count. On add, this
                    // equals the current Other count.
                    this.Standard.SetGlobalEnumOther(globalEnum, this._ActionNode.Index - nCount, dlg.Value());
                    if (enumParam.Postfix.Length > 0)
                    {
                        sValue = sValue + " " + enumParam.Postfix;
                    }
                    if (isAdd)
                    {
                        // A new value is inserted before the "Add Other..." node so that the add
                        // node stays last.
                        TreeNode otherTN = parentTN.Nodes.Insert(nCount + nOtherCount, sValue);
                        otherTN.ForeColor = Color.Blue;
                        otherTN.ImageKey = otherTN.SelectedImageKey = "Other";
                    }
                    else if (sValue != this._ActionNode.Text)
                    {
                        this._ActionNode.Text = sValue;
                    }
                    // The parent text is rebuilt from the standard, so the summary shows the new
                    // value in its place.
                    this._ActionNode.Parent.Text = this._solveEnumText(globalEnum);
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Edits the Other text of a radio entry in EnumOtherDlg. It stores the new value in the
        /// standard, then refreshes the entry text from the button's Key and rebuilds the parent's
        /// summary text.
        /// </summary>
        private void _EditOther()
        {
            if (this._ActionNode == null)
            {
                return;
            }
            TreeNode parentTN = this._ActionNode.Parent;
            assGlobalRadioBtn globalRadioBtn = (assGlobalRadioBtn)parentTN.Tag;
            assRadioBtnParam radioBtnParam = globalRadioBtn.RadioBtn;

            // Radio "Other" text has the form "label :value". The dialog gets the label as its
            // caption and the text after " :" as the original value. Text without " :" is left
            // alone.
            int nIndex = this._ActionNode.Text.IndexOf( " :");
            if (nIndex < 0)
                return;
            // The caption has two lines: the radio title, then the entry label taken from before "
            // :".
            string sCaption = radioBtnParam.Title + "\n" + this._ActionNode.Text.Substring(0, nIndex);
            string OriginalValue = this._ActionNode.Text.Substring(nIndex + 2);

            EnumOtherDlg dlg = new EnumOtherDlg(this._ActionOriginPt, sCaption, null, OriginalValue );
            if (DialogResult.OK == dlg.ShowDialog())
            {
                this.Standard.SetGlobalRadioOther(globalRadioBtn, this._ActionNode.Index, dlg.Value());
                // The entry text is refreshed from the button's Key after the value is stored, so
                // the node shows whatever the standard now holds.
                this._ActionNode.Text = radioBtnParam.Btns[this._ActionNode.Index].Key;
                this._ActionNode.Parent.Text = this._solveRadioBtnText(radioBtnParam);
            }
        }
        /// <summary>
        /// Deletes a user Other value or moves it one place, in this order: in the standard, in the
        /// used reference standards, in the tree, then rebuilds the report. With the defaults it
        /// deletes, bDelete false with bUp true moves up, and both false moves down.
        /// </summary>
        private void _modifyOther(bool bDelete = true, bool bUp = true)
        {
            TreeNode node = this._ActionNode;
            TreeNode parentTN = node.Parent;
            assGlobalEnum globalEnum = (assGlobalEnum)parentTN.Tag;
            assEnumerateParam enumParam = globalEnum.GlobalEnum;
            // Other values start after the fixed children: the Enums.Length entries less the nested
            // '@' entries, which are children of earlier nodes. This assumes the clicked node is a
            // direct child of the enum node.
            int nOtherIdx = node.Index - enumParam.Enums.Length;
            // For example, with 5 Enums of which one is nested, the fixed children are 4. A node
            // at index 6 is then Other value 6 - 5 + 1 = 2.
            foreach (TreeNode fixedTN in parentTN.Nodes)
            {
                nOtherIdx += fixedTN.Nodes.Count;
            }
            if (bDelete)
            {
                this.Standard.DelGlobalEnumOther(globalEnum, nOtherIdx);
            }
            else if (bUp)
            {
                this.Standard.SetGlobalEnumOtherUp(globalEnum, nOtherIdx);
            }
            else
            {
                this.Standard.SetGlobalEnumOtherDown(globalEnum, nOtherIdx);
            }
            if (this.Standard.RefStandard != null)
            {
                for (int n = 0; n < this.Standard.RefStandard.Length; n++)
                {
                    if (this.Standard.RefStandardUsedArray[n])
                    {
                        // Each used reference standard gets the new Other list, so its copy of the
                        // enum stays in step.
                        this.Standard.RefStandard[n].SyncOneTRFGlobalParam(globalEnum);
                    }
                }
            }
            if (bDelete)
            {
                this._ActionNode.Remove();
            }
            else
            {
                // Up and down are done by removing the node and reinserting it one position over.
                // The model was already moved above, and the menu item states keep the move inside
                // the Other range.
                int nIndex = parentTN.Nodes.IndexOf(node);
                // The node object is removed and reinserted, so _ActionNode still refers to it at
                // its new place and a second move works.
                parentTN.Nodes.RemoveAt(nIndex);
                if (bUp)
                {
                    parentTN.Nodes.Insert(nIndex - 1, node);
                }
                else
                {
                    parentTN.Nodes.Insert(nIndex + 1, node);
                }
            }
            parentTN.Text = this._solveEnumText(globalEnum);
            this._syncReportChanged();
        }
        /// <summary>
        /// The menu handlers only send the command, and the CMD_ method does the work, so each
        /// action can be logged and replayed.
        /// </summary>
        private void toolStripMenuItem_Node_Edit_Click(object sender, System.EventArgs e)
        {
            BriteLor.CmdCenter.RunCmd("CMD_toolStripMenuItem_Node_Edit_Click");
        }
        private void CMD_toolStripMenuItem_Node_Edit_Click()
        {
            // Edit uses the same dialog as adding, on the Other value that was clicked, because
            // _ActionNode is not the add node.
            this._AddOther();
        }
        private void toolStripMenuItem_Node_Up_Click(object sender, System.EventArgs e)
        {
            BriteLor.CmdCenter.RunCmd("CMD_toolStripMenuItem_Node_Up_Click");
        }
        private void CMD_toolStripMenuItem_Node_Up_Click()
        {
            // bDelete false and bUp left at true select a move up.
            this._modifyOther(false);
        }
        private void toolStripMenuItem_Node_Down_Click(object sender, System.EventArgs e)
        {
            BriteLor.CmdCenter.RunCmd("CMD_toolStripMenuItem_Node_Down_Click");
        }
        private void CMD_toolStripMenuItem_Node_Down_Click()
        {
            this._modifyOther(false, false);
        }
        private void toolStripMenuItem_Node_Delete_Click(object sender, System.EventArgs e)
        {
            BriteLor.CmdCenter.RunCmd("CMD_toolStripMenuItem_Node_Delete_Click");
        }
        private void CMD_toolStripMenuItem_Node_Delete_Click()
        {
            this._modifyOther(true, true);
        }
        /// <summary>
        /// Edits one variable of the text parameter at _ActionNode. The postfix decides the editor:
        /// a folder browser, an RTF file dialog or TextParamDlg. The result is then stored. Returns
        /// true only when a value, possibly empty, was stored.
        /// </summary>
        private bool _EditTextParam()
        {
            if (this._ActionNode == null)
            {
                return false;
            }
            int nVariableIdx;
            assTextParam textParam;
            if (this._ActionNode.Tag != null)
            {
                textParam = (assTextParam)this._ActionNode.Tag;
                // A click on the parameter node edits variable 0. A click on a child row edits the
                // variable with the row's index.
                nVariableIdx = 0;
            }
            else
            {
                textParam = (assTextParam)this._ActionNode.Parent.Tag;
                nVariableIdx = this._ActionNode.Index;
            }
			string sResultValue = null;
            // "@" alone means a folder. "@" with more characters means an RTF file.
            if (textParam.Postfix.StartsWith( "@" ))
            {
                if ( textParam.Postfix.Length > 1 )
			    {
				    OpenFileDialog dlg = new OpenFileDialog();
				    dlg.Title = textParam.Title;
				    string prompt = textParam.Prompts[nVariableIdx];
				    if (prompt != null && prompt.Length > 0)
				    {
					    dlg.Title = dlg.Title + " - " + prompt;
				    }
				    // The file dialog and the folder dialog share the last used folder through
				    // LanguageSet. When it is missing, they start in the current directory.
				    string sPath = LanguageSet.GetTextParamPath();
				    if ( System.IO.Directory.Exists( sPath ) )
				    {
					    dlg.InitialDirectory = sPath;
				    }
				    else
				    {
					    dlg.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
				    }
				    dlg.FileName = "*.rtf";
				    if (dlg.ShowDialog() == DialogResult.OK)
				    {
                        sResultValue = dlg.FileName;
					    // The folder of the chosen file is remembered for the next dialog.
					    LanguageSet.SetTextParamPath( System.IO.Path.GetDirectoryName(dlg.FileName) );
				    }
				    else if (!String.IsNullOrEmpty(textParam.Variables[0]))
				    {
					    // Cancelling while a value is set offers to clear it. The empty string ""
					    // is stored as a real value below, while null means nothing changes.
					    if (DialogResult.Yes == MessageBox.Show( "Reset " + textParam.Title + " to Empty Setting ?", "Action Canceled", MessageBoxButtons.YesNo ))
					    {
                            sResultValue = "";
					    }
				    }	
			    }
			    else
			    {
				    FolderBrowserDialog dlg = new FolderBrowserDialog();
				    dlg.Description = textParam.Title;
				    string prompt = textParam.Prompts[nVariableIdx];
				    if (prompt != null && prompt.Length > 0)
				    {
					    dlg.Description = dlg.Description + " - " + prompt;
				    }
				    string sPath = LanguageSet.GetTextParamPath();
				    if ( System.IO.Directory.Exists( sPath ) )
				    {
					    dlg.SelectedPath = sPath;
				    }
				    else
				    {
					    dlg.SelectedPath = System.IO.Directory.GetCurrentDirectory();
				    }
				    if (dlg.ShowDialog() == DialogResult.OK)
				    {
                        sResultValue = dlg.SelectedPath;
					    LanguageSet.SetTextParamPath( dlg.SelectedPath );
				    }
				    else if (!String.IsNullOrEmpty(textParam.Variables[0]))
				    {
					    if (DialogResult.Yes == MessageBox.Show( "Reset " + textParam.Title + " to Empty Setting ?", "Action Canceled", MessageBoxButtons.YesNo ))
					    {
                            sResultValue = "";
					    }
				    }	
			    }
            }
            else
			{
				// The dialog opens at the click point and shows the variable's current text and
				// its prompt.
				TextParamDlg dlg = new TextParamDlg(this._ActionOriginPt, textParam, textParam.Variables[nVariableIdx], textParam.Prompts[nVariableIdx]);
				if (DialogResult.OK == dlg.ShowDialog())
				{
					sResultValue = dlg.Value();
					// An empty string skips both checks and is stored as it is.
					if (sResultValue.Length > 0)
					{
						int dummyValue;
						// For integer parameters, the input must parse before the range check
						// runs.
						if (textParam.ValueType == API_PARAM_TYPE.PARAM_INT && !Int32.TryParse(sResultValue, out dummyValue))
						{
							MessageBox.Show("The input text can't be solved as integer!", "Input Value Error");
							return false;
						}
						else
						{
							// CheckValueValid does the range check for this variable. The message
							// shows the variable's MIN and MAX.
							if (!textParam.CheckValueValid(nVariableIdx, sResultValue))
							{
								MessageBox.Show("The input value: " + sResultValue + " out of range: " + textParam.MINs[nVariableIdx] + " ~ " + textParam.MAXs[nVariableIdx] + "!", "Input Value Error");
								return false;
							}
						}
					}
				}
			}
            // set new result
            if ( sResultValue != null )
			{
                this.Standard.SetGlobalTextParam(textParam, nVariableIdx, sResultValue);
                // A tagged node is the parameter itself. An untagged node is one variable row
                // under it, so both texts are refreshed.
                if (this._ActionNode.Tag != null)
                {
                    this._ActionNode.Text = textParam.Title + ": " + textParam.GetContentStr();
                }
                else
                {
                    this._ActionNode.Text = textParam.GetVariableStr(nVariableIdx);
                    this._ActionNode.Parent.Text = textParam.Title + ": " + textParam.GetContentStr();
                }
                // no need enable control
                return true;
            }
            // Reached when every dialog was cancelled with nothing to clear.
            return false;
        }

        private bool _EditTableParam()
        {
            if (this._ActionNode == null)
            {
                return false;
            }

            assTableParam tableParam = (assTableParam)this._ActionNode.Tag;
            TableParamDlg dlg = new TableParamDlg(this._ActionOriginPt, tableParam);
            // Returns true whatever the dialog result, so the change handling always runs.
            dlg.ShowDialog();

            return true;
        }
        private void button_Hide_Click(object sender, System.EventArgs e)
        {
            BriteLor.CmdCenter.RunCmd("CMD_MDIChild_button_Hide_Click");
        }
        /// <summary>
        /// Toggles the parameter panel between collapsed and its saved width. The button image and
        /// tooltip switch to match the new state.
        /// </summary>
        private void CMD_MDIChild_button_Hide_Click()
        {
            // The report table is hidden around the width change to avoid relayout while resizing.
            ReprotTableInvisible();
            // A negative _backupWidth means the panel is expanded. While collapsed, the field
            // holds the width to restore, and other code uses "!= -1" or "> 0" as the collapsed
            // test.
            if (this._backupWidth < 0)
            {
                this._backupWidth = this._panelLeft.Width;
                // When collapsed, the panel is just wide enough to keep the hide button visible.
                this._panelLeft.Width = this._button_Hide.Location.X + this._button_Hide.Width;
                // In the collapsed state the image and the tooltip offer to show the panel again.
                this._button_Hide.BackgroundImage = global::UniStdAssist.Properties.Resources.playback_next_icon_48;
                _toolTip_Button.SetToolTip( this._button_Hide, "Show " + this._tabPage_GlobalParam.Text );
            }
            else
            {
                this._panelLeft.Width = this._backupWidth;
                // The width is restored first, then -1 marks the panel as expanded.
                this._backupWidth = -1;
                this._button_Hide.BackgroundImage = global::UniStdAssist.Properties.Resources.playback_prev_icon_48;
                _toolTip_Button.SetToolTip( this._button_Hide, "Hide " + this._tabPage_GlobalParam.Text );
            }
            ReprotTableVisible();
        }
        /// <summary>
        /// Expands every node, then scrolls back to the first root.
        /// </summary>
        protected void button_Expand_Click(object sender, System.EventArgs e)
        {
            this._treeView_GlobalParam.ExpandAll();
            this._treeView_GlobalParam.Nodes[0].EnsureVisible();
        }
        protected void button_Collapse_Click(object sender, System.EventArgs e)
        {
            this._treeView_GlobalParam.CollapseAll();
        }
        /// <summary>
        /// This method only ever expands nodes. A caller that wants the other branches closed
        /// collapses everything first, as button_CollapseParam_Click does.
        /// </summary>
        private void _collapseParamNode(TreeNode node)
        {
            // Recursion goes only through enabled categories and checked boxes, so disabled
            // branches stay collapsed.
            if (node.Nodes.Count > 0 && this._isParamNodeEnable(node) )
            {
                assGlobalBase globalParam = (assGlobalBase)node.Tag;
                if (globalParam.Type == NODE_TYPE.NODE_CATEGORY || 
                    (globalParam.Type == NODE_TYPE.NODE_CHECK_BOX && node.Checked)) 
                {
                    node.Expand();
                    foreach (TreeNode childNode in node.Nodes)
                    {
                        this._collapseParamNode(childNode);
                    }
                }
            }
        }
        protected void button_CollapseParam_Click(object sender, System.EventArgs e)
        {
            this._treeView_GlobalParam.CollapseAll();
            foreach (TreeNode root in this._treeView_GlobalParam.Nodes)
            {
                this._collapseParamNode(root);
            }
            this._treeView_GlobalParam.Nodes[0].EnsureVisible();
        }
        private void _drawParamText(string text, ref Point origin, Graphics graphics, Font font)
        {
            SizeF txtSizeF = graphics.MeasureString(text, font);
            graphics.DrawString(text, font, this._TextColor, origin);
            // Advances the origin by the drawn width, so the next piece draws right after it.
            origin.X += (int)Math.Floor(txtSizeF.Width);
        }
        private void _drawParamTitle(string title, ref Point origin, Graphics graphics, Font font)
        {
            this._drawParamText(title + ": ", ref origin, graphics, font);
        }
        /// <summary>
        /// Draws one variable value, or "?" when it is empty, in the assistant or TRF color. It
        /// then moves origin past the value.
        /// </summary>
        private void _drawTextParamVariable(assTextParam textParam, int nIdx, ref Point origin, Graphics graphics, Font font)
        {
            string var;
            if (textParam.Variables[nIdx] == null || textParam.Variables[nIdx].Length == 0)
            {
                var = "?";
            }
            else
            {
                var = textParam.Variables[nIdx];
            }
            SizeF txtSizeF = graphics.MeasureString(var, font);
            if (this.Standard.IsAssistantParam(textParam))
            {
                graphics.DrawString(var, font, this._AssistColor, origin);
            }
            else
            {
                graphics.DrawString(var, font, this._TRFColor, origin);
            }
            origin.X += (int)Math.Floor(txtSizeF.Width);
        }
        private void _drawTextParamToken(string token, ref Point origin, Graphics graphics, Font font)
        {
            string txt = null;
            if (token[0] == '(')
            {
                int q;
                // A token like "(x)rest" draws only "rest". A token that is only a "(…)" group
                // draws nothing. A '(' with no ')' after position 1 is drawn as is.
                if ( 1 < (q = token.IndexOf(')')))
                {
                    if (q < token.Length - 1)
                    {
                        txt = token.Substring(q + 1);
                    }
                }
                else
                {
                    txt = token;
                }
            }
            else
            {
                txt = token;
            }
            if (txt != null)
            {
                this._drawParamText(txt, ref origin, graphics, font);
            }
        }
        /// <summary>
        /// When WithPostfix allows it, the postfix is drawn right after every variable, in the
        /// normal text color.
        /// </summary>
        private void _drawTextParamPostfix(assTextParam textParam, ref Point origin, Graphics graphics, Font font)
        {
            if (!textParam.WithPostfix())
            {
                return;
            }
            SizeF txtSizeF;
            txtSizeF = graphics.MeasureString(textParam.Postfix, font);
            graphics.DrawString(textParam.Postfix, font, this._TextColor, origin);
            origin.X += (int)Math.Floor(txtSizeF.Width);
        }
        /// <summary>
        /// Owner-draws the parameter nodes in four ways. A selected node is drawn as plain text on
        /// the highlight. Untagged nodes and disabled non-category nodes are left to the TreeView.
        /// Every other node is painted as its title followed by a colored value, chosen by
        /// parameter type.
        /// </summary>
        private void treeView_GlobalParam_DrawNode(object sender, System.Windows.Forms.DrawTreeNodeEventArgs e)
        {
            // Nodes without their own font use the tree's font.
            Font nodeFont = (e.Node.NodeFont == null ) ? ((TreeView)sender).Font : e.Node.NodeFont;
			// Text width
            SizeF szTextSizeF = e.Graphics.MeasureString(e.Node.Text, nodeFont);
            // The highlight covers only the width of the text, not the whole row.
            Rectangle textFillRect = new Rectangle(e.Bounds.Location.X, e.Bounds.Location.Y, (int)szTextSizeF.Width, e.Bounds.Height);
			if ((e.State & TreeNodeStates.Selected) == TreeNodeStates.Selected)
			{
				e.Graphics.FillRectangle(new SolidBrush( this._RowHeaderColor ), textFillRect);
                e.Graphics.DrawString(e.Node.Text, nodeFont, new SolidBrush(Color.Black), e.Bounds.Location);
			}
			else if (e.Node.Tag == null)
			{
                // Entry rows have no Tag, and the TreeView draws them with their own color and
                // image.
                e.DrawDefault = true;
            }
            else if(!this._isParamNodeEnable(e.Node) && (((assGlobalBase)e.Node.Tag).Type != assStd.NODE_TYPE.NODE_CATEGORY))
			{
                e.DrawDefault = true;
            }
            else
            {
                Point LocationPt = e.Bounds.Location;
                // The whole bounds are cleared first, because the pieces are drawn one after
                // another without the default text.
                e.Graphics.FillRectangle(new SolidBrush(((TreeView)sender).BackColor), e.Bounds);
				// 参数只能是assGlobalBase类型---所有参数内部存储的信息量占比最高
                assGlobalBase globalParam = (assGlobalBase)e.Node.Tag;
                switch (globalParam.Type)
                {
					case NODE_TYPE.NODE_ENUMERATION:
                    {
                        assGlobalEnum globalEnum = (assGlobalEnum)globalParam;
                        assEnumerateParam enumParam = globalEnum.GlobalEnum;
                        _drawParamTitle(enumParam.Title, ref LocationPt, e.Graphics, nodeFont);
                        // draw value
                        string selText = _solveEnumSelectedText(globalEnum);
                        if (this.Standard.IsAssistantParam(enumParam))
                        {
                            e.Graphics.DrawString(selText, nodeFont, this._AssistColor, LocationPt);
                        }
                        else
                        {
                            e.Graphics.DrawString(selText, nodeFont, this._TRFColor, LocationPt);
                        }

                    }
                    break;
					case NODE_TYPE.NODE_RADIO_BUTTON:
					{
                        assRadioBtnParam radioBtnParam = ((assGlobalRadioBtn)globalParam).RadioBtn;
                        _drawParamTitle(radioBtnParam.Title, ref LocationPt, e.Graphics, nodeFont);
                        // draw value
                        string selText = _solveRadioBtnSelectd(radioBtnParam);
                        if (this.Standard.IsAssistantParam(radioBtnParam))
                        {
                            e.Graphics.DrawString(selText, nodeFont, this._AssistColor, LocationPt);
                        }
                        else
                        {
                            e.Graphics.DrawString(selText, nodeFont, this._TRFColor, LocationPt);
                        }
                        // draw Postfix in gray
                        if (radioBtnParam.Postfix.Length > 0)
                        {
                            // The value is measured again so the postfix starts right after it.
                            szTextSizeF = e.Graphics.MeasureString(selText, nodeFont);
                            LocationPt.X += (int)Math.Floor(szTextSizeF.Width);
                            e.Graphics.DrawString(" " + radioBtnParam.Postfix, nodeFont, this._TextColor, LocationPt);
                        }
                    }
                    break;
					case NODE_TYPE.NODE_CHECK_BOX:
                    {
                        assCheckBoxParam checkBoxParam = ((assGlobalCheckBox)globalParam).CheckBox;
						// draw value
                        Brush foreColorBrush;
                        // The check state is read from the image key, which _updateCheckBoxChecked
                        // keeps in step with Checked.
                        if (e.Node.ImageKey == "Checked")
                        {
                            if (this.Standard.IsAssistantParam(checkBoxParam))
                            {
                                foreColorBrush = this._AssistColor;
                            }
                            else
                            {
                                foreColorBrush = this._TRFColor;
                            }
                        }
                        else
                        {
                            foreColorBrush = this._DisableColor;
                        }
						e.Graphics.DrawString(checkBoxParam.Text, nodeFont, foreColorBrush, LocationPt);
                    }
                    break;
                    case NODE_TYPE.NODE_TEXT:
                    {
                        assTextParam textParam = (assTextParam)globalParam;
                        _drawParamTitle(textParam.Title, ref LocationPt, e.Graphics, nodeFont);
                        // draw content
                        string[] Tokens = textParam.Content.Split( new string[] { "%s" }, StringSplitOptions.RemoveEmptyEntries );
                        // n counts the variables drawn so far. Content is split on "%s", and each
                        // token is followed by the next variable, so "A %s B %s" draws A, variable
                        // 0, B, variable 1.
                        int n = 0;
                        // When Content starts with "%s", the split has no leading piece because of
                        // RemoveEmptyEntries, so the first variable is drawn before any token.
                        if (textParam.Content.StartsWith("%s") && textParam.Variables != null)
                        {
                            _drawTextParamVariable(textParam, n, ref LocationPt, e.Graphics, nodeFont);
                            _drawTextParamPostfix(textParam, ref LocationPt, e.Graphics, nodeFont);
                            n++;
                        }
                        for (int q = 0; q < Tokens.Length; q++)
                        {
                            _drawTextParamToken(Tokens[q], ref LocationPt, e.Graphics, nodeFont);
                            if (textParam.Variables != null && n < textParam.Variables.Length)
                            {
                                _drawTextParamVariable(textParam, n++, ref LocationPt, e.Graphics, nodeFont);
                                _drawTextParamPostfix(textParam, ref LocationPt, e.Graphics, nodeFont);
                            }
                        }


                    }
                    break;
					case NODE_TYPE.NODE_ROUTINE:
					{
					    e.DrawDefault = true;
					}
					break;
					case NODE_TYPE.NODE_COUNT_DOWN:
					{
					    e.DrawDefault = true;
					}
					break;
                    case NODE_TYPE.NODE_CATEGORY: // 分组结点
                    {
                        assCategory category = (assCategory)globalParam;
						Brush foreColorBrush;
						if (this._isParamNodeEnable(e.Node))
						{
							foreColorBrush = this._TextColor;
						}
						else
						{
							foreColorBrush = this._DisableColor;
						}
						// Category names are drawn in bold. The temporary bold font is released
						// after drawing.
						using (Font boldFont = new Font(nodeFont, FontStyle.Bold))
						{
							e.Graphics.DrawString(e.Node.Text, boldFont, foreColorBrush, LocationPt );
						}
                    }
                    break;
					default:
						e.DrawDefault = true; 
						break;
				}
            }
        }

#endregion


#region Standard
        /// <summary>
        /// Enable state is kept only as the node's ForeColor. Any other code that sets DarkGray
        /// also marks the node as disabled.
        /// </summary>
        private bool _isNodeEnable(TreeNode node)
        {
            return node.ForeColor != Color.DarkGray;
        }
        /// <summary>
        /// Enabling resets the color to WindowText and drops any completeness color. That is why
        /// the sync code applies completeness again afterwards.
        /// </summary>
        private void _updateNodeEnable(TreeNode node, bool enabled)
        {
            if (enabled)
            {
                node.ForeColor = SystemColors.WindowText;
            }
            else
            {
                node.ForeColor = Color.DarkGray;
            }
        }
        // 1.3.55 update this function for Category node EnableParam
        private void _updateStandard()
        {
			// Rebuilds the standard tree from Records in order. A record without tests becomes a
			// category node, and the records after it nest under it. Every other record becomes a
			// record node with completeness text, plus one child per test when it has more than
			// one test. The root shows the average completeness at the end.
			this._treeView_Standard.Nodes.Clear();
			// Root 节点
            System.Windows.Forms.TreeNode standardTN = this._treeView_Standard.Nodes.Add(this.Standard.GetFullName());
            standardTN.ImageKey = standardTN.SelectedImageKey = "Standard";
			// 计算完成百分比
			int countRecord = 0;
			int accuRecord = 0;
            int countStatus = 0;
            // 插入Record节点
            TreeNode[] ancestorChain = new TreeNode[10];
            // Parallel arrays of the open category levels: the node at each level and its index
            // string. Level 0 is the root and has no index.
            string[] ancestorIndex = new string[10] { null, null, null, null, null, null, null, null, null, null };
            int lastLevel = 0;
            ancestorChain[0] = standardTN;
            foreach (assRecord record in this.Standard.Records)
            {
                assRecord ref_record = record;
                // Walks up the ancestor chain until an ancestor's index is contained in this
                // record's index. The record is nested under the deepest category that matches.
                // The chain holds 10 levels, so deeper nesting would overflow it.
                while (lastLevel > 0) // get ref parent
                {
                    // Nesting is decided by substring match. Index "4.2.1" goes under the nearest
                    // open category whose index it contains, such as "4.2" or "4".
                    if (ref_record.Index.Contains(ancestorIndex[lastLevel])) // index has the boss
                    {
                        break;
                    }
                    lastLevel--;
                }
                if (ref_record.Tests == null || ref_record.Tests.Length == 0)
                {
                    TreeNode categoryTN = ancestorChain[lastLevel].Nodes.Add(ref_record.Index + " - " + ref_record.Name);
                    // A category under a disabled category is disabled too, even before its own
                    // switch is checked.
                    if (!this._isNodeEnable(ancestorChain[lastLevel]))
                    {
                        this._updateNodeEnable(categoryTN, false);
                    }
                    categoryTN.ImageKey = categoryTN.SelectedImageKey = "Category";
                    categoryTN.Tag = ref_record;
                    // TRF global param enable
                    if (ref_record.EnableParam != null && ref_record.EnableParam.Length > 0 &&
                        !this.Standard.CheckGlobalEnable(ref_record.EnableParam, ref_record.EnableParamIdx, ref_record.EnableOp))
                    {
                        this._updateNodeEnable(categoryTN, false);
                    }
                    // The new category becomes the deepest open level for the records that follow.
                    ancestorChain[++lastLevel] = categoryTN;
                    ancestorIndex[lastLevel] = ref_record.Index;
                }
                else
                {
                    // prerare: check completeness, and draw number show later
                    assRecord refRecord = null;
                    // A test whose report has no row or column and whose description is still the
                    // placeholder takes its completeness from the first used reference standard
                    // that has a record with the same index.
                    if(this.Standard.RefStandard != null && 
                        ref_record.Tests[0].Report.RowIdx == -1 &&
                        ref_record.Tests[0].Report.ColIdx == -1 &&
                        ref_record.Tests[0].Descript == "Descprition" )
                    {
                        for (int n = 0; n < this.Standard.RefStandard.Length; n++)
                        {
                            if (!this.Standard.RefStandardUsedArray[n])
                            {
                                continue;
                            }
                            foreach (assRecord refStdRecord in this.Standard.RefStandard[n].Records)
                            {
                                if (refStdRecord.Index == ref_record.Index)
                                {
                                    refRecord = refStdRecord;
                                    break;
                                }
                            }
                            if (refRecord != null)
                            {
                                break;
                            }
                        }
                    }

                    // isCompleted and isPass decide the blue or red color below. They stay false
                    // when the percent is 99 or less.
                    bool isCompleted = false;
                    bool isPass = false;
                    // A negative percent means the record has no countable results. It adds
                    // nothing to the totals and shows no suffix.
                    int percent = refRecord != null ? refRecord.CompletePercent() : ref_record.CompletePercent();
                    string sPath = ref_record.Name;
                    if (percent >= 0)
                    {
                        countRecord++;
                        // Only records with a percent of zero or more add to the total and the
                        // count used for the root average.
                        accuRecord += percent;
                        // Above 98 counts toward the "done" figure shown on the root node. Only
                        // above 99 is the record treated as complete with a pass or fail.
                        if (percent > 98)
                        {
                            countStatus++;
                        }
                        if (percent > 99)
                        {
                            isCompleted = true;
                            isPass = refRecord != null ? refRecord.IsPass() : ref_record.IsPass();
                            sPath = sPath + "...(" + percent.ToString() + "% - " + ( isPass ? "Pass)" : "Failed)");
                        }
                        else
                        {
                            sPath = sPath + "...(" + percent.ToString() + "%)";
                        }
                    }
                    // Add Record node
                    TreeNode recordTN = ancestorChain[lastLevel].Nodes.Add(ref_record.Index + " - " + sPath);
                    if (!this._isNodeEnable(ancestorChain[lastLevel]))
                    {
                        this._updateNodeEnable(recordTN, false);
                    }
                    recordTN.ImageKey = recordTN.SelectedImageKey = "Record";
                    if (isCompleted)
                    {
                        // A completed record is blue on pass and red on fail. A disable check
                        // after this still turns it gray.
                        recordTN.ForeColor = isPass ? Color.Blue : Color.Red;
                    }
                    // TRF global param enable
                    if (ref_record.EnableParam != null && ref_record.EnableParam.Length > 0 &&
                        !this.Standard.CheckGlobalEnable(ref_record.EnableParam, ref_record.EnableParamIdx, ref_record.EnableOp) )
                    {
                        this._updateNodeEnable(recordTN, false);
                    }
                    // 添加Tests节点
                    if (refRecord != null)
                    {
                        // From here on, the reference record supplies the tests, so its pass state
                        // is shown.
                        ref_record = refRecord; // note: 1.3.46 sync test pass from ids or ads
                    }
                    // A record with a single test gets no child node. The test object goes
                    // straight into the record node's Tag, and the lookups check for both cases.
                    if (ref_record.Tests.Length == 1) // !!! Unit (B222, B223, B241) only has one test, no test node
                    {
                        recordTN.Tag = ref_record.Tests[0];
                    }
                    else
                    {
                        recordTN.Tag = ref_record;
                        foreach (assTest test in ref_record.Tests)
                        {
                            // Each test gets a "Method" child tagged with the test. Its own switch
                            // may disable it, whatever the record's state.
                            TreeNode methodTN = recordTN.Nodes.Add(test.Name);
                            methodTN.ImageKey = methodTN.SelectedImageKey = "Method";
                            if (test.EnableParam != null && test.EnableParam.Length > 0 &&
                                !this.Standard.CheckGlobalEnable(test.EnableParam, test.EnableParamIdx, test.EnableOp))
                            {
                                this._updateNodeEnable(methodTN, false);
                            }
                            methodTN.Tag = test;
                        }
                    }
                }
            }
            // 添加Root完成
            if (countRecord > 0)
            {
                // Integer average of the record percentages. For example, 250 over 3 records gives
                // 83.
                int percent = accuRecord / countRecord;
                // The root text gets "...(average%  done/total)", where done counts the records
                // above 98 percent.
                standardTN.Text = standardTN.Text + "...(" + percent.ToString() + "%  " + countStatus.ToString() + "/" + countRecord.ToString() + ")";
            }
            standardTN.ExpandAll();
            // Everything is expanded first, then disabled categories and records are collapsed
            // again.
            iCollapeStandardNode(standardTN);
        }
        /// <summary>
        /// Walks the fully expanded tree and collapses disabled categories and disabled multi-test
        /// records. The search goes only into enabled categories.
        /// </summary>
        private void iCollapeStandardNode(TreeNode root)
        {
            foreach (TreeNode node in root.Nodes)
            {
                // Nodes are classified by ImageKey, so these key strings must match the ones set
                // in _updateStandard.
                if (node.ImageKey == "Category")
                {
                    if (!this._isNodeEnable(node))
                    {
                        node.Collapse();
                    }
                    else
                    {
                        this.iCollapeStandardNode(node);
                    }
                }
                else if (node.ImageKey == "Record" && node.Nodes.Count > 0 && !this._isNodeEnable(node))
                {
                    node.Collapse();
                }
            }
        }
        /// <summary>
        /// The selection is applied first and then logged. On replay, the EVT_ method sets
        /// SelectedNode, which raises AfterSelect again.
        /// </summary>
        private void treeView_Standard_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            this._updateStandardNodeSelected();
            // record command
            int[] indexPath = BriteLor.CmdCenter.SolveHierPathFromTreeNode( ((TreeView)sender).SelectedNode );
            BriteLor.CmdCenter.LogEvt( "EVT_treeView_Standard_AfterSelect", new object[]{ indexPath } );
        }
        private void EVT_treeView_Standard_AfterSelect( int[] indexPath )
        {
            TreeNode node = BriteLor.CmdCenter.SolveTreeNodeFromHierPath( this._treeView_Standard, indexPath );
            this._treeView_Standard.SelectedNode = node;
        }
        /// <summary>
        /// Returns the test behind the selected node, which is a Method node or the record node of
        /// a single-test record. No selection, an untagged node or a node tagged with a record
        /// gives null.
        /// </summary>
        protected assTest _solveFocusTest()
        {
			TreeNode node = this._treeView_Standard.SelectedNode;
			if (node == null)
			{
				return null;
			}
            // A record node or an untagged node has no single test to focus.
            if (node.Tag == null || ((assNodeBase)node.Tag).Type == NODE_TYPE.NODE_RECORD)
			{
				return null;
			}
			return (assTest)node.Tag;
		}
		protected assRecord _solveFocusRecord()
		{
			TreeNode node = this._treeView_Standard.SelectedNode;
			if (node == null)
			{
				return null;
			}
			assRecord record = null;
			// Record nodes may hold a test (single-test record) or a record in their Tag, so both
			// are resolved to the record.
			if (node.ImageKey == "Record" && node.Tag != null)
			{
                if (((assNodeBase)node.Tag).Type == NODE_TYPE.NODE_TEST)
				{
                    record = ((assTest)node.Tag).Record();
				}
                else
                {
                    record = (assRecord)node.Tag;
                }
			}
            else if (node.ImageKey == "Method" && node.Tag != null)
            {
                record = ((assTest)node.Tag).Record();
            }
            return record;
		}
        /// <summary>
        /// Returns the record node for the selection: the node itself when it is a record, or the
        /// parent of a Method node. Any other selection gives null.
        /// </summary>
        private TreeNode _solveFocusRecordTN()
        {
            TreeNode recordTN = null;
			TreeNode selTN = this._treeView_Standard.SelectedNode;
			if (selTN != null)
			{
                if (selTN.ImageKey == "Record")
                {
                    recordTN = selTN;
                }
                else if (selTN.ImageKey == "Method")
                {
                    recordTN = selTN.Parent;
                }
            }
            return recordTN;
        }
        // for updating standard TreeView enable state
        private assRecord _solveFocusRecordTRF()
        {
            if (!this.Standard.IsTRF)
            {
                return null;
            }
            assRecord record = this._solveFocusRecord();
            if (record == null) // for not affecting ATS
            {
                return null;
            }
            // A record from a reference standard is mapped to the TRF record with the same index.
            if (record.Standard() == this.Standard)
            {
                return record;
            }
            // 同步到TRF
            return this.Standard.SolveRecord(record.Index);
        }
		/// <summary>
		/// Checks the license for the selected test, shows the test, and enables or disables the
		/// table buttons here and on the parent. It then either starts a license checkout or shows
		/// a one-time expiry warning. An unlicensed test is shown empty, and its dialog opens
		/// afterwards.
		/// </summary>
		private void _updateStandardNodeSelected()
		{
			// get sel record
			assTest test = this._solveFocusTest();
            bool bNeedLicense = false;
            string failedReason = null;
            // -1 means no day count is known. Only the TRF license checkout above can change it.
            int remainDay = -1;
			if (test != null)
			{
                if (this.Standard.IsTRF)
                {
                    // TRF standards first try the TRF license. If that fails, a test from the main
                    // standard needs a license, and a test from a reference standard is checked
                    // with its own license.
                    if ( !this.Standard.CheckoutTRFLicense(out failedReason, out remainDay ) &&
                         ( test.Standard() == this.Standard || !test.CheckoutLicense(out failedReason) ) )
                    {
                        bNeedLicense = true;
                    }
                }
                else
                {
                    if (!test.CheckoutLicense(out failedReason))
                    {
                        bNeedLicense = true;
                    }
                }
                if (bNeedLicense)
                {
                    // An unlicensed test is shown as empty.
                    test = null;
                }
			}
			this._updateTest(test);
            // Table buttons follow whether a report control was built.
            bool bTestExist = this._panel_Report.Controls.Count != 0;
            this._EnableTableRelated(bTestExist);
            ((AssistantMDI)this.ParentForm).EnableTableRelated(bTestExist);

            // Which dialog opens depends on whether the standard has an SDK object. With one, the
            // device must be connected first.
            if (bNeedLicense)
            {
                if (this.Standard.SDK != null) // BPA
                {
                    if (!this.Standard.SDK.IsConnected)
                    {
                        MessageBox.Show("Please connect " + this.Standard.SDK.Name + " to checkout license!", "Device Not Connected");
                        return ;
                    }
                    // Devices whose name contains "SECG5" are told they have no assistant license
                    // instead of being shown the checkout dialog.
                    if (this.Standard.SDK.Name.Contains("SECG5"))
                    {
                        MessageBox.Show("This " + this.Standard.SDK.Name + " device has no " + this.Standard.Name + "assistant license!", "Device without Assistant License");
                        return ;
                    }
                    // checkout the license
                    AssistantLicenseDlg dlg = new AssistantLicenseDlg(this.Standard);
                    dlg.ShowDialog();
                }
                else
                {
                    // show reaseon if any
                    if (!String.IsNullOrEmpty(failedReason))
                    {
                        MessageBox.Show(failedReason, "Checkout License Failed");
                    }
                    // checkout the license
                    TRFLicenseDlg dlg = new TRFLicenseDlg(this.Standard); // ref to 1.2.36
                    dlg.ShowDialog();
                }
            }
			else if (this.Standard.SDK == null && 
                     !BriteLor.CmdCenter.IsReplay() && 
                     !MDIChild._hasShowSoonExpired )
			{
                // Resets failedReason, so a reason left from the license checks is not shown as an
                // expiry warning.
                failedReason = null;
                // Warnings appear only on exactly 3, 7, 14 or 30 remaining days. The static flag
                // limits this to once per process across all children, and no warning appears
                // during replay.
                if (remainDay == 3)
                {
                    failedReason = "License will be expired in three days.";
                }
				else if (remainDay == 7)
                {
                    failedReason = "License will be expired in one week.";
                }
                else if (remainDay == 14)
                {
                    failedReason = "License will be expired in two weeks.";
                }
                else if (remainDay == 30)
                {
                    failedReason = "License will be expired in one month.";
                }
                if (failedReason != null)
                {
					MessageBox.Show(failedReason, "License Expired Soon");
                    MDIChild._hasShowSoonExpired = true;
				}
			}
		}
        /// <summary>
        /// Rewrites the root text from the standard's own completeness count. A negative percent
        /// leaves just the full name.
        /// </summary>
        private void _updateRootCompleteness()
        {
            int countRecord;
            int countPassed;
            int percent = this.Standard.CompletePercent(out countRecord, out countPassed);
            if (percent >= 0)
            {
                this._treeView_Standard.Nodes[0].Text = this.Standard.GetFullName() + "...(" + percent.ToString() + "%  " + countPassed.ToString() + "/" + countRecord.ToString() + ")";
            }
            else
            {
                this._treeView_Standard.Nodes[0].Text = this.Standard.GetFullName();
            }
        }
        /// <summary>
        /// Rewrites the completeness suffix of a record node. A record with a negative percent
        /// keeps its current text and color.
        /// </summary>
        private void _updateRecordCompleteness(TreeNode recordTN, assRecord record)
        {
            int percent = record.CompletePercent();
			if ( percent < 0 ) 
			{
				return;
			}
            bool isCompleted = false;
            bool isPass = false;
			if ( percent > 99 )
			{
				isCompleted = true;
				isPass = record.IsPass();
                recordTN.Text = record.Index + " - " + record.Name + "...(" + percent.ToString() + "% - " + ( isPass ? "Pass)" : "Failed)");
			}
			else
			{
                recordTN.Text = record.Index + " - " + record.Name + "...(" + percent.ToString() + "%)";
			}
			// A disabled record stays gray: only an enabled record is coloured by its completeness.
			if (!this._isNodeEnable(recordTN))
			{
				return;
			}
			if (isCompleted)
			{
				recordTN.ForeColor = isPass ? Color.Blue : Color.Red;
			}
			else
			{
				recordTN.ForeColor = SystemColors.ControlText;
			}
		}
        /// <summary>
        /// Applies enable state and completeness again to a node and all its descendants after a
        /// parameter change, without rebuilding the tree. Records and tests are checked against
        /// their own switches, and the node text is reset to GetFullName before the completeness
        /// suffix is added again.
        /// </summary>
        private void _syncOneStandardTN(TreeNode TN)
        {
            if (TN.Tag != null)
            {
                // A node under a category takes the category's enable state before its own check.
                bool bCategory = (TN.Parent.ImageKey == "Category");
                if (bCategory) // note: 1.3.46 bug fixed, need sync category enable
                {
                    this._updateNodeEnable(TN, this._isNodeEnable(TN.Parent));
                }
                assNodeBase node = (assNodeBase)TN.Tag;
                if (node.Type == NODE_TYPE.NODE_RECORD) // record not for method
                {
                    assRecord record = (assRecord)node;
                    // Children of a disabled category stay disabled, whatever their own parameter
                    // says.
                    if (!bCategory || this._isNodeEnable(TN))
                    {
                        if (record.EnableParam != null && record.EnableParam.Length > 0)
                        {
                            if (record.Standard().CheckGlobalEnable(record.EnableParam, record.EnableParamIdx, record.EnableOp))
                            {
                                if (!this._isNodeEnable(TN))
                                {
                                    // The text is reset to the full name, and
                                    // _updateRecordCompleteness below adds the percentage again.
                                    TN.Text = record.GetFullName();
                                    this._updateNodeEnable(TN, true);
                                }
                            }
                            else
                            {
                                if (this._isNodeEnable(TN))
                                {
                                    TN.Text = record.GetFullName();
                                    this._updateNodeEnable(TN, false);
                                }
                            }
                        }
                    }
                    this._updateRecordCompleteness(TN, record); // color enabled record
                }
                else if(node.Type == NODE_TYPE.NODE_TEST) // test only for method
                {
                    assTest test = (assTest)node;
                    // A Method node holds a test, and its own switch is checked when it has one.
                    if ((!bCategory || this._isNodeEnable(TN)) &&
                        test.EnableParam != null && test.EnableParam.Length > 0)
                    {
                        if (test.Standard().CheckGlobalEnable(test.EnableParam, test.EnableParamIdx, test.EnableOp))
                        {
                            if (!this._isNodeEnable(TN) )
                            {
                                this._updateNodeEnable(TN, true);
                            }
                        }
                        else
                        {
                            if (this._isNodeEnable(TN))
                            {
                                this._updateNodeEnable(TN, false);
                            }
                        }
                    }
                    else if (TN.ImageKey == "Record")
                    {
                        // A single-test record node holds the test, so the record's switch and
                        // completeness are reached through test.Record().
                        assRecord record = test.Record();
                        if (!bCategory || this._isNodeEnable(TN))
                        {
                            if (record.EnableParam != null && record.EnableParam.Length > 0)
                            {
                                if (record.Standard().CheckGlobalEnable(record.EnableParam, record.EnableParamIdx, record.EnableOp))
                                {
                                    if (!this._isNodeEnable(TN))
                                    {
                                        TN.Text = record.GetFullName();
                                        this._updateNodeEnable(TN, true);
                                    }
                                }
                                else
                                {
                                    if (this._isNodeEnable(TN))
                                    {
                                        TN.Text = record.GetFullName();
                                        this._updateNodeEnable(TN, false);
                                    }
                                }
                            }
                        }
                        this._updateRecordCompleteness(TN, record); // color enabled record
                    }
                }
            }
            foreach (TreeNode childTN in TN.Nodes)
            {
                this._syncOneStandardTN(childTN);
            }
        }
        private void _syncStandardTreeChanged()
        {
            // Hiding the tree during the walk avoids repainting every node change.
            this._treeView_Standard.Visible = false; // for flickering schreen

            foreach (TreeNode root in this._treeView_Standard.Nodes)
            {
                this._syncOneStandardTN(root);
            }
            this._updateRootCompleteness();
            this._treeView_Standard.Visible = true; // for flickering schreen
        }
        /// <summary>
        /// Updates only the selected record and the root. This costs less than a full sync when a
        /// single cell changes.
        /// </summary>
        private void _syncFocusCompleteness()
        {
            TreeNode recordTN = this._solveFocusRecordTN();
            assRecord record = this._solveFocusRecord();
			if ( recordTN != null && record != null )
			{
                this._updateRecordCompleteness(recordTN, record);
                this._updateRootCompleteness();
			}
		}

        /// <summary>
        /// Draws the text of a node in its own color, or in the tree's color when the node has
        /// none. The selected node gets the row-header highlight behind its text.
        /// </summary>
        private void treeView_Standard_DrawNode(object sender, System.Windows.Forms.DrawTreeNodeEventArgs e)
        {
            Font nodeFont = (e.Node.NodeFont == null) ? ((TreeView)sender).Font : e.Node.NodeFont;
            // Text width
            SizeF szTextSizeF = e.Graphics.MeasureString(e.Node.Text, nodeFont);
            Rectangle textFillRect = new Rectangle(e.Bounds.Location.X, e.Bounds.Location.Y, (int)szTextSizeF.Width, e.Bounds.Height);
            if ((e.State & TreeNodeStates.Selected) == TreeNodeStates.Selected)
            {
                e.Graphics.FillRectangle(new SolidBrush( this._RowHeaderColor ), textFillRect);
                e.Graphics.DrawString(e.Node.Text, nodeFont, new SolidBrush(Color.Black), e.Bounds.Location);
            }
            else
            {
                // foreColor
                Color foreColor = (e.Node.ForeColor.A == 0) ? ((TreeView)sender).ForeColor : e.Node.ForeColor;
                e.Graphics.FillRectangle(new SolidBrush(((TreeView)sender).BackColor), textFillRect);
                e.Graphics.DrawString(e.Node.Text, nodeFont, new SolidBrush(foreColor), e.Bounds.Location);
            }
        }
#endregion

#region Test
		/// <summary>
		/// Resets the test view and fills it from the test: description, procedure, pass criterion,
		/// diagram and report. Pages whose text is only the placeholder, or whose diagram is
		/// missing, are removed. Passing null leaves the view empty.
		/// </summary>
		private void _updateTest(assTest test)
		{
            // Selecting the same test again does nothing. _syncReportChanged clears the panel
            // itself, because this guard would otherwise skip the rebuild.
            if (this._tabControl_Test.Tag == test)
            {
                return;
            }
            // The Tag remembers the test shown, and other methods read the current test back from
            // it.
            this._tabControl_Test.Tag = test;
            // Tooltips are removed along with the old cells, so stale labels are not left
            // registered, and the old report controls are disposed, so their handles are freed.
            this.toolTip_TableCell.RemoveAll();
            // The old controls are copied to a list so they can be released after Clear takes them
            // off the panel.
            System.Collections.ArrayList oldReport = new System.Collections.ArrayList(this._panel_Report.Controls);
            this._panel_Report.Controls.Clear();
            foreach (Control oldControl in oldReport)
            {
                oldControl.Dispose();
            }
            this._textBox_Describe.Text = "";
            this._textBox_Procedure.Text = "";
            // Pages removed for a previous test are added back before the placeholder checks
            // decide again.
            if (!this._tabControl_Test.TabPages.Contains(this._tabPage_Procedure))
			{
				this._tabControl_Test.TabPages.Add(this._tabPage_Procedure);
			}
			this._textBox_Pass.Text = "";
			if (!this._tabControl_Test.TabPages.Contains(this._tabPage_Pass))
			{
				this._tabControl_Test.TabPages.Add(this._tabPage_Pass);
			}
			if (!this._tabControl_Test.TabPages.Contains(this._tabPage_Diagram))
			{
				this._tabControl_Test.TabPages.Add(this._tabPage_Diagram);
			}
            this._ActionLabel = null;
            // A new test drops any remembered list row.
            this._rowIdx = -1;
			if (test == null)
			{
				return;
			}
			// Describe
            if (test.Descript != "Descprition")
			{
				this._textBox_Describe.Text = test.Descript;
            }
			// Procedure
            if (test.Sequence == "Sequence")
			{
				this._tabControl_Test.TabPages.Remove( this._tabPage_Procedure );
			}
			else
			{
				this._textBox_Procedure.Text = test.Sequence;
            }
			// Pass Criterion
            if (test.PassCriterion == "Pass Criterion")
			{
				// A placeholder criterion removes the Pass tab.
				this._tabControl_Test.TabPages.Remove( this._tabPage_Pass );
			}
			else
			{
				this._textBox_Pass.Text = test.PassCriterion;
			}
            if (test.Diagram != null && test.Diagram.Length > 0)
			{
				// The diagram file is looked up in the diagram folder of the test's own standard,
				// which may be a reference standard.
				string sPath = System.IO.Path.Combine( test.Record().Standard().GetDiagramPath(), test.Diagram );
				// The previous test's diagram is taken off and released first.
				Image oldImage = this._pictureBox_Diagram.Image;
				this._pictureBox_Diagram.Image = null;
				if (oldImage != null)
				{
					oldImage.Dispose();
				}
				try
				{
					// An unreadable diagram leaves the picture blank instead of failing the
					// selection.
					this._pictureBox_Diagram.Image = Image.FromFile( sPath );
				}
				catch
				{
					// nothing, let it blank
				}
			}
			else
			{
				this._tabControl_Test.TabPages.Remove( this._tabPage_Diagram );
			}
			this._updateReport(test);
		}
        /// <summary>
        /// A change of test tab is only logged, not run as a command. Replay sets the index through
        /// the EVT_ method.
        /// </summary>
        private void tabControl_Test_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // record command
            BriteLor.CmdCenter.LogEvt("EVT_tabControl_Test_SelectedIndexChanged", new object[] { this._tabControl_Test.SelectedIndex });
        }
        private void EVT_tabControl_Test_SelectedIndexChanged(int selIdx)
        {
            this._tabControl_Test.SelectedIndex = selIdx;
        }
        /// <summary>
        /// Finds the report cell label for a set of parameter indexes, for code outside that writes
        /// results. List reports have no labels and return null.
        /// </summary>
        public Label SolveLabel(assTest test, KeyValuePair<int, object>[] paramArray)
		{
			assReport report = test.Report;
			// bugfix: 2.0.1 solve by data structure for key list 
            if(this._panel_Report.Controls[0] is DataGridView && report.ListParams != null)
            {
                return null;
            }
			// end 2.0.1 ----------------------------------------
			int nTabIdx = -1;
			int nRowIdx = -1;
			int nColIdx = -1;

            // Any axis the report does not have comes back null, and its index stays -1.
            assEnumerateParam tabParam = (assEnumerateParam)report.SolveTabParam();
            assEnumerateParam rowParam = (assEnumerateParam)report.SolveRowParam();
            assEnumerateParam colParam = (assEnumerateParam)report.SolveColParam();

            if (tabParam != null)
            {
                // paramArray keys are enum indexes at the report's tab, row and column positions.
                nTabIdx = paramArray[report.TabIdx].Key;
            }
            if (rowParam == null)
            {
                nColIdx = paramArray[report.ColIdx].Key;
            }
            else
            {
                nRowIdx = paramArray[report.RowIdx].Key;
                nColIdx = paramArray[report.ColIdx].Key;
            }
			return this._solveLabel(report, nTabIdx, nRowIdx, nColIdx);
		}
		/// <summary>
		/// Maps the tab, row and column enum indexes to the label in the report grid, undoing the
		/// offsets the table builders added. A tab or cell outside the grid gives null.
		/// </summary>
		private Label _solveLabel( assReport report, int tabIdx, int rowIdx, int colIdx )
		{
			TableLayoutPanel tableView;
			if ( -1 == report.TabIdx )
			{
				// Without a tab axis, the grid is the panel's only control.
				tableView = (TableLayoutPanel)this._panel_Report.Controls[0];
			}
			else // 有分Tab
			{
                TabControl tabControl = (TabControl)this._panel_Report.Controls[0];
                if (tabIdx < 0 || tabIdx >= tabControl.TabPages.Count)
                {
                    return null;
                }
				System.Windows.Forms.TabPage page = tabControl.TabPages[tabIdx];
				// Each tab page holds one grid as its first control.
				tableView = (TableLayoutPanel)page.Controls[0];
			}
			int rowNo = 0;
            // A report without a row axis uses row 0, which becomes its single data row after the
            // offsets below.
            if (-1 != report.RowIdx)
			{
				rowNo = rowIdx;
			}
			int colNo = 0;
            if (-1 != report.ColIdx)
			{
				colNo = colIdx;
			}
			// Folded tables wrap every 9 columns into a new band of rows. Each band is one
			// column-header row plus the row-enum rows. With 3 row enums and colNo 10, the fold is
			// 1, the grid column is 10%9+1 = 2, and the grid row is rowIdx + 1 + 1*4 + 1 = rowIdx
			// + 6. This matches the cell placement in _createFoldTable.
			if ( colNo >= MAX_COLUMN_NUM ) // row   0, 1, 2, 3 => 0, 1, 1, 2
			{
				int nFoldIdx = colNo / MAX_COLUMN_NUM;
				colNo = colNo % MAX_COLUMN_NUM + 1;
				// The label at (0, 1) carries the row enum in its Tag; _createFoldTable sets this.
				// The fold arithmetic needs its length.
				assEnumerateParam rowParam = (assEnumerateParam)tableView.GetControlFromPosition(0, 1).Tag;
                rowNo += 1 + nFoldIdx * (rowParam.Enums.Length + 1) + 1;
			}
			else
			{
				// Unfolded tables have a one-cell offset: column 0 holds the row headers, and rows
				// 0 and 1 hold the column title and column keys.
				colNo++;
				rowNo += 2;
			}

            // Indexes outside the grid throw from GetControlFromPosition. They are reported as "no
            // label" instead.
            try
            {
                return (Label)tableView.GetControlFromPosition(colNo, rowNo);
            }
            catch
            {
                return null;
            }
		}
        // USED: 这两个函数都是由子类座椅灵活调用
        public int SolveRowIndex(assTest test, KeyValuePair<int, object>[] paramArray)
        {
            assReport report = test.Report;
            if (report.ListParams == null)
            {
                return -1;
            }
            // Mixed-radix row index that must match the odometer order in _createListTable. Each
            // parameter's index is weighted by the product of the counts before it. With counts
            // {2, 3, 4} and indexes {1, 2, 3}, the row is 1 + 2*2 + 3*6 = 23.
            int nParamNum = 3 + report.ListParams.Count;
            int rowIdx = 0;
            int multiplier = 1;
            for (int n = 0; n < nParamNum; n++)
            {
               rowIdx = rowIdx + multiplier * paramArray[report.SolveTestParamIdx(n)].Key;
               multiplier = multiplier * report.SolveEnumParam(n).Enums.Length;
            }
            return rowIdx;
        }
        /// <summary>
        /// Returns the number of rows in the list table, or -1 when the report is not a list.
        /// </summary>
        public int SolveMaxRowIndex()
        {
            DataGridView list = this._panel_Report.Controls[0] as DataGridView;
            if (list != null)
            {
                return list.RowCount;
            }
            return -1;
        }
        /// <summary>
        /// Returns the Result cell text of a list row, or "" when the cell is empty or the report
        /// is not a list.
        /// </summary>
        public string SolveListTableValue(int rowIdx)
        {
            DataGridView list = this._panel_Report.Controls[0] as DataGridView;
            if (list != null && list.Rows[rowIdx].Cells[list.ColumnCount - 1].Value != null)
            {
                return list.Rows[rowIdx].Cells[list.ColumnCount - 1].Value.ToString();
            }
            return "";
        }
		/// <summary>
		/// Builds the report control for the test into the empty panel. By the shape of the report
		/// it picks a list table, a tab set of grids, a single grid, or a text or RTF view, and
		/// then writes the stored values into it. The callers clear the panel first.
		/// </summary>
		private void _updateReport(assTest test)
		{
            // Grids are placed at the panel's display origin, so scrolling is taken into account.
            Point origin = this._panel_Report.DisplayRectangle.Location;
			// add report table
			assReport report = test.Report;
			assParamBase tabParam = report.SolveTabParam();
			assParamBase rowParam = report.SolveRowParam();
			assParamBase colParam = report.SolveColParam();
            DataGridView list = null;
            if (report.ListParams != null)
            {
                list = this._createListTable(test);
                this._panel_Report.Controls.Add(list);
            }
			else if (tabParam != null && tabParam.Type == NODE_TYPE.NODE_ENUMERATION)
			{
                TabControl control = new TabControl();
				control.Dock = DockStyle.Fill;
				this._panel_Report.Controls.Add(control);
                control.SelectedIndexChanged += this.tabControl_Report_SelectedIndexChanged;
                // The panel is hidden while many tab pages and tables are added, then shown again.
                this._panel_Report.Visible = false;
                assEnumerateParam enumParam = (assEnumerateParam)tabParam;
                for (int n = 0; n < enumParam.Enums.Length; n++)
				{
					control.TabPages.Add(enumParam.Enums[n].Key);
					control.TabPages[n].AutoScroll = true;
					// A tab without both a row and a column axis gets a page with no grid.
					if ( rowParam != null && colParam != null )
					{
						TableLayoutPanel view;
                        assEnumerateParam colEnum = (assEnumerateParam)colParam;
                        string title = enumParam.Title + ":" + enumParam.Enums[n].Key;
                        // More than MAX_COLUMN_NUM column enums switch to the folded layout.
                        if ( colEnum.Enums.Length > MAX_COLUMN_NUM )
						{
							view = this._createFoldTable( test, (assEnumerateParam)rowParam, colEnum, title );
						}
						else
						{
							view = this._createTable( test, (assEnumerateParam)rowParam, colEnum, title );
						}
						// The TableLayoutPanel's Tag stores its tab index, which
						// _fillParamIndexArray reads back.
						view.Tag = n;
						control.TabPages[n].Controls.Add(view);
						view.Location = origin;
                    }
				}
                this._panel_Report.Visible = true;
			}
            else if (colParam != null)
            {
                // A column axis alone is enough for a grid. _createTable handles a null row axis
                // by drawing a single data row.
                this._panel_Report.Visible = false;
                assEnumerateParam colEnum = (assEnumerateParam)colParam;
                TableLayoutPanel view;
                if (colEnum.Enums.Length > MAX_COLUMN_NUM)
                {
                    view = this._createFoldTable(test, (assEnumerateParam)rowParam, colEnum);
                }
                else
                {
                    view = this._createTable(test, (assEnumerateParam)rowParam, colEnum);
                }
                // Tag 0 stands for the tab index of a report without tabs, so _fillParamIndexArray
                // reads the same value either way.
                view.Tag = 0;
                this._panel_Report.Controls.Add(view);
                view.Location = origin;

                this._panel_Report.Visible = true;
            }
            // 1.3.44 for CDCA / RDCA Summary & Verification
            else if (report.Title != null && report.Title.Length > 0 && report.Title[0] == '$')
            {
                TabControl control = null;
                int nIdx = 0;
                // The text after '$' names the global text parameters whose files are shown.
                List<assParamBase> textParams = this.Standard.FindGlobalParams(report.Title.Substring(1));
                if (textParams != null)
                {
                    assTextParam targParam = null;
                    foreach (assParamBase param in textParams)
                    {
                        if (param.Type == NODE_TYPE.NODE_TEXT)
                        {
                            assTextParam textParam = (assTextParam)param;
                            // The first text parameter with no file set is remembered, so the user
                            // can be sent to fill it in.
                            if (textParam.Variables[0] == null || textParam.Variables[0].Length <= 0)
                            {
                                if (targParam == null)
                                {
                                    targParam = textParam;
                                }
                            }
                            else
                            {
                                string filePath;
                                if (report.Unit != null && report.Unit.Length > 0)
                                {
                                    // Unit, when set, is a file name under the folder that the
                                    // parameter holds.
                                    filePath = System.IO.Path.Combine(textParam.Variables[0], report.Unit);
                                }
                                else
                                {
                                    filePath = textParam.Variables[0];
                                }

                                if (System.IO.File.Exists(filePath))
                                {
                                    if (filePath.EndsWith(".rtf"))
                                    {
                                        // RTF content is written into a browser. The first
                                        // readable RTF wins, and the search stops there.
                                        string str = System.IO.File.ReadAllText(filePath); // 1.3.49
                                        if (str.Length <= 0)
                                        {
                                            continue;
                                        }
                                        WebBrowser browser = new WebBrowser();
                                        browser.Dock = DockStyle.Fill;
                                        this._panel_Report.Controls.Add(browser);
                                        // DocumentText is set first so that the browser creates a
                                        // document that OpenNew and Write can use.
                                        browser.DocumentText = "0";
                                        browser.Document.OpenNew(true);
                                        browser.Document.Write(str);
                                        browser.Refresh();
                                        break;
                                    }
                                    else
                                    {
                                        string[] lines = System.IO.File.ReadAllLines(filePath);
                                        if (lines.Length == 0)
                                        {
                                            continue;
                                        }
                                        if (control == null)
                                        {
                                            control = new TabControl();
                                            control.Dock = DockStyle.Fill;
                                            this._panel_Report.Controls.Add(control);
                                        }
                                        control.TabPages.Add(textParam.Title);
                                        TextBox textBox = new TextBox();
                                        textBox.Font = new Font(new FontFamily("Consolas"), 14);
                                        textBox.Multiline = true;
                                        textBox.Lines = lines;
                                        textBox.Dock = DockStyle.Fill;
                                        textBox.ScrollBars = ScrollBars.Both;
                                        // Each plain-text file gets its own tab, in parameter
                                        // order. nIdx tracks the page just added.
                                        control.TabPages[nIdx++].Controls.Add(textBox);

                                    }
                                }
                            }
                        }
                    }
                    // if report file unfound, guide user to load it
                    if (this._panel_Report.Controls.Count <= 0 )
                    {
                        string sMsg = "Please load " + (report.Title.Contains("RDCA") ? "RDCA" : "CDCA" ) + " result file in Questionnaire setting.";
                        if (DialogResult.OK == MessageBox.Show( sMsg, "No Report File Specified", MessageBoxButtons.OKCancel ))
                        {
                            if (targParam != null )
                            {
                                TreeNode targTN = this.findGlobalParamNode(targParam);
                                if (targTN != null)
                                {
                                    this._ActionNode = targTN;
                                    // This sends the user straight to the file dialog of the first
                                    // empty parameter, through the same editor that a tree click
                                    // uses.
                                    this._EditTextParam();
                                }
                            }
                        }
                    }
                }
            }
			// Stored values are written once the control exists. List rows and grid labels are
			// found with the same index arithmetic that placed them.
			if (test.ReportValueList != null)
			{
				foreach (assReportValue reportValue in test.ReportValueList)
				{
                    if (list != null)
                    {
                        // Same row-index formula as SolveRowIndex, except the digits come from the
                        // stored value instead of paramArray. A value whose row is not below
                        // RowCount is skipped.
                        int nParamNum = 3 + report.ListParams.Count;
                        int rowIdx = 0;
                        int multiplier = 1;
                        for (int n = 0; n < nParamNum; n++)
                        {
                            rowIdx = rowIdx + multiplier * reportValue.SolveEnumParamIdx(n);
                            multiplier = multiplier * report.SolveEnumParam(n).Enums.Length;
                        }
                        if (rowIdx < list.RowCount)
                        {
                            if (report.UnitCombo != null)
                            {
                                // For combo units the value is an index into the combo texts.
                                list.Rows[rowIdx].Cells[nParamNum].Value = report.UnitCombo[(int)reportValue.Value];
                            }
                            else
                            {
                                list.Rows[rowIdx].Cells[nParamNum].Value = reportValue.Value.ToString();
                                // A delta equal to the sentinel is not shown.
                                if (assReportValue.UNSOLVED_DELTA != reportValue.Delta)
                                {
                                    DataGridViewCell cell = list.Rows[rowIdx].Cells[nParamNum];
                                    cell.Value += "(" + reportValue.Delta.ToString("0.##") + "%)";
                                }
                            }
                            list.Rows[rowIdx].Cells[nParamNum].Style.ForeColor = reportValue.Overflow ? Color.Red : Color.Black;
                        }
                    }
                    else
                    {
                        // Ignored cells have no label, so their stored values are skipped.
                        Label l = this._solveLabel(report, reportValue.TabValue, reportValue.RowValue, reportValue.ColValue);
                        if (l != null)
                        {
                            if (report.UnitCombo != null)
                            {
                                // Rounds the stored value to the nearest combo index. Out-of-range
                                // indexes fall back to entry 0.
                                int nCombo = (int)(reportValue.Value + 0.5f);
                                if (nCombo >= report.UnitCombo.Length) // bugfix: PDCA TEST CONN
                                {
                                    nCombo = 0;
                                }
                                l.Text = report.UnitCombo[nCombo];
                            }
                            else
                            {
                                // Table cells show "--" for the no-result sentinel.
                                if (reportValue.Value == assReportValue.UNSOLVED_VALUE)
                                {
                                    l.Text = "--";
                                }
                                else
                                {
                                    l.Text = reportValue.Value.ToString();
                                    if (assReportValue.UNSOLVED_DELTA != reportValue.Delta)
                                    {
                                        l.Text = l.Text + "(" + reportValue.Delta.ToString("0.##") + "%)";
                                    }
                                }
                            }
                            l.ForeColor = reportValue.Overflow ? Color.Red : Color.Black;
                        }
                    }
                }
			}
		}
        private void tabControl_Report_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // record command
            BriteLor.CmdCenter.LogEvt("EVT_tabControl_Report_SelectedIndexChanged", new object[] { ((TabControl)sender).SelectedIndex });
        }
        private void EVT_tabControl_Report_SelectedIndexChanged(int selIdx)
        {
            // Replay expects the report's first control to be a tab control.
            TabControl tabControl = this._panel_Report.Controls[0] as TabControl;
            tabControl.SelectedIndex = selIdx;
        }
        // ref 1.3.26
		private TableLayoutPanel _createFoldTable( assTest test, assEnumerateParam rowRec, assEnumerateParam colRec, string tabStr = null )
		{
            // Builds a grid that wraps the columns into bands of nine. Column 0 holds the row keys
            // and columns 1–9 hold the data, and each band repeats the row keys below its own key
            // row. The width is the panel width minus five margins.
            int nAvailableWidth = this._panel_Report.Width - this._panel_Report.Margin.All * 5;
			// Table Template
            TableLayoutPanel tableView = new TableLayoutPanel();
            tableView.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            tableView.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tableView.Width = nAvailableWidth;
			// Calc Row Number
            int nRowParamNum = rowRec.Enums.Length;
            // nColParamNum over MAX_COLUMN_NUM gives the number of full bands, and a remainder
            // adds one more.
            int nColParamNum = colRec.Enums.Length;
            // Number of 9-column bands, rounded up. With 20 column enums, 20/9 = 2 with remainder
            // 2, so there are 3 folds.
            int nFolding = nColParamNum / MAX_COLUMN_NUM;
            if (nColParamNum % MAX_COLUMN_NUM != 0)
            {
                nFolding++;
            }
            // Important Setting --- BEGIN
            const int COL_NUM = 10;
            // One title row on top, then for each fold a column-key row plus the row enums. With 3
            // folds and 4 row enums, that is 3*5+1 = 16 rows.
            int rowNum = nFolding * (nRowParamNum + 1) + 1; // actual
            // The height is padded by one extra row per fold. This keeps the panel from showing a
            // vertical scroll bar.
            tableView.RowCount = rowNum; 
            tableView.Height = (nFolding + rowNum) * TABLE_ROW_HEIGHT; // default to avoid scroll bar
            // Font Height + margin height(6+3+3)
            for (int m = 0; m < rowNum; m++)
            {
                // True for rows 1, 1+(n+1), 1+2(n+1)… These are the column-key rows at the top of
                // each fold, and they get double height. With 4 row enums, these are rows 1, 6 and
                // 11.
                if ((m - 1) % (nRowParamNum + 1) == 0) // not the first col but the top of each fold
                {
                    tableView.RowStyles.Add(new RowStyle() { Height = TABLE_ROW_HEIGHT * 2 - 1, SizeType = SizeType.Absolute });
                }
				else if( m == rowNum - 1 ) // last col
				{
					// The last row is auto-sized, unlike the fixed-height rows above it.
					tableView.RowStyles.Add(new RowStyle() { SizeType = SizeType.AutoSize });
				}
                else // normal
                {
                    tableView.RowStyles.Add(new RowStyle() { Height = TABLE_ROW_HEIGHT - 1, SizeType = SizeType.Absolute });
                }
            }
            // Important Setting --- END
            int nRowNO = 1;
            // Row Header Title
            Label preLabel = new Label();
            preLabel.Text = rowRec.Title;
            preLabel.Dock = DockStyle.Fill;
            preLabel.TextAlign = ContentAlignment.MiddleCenter;
            preLabel.Margin = new Padding(0);
            preLabel.BackColor = this._RowHeaderColor;
            preLabel.Tag = rowRec; // for local reference
            // The row title sits at (0, 1), and its Tag holds rowRec. Highlighting and index
            // recovery read it back from that cell, so its position must not change.
            tableView.Controls.Add(preLabel, 0, nRowNO++);
            // Row Header Content
            for (int n = 0; n < nFolding; n++)
            {
                for (int m = 0; m < nRowParamNum; m++)
                {
                    Label rowLabel = new Label();
                    rowLabel.Text = rowRec.Enums[m].Key;
                    rowLabel.Dock = DockStyle.Fill;
                    rowLabel.TextAlign = ContentAlignment.MiddleCenter;
                    rowLabel.Margin = new Padding(0);
                    rowLabel.BackColor = this._RowHeaderColor;
                    tableView.Controls.Add(rowLabel, 0, nRowNO++);
                }
                // Skips the column-key row that starts the next fold. This keeps the row keys
                // aligned with the data rows.
                nRowNO++; // skip the title
            }
			// Col Header ---------------------
            tableView.ColumnCount = COL_NUM;
			// The first column is a fixed 200 px for row headers. The other 9 columns share the
			// width by percentage.
			tableView.ColumnStyles.Add(new ColumnStyle() {Width=200, SizeType=SizeType.Absolute});
			for (int n = 1; n < COL_NUM; n++)
            {
				// Each of the nine data columns gets 100/10 - 1 = 9 percent.
				tableView.ColumnStyles.Add(new ColumnStyle() {Width=100f/COL_NUM-1, SizeType=SizeType.Percent});
            }
			// col title
			preLabel = new Label();
			preLabel.Text = colRec.Title;
			preLabel.Dock = DockStyle.Fill;
			preLabel.TextAlign = ContentAlignment.MiddleCenter;
			preLabel.Margin = new Padding(0);
			preLabel.BackColor = this._ColHeaderColor;
			preLabel.ForeColor = this._ColHeaderTextColor;
            preLabel.Tag = colRec; // for local reference
			// The column title goes in (1, 0), and its Tag holds colRec. The highlight code reads
			// it from that cell.
			tableView.Controls.Add(preLabel, 1, 0);
			// The column title spans all nine data columns, from column 1.
			tableView.SetColumnSpan(preLabel, COL_NUM - 1);
            // col content
            for (int m = 0; m < colRec.Enums.Length; m++)
            {
                Label colLabel = new Label();
                colLabel.Text = colRec.Enums[m].Key;
                colLabel.Dock = DockStyle.Fill;
                colLabel.TextAlign = ContentAlignment.MiddleCenter;
                colLabel.Margin = new Padding(0);
                colLabel.ForeColor = this._ColHeaderTextColor;
                colLabel.BackColor = this._ColHeaderColor;
               // Column key m is placed at grid column m%9+1, in the key row of fold m/9. With 4
               // row enums, key 10 lands at column 2, row 6.
               tableView.Controls.Add(colLabel, m % MAX_COLUMN_NUM + 1, m / MAX_COLUMN_NUM * (nRowParamNum + 1) + 1);
            }
			// left top unit
			assReport report = test.Report;
            // The top-left cell shows the report title and unit as "Title(Unit)", one of them
            // alone, or nothing when both are empty.
            if ( ((report.Title != null && report.Title.Length > 0) || (report.Unit != null && report.Unit.Length > 0)))
            {
                string sTitle;
                if (report.Title != null && report.Title.Length > 0)
                {
                    if (report.Unit != null && report.Unit.Length > 0)
                    {
                        sTitle = report.Title + "(" + report.Unit + ")";
                    }
                    else
                    {
                        sTitle = report.Title;
                    }
                }
                else
                {
                    sTitle = "(" + report.Unit + ")";
                }
                Label ulLabel = new Label();
                ulLabel.Text = sTitle;
                ulLabel.Dock = DockStyle.Fill;
                ulLabel.TextAlign = ContentAlignment.MiddleCenter;
                ulLabel.BackColor = this._CellColor;
                ulLabel.Margin = new Padding(3);
                tableView.Controls.Add(ulLabel, 0, 0);
			}
			// Draw All Row For Col Enum List
            for (int y = 0; y < rowRec.Enums.Length; y++)
            {
                for (int x = 0; x < colRec.Enums.Length; x++)
                {
                    if (report.IgnoreTables != null)
                    {
                        bool bIngoreTable = false;
                        for (int p = 0; p < report.IgnoreTables.Count; p++)
                        {
                            // Ignore conditions are matched with 1-based row and column numbers.
                            // No label is created for a matched cell, so lookups there return
                            // null.
                            if (report.IgnoreTables[p].MatchCondition(y + 1, x + 1))
                            {
                                bIngoreTable = true;
                                break;
                            }
                        }
                        if (bIngoreTable)
                        {
                            continue;
                        }
                    }
					{
						Label dataLabel = new Label();
						dataLabel.Dock = DockStyle.Fill;
						dataLabel.TextAlign = ContentAlignment.MiddleCenter;
						dataLabel.BackColor = this._CellColor;
						dataLabel.Margin = new Padding(3);
						// Data cell (x, y) goes to column x%9+1, row fold*(rows+1)+y+2.
						// _solveLabel and _fillParamIndexArray invert this formula.
						tableView.Controls.Add(dataLabel, x % MAX_COLUMN_NUM + 1, x / MAX_COLUMN_NUM * (nRowParamNum+1) + y + 2 );
						dataLabel.Cursor = Cursors.Hand;
						// Single click opens the cell menu, and double click goes straight to the
						// single-cell edit.
						dataLabel.Click += this.cellLabel_Click;
						dataLabel.DoubleClick += this.toolStripMenuItem_Edit_Click;

                        // The tooltip text doubles as the parameter description that
                        // SolveEditParamStrByLabel returns to the edit dialog.
                        string sTips = tabStr == null ? "" : tabStr + "; ";
                        // For REPORT_TABLE row enums, the order is column first, then row.
                        // SolveIterParamStr builds its text in the same order.
                        if (rowRec.Clothes == assEnumerateParam.EnumClothes_E.ENUM_CLOTH_REPORT_TABLE)
                        {
                            sTips += colRec.Title + " : " + colRec.Enums[x].Key + "; ";
                            sTips += rowRec.Title + " : " + rowRec.Enums[y].Key;
                        }
                        else
                        {
                            sTips += rowRec.Title + " : " + rowRec.Enums[y].Key + "; ";
                            sTips += colRec.Title + " : " + colRec.Enums[x].Key;
                        }

						this.toolTip_TableCell.SetToolTip(dataLabel, sTips);
					}
                }
            }
            return tableView;
        }
        private TableLayoutPanel _createTable( assTest test, assEnumerateParam rowRec, assEnumerateParam colRec, string tabStr = null )
        {
            int nAvailableWidth = this._panel_Report.Width - this._panel_Report.Margin.All * 5;
			// Table Template
            TableLayoutPanel tableView = new TableLayoutPanel();
            // An unfolded grid has column 0 for the row keys, one column per column enum, rows 0
            // and 1 for the titles and keys, and one data row per row enum.
            tableView.CellBorderStyle = TableLayoutPanelCellBorderStyle.Inset;
            tableView.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tableView.Width = nAvailableWidth;
            // Calc Row Number
            assReport report = test.Report;
            // One column more than the column enums, for the row headers.
            int nColNum = colRec.Enums.Length + 1;
            // Two header rows plus one row per row enum. Without a row enum there is a single data
            // row.
            int nRowNum = (rowRec == null ? 1 : rowRec.Enums.Length) + 2;
            tableView.RowCount = nRowNum;
            // One spare row's height is added so that the auto-sized last row fits.
            tableView.Height = (nRowNum + 1) * TABLE_ROW_HEIGHT;
            // Font Height + margin height(6+3+3)
            int n;
            for (n = 0; n < nRowNum; n++)
            {
                // Row 1 holds the column keys and is drawn double height.
                if (n == 1)
                { 
                    tableView.RowStyles.Add(new RowStyle() { Height=TABLE_ROW_HEIGHT*2-1, SizeType=SizeType.Absolute});
                }
				else if( n == nRowNum - 1 )
				{
					tableView.RowStyles.Add(new RowStyle() {SizeType=SizeType.AutoSize});
				}
                else
                {
                    tableView.RowStyles.Add(new RowStyle() { Height=TABLE_ROW_HEIGHT-1, SizeType=SizeType.Absolute});
                }
            }
            // Draw rowHeader
            if (rowRec == null)
            {
                // Unit
                if (report.Unit != null && report.Unit.Length > 0)
                {
                    Label unitLabel = new Label();
                    unitLabel.Text = report.Unit;
                    unitLabel.Dock = DockStyle.Fill;
                    unitLabel.TextAlign = ContentAlignment.MiddleCenter;
                    unitLabel.Margin = new Padding(0);
                    unitLabel.BackColor = this._RowHeaderColor;
                    // Without a row axis, the unit and the title go into the header column, beside
                    // the key row and the single data row.
                    tableView.Controls.Add(unitLabel, 0, 1);
                }
                if (report.Title != null && report.Title.Length > 0)
                {
                    Label titleLabel = new Label();
                    titleLabel.Text = report.Title;
                    titleLabel.Dock = DockStyle.Fill;
                    titleLabel.TextAlign = ContentAlignment.MiddleCenter;
                    titleLabel.Margin = new Padding(0);
                    titleLabel.BackColor = this._RowHeaderColor;
                    tableView.Controls.Add(titleLabel, 0, 2);
                }
            }
            else // ref 1.2.34 Draw RowHeader List
            {
                Label rowTitle = new Label();
                rowTitle.Text = rowRec.Title;
                rowTitle.Dock = DockStyle.Fill;
                rowTitle.TextAlign = ContentAlignment.MiddleCenter;
                rowTitle.Margin = new Padding(0);
                rowTitle.BackColor = this._RowHeaderColor;
                rowTitle.Tag = rowRec;
                // The row title must stay at (0, 1), because highlighting and _fillParamIndexArray
                // read rowRec from that cell's Tag.
                tableView.Controls.Add(rowTitle, 0, 1);
                for (n = 0; n < rowRec.Enums.Length; n++)
                {
                    Label rowLabel = new Label();
                    rowLabel.Text = rowRec.Enums[n].Key;
                    rowLabel.Dock = DockStyle.Fill;
                    rowLabel.TextAlign = ContentAlignment.MiddleCenter;
                    rowLabel.Margin = new Padding(0);
                    rowLabel.BackColor = this._RowHeaderColor;
                    tableView.Controls.Add(rowLabel, 0, n + 2);
                }
            }
        	// Draw colHeader
            tableView.ColumnCount = nColNum;
			// The row-header column takes 15%. The data columns split roughly the remaining 85%.
			tableView.ColumnStyles.Add(new ColumnStyle() {Width=15, SizeType=SizeType.Percent});
			for ( n = 1; n < nColNum; n++ )
			{
				// For example, 4 column enums give nColNum 5, and each data column gets 85/5 - 1 =
				// 16 percent.
				tableView.ColumnStyles.Add(new ColumnStyle() {Width=85f/nColNum-1, SizeType=SizeType.Percent});
			}
            // The column title is only placed when there is at least one column enum.
            if (nColNum > 1) // colList
            {
                Label colTitle = new Label();
                colTitle.Text = colRec.Title;
                colTitle.Dock = DockStyle.Fill;
                colTitle.TextAlign = ContentAlignment.MiddleCenter;
                colTitle.Margin = new Padding(0);
                colTitle.ForeColor = this._ColHeaderTextColor;
                colTitle.BackColor = this._ColHeaderColor;
                colTitle.Tag = colRec;
                tableView.Controls.Add(colTitle, 1, 0);
                tableView.SetColumnSpan(colTitle, nColNum - 1);
            }
            for (n = 0; n < colRec.Enums.Length; n++)
            {
                Label colLabel = new Label();
                colLabel.Text = colRec.Enums[n].Key;
                colLabel.Dock = DockStyle.Fill;
                colLabel.TextAlign = ContentAlignment.MiddleCenter;
                colLabel.Margin = new Padding(0);
                colLabel.ForeColor = this._ColHeaderTextColor;
                colLabel.BackColor = this._ColHeaderColor;
                tableView.Controls.Add(colLabel, n+1, 1);
            }
			// left top unit
            if (rowRec != null)
            {
                if ( ((report.Title != null && report.Title.Length > 0) || (report.Unit != null && report.Unit.Length > 0)))
                {
                    string sTitle;
                    if (report.Title != null && report.Title.Length > 0)
                    {
                        if (report.Unit != null && report.Unit.Length > 0)
                        {
                            sTitle = report.Title + "(" + report.Unit + ")";
                        }
                        else
                        {
                            sTitle = report.Title;
                        }
                    }
                    else
                    {
                        sTitle = "(" + report.Unit + ")";
                    }
                    Label ulLabel = new Label();
                    ulLabel.Text = sTitle;
                    ulLabel.Dock = DockStyle.Fill;
                    ulLabel.TextAlign = ContentAlignment.MiddleCenter;
                    ulLabel.BackColor = this._CellColor;
                    ulLabel.Margin = new Padding(3);
                    tableView.Controls.Add(ulLabel, 0, 0);
                }
            }
            // Draw All Row For Col Enum List
            for (n = 0; n < (rowRec == null ? 1 : rowRec.Enums.Length); n++)
            {
                for (int p = 0; p < colRec.Enums.Length; p++)
                {
                    if (report.IgnoreTables != null)
                    {
                        bool bIngoreTable = false;
                        for (int q = 0; q < report.IgnoreTables.Count; q++ )
                        {
                            // Ignore conditions use 1-based row and column numbers.
                            if (report.IgnoreTables[q].MatchCondition(n + 1, p + 1))
                            {
                                 bIngoreTable = true;
                                 break;
                            }
                        }
                        if (bIngoreTable)
                        {
                            continue;
                        }
                    }
				    Label dataLabel = new Label();
					dataLabel.Dock = DockStyle.Fill;
					dataLabel.TextAlign = ContentAlignment.MiddleCenter;
					dataLabel.BackColor = this._CellColor;
					dataLabel.Margin = new Padding(3);
                    // Data cell (p, n) is at grid (p+1, n+2). The callers subtract these offsets
                    // again.
                    tableView.Controls.Add(dataLabel, p+1, n+2);
				    dataLabel.Cursor = Cursors.Hand;
				    dataLabel.Click += this.cellLabel_Click;
					dataLabel.DoubleClick += this.toolStripMenuItem_Edit_Click;

                    string sTips = tabStr == null ? "" : tabStr + "; ";
                    if (rowRec == null)
                    {
                        sTips += colRec.Title + " : " + colRec.Enums[p].Key + "; ";
                    }
                    else if (rowRec.Clothes == assEnumerateParam.EnumClothes_E.ENUM_CLOTH_REPORT_TABLE)
                    {
                        sTips += colRec.Title + " : " + colRec.Enums[p].Key + "; ";
                        sTips += rowRec.Title + " : " + rowRec.Enums[n].Key;
                    }
                    else
                    {
                        sTips += rowRec.Title + " : " + rowRec.Enums[n].Key + "; ";
                        sTips += colRec.Title + " : " + colRec.Enums[p].Key;
                    }
					this.toolTip_TableCell.SetToolTip(dataLabel, sTips);
                }
            }
            return tableView;
        }
        /// <summary>
        /// Builds a read-only DataGridView with one row per combination of the report's enum
        /// parameters and the Result column last. The values are filled in later by _updateReport
        /// and SetResultValue.
        /// </summary>
        private DataGridView _createListTable(assTest test)
        {
            assReport report = test.Report;
            // The list table has 3 fixed enum columns plus one per ListParams entry. A final
            // Result column follows.
            int nParamNum = 3 + report.ListParams.Count;
            int nAvailableWidth = this._panel_Report.Width - this._panel_Report.Margin.All * 5;
            // Table Template
            DataGridView tableView = new DataGridView();
            tableView.Dock = DockStyle.Fill;
            tableView.AllowUserToAddRows = false;
            tableView.AllowUserToDeleteRows = false;
            tableView.AllowUserToOrderColumns = false;
            tableView.AllowUserToResizeColumns = true;
            tableView.EnableHeadersVisualStyles = false;
            tableView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            tableView.ColumnHeadersHeight = 45;
            tableView.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            tableView.ColumnHeadersDefaultCellStyle.BackColor = SystemColors.Control;
            tableView.RowHeadersVisible = true;
            tableView.RowHeadersWidth = 80;
            tableView.RowHeadersDefaultCellStyle.BackColor = SystemColors.Control;
            tableView.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // nParamNum enum columns, plus the Result column.
            tableView.ColumnCount = nParamNum + 1;
            // The last column is the result column. Every lookup uses ColumnCount - 1 or nParamNum
            // for it.
            tableView.Columns[nParamNum].DefaultCellStyle.BackColor = this._CellColor;
            for (int n = 0; n < tableView.ColumnCount; n++)
            {
                tableView.Columns[n].SortMode = DataGridViewColumnSortMode.NotSortable;
                tableView.Columns[n].ReadOnly = true;
                string szCaption = "";
                if (n < nParamNum )
                {
                    assEnumerateParam param = report.SolveEnumParam(n);
                    if ( param != null )
                    {
                        szCaption = param.Title;
                    }
                }
                else
                {
                    szCaption = "Result";
                    if (report.Unit != null && report.Unit.Length > 0)
                    {
                        szCaption += " (" + report.Unit + ")";
                    }
                }
                // Each column's width comes from its caption text plus 20 px.
                tableView.Columns[n].Width = TextRenderer.MeasureText(szCaption, this._tabControl_Test.Font).Width + 20;
                tableView.Columns[n].Name = szCaption;
            }
            // colList
            int[] idxArray;
            idxArray = new int[nParamNum];
            for (int n = 0; n < nParamNum; n++)
            {
                idxArray[n] = 0;
            }
            int nIdx = 1;
            int nDigit;
            // Builds every combination of the list parameters like an odometer, with parameter 0
            // as the fastest digit. With counts {2, 3}, the rows come out as (0,0), (1,0), (0,1),
            // (1,1), (0,2), (1,2): 6 rows, the product of the counts. The loop ends only when the
            // last digit wraps, which leaves nDigit equal to nParamNum.
            do 
            {
                string tipText = "";
                string[] values = new string[nParamNum + 1];
                for (int n = 0; n < nParamNum; n++)
                {
                    // The cell text is the enum Key at the current digit of the counter.
                    values[n] = report.SolveEnumParam(n).Enums[idxArray[n]].Key;
                    tipText += tableView.Columns[n].Name + ": " + values[n] + "; ";
                }
                values[nParamNum] = "";
                int index = tableView.Rows.Add(values);
                // Row headers show 1-based row numbers.
                tableView.Rows[index].HeaderCell.Value = (nIdx++).ToString();
                // The row's parameter description is stored as the result cell tooltip.
                // SolveIterParamStr and SolveEditParamStrByRowIdx read it back.
                tableView.Rows[index].Cells[nParamNum].ToolTipText = tipText;
                for (nDigit = 0; nDigit < nParamNum; nDigit++ )
                {
                    if (++idxArray[nDigit] < report.SolveEnumParam(nDigit).Enums.Length)
                    {
                        break;
                    }
                    idxArray[nDigit] = 0;
                }
            } while (nDigit < nParamNum);
            tableView.CellMouseClick += this.tableView_CellMouseClick;
            return tableView;
        }
		/// <summary>
		/// The row of the last clicked list Result cell, or -1. List editing, highlighting and
		/// parameter filling all read it.
		/// </summary>
		private int _rowIdx = -1;
        private void tableView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            BriteLor.CmdCenter.RunCmd("CMD_tableView_CellMouseClick", new object[] { e.RowIndex, e.ColumnIndex, e.Location });
        }
        private void CMD_tableView_CellMouseClick(int rowIndex, int columnIndex, Point location)
        {
            DataGridView list = this._panel_Report.Controls[0] as DataGridView;
            // Only clicks on the Result column of a real row open the menu. Anything else clears
            // the stored row.
            if (rowIndex < 0 || columnIndex != list.Columns.Count - 1)
            {
                this._rowIdx = -1;
                return;
            }
            // The selection is cleared, so only the active color marks the chosen row.
            list.ClearSelection(); // single selection?
            this._rowIdx = rowIndex;
            // The event location is relative to the cell, so the cell's display origin is added
            // first.
            Point origin = list.GetCellDisplayRectangle(columnIndex, this._rowIdx, false).Location;
            origin.X += location.X;
            origin.Y += location.Y;
            // The menu opens at the click point, converted from cell to screen coordinates.
            this._ActionWidgetOriginPt = list.PointToScreen(origin);
            assTest test = (assTest)this._tabControl_Test.Tag;
            this.toolStripMenuItem_Play.Text = "Start Test";
            // The assignment inside the condition enables Play only when the test has runs. List
            // tables run as a whole table.
            if (this.toolStripMenuItem_Play.Enabled = (test.Runs != null))
            {
                this.toolStripMenuItem_Play.Text += " (Whole TABLE)";
                this._ActionRunScope = assTest.TEST_SCOPE_E.TEST_WHOLE_TABLE;
            }
            // Editing the whole table is always offered on a list, even when Play is disabled.
            this.toolStripMenuItem_MultiEdit.Visible = true;
            this.toolStripMenuItem_MultiEdit.Text = "Edit Results (Whole TABLE)";
            this.contextMenuStrip_TableCell.Show(this._ActionWidgetOriginPt);
        }

        /// <summary>
        /// Gives other classes the scope chosen by the last click.
        /// </summary>
        public assTest.TEST_SCOPE_E RunScope()
        {
            return this._ActionRunScope;
        }

        // 1.3.46 interface for derived class
        protected virtual void afterTableCellSelect( assTest test, int colIdx, int rowIdx)
        {
        }
        /// <summary>
        /// Handles a click on a grid cell. It stores the label, sets up the Play and MultiEdit
        /// items for the test's scope, shows the menu, tells the derived form, and logs the grid
        /// position for replay.
        /// </summary>
        private void cellLabel_Click(object sender, System.EventArgs e)
        {
            this._ActionLabel = (Label)sender;
            // The menu opens at the centre of the label.
            Point origin = new Point(this._ActionLabel.Width / 2, this._ActionLabel.Height / 2);
            this._ActionWidgetOriginPt = this._ActionLabel.PointToScreen(origin);
            // focus need
            this.toolStripMenuItem_Play.Text = "Start Test";
            // MultiEdit is hidden unless the scope below is a whole row or a whole column.
            this.toolStripMenuItem_MultiEdit.Visible = false;
            assTest test = (assTest)this._tabControl_Test.Tag;
            // The assignment enables Play only for runnable tests. The run scope comes from the
            // test, and the multi-edit item is shown only for row or column scope.
            if ( this.toolStripMenuItem_Play.Enabled = test.Runs != null )
            {
                this._ActionRunScope = test.SolveTestScope();
                if (assTest.TEST_SCOPE_E.TEST_WHOLE_ROW == this._ActionRunScope)
                {
                    this.toolStripMenuItem_Play.Text += " (Whole Row)";
                    this.toolStripMenuItem_MultiEdit.Text = "Edit Results (Whole Row)";
                    this.toolStripMenuItem_MultiEdit.Visible = true;
                }
                else if (assTest.TEST_SCOPE_E.TEST_WHOLE_COL == this._ActionRunScope)
                {
                    this.toolStripMenuItem_Play.Text += " (Whole Column)";
                    this.toolStripMenuItem_MultiEdit.Text = "Edit Results (Whole Column)";
                    this.toolStripMenuItem_MultiEdit.Visible = true;
                }
            }

            this.contextMenuStrip_TableCell.Show(this._ActionWidgetOriginPt);
            // 1.3.46 afterTableCellSelect
            TableLayoutPanel tableView = (TableLayoutPanel)this._ActionLabel.Parent;
            int colIdx = tableView.GetColumn(this._ActionLabel);
            int rowIdx = tableView.GetRow(this._ActionLabel);
            // The reported row is the grid row minus 1, the same convention as SetResultValue.
            this.afterTableCellSelect(test, colIdx, rowIdx - 1);
            // record cell click
            BriteLor.CmdCenter.LogEvt("EVT_cellLabel_Click", new object[] { colIdx, rowIdx });
        }
        /// <summary>
        /// Replays a logged cell click by its grid position and passes the label it finds to the
        /// click handler.
        /// </summary>
        private void EVT_cellLabel_Click(int colIdx, int rowIdx)
        {
            TableLayoutPanel tableView;
            TabControl control = this._panel_Report.Controls[0] as TabControl;
            if (control == null)
            {
                tableView = (TableLayoutPanel)this._panel_Report.Controls[0];
            }
            else
            {
                // On replay, the label is looked up on the tab page that is currently selected.
                tableView = (TableLayoutPanel)control.SelectedTab.Controls[0];
            }
            Label label = (Label)tableView.GetControlFromPosition(colIdx, rowIdx);
            this.cellLabel_Click(label, null);
        }
        private void toolStripMenuItem_Play_Click(object sender, System.EventArgs e)
        {
            BriteLor.CmdCenter.RunCmd("CMD_toolStripMenuItem_Play_Click");
        }
        /// <summary>
        /// Runs the test for the active cell or row. It highlights the scope, asks for local
        /// parameter values, fills the parameter array, and opens the run dialog that matches the
        /// SDK name. Afterwards it removes the highlight.
        /// </summary>
        private void CMD_toolStripMenuItem_Play_Click()
        {
            this.highlineActiveCell();
            assTest test = (assTest)this._tabControl_Test.Tag;
            // collect local parameters edited before running
            List<assParamBase> localParams = new List<assParamBase>();
            foreach (assParamBase param in test.Params)
            {
                // Only radio and numeric parameters are asked for before a run. Their order
                // defines the localValues order.
                if (param.Type == NODE_TYPE.NODE_RADIO_BUTTON || param.Type == NODE_TYPE.NODE_NUM_UP_DOWN)
                {
                    localParams.Add(param);
                }
            }
            int[] localValues = null;
            if (localParams.Count != 0)
            {
                LocalParamDlg localDlg = new LocalParamDlg(test, localParams);
                // Cancel removes the highlight and starts no run.
                if (DialogResult.OK != localDlg.ShowDialog())
                {
                    this.unhighlineActiveCell();
                    return;
                }
                localValues = localDlg.GetValues();
            }
            // One slot per test parameter, in Params order. _fillParamIndexArray fills each slot
            // with an index and a value.
            KeyValuePair<int, object>[] paramArray = new KeyValuePair<int, object>[test.Params.Length];
            this._fillParamIndexArray(paramArray, localValues);
            // The run dialog is chosen by SDK name, and BPA is checked before SECG.
            if (test.Standard().GetSDKName().Contains("BPA"))
            {
                TestRunDlgBPA runDlgBPA = new TestRunDlgBPA(test, paramArray, this);
                runDlgBPA.ShowDialog();
            }
            else if (test.Standard().GetSDKName().Contains("SECG"))
            {
                TestRunDlgSECG runDlgSECG = new TestRunDlgSECG(test, paramArray, this);
                runDlgSECG.ShowDialog();
            }
            else
            {
                TestRunDlg runDlg = new TestRunDlg(test, paramArray, this);
                runDlg.ShowDialog();
            }
            this.unhighlineActiveCell();
        }
        private void toolStripMenuItem_Edit_Click(object sender, System.EventArgs e)
        {
            BriteLor.CmdCenter.RunCmd("CMD_toolStripMenuItem_Edit_Click");
        }
        private void CMD_toolStripMenuItem_Edit_Click()
        {
            // A plain edit is always single-cell, whatever scope the menu showed.
            this._ActionRunScope = assTest.TEST_SCOPE_E.TEST_SINGLE_CELL;
            this.highlineActiveCell();
            assTest test = (assTest)this._tabControl_Test.Tag;
            KeyValuePair<int, object>[] paramArray = new KeyValuePair<int, object>[test.Params.Length];
            this._fillParamIndexArray(paramArray);
            EditCellDlg dlg;
            // A label click sets _ActionLabel, so the list-row version of the dialog is used only
            // when no label is active.
            if (this._ActionLabel != null)
            {
                dlg = new EditCellDlg(this._ActionWidgetOriginPt, this, this._ActionLabel, test, paramArray);
            }
            else
            {
                dlg = new EditCellDlg(this._ActionWidgetOriginPt, this, this._rowIdx, test, paramArray);
            }
            dlg.ShowDialog();
            this.unhighlineActiveCell();
        }
        private void ToolStripMenuItem_MultiEdit_Click(object sender, System.EventArgs e)
        {
            BriteLor.CmdCenter.RunCmd("CMD_toolStripMenuItem_MultiEdit_Click");
        }
        /// <summary>
        /// Edits every result in the current row, column or table scope in one dialog.
        /// </summary>
        private void CMD_toolStripMenuItem_MultiEdit_Click()
        {
            this.highlineActiveCell();
            assTest test = (assTest)this._tabControl_Test.Tag;
            KeyValuePair<int, object>[] paramArray = new KeyValuePair<int, object>[test.Params.Length];
            this._fillParamIndexArray(paramArray);
            EditCellDlg dlg = new EditCellDlg(this._ActionWidgetOriginPt, this, this._ActionRunScope, test, paramArray);
            dlg.ShowDialog();
            // Multi-edit resets only the clicked cell here. unhighlineActiveCell clears the rest
            // of the scope.
            if (this._ActionLabel != null)
            {
                this._ActionLabel.BackColor = this._CellColor;
            }
            else
            {
                DataGridView list = this._panel_Report.Controls[0] as DataGridView;
                list.Rows[this._rowIdx].Cells[list.ColumnCount - 1].Style.BackColor = this._CellColor;
            }
            this.unhighlineActiveCell();
        }
        /// <summary>
        /// Paints the cells of the current run scope with the active color. That is the clicked
        /// label or list row, every list Result cell, or the clicked label's whole row or column
        /// across all bands.
        /// </summary>
        private void highlineActiveCell()
        {
            // Single-cell scope highlights either the clicked label or the stored list row,
            // whichever was set last.
            if (this._ActionRunScope == assTest.TEST_SCOPE_E.TEST_SINGLE_CELL)
            {
                if (this._ActionLabel != null)
                {
                    this._ActionLabel.BackColor = this._ActiveColor;
                }
                else if (this._rowIdx >= 0)
                {
                    DataGridView list = this._panel_Report.Controls[0] as DataGridView;
                    list.Rows[this._rowIdx].Cells[list.ColumnCount - 1].Style.BackColor = this._ActiveColor;
                }
            }
            else if (this._ActionRunScope == assTest.TEST_SCOPE_E.TEST_WHOLE_TABLE)
            {
                DataGridView list = this._panel_Report.Controls[0] as DataGridView;
                foreach (DataGridViewRow row in list.Rows)
                {
                    row.Cells[list.ColumnCount - 1].Style.BackColor = this._ActiveColor;
                }
            }
            else
            {
                // Row and column scopes come only from grid cell clicks, so a label exists here.
                TableLayoutPanel tableView = (TableLayoutPanel)this._ActionLabel.Parent;
                int rowNo = tableView.GetRow(this._ActionLabel);
                int colNo = tableView.GetColumn(this._ActionLabel);
                // Row and column enums are read from the header-cell Tags at (0, 1) and (1, 0)
                // that the table builders set.
                assEnumerateParam rowParam = (assEnumerateParam)tableView.GetControlFromPosition(0, 1).Tag;
                assEnumerateParam colParam = (assEnumerateParam)tableView.GetControlFromPosition(1, 0).Tag;
                if (this._ActionRunScope == assTest.TEST_SCOPE_E.TEST_WHOLE_ROW)
                {
                    if (colParam.Enums.Length > MAX_COLUMN_NUM) // folded table
                    {
                        // For folded tables, the grid row is turned into a row-enum index: row 8
                        // with 4 enums gives 7%5-1 = 1. That row is then highlighted in every
                        // fold.
                        if (rowNo > 2 + rowParam.Enums.Length)
                        {
                            rowNo = (rowNo - 1) % (rowParam.Enums.Length + 1) - 1;
                        }
                        else
                        {
                            rowNo -= 2;
                        }
                        for (int x = 0; x < colParam.Enums.Length; x++)
                        {
                            int nFoldIdx = x / MAX_COLUMN_NUM;
                            int tableRow = 2 + nFoldIdx * (rowParam.Enums.Length + 1) + rowNo;
                            // Missing or ignored cells throw or return null and are skipped.
                            try
                            {
                                Label cell = (Label)tableView.GetControlFromPosition(x % MAX_COLUMN_NUM + 1, tableRow);
                                if (cell != null)
                                {
                                    cell.BackColor = this._ActiveColor;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    else
                    {
                        // In an unfolded grid the clicked grid row is used as it is.
                        for (int x = 0; x < colParam.Enums.Length; x++)
                        {
                            try
                            {
                                Label cell = (Label)tableView.GetControlFromPosition(x + 1, rowNo);
                                if (cell != null)
                                {
                                    cell.BackColor = this._ActiveColor;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                else if (this._ActionRunScope == assTest.TEST_SCOPE_E.TEST_WHOLE_COL)
                {
                    if (colParam.Enums.Length > MAX_COLUMN_NUM) // folded table
                    {
                        int nFoldBase = 0;
                        if (rowNo > 2 + rowParam.Enums.Length)
                        {
                            // First grid row of the clicked cell's fold, minus the top offset.
                            // With 4 enums and row 8, this is (7/5)*5 = 5, so cells start at row
                            // 7.
                            nFoldBase = (rowNo - 1) / (rowParam.Enums.Length + 1);
                            nFoldBase *= rowParam.Enums.Length + 1;
                        }
                        for (int y = 0; y < rowParam.Enums.Length; y++)
                        {
                            try
                            {
                                Label cell = (Label)tableView.GetControlFromPosition(colNo, 2 + nFoldBase + y);
                                if (cell != null)
                                {
                                    cell.BackColor = this._ActiveColor;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    else
                    {
                        for (int y = 0; y < rowParam.Enums.Length; y++)
                        {
                            try
                            {
                                // Data rows start at grid row 2.
                                Label cell = (Label)tableView.GetControlFromPosition(colNo, y + 2);
                                if (cell != null)
                                {
                                    cell.BackColor = this._ActiveColor;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Restores _CellColor on the same cells that highlineActiveCell painted, using the same
        /// scope and index arithmetic. The two methods must change together.
        /// </summary>
        private void unhighlineActiveCell()
        {
            if (this._ActionRunScope == assTest.TEST_SCOPE_E.TEST_SINGLE_CELL)
            {
                if (this._ActionLabel != null)
                {
                    this._ActionLabel.BackColor = this._CellColor;
                }
                else
                {
                    DataGridView list = this._panel_Report.Controls[0] as DataGridView;
                    list.Rows[this._rowIdx].Cells[list.ColumnCount - 1].Style.BackColor = this._CellColor;
                }
            }
            else if (this._ActionRunScope == assTest.TEST_SCOPE_E.TEST_WHOLE_TABLE)
            {
                DataGridView list = this._panel_Report.Controls[0] as DataGridView;
                foreach (DataGridViewRow row in list.Rows)
                {
                    row.Cells[list.ColumnCount - 1].Style.BackColor = this._CellColor;
                }
            }
            else
            {
                TableLayoutPanel tableView = (TableLayoutPanel)this._ActionLabel.Parent;
                int rowNo = tableView.GetRow(this._ActionLabel);
                int colNo = tableView.GetColumn(this._ActionLabel);
                assEnumerateParam rowParam = (assEnumerateParam)tableView.GetControlFromPosition(0, 1).Tag;
                assEnumerateParam colParam = (assEnumerateParam)tableView.GetControlFromPosition(1, 0).Tag;
                if (this._ActionRunScope == assTest.TEST_SCOPE_E.TEST_WHOLE_ROW)
                {
                    if (colParam.Enums.Length > MAX_COLUMN_NUM) // folded table
                    {
                        if (rowNo > 2 + rowParam.Enums.Length)
                        {
                            rowNo = (rowNo - 1) % (rowParam.Enums.Length + 1) - 1;
                        }
                        else
                        {
                            rowNo -= 2;
                        }
                        for (int x = 0; x < colParam.Enums.Length; x++)
                        {
                            int nFoldIdx = x / MAX_COLUMN_NUM;
                            int tableRow = 2 + nFoldIdx * (rowParam.Enums.Length + 1) + rowNo;
                            try
                            {
                                Label cell = (Label)tableView.GetControlFromPosition(x % MAX_COLUMN_NUM + 1, tableRow);
                                if (cell != null)
                                {
                                    cell.BackColor = this._CellColor;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    else
                    {
                        for (int x = 0; x < colParam.Enums.Length; x++)
                        {
                            try
                            {
                                Label cell = (Label)tableView.GetControlFromPosition(x + 1, rowNo);
                                if (cell != null)
                                {
                                    cell.BackColor = this._CellColor;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                else if (this._ActionRunScope == assTest.TEST_SCOPE_E.TEST_WHOLE_COL)
                {
                    if (colParam.Enums.Length > MAX_COLUMN_NUM) // folded table
                    {
                        int nFoldBase = 0;
                        if (rowNo > 2 + rowParam.Enums.Length)
                        {
                            nFoldBase = (rowNo - 1) / (rowParam.Enums.Length + 1);
                            nFoldBase *= rowParam.Enums.Length + 1;
                        }
                        for (int y = 0; y < rowParam.Enums.Length; y++)
                        {
                            try
                            {
                                Label cell = (Label)tableView.GetControlFromPosition(colNo, 2 + nFoldBase + y);
                                if (cell != null)
                                {
                                    cell.BackColor = this._CellColor;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    else
                    {
                        for (int y = 0; y < rowParam.Enums.Length; y++)
                        {
                            try
                            {
                                Label cell = (Label)tableView.GetControlFromPosition(colNo, y + 2);
                                if (cell != null)
                                {
                                    cell.BackColor = this._CellColor;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Describes the parameters of a run as text. A list report reuses the row tooltip. A grid
        /// report lists the tab, then the row and column as the scope needs, then the local radio
        /// and numeric values with their postfixes.
        /// </summary>
        public string SolveTestParamStr(assTest test, KeyValuePair<int, object>[] paramArray)
        {
            assReport report = test.Report;
            if (report == null)
            {
                return "";
            }
            string paramStr = "";
            if (report.ListParams != null)
            {
                return this.SolveIterParamStr(test, paramArray);
            }
            assEnumerateParam tabParam = (assEnumerateParam)report.SolveTabParam();
            assEnumerateParam rowParam = (assEnumerateParam)report.SolveRowParam();
            assEnumerateParam colParam = (assEnumerateParam)report.SolveColParam();
            if (tabParam != null)
            {
                int tabIdx = paramArray[report.TabIdx].Key;
                paramStr += tabParam.Title + " : " + tabParam.Enums[tabIdx].Key + "; ";
            }
            // The text covers the tab, then the row and column as the run scope needs, then the
            // local parameter values.
            if (this._ActionRunScope == assTest.TEST_SCOPE_E.TEST_SINGLE_CELL)
            {
                if (rowParam != null)
                {
                    int rowIdx = paramArray[report.RowIdx].Key;
                    paramStr += rowParam.Title + " : " + rowParam.Enums[rowIdx].Key + "; ";
                }
                int colIdx = paramArray[report.ColIdx].Key;
                paramStr += colParam.Title + " : " + colParam.Enums[colIdx].Key + ";";
            }
            else if (this._ActionRunScope == assTest.TEST_SCOPE_E.TEST_WHOLE_ROW && rowParam != null)
            {
                int rowIdx = paramArray[report.RowIdx].Key;
                paramStr += rowParam.Title + " : " + rowParam.Enums[rowIdx].Key + ";";
            }
            else if (this._ActionRunScope == assTest.TEST_SCOPE_E.TEST_WHOLE_COL)
            {
                int colIdx = paramArray[report.ColIdx].Key;
                paramStr += colParam.Title + " : " + colParam.Enums[colIdx].Key + ";";
            }
            // local parameters
            for (int n = 0; n < test.Params.Length; n++)
            {
                assParamBase param = test.Params[n];
                if (param.Type == NODE_TYPE.NODE_RADIO_BUTTON)
                {
                    assRadioBtnParam radioBtnParam = (assRadioBtnParam)param;
                    // The value is the object half of paramArray, as _fillParamIndexArray stored
                    // it.
                    paramStr += " " + radioBtnParam.Title + " : " + paramArray[n].Value.ToString() + " " + radioBtnParam.Postfix + ";";
                }
                else if (param.Type == NODE_TYPE.NODE_NUM_UP_DOWN)
                {
                    assNumUpDownParam numUpDownParam = (assNumUpDownParam)param;
                    paramStr += " " + numUpDownParam.Title + " : " + paramArray[n].Value.ToString() + " " + numUpDownParam.Postfix + ";";
                }
            }
            return paramStr;
        }
        /// <summary>
        /// Describes one iteration by its parameters. For a list report it also sets _rowIdx to the
        /// row it describes.
        /// </summary>
        public string SolveIterParamStr(assTest test, KeyValuePair<int, object>[] paramArray)
        {
            string paramStr = "";
            assReport report = test.Report;
            DataGridView list = this._panel_Report.Controls[0] as DataGridView;
            if (list != null && report.ListParams != null)
            {
                int nParamNum = 3 + report.ListParams.Count;
                int rowIdx = 0;
                int multiplier = 1;
                for (int n = 0; n < nParamNum; n++)
                {
                    // Same mixed-radix index as SolveRowIndex. It also becomes _rowIdx, so a later
                    // edit or highlight targets this row.
                    rowIdx += multiplier * paramArray[report.SolveTestParamIdx(n)].Key;
                    multiplier *= report.SolveEnumParam(n).Enums.Length;
                }
                paramStr = list.Rows[rowIdx].Cells[nParamNum].ToolTipText;
                this._rowIdx = rowIdx;
            }
            else
            {
                assEnumerateParam tabParam = (assEnumerateParam)report.SolveTabParam();
                assEnumerateParam rowParam = (assEnumerateParam)report.SolveRowParam();
                assEnumerateParam colParam = (assEnumerateParam)report.SolveColParam();
                int tabIdx = -1;
                int rowIdx = -1;
                int colIdx = -1;
                if (tabParam != null)
                {
                    tabIdx = paramArray[report.TabIdx].Key;
                    paramStr += tabParam.Title + " : " + tabParam.Enums[tabIdx].Key + "; ";
                }
                if (rowParam == null)
                {
                    colIdx = paramArray[report.ColIdx].Key;
                    paramStr += colParam.Title + " : " + colParam.Enums[colIdx].Key + "; ";
                }
                else if (rowParam.Clothes == assEnumerateParam.EnumClothes_E.ENUM_CLOTH_REPORT_TABLE)
                {
                    // For REPORT_TABLE rows the column is listed first, matching the tooltips the
                    // builders set.
                    colIdx = paramArray[report.ColIdx].Key;
                    paramStr += colParam.Title + " : " + colParam.Enums[colIdx].Key + "; ";
                    rowIdx = paramArray[report.RowIdx].Key;
                    paramStr += rowParam.Title + " : " + rowParam.Enums[rowIdx].Key;
                }
                else
                {
                    rowIdx = paramArray[report.RowIdx].Key;
                    paramStr += rowParam.Title + " : " + rowParam.Enums[rowIdx].Key + "; ";
                    colIdx = paramArray[report.ColIdx].Key;
                    paramStr += colParam.Title + " : " + colParam.Enums[colIdx].Key;
                }
            }
            return paramStr;
        }
        public string SolveEditParamStrByLabel(Label editLabel)
        {
            if (editLabel == null)
            {
                return null;
            }
            return this.toolTip_TableCell.GetToolTip(editLabel);
        }
        public string SolveEditParamStrByRowIdx(int rowIdx)
        {
            DataGridView list = this._panel_Report.Controls[0] as DataGridView;
            if (list != null && rowIdx >= 0 && rowIdx < list.Rows.Count)
            {
                int nResultCol = list.Columns.Count - 1;
                return list.Rows[rowIdx].Cells[nResultCol].ToolTipText;
            }
            return "";
        }
        // 1.3.46 interface for derived class
        protected virtual void afterTableCellChanged(assTest test, int colIdx, int rowIdx)
        {
        }
        /// <summary>
        /// Stores a result in the test and shows it in the list row or grid label. It then updates
        /// completeness, rebuilds the report when a referenced pass state changed, and calls the
        /// derived hook. The cell comes from cellLabel or rowIdx when given, and is otherwise found
        /// from paramArray.
        /// </summary>
        public void SetResultValue(float value, bool overflow, float fDelta, assTest test, KeyValuePair<int, object>[] paramArray, Label cellLabel = null, int rowIdx = -1)
        {
            // The value -9.999 means no delta. It is kept unless fDelta is non-zero.
            float fdeltapercent = assReportValue.UNSOLVED_DELTA;
            if (fDelta != 0)
            {
                // Deviation of value from fDelta, as a percentage of fDelta. With value 105 and
                // fDelta 100, this is 5. A negative fDelta gives a negative percentage.
                fdeltapercent = (Math.Abs(value - fDelta) * 100) / fDelta;
            }

            // Only the index halves of paramArray go to the test.
            int[] paramIdxArray = new int[paramArray.Length];
            for (int n = 0; n < paramIdxArray.Length; n++)
            {
                paramIdxArray[n] = paramArray[n].Key;
            }
            // update report package
            assReportValue reportValue = test.UpdateReportValue(paramIdxArray, value, overflow, fdeltapercent);

            // update store
            int tableCol, tableRow;
            assReport report = test.Report;
            if (report.ListParams != null) // refresh list table report
            {
                if (rowIdx == -1)
                {
                    // -1 means the caller gave no row, so the row is computed from the parameter
                    // indexes.
                    rowIdx = this.SolveRowIndex(test, paramArray);
                }
                DataGridView list = this._panel_Report.Controls[0] as DataGridView;
                int nParamNum = report.ListParams.Count + 3;
                // The sentinel value clears the result cell.
                if (value == assReportValue.UNSOLVED_VALUE)
                {
                    list.Rows[rowIdx].Cells[nParamNum].Value = null;
                    list.Rows[rowIdx].Cells[nParamNum].Style.ForeColor = Color.Black;
                }
                else
                {
                    if (report.UnitCombo != null)
                    {
                        // For combo units, the value is used as an index into UnitCombo, truncated
                        // toward zero.
                        list.Rows[rowIdx].Cells[nParamNum].Value = report.UnitCombo[(int)value];
                    }
                    else
                    {
                        list.Rows[rowIdx].Cells[nParamNum].Value = value.ToString();
                        if (assReportValue.UNSOLVED_DELTA != fdeltapercent)
                        {
                            DataGridViewCell cell = list.Rows[rowIdx].Cells[nParamNum];
                            cell.Value += "(" + fdeltapercent.ToString("0.##") + "%)";
                        }
                    }
                    list.Rows[rowIdx].Cells[nParamNum].Style.ForeColor = overflow ? Color.Red : Color.Black;
                }
                // For a list report the hook receives the list row and the Result column index.
                tableRow = rowIdx;
                tableCol = nParamNum;
            }
            else // refresh table cell report
            {
                if (cellLabel == null)
                {
                    cellLabel = this.SolveLabel(test, paramArray);
                    if (cellLabel == null)
                    {
                        // With no label, for example for an ignored cell, the value is stored but
                        // not shown, and no hook runs.
                        return;
                    }
                }
                if (value == assReportValue.UNSOLVED_VALUE)
                {
                    // bugfix 1.3.57
                    if (test.Report.Unit == "BPM")
                    {
                        cellLabel.Text = "--";
                    }
                    else
                    {
                        cellLabel.Text = null;
                    }
                    cellLabel.ForeColor = Color.Black;
                }
                else
                {
                    if (report.UnitCombo != null)
                    {
                        cellLabel.Text = report.UnitCombo[(int)value];
                    }
                    else
                    {
                        cellLabel.Text = value.ToString();
                        if (assReportValue.UNSOLVED_DELTA != fdeltapercent)
                        {
                            cellLabel.Text = cellLabel.Text + "(" + fdeltapercent.ToString("0.##") + "%)";
                        }
                    }
                    cellLabel.ForeColor = overflow ? Color.Red : Color.Black;
                }
                TableLayoutPanel tableView = (TableLayoutPanel)cellLabel.Parent;
                tableCol = tableView.GetColumn(cellLabel);
                // The row is reported one lower than the grid row, matching afterTableCellSelect.
                tableRow = tableView.GetRow(cellLabel) - 1;
            }
            // update panel
            this._syncFocusCompleteness();
            // Parent reports are rebuilt only when the value changed a referenced pass state. This
            // avoids rebuilding the table on every edit.
            if (test.SyncRefPass(paramArray, reportValue))
            {
                this._syncReportChanged();
            }

            // for making focus cell
            this.afterTableCellChanged(test, tableCol, tableRow);
        }
        /// <summary>
        /// Fills resultArray for a list row. The row number is split into one index per list
        /// column, and those indexes are mapped onto test.Params. Does nothing when the report is
        /// not a list.
        /// </summary>
        public void FillParamIndexArrayByRowIndex(int rowIdx, KeyValuePair<int, object>[] resultArray)
        {
            assTest test = (assTest)this._tabControl_Test.Tag;
            assReport report = test.Report;
            DataGridView list = this._panel_Report.Controls[0] as DataGridView;
            if (list == null)
            {
                return;
            }
            int nParamNum = list.Columns.Count - 1;
            int[] idxArray = new int[nParamNum];
            int nMultiplier = 1;
            for (int n = 0; n < nParamNum; n++)
            {
                // Inverse of the mixed-radix row index. Digit n is (rowIdx / product of earlier
                // counts) % count n. With counts {2, 3, 4} and row 23, this gives 23%2=1,
                // (23/2)%3=2, (23/6)%4=3.
                idxArray[n] = (rowIdx / nMultiplier) % report.SolveEnumParam(n).Enums.Length;
                nMultiplier *= report.SolveEnumParam(n).Enums.Length;
            }
            for (int n = 0; n < test.Params.Length; n++)
            {
                // SolveEnumParamIdx gives the list column for a parameter, or -1 when the
                // parameter is not a list column.
                int nValueIdx = report.SolveEnumParamIdx(n);
                if (-1 != nValueIdx)
                {
                    nValueIdx = idxArray[nValueIdx];
                }
                else if (test.Params[n].Type == NODE_TYPE.NODE_ENUMERATION
                    && ((assEnumerateParam)test.Params[n]).Clothes == assEnumerateParam.EnumClothes_E.ENUM_CLOTH_INDEX_PRE)
                {
                    // In list tables, an INDEX_PRE enum reuses the index of the parameter just
                    // before it.
                    nValueIdx = idxArray[n - 1];
                }
                else
                {
                    // Any other parameter takes index 0.
                    nValueIdx = 0;
                }

                // get result value
                object resultValue = null;
                if (-1 != nValueIdx)
                {
                    resultValue = ((assEnumerateParam)test.Params[n]).GetVoidValue(nValueIdx);
                }
                // save value
                resultArray[n] = new KeyValuePair<int, object>(nValueIdx, resultValue);
            }
        }
        /// <summary>
        /// Fills resultArray for the active cell. A list report goes by _rowIdx. A grid report
        /// turns the label's grid position back into row and column indexes, takes the tab from the
        /// grid's Tag, applies the local values, and resolves one expression-valued enum last.
        /// </summary>
        private void _fillParamIndexArray(KeyValuePair<int, object>[] resultArray, int[] localValues = null )
        {
            assTest test = (assTest)this._tabControl_Test.Tag;
            assReport report = test.Report;
            // bugfix: 2.0.1 solve by data structure for key list 
            if (this._panel_Report.Controls[0] is DataGridView && report.ListParams != null)
            {
                this.FillParamIndexArrayByRowIndex(this._rowIdx, resultArray);
                return;
            }
            // end 2.0.1 -----------------
            // fill results
            TableLayoutPanel tableView = (TableLayoutPanel)this._ActionLabel.Parent;
            int nRowIdx = tableView.GetRow(this._ActionLabel);
            int nColIdx = tableView.GetColumn(this._ActionLabel);
            // The row enum is read from the Tag of the row title at (0, 1).
            assEnumerateParam rowParam = (assEnumerateParam)tableView.GetControlFromPosition(0, 1).Tag;
            if (rowParam != null)
            {
                // A row below the first fold means the cell lies in a later band. With 4 row enums
                // and grid row 8, fold = 7/5 = 1, row = 7%5-1 = 1, and the column becomes 9*1 +
                // gridCol - 1.
                if (nRowIdx > rowParam.Enums.Length + 2)
                {
                    int nFoldIdx = (nRowIdx - 1) / (rowParam.Enums.Length + 1);
                    nRowIdx = (nRowIdx - 1) % (rowParam.Enums.Length + 1) - 1;
                    nColIdx = MAX_COLUMN_NUM * nFoldIdx + nColIdx - 1;
                }
                else
                {
                    // First band, or an unfolded table: remove the two header rows and the header
                    // column.
                    nRowIdx = nRowIdx - 2;
                    nColIdx--;
                }
            }
            else
            {
                nRowIdx = nRowIdx - 2;
                nColIdx--;
            }
            // default : local parameter
            int nLocalParamValueIdx = -1;
            int nLocalParamIdx = 0;
            int nLocalIdx = 0;
            string localValueExp = "";
            for (int n = 0; n < test.Params.Length; n++)
            {
                // Local values are consumed in Params order. They must line up with the order
                // LocalParamDlg returns for the radio and numeric parameters that Play collected.
                if (localValues != null && test.Params[n].Type == NODE_TYPE.NODE_RADIO_BUTTON)
                {
                    assRadioBtnParam radioBtnParam = (assRadioBtnParam)test.Params[n];
                    // For radio values the key is the value type, not an index.
                    resultArray[n] = new KeyValuePair<int, object>((int)radioBtnParam.ValueType, radioBtnParam.GetVoidValue(localValues[nLocalParamIdx++]));
                    continue;
                }
                else if (localValues != null && test.Params[n].Type == NODE_TYPE.NODE_NUM_UP_DOWN)
                {
                    assNumUpDownParam numUpDownParam = (assNumUpDownParam)test.Params[n];
                    int nValue = localValues[nLocalParamIdx++];
                    if (numUpDownParam.ValueType == API_PARAM_TYPE.PARAM_DOUBLE)
                    {
                        // Double local values come back from the dialog scaled by 10000. For
                        // example, 12500 becomes 1.25.
                        double fValue = (double)nValue / 10000;
                        resultArray[n] = new KeyValuePair<int, object>((int)API_PARAM_TYPE.PARAM_DOUBLE, fValue);
                    }
                    else
                    {
                        resultArray[n] = new KeyValuePair<int, object>((int)API_PARAM_TYPE.PARAM_INT, nValue);
                    }
                    continue;
                }
                // Index Value
                int nValueIdx = -1;
                if (n == report.TabIdx)
                {
                    // The tab index is the page number that _updateReport stored in the
                    // TableLayoutPanel's Tag.
                    nValueIdx = (int)tableView.Tag;
                }
                else if (n == report.RowIdx)
                {
                    nValueIdx = nRowIdx;
                }
                else if (n == report.ColIdx)
                {
                    nValueIdx = nColIdx;
                }
                // An INDEX_PRE enum takes the index of the parameter before it. If that index is
                // out of range for this enum, it falls back to 0.
                if (-1 == nValueIdx && n > 0 && test.Params[n].Type == NODE_TYPE.NODE_ENUMERATION
                    && ((assEnumerateParam)test.Params[n]).Clothes == assEnumerateParam.EnumClothes_E.ENUM_CLOTH_INDEX_PRE)
                {
                    nValueIdx = resultArray[n - 1].Key;
                    if (nValueIdx >= ((assEnumerateParam)test.Params[n]).Enums.Length)
                    {
                        nValueIdx = 0;
                    }
                }
                // get result value
                object resultValue = null;
                if (-1 != nValueIdx)
                {
                    // solve void value
                    resultValue = ((assEnumerateParam)test.Params[n]).GetVoidValue(nValueIdx);
                    // A null void value means the enum entry holds an expression instead of a
                    // value. Only the last such parameter is remembered, and it is resolved after
                    // all the other values are filled.
                    if (resultValue == null)
                    {
                        // solve str by GUI
                        nLocalParamValueIdx = n;
                        nLocalIdx = nValueIdx;
                        localValueExp = ((assEnumerateParam)test.Params[n]).Enums[nValueIdx].Value;
                    }
                }
                if (-1 == nValueIdx)
                {
                    // Single-entry enums that are not on a table axis still get their only value.
                    if (test.Params[n].Type == NODE_TYPE.NODE_ENUMERATION && ((assEnumerateParam)test.Params[n]).Enums.Length == 1)
                    {
                        // The index stays -1 for such enums, and only the value is filled.
                        resultValue = ((assEnumerateParam)test.Params[n]).GetVoidValue(0);
                    }
                }
                // save value
                resultArray[n] = new KeyValuePair<int, object>(nValueIdx, resultValue);
            }
            // solve local param exp and reset to value
            if (nLocalParamValueIdx >= 0)
            {
                // solve str by exp
                double localValue = test.SolveDoubleExp(localValueExp, resultArray);
                // The value -9.999 is the "no result" sentinel used throughout this class, so it
                // is replaced with 0 here.
                if (assTest.UNSOLVED_REFERENCE == localValue)
                {
                    localValue = 0;
                }

                // reset value, !!!WARNING: Door Open ON not support integer
                resultArray[nLocalParamValueIdx] = new KeyValuePair<int, object>(nLocalIdx, localValue);
            }
        }
		private void _syncReportChanged()
		{
            // No test is shown, so there is no report to rebuild.
            if (this._tabControl_Test.Tag == null) // bugfix 1.3.21
            {
                return;
            }
            // Tooltips are cleared with the panel, and _updateReport is called directly.
            // _updateTest would return early for the same test.
            this.toolTip_TableCell.RemoveAll();
			this._panel_Report.Controls.Clear();
			this._updateReport((assTest)this._tabControl_Test.Tag);
		}
#endregion

#region Excel Word Output
        /// <summary>
        /// Starts Word, adds a landscape document and writes the selected test's report table into
        /// it. On success the document stays open. On failure the error is shown, and the document
        /// and the application are closed.
        /// </summary>
        public void OutputTable()
		{
            assTest test = this._solveFocusTest();
            if ( test == null )
			{
				return;
			}

            Microsoft.Office.Interop.Word.Application wrdApp = null;
            Microsoft.Office.Interop.Word._Document wrdDoc = null;
            object oMissing = System.Reflection.Missing.Value;
            try
            {
                // Starts the application and shows it, with alerts off.
                wrdApp = new Microsoft.Office.Interop.Word.Application();
                wrdApp.Visible = true;
                wrdApp.DisplayAlerts = Microsoft.Office.Interop.Word.WdAlertLevel.wdAlertsNone;

                wrdDoc = wrdApp.Documents.Add(ref oMissing, ref oMissing, ref oMissing, ref oMissing);
                wrdDoc.PageSetup.Orientation = Microsoft.Office.Interop.Word.WdOrientation.wdOrientLandscape;
                wrdDoc.Activate();

                object oStart = 0;
                object oEnd = 0;
                // The table is inserted at the start of the new document.
                this._fillTRFTable(wrdDoc, wrdDoc.Range(ref oStart, ref oEnd), test );
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Output Table to Word Failed");
                // On failure, the document is closed without saving and the application quits.
                // Cleanup errors are ignored.
                try
                {
                    if (wrdDoc != null)
                    {
                        object oSaveChanges = false;
                        wrdDoc.Close(ref oSaveChanges, ref oMissing, ref oMissing);
                    }
                    if (wrdApp != null)
                    {
                        ((Microsoft.Office.Interop.Word._Application)wrdApp).Quit(ref oMissing, ref oMissing, ref oMissing);
                    }
                }
                catch
                {
                }
            }
		}
        // ref 1.2.38
        protected void _appendClause(TreeNode node, ref string sRV, bool isHTML = false )
        {
            // Appends the names of the enabled records below node, one per entry, separated by an
            // HTML break or a newline. Method nodes and other nodes add nothing.
            string sOp = isHTML ? "<br />" : "\n";
            if (node.ImageKey == "Record" )
            {
                // Disabled records are left out of the clause list.
                if (this._isNodeEnable(node))
                {
                    // The completeness suffix that starts at "..." is removed, leaving "index -
                    // name".
                    int nIdx = node.Text.IndexOf("...");
                    if (nIdx > 0)
                    {
                        sRV = sRV + node.Text.Substring(0, nIdx) + sOp;
                    }
                    else
                    {
                        sRV = sRV + node.Text + sOp;
                    }
                }
            }
            else if (node.ImageKey == "Category" || node.ImageKey == "Standard")
            {
                foreach (TreeNode childNode in node.Nodes )
                {
                    this._appendClause(childNode, ref sRV, isHTML);
                }
            }
        }
        /// <summary>
        /// Finds a record node by its Index, descending only through categories. The first match
        /// wins.
        /// </summary>
        private TreeNode _findRecordNode(TreeNodeCollection nodes, string sName)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.ImageKey == "Record")
                {
                    assNodeBase nodeBase = (assNodeBase)node.Tag;
                    assRecord record = null;
                    if (nodeBase.Type == NODE_TYPE.NODE_RECORD)
                    {
                        record = (assRecord)nodeBase;
                    }
                    else if (nodeBase.Type == NODE_TYPE.NODE_TEST)
                    {
                        record = ((assTest)nodeBase).Record();
                    }
                    if (record == null)
                    {
                        continue;
                    }
                    if (sName == record.Index)
                    {
                        return node;
                    }
                }
                else if (node.ImageKey == "Category")
                {
                    TreeNode foundNode;
                    if ( (foundNode = this._findRecordNode(node.Nodes, sName)) != null)
                    {
                        return foundNode;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// The search starts below the root node, because the root is not a record.
        /// </summary>
        protected TreeNode FindRecordNode(string sName)
        {
            return this._findRecordNode(this._treeView_Standard.Nodes[0].Nodes, sName);
        }
        private assRecord _iFindRecordFromStandardTree(TreeNode TN, string name)
        {
			if (TN.ImageKey == "Record" && TN.Tag != null)
			{
                assRecord record = null;
                // A record node with at most one child is read as holding a test. This matches the
                // single-test case in _updateStandard.
                if ( 1 >= TN.Nodes.Count)
				{
                    record = ((assTest)TN.Tag).Record();
				}
                else
                {
                    record = (assRecord)TN.Tag;
                }
                if (record.Index == name)
                {
                    return record;
                }
			}
			else if (TN.ImageKey == "Category" || TN.ImageKey == "Standard")
			{
				foreach (TreeNode childTN in TN.Nodes)
				{
					assRecord foundRocord = this._iFindRecordFromStandardTree(childTN, name);
                    if (foundRocord != null)
                    {
                        return foundRocord;
                    }
				}
			}
            return null;
        }
        protected assRecord FindRecord(string name)
        {
            foreach (TreeNode TN in this._treeView_Standard.Nodes)
            {
                assRecord foundRocord;
                if ( (foundRocord = this._iFindRecordFromStandardTree(TN, name)) != null)
                {
                    return foundRocord;
                }
            }
            return null;
        }

        /// <summary>
        /// Writes the test's report table into the document at the range, walking the report as
        /// TRFChild's _fillHTMLTable does: one table per tab entry, after the tab's line, when the
        /// report has a tab enumeration, the folded layout when there are more than 9 columns.
        /// Values that fail their pass check are red.
        /// </summary>
        protected void _fillTRFTable(Microsoft.Office.Interop.Word._Document wrdDoc, Microsoft.Office.Interop.Word.Range range, assTest test)
        {
            assReport report = test.Report;
            assEnumerateParam rowRec = report.SolveRowParam() as assEnumerateParam;
            assEnumerateParam colRec = report.SolveColParam() as assEnumerateParam;
            if (colRec == null)
            {
                return;
            }
            assEnumerateParam tabRec = report.SolveTabParam() as assEnumerateParam;
            // A report without tabs writes one table, and a report without rows writes one data
            // row.
            int nTabNum = (tabRec == null) ? 1 : tabRec.Enums.Length;
            int nRowNum = (rowRec == null) ? 1 : rowRec.Enums.Length;
            bool bFold = colRec.Enums.Length > MAX_COLUMN_NUM;
            for (int t = 0; t < nTabNum; t++)
            {
                if (tabRec != null)
                {
                    // Each tab's table follows its "Title : Key" line, as _createTableHTML writes it.
                    string tabTitle = tabRec.Title + " : " + tabRec.Enums[t].Key;
                    range.Text = tabTitle;
                    object oTitleEnd = range.Start + tabTitle.Length;
                    range = wrdDoc.Range(ref oTitleEnd, ref oTitleEnd);
                }
                Microsoft.Office.Interop.Word.Table table = bFold ? _createFoldTableTRF(wrdDoc, range, test, rowRec, colRec)
                    : _createTableTRF(wrdDoc, range, test, rowRec, colRec);
                for (int r = 0; r < nRowNum; r++)
                {
                    for (int c = 0; c < colRec.Enums.Length; c++)
                    {
                        // A missing axis is passed as -1.
                        assReportValue reportV = test.SolveReportValue(tabRec == null ? -1 : t, rowRec == null ? -1 : r, c);
                        if (reportV == null)
                        {
                            continue;
                        }
                        // The folded layout puts column c in fold c / 9, below the rows of the
                        // folds before it, as _createFoldTableTRF lays out the headers.
                        int nRow = bFold ? r + 3 + (c / MAX_COLUMN_NUM) * (nRowNum + 1) : r + 3;
                        int nCol = bFold ? c % MAX_COLUMN_NUM + 2 : c + 2;
                        Microsoft.Office.Interop.Word.Range cellRange = table.Cell(nRow, nCol).Range;
                        cellRange.Text = reportV.Value.ToString();
                        if (reportV.Overflow)
                        {
                            cellRange.Font.Color = Microsoft.Office.Interop.Word.WdColor.wdColorRed;
                        }
                    }
                }
                // The next tab's table follows this one.
                object oEnd = table.Range.End;
                range = wrdDoc.Range(ref oEnd, ref oEnd);
            }
        }

        /// <summary>
        /// Creates a Word table in the folded layout and fills its headers. Title and unit go in
        /// (1,1), the row title in (2,1), the merged column title in row 1, the column keys in each
        /// band's key row, and the row keys in column 1.
        /// </summary>
        private Microsoft.Office.Interop.Word.Table _createFoldTableTRF(Microsoft.Office.Interop.Word._Document wrdDoc, Microsoft.Office.Interop.Word.Range range, assTest test, assEnumerateParam rowRec, assEnumerateParam colRec)
        {
            // Calc Row Number
            int nRowParamNum = rowRec.Enums.Length;
            int nColParamNum = colRec.Enums.Length;
            int nFolding = nColParamNum / MAX_COLUMN_NUM;
            if (nColParamNum % MAX_COLUMN_NUM != 0)
            {
                nFolding++;
            }
            // Create Table Template
            object oMissing = System.Reflection.Missing.Value;
			// Ten columns: one for the row keys and nine per band, as in _createFoldTable.
			const int COL_NUM = 10;
            int rowNum = nFolding * (nRowParamNum + 1) + 1; // actual
            Microsoft.Office.Interop.Word.Table table = wrdDoc.Content.Tables.Add(range, rowNum, COL_NUM, ref oMissing, ref oMissing);

            table.Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
            table.Borders.InsideLineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleSingle;
            table.Borders.OutsideLineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleDouble;
            // Left top unit
            assReport report = test.Report;
            if (rowRec != null) // colList
            {
                if (((report.Title != null && report.Title.Length > 0) || (report.Unit != null && report.Unit.Length > 0)))
                {
                    string sTitle;
                    if (report.Title != null && report.Title.Length > 0)
                    {
                        if (report.Unit != null && report.Unit.Length > 0)
                        {
                            sTitle = report.Title + "(" + report.Unit + ")";
                        }
                        else
                        {
                            sTitle = report.Title;
                        }
                    }
                    else
                    {
                        sTitle = "(" + report.Unit + ")";
                    }
                    table.Cell(1, 1).Range.Text = sTitle;
                }
            }
            // Row Header Title
            Microsoft.Office.Interop.Word.Cell cell = table.Cell(2, 1);
            cell.Range.Font.Bold = 1;
            if (rowRec == null)
            {
                if (report.Unit != null && report.Unit.Length > 0)
                {
                    cell.Range.Text = report.Unit;
                }
            }
            else
            {
                cell.Range.Text = rowRec.Title;
            }
			// Col Header ---------------------
			// merge title cell
			for (int n = 1; n < COL_NUM - 1; n++ )
			{
				// Each merge absorbs the new column 3 into cell (1, 2), so it repeats COL_NUM - 2
				// times to span the columns after the first.
				table.Cell(1,2).Merge(table.Cell(1,3));
			}
			table.Cell(1, 2).Range.Font.Bold = 1;
			table.Cell(1, 2).Range.Text = colRec.Title;
			// col content
			for (int m = 0; m < nFolding * (COL_NUM-1); m++)
			{
				// Word cells are 1-based. Column key m goes in the key row of fold m/9, with an
				// offset of 2. Slots past the last key are left blank.
				int row = m / MAX_COLUMN_NUM * (nRowParamNum + 1) + 2;
				int col = m % MAX_COLUMN_NUM + 2;
                // Blank text fills the unused slots of the last band.
                table.Cell(row, col).Range.Text = ( m < colRec.Enums.Length ? colRec.Enums[m].Key : "" );
			}
			// row title
			int theCol = 1;
			for ( int n = 0; n < nFolding; n++ )
			{
				for ( int m = 0; m < nRowParamNum; m++ )
				{
					// Row of enum m in fold n: m + 3 + n*(rows+1). With 4 row enums, fold 1 starts
					// at row 8.
					int row = m +  3 + n + n * rowRec.Enums.Length;
                    string rowTitle = null;
                    if (rowRec == null)
                    {
                        if (!String.IsNullOrEmpty(report.Title))
                        {
                            rowTitle = report.Title;
                        }
                    }
                    else
                    {
                        rowTitle = rowRec.Enums[m].Key;
                    }
					table.Cell(row, theCol).Range.Text = rowTitle;
				}
			}
			return table;
		}
        
		/// <summary>
		/// Creates an unfolded Word table with 2 header rows plus one per row key, and one column
		/// plus one per column key.
		/// </summary>
		private Microsoft.Office.Interop.Word.Table _createTableTRF(Microsoft.Office.Interop.Word._Document wrdDoc, Microsoft.Office.Interop.Word.Range range, assTest test, assEnumerateParam rowRec, assEnumerateParam colRec)
        {
            // Calc Row Number
            assReport report = test.Report;
            int nColNum = colRec.Enums.Length + 1;
            int nRowNum = (rowRec == null ? 1 : rowRec.Enums.Length) + 2;
            // Create Table Template
            object oMissing = System.Reflection.Missing.Value;
            Microsoft.Office.Interop.Word.Table table = wrdDoc.Content.Tables.Add(range, nRowNum, nColNum, ref oMissing, ref oMissing);
            table.Range.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
            table.Borders.InsideLineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleSingle;
            table.Borders.OutsideLineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleDouble;
            // Draw rowHeader
            if (rowRec != null) // 1.2.34 Draw RowHeader List
            {
                // left top unit
                if ( ((report.Title != null && report.Title.Length > 0) || (report.Unit != null && report.Unit.Length > 0)))
                {
                    string sTitle;
                    if (report.Title != null && report.Title.Length > 0)
                    {
                        if (report.Unit != null && report.Unit.Length > 0)
                        {
                            sTitle = report.Title + "(" + report.Unit + ")";
                        }
                        else
                        {
                            sTitle = report.Title;
                        }
                    }
                    else
                    {
                        sTitle = "(" + report.Unit + ")";
                    }
                    table.Cell(1, 1).Range.Text = sTitle;
                }
            }
            // Row Header Title
            Microsoft.Office.Interop.Word.Cell cell = table.Cell(2, 1);
            cell.Range.Font.Bold = 1;
            if (rowRec == null)
            {
                if (report.Unit != null && report.Unit.Length > 0)
                {
                    cell.Range.Text = report.Unit;
                }
            }
            else
            {
                cell.Range.Text = rowRec.Title;
            }

			// merge title cell
			for (int n = 1; n < nColNum - 1; n++ )
			{
				// Repeated merging pulls the next column into (1, 2) each time, so the title spans
				// all the data columns.
				table.Cell(1, 2).Merge(table.Cell(1, 3));
			}
            
			
			table.Cell(1, 2).Range.Font.Bold = 1;
			table.Cell(1, 2).Range.Text = colRec.Title;
            // colList
            int nRow = 2;
            int nCol;
            for (int n = 0; n < colRec.Enums.Length; n++)
            {
                nCol = n+2;
                table.Cell(nRow, nCol).Range.Text = colRec.Enums[n].Key;
            }
            nCol = 1; 
            if (rowRec == null) // one dimension has no row header
            {
                if (report.Title != null && report.Title.Length > 0)
                {
					// bugfix: Title was missplaced
                    table.Cell(nRow + 1, nCol).Range.Text = report.Title;
                }
            }
            else
            {
                for (int n = 0; n < rowRec.Enums.Length; n++)
                {
                    table.Cell(n + nRow + 1, nCol).Range.Text = rowRec.Enums[n].Key;
                }
            }
			return table;
        }
#endregion

        /// <summary>
        /// Releases the designer components. The cell tooltip is released separately, when the
        /// Disposed event runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the two context menus and the node image list. The image key names set here are
        /// the strings that the tree code compares.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MDIChild));
            this.contextMenuStrip_OtherNode = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem_Node_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_Node_Up = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_Node_Down = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_Node_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip_TableCell = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem_Play = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_MultiEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList_Node = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStrip_OtherNode.SuspendLayout();
            this.contextMenuStrip_TableCell.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip_OtherNode
            // 
            this.contextMenuStrip_OtherNode.Font = new System.Drawing.Font("Microsoft JhengHei UI", 14F);
            this.contextMenuStrip_OtherNode.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.contextMenuStrip_OtherNode.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_Node_Edit,
            this.toolStripMenuItem_Node_Up,
            this.toolStripMenuItem_Node_Down,
            this.toolStripMenuItem_Node_Delete});
            this.contextMenuStrip_OtherNode.Name = "contextMenuStrip_RecordNode";
            this.contextMenuStrip_OtherNode.Size = new System.Drawing.Size(206, 156);
            // 
            // toolStripMenuItem_Node_Edit
            // 
            this.toolStripMenuItem_Node_Edit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem_Node_Edit.Image")));
            this.toolStripMenuItem_Node_Edit.Name = "toolStripMenuItem_Node_Edit";
            this.toolStripMenuItem_Node_Edit.Size = new System.Drawing.Size(205, 38);
            this.toolStripMenuItem_Node_Edit.Text = "Edit";
            this.toolStripMenuItem_Node_Edit.Click += new System.EventHandler(this.toolStripMenuItem_Node_Edit_Click);
            // 
            // toolStripMenuItem_Node_Up
            // 
            this.toolStripMenuItem_Node_Up.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem_Node_Up.Image")));
            this.toolStripMenuItem_Node_Up.Name = "toolStripMenuItem_Node_Up";
            this.toolStripMenuItem_Node_Up.Size = new System.Drawing.Size(205, 38);
            this.toolStripMenuItem_Node_Up.Text = "Move Up";
            this.toolStripMenuItem_Node_Up.Click += new System.EventHandler(this.toolStripMenuItem_Node_Up_Click);
            // 
            // toolStripMenuItem_Node_Down
            // 
            this.toolStripMenuItem_Node_Down.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem_Node_Down.Image")));
            this.toolStripMenuItem_Node_Down.Name = "toolStripMenuItem_Node_Down";
            this.toolStripMenuItem_Node_Down.Size = new System.Drawing.Size(205, 38);
            this.toolStripMenuItem_Node_Down.Text = "Move Down";
            this.toolStripMenuItem_Node_Down.Click += new System.EventHandler(this.toolStripMenuItem_Node_Down_Click);
            // 
            // toolStripMenuItem_Node_Delete
            // 
            this.toolStripMenuItem_Node_Delete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem_Node_Delete.Image")));
            this.toolStripMenuItem_Node_Delete.Name = "toolStripMenuItem_Node_Delete";
            this.toolStripMenuItem_Node_Delete.Size = new System.Drawing.Size(205, 38);
            this.toolStripMenuItem_Node_Delete.Text = "Delete";
            this.toolStripMenuItem_Node_Delete.Click += new System.EventHandler(this.toolStripMenuItem_Node_Delete_Click);
            // 
            // contextMenuStrip_TableCell
            // 
            this.contextMenuStrip_TableCell.Font = new System.Drawing.Font("Microsoft JhengHei UI", 14F);
            this.contextMenuStrip_TableCell.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.contextMenuStrip_TableCell.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_Play,
            this.toolStripMenuItem_Edit,
            this.toolStripMenuItem_MultiEdit});
            this.contextMenuStrip_TableCell.Name = "contextMenuStrip_TableCell";
            this.contextMenuStrip_TableCell.Size = new System.Drawing.Size(201, 118);
            // 
            // toolStripMenuItem_Play
            // 
            this.toolStripMenuItem_Play.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem_Play.Image")));
            this.toolStripMenuItem_Play.Name = "toolStripMenuItem_Play";
            this.toolStripMenuItem_Play.Size = new System.Drawing.Size(200, 38);
            this.toolStripMenuItem_Play.Text = "Start Test";
            this.toolStripMenuItem_Play.Click += new System.EventHandler(this.toolStripMenuItem_Play_Click);
            // 
            // toolStripMenuItem_Edit
            // 
            this.toolStripMenuItem_Edit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem_Edit.Image")));
            this.toolStripMenuItem_Edit.Name = "toolStripMenuItem_Edit";
            this.toolStripMenuItem_Edit.Size = new System.Drawing.Size(200, 38);
            this.toolStripMenuItem_Edit.Text = "Edit Result";
            this.toolStripMenuItem_Edit.Click += new System.EventHandler(this.toolStripMenuItem_Edit_Click);
            // 
            // toolStripMenuItem_MultiEdit
            // 
            this.toolStripMenuItem_MultiEdit.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem_MultiEdit.Image")));
            this.toolStripMenuItem_MultiEdit.Name = "toolStripMenuItem_MultiEdit";
            this.toolStripMenuItem_MultiEdit.Size = new System.Drawing.Size(200, 38);
            this.toolStripMenuItem_MultiEdit.Text = "Edit Results";
            this.toolStripMenuItem_MultiEdit.Visible = false;
            this.toolStripMenuItem_MultiEdit.Click += new System.EventHandler(this.ToolStripMenuItem_MultiEdit_Click);
            // 
            // imageList_Node
            // 
            this.imageList_Node.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_Node.ImageStream")));
            this.imageList_Node.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_Node.Images.SetKeyName(0, "br_next_icon&48.png");
            this.imageList_Node.Images.SetKeyName(1, "globe_2_icon&48.png");
            this.imageList_Node.Images.SetKeyName(2, "Enum");
            this.imageList_Node.Images.SetKeyName(3, "AddOther");
            this.imageList_Node.Images.SetKeyName(4, "Report");
            this.imageList_Node.Images.SetKeyName(5, "Describe");
            this.imageList_Node.Images.SetKeyName(6, "Procedure");
            this.imageList_Node.Images.SetKeyName(7, "Pass");
            this.imageList_Node.Images.SetKeyName(8, "Record");
            this.imageList_Node.Images.SetKeyName(9, "Method");
            this.imageList_Node.Images.SetKeyName(10, "RadioBtn");
            this.imageList_Node.Images.SetKeyName(11, "Category");
            this.imageList_Node.Images.SetKeyName(12, "TextParam");
            this.imageList_Node.Images.SetKeyName(13, "Diagram");
            this.imageList_Node.Images.SetKeyName(14, "Checked");
            this.imageList_Node.Images.SetKeyName(15, "Unchecked");
            this.imageList_Node.Images.SetKeyName(16, "RadioOff");
            this.imageList_Node.Images.SetKeyName(17, "RadioOn");
            this.imageList_Node.Images.SetKeyName(18, "Other");
            this.imageList_Node.Images.SetKeyName(19, "Standard");
            this.imageList_Node.Images.SetKeyName(20, "File");
            this.imageList_Node.Images.SetKeyName(21, "Info");
            this.imageList_Node.Images.SetKeyName(22, "TableParam");
            // 
            // MDIChild
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Name = "MDIChild";
            this.Text = "MDIChild";
            this.contextMenuStrip_OtherNode.ResumeLayout(false);
            this.contextMenuStrip_TableCell.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
