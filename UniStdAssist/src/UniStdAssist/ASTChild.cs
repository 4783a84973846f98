/*
 * Shows one standard in an MDI child window. The constructor builds the designer controls, hands
 * them to the base class and wires the buttons. While either splitter is dragged the report table
 * is hidden, and it is shown again once the drag ends. Six button handlers forward to menu
 * handlers on the parent AssistantMDI with null arguments, so the parent form must be an
 * AssistantMDI.
 */
using System;
using System.Windows.Forms;
using UniStdAssist.Properties;

namespace UniStdAssist {
	public partial class ASTChild : MDIChild {

		public ASTChild(assStandard standard) : base(standard) {
			// This must run before SetWidget, because the fields are null until it creates them.
			InitializeComponent();
			SetWidget(
				panelLeft,
				panelUp,
				panelReport,
				tabControl_GlobalParam,
				tabControl_Test,
				tabPage_GlobalParam,
				tabPage_Report,
				tabPage_Procedure,
				tabPage_Pass,
				tabPage_Diagram,
				treeView_GlobalParam,
				treeView_Standard,
				button_Hide,
				toolTip_Button,
				textBox_Describe,
				textBox_Procedure,
				textBox_Pass,
				pictureBox_Diagram
				);
			SetTableButtons(button_CleanTable, button_TableWord, button_TableExcel);
			// The designer does not wire Click for these two buttons, so it is done here.
			button_CollapseParam.Click += button_CollapseParam_Click;
			button_Expand.Click += button_Expand_Click;
		}

		/*****[ for Report ]**********************************************/

		private void splitter_SplitterMoving(object sender, SplitterEventArgs e) {
			// Both splitters share this handler, and SplitterMoved makes the table visible again.
			ReprotTableInvisible();
		}

		/*******[ Splitter events ]**********************************************/
		private void splitter_SplitterMoved(object sender, SplitterEventArgs e) {
			ReprotTableVisible();
		}

		private void button_CleanGlobalParam_Click(object sender, EventArgs e) {
			((AssistantMDI)ParentForm).toolStripMenuItem_CleanGlobalParam_Click(null, null);
		}

		private void button_CleanAllTable_Click(object sender, EventArgs e) {
			((AssistantMDI)ParentForm).toolStripMenuItem_CleanUsrData_Click(null, null);
		}

		private void button_ExportData_Click(object sender, EventArgs e) {
			((AssistantMDI)ParentForm).toolStripMenuItem_ExportUsrData_Click(null, null);
		}

		private void button_ImportData_Click(object sender, EventArgs e) {
			((AssistantMDI)ParentForm).toolStripMenuItem_ImportUsrData_Click(null, null);
		}

		private void button_CleanTable_Click(object sender, EventArgs e) {
			((AssistantMDI)ParentForm).toolStripMenuItem_CleanTable_Click(null, null);
		}

		private void button_TableWord_Click(object sender, EventArgs e) {
			((AssistantMDI)ParentForm).toolStripMenuItem_OutputTableWord_Click(null, null);
		}

		private void button_TableExcel_Click(object sender, EventArgs e) {

		}
	}
}
