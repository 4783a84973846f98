using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Linq;
using System.IO;
using LiveUpdate;
using System.Resources;
using BriteLor;

namespace UniStdAssist
{
    public partial class AssistantMDI : Form
    {
        /// <summary>
        /// Looks up localized UI strings (tab titles, tooltips, language-restart prompts) by key in
        /// the assembly's Properties.Resources table. ResourceManager.GetString returns null for a
        /// key it lacks, and in the string concatenations below that appears as empty text.
        /// </summary>
        private System.Resources.ResourceManager _rm = new System.Resources.ResourceManager("UniStdAssist.Properties.Resources", typeof(AssistantMDI).Assembly);

        /// <summary>
        /// Serves as the collapse flag of the left panel. -1 means the panel is shown at full
        /// width. Any other value is the width to restore when CMD_MDI_button_Hide_Click expands
        /// the panel again. Readers test it as &lt; 0, &gt; 0 or != -1.
        /// </summary>
        int _backupWidth = -1;

        /// <summary>
        /// Set by UpdateCloudCheck. The background thread it starts, and the PromptCloudUpdate
        /// callback, both work on this instance.
        /// </summary>
        CloudServer _checkUpdateServer;

        #region CmdCenter_applyAssistantMDI //AssistantMDI start

        /// <summary>
        /// Delegate table built once, on the first registration. The order of entries is a contract
        /// with the WRAPs[n] indices in CmdCenter_registerCommands. Adding a command means
        /// appending a wrapper here and registering it with the new index.
        /// </summary>
        CmdCenter.CMD_GENERIC[] WRAPs=null;

        /// <summary>
        /// Each WRAP_ method adapts CmdCenter's object[] calling style to a typed CMD_/EVT_ method.
        /// The casts must agree with the PARAM_TYPE array registered under the same name:
        /// PARAM_STRING maps to (string), PARAM_ARRAY_INT to (int[]) and PARAM_INT to (int). A
        /// mismatch surfaces only at dispatch, as an InvalidCastException or
        /// IndexOutOfRangeException.
        /// </summary>
        private void WRAP_EVT_AssistantMDI_MdiChildActivate(object[] argus)
        {
            EVT_AssistantMDI_MdiChildActivate((string)argus[0]);
        }

        private void WRAP_CMD_toolStripMenuItem_Connect_Click(object[] argus)
        {
            CMD_toolStripMenuItem_Connect_Click();        
        }

        /// <summary>
        /// Reads two strings in order: the target folder, then the file name. This matches the
        /// argument order toolStripMenuItem_OutputTRF_Click passes to RunCmd.
        /// </summary>
        private void WRAP_CMD_toolStripMenuItem_OutputTRF_Click(object[] argus)
        {
            CMD_toolStripMenuItem_OutputTRF_Click((string)argus[0],(string)argus[1]);
        }

        private void WRAP_CMD_refreshToolStripMenuItem_Click(object[] argus)
        {
            CMD_refreshToolStripMenuItem_Click();
        }

        private void WRAP_CMD_toolStripMenuItem_CleanTable_Click(object[] argus)
        {
            CMD_toolStripMenuItem_CleanTable_Click();
        }

        private void WRAP_CMD_toolStripMenuItem_CleanGlobalParam_Click(object[] argus)
        {
            CMD_toolStripMenuItem_CleanGlobalParam_Click();
        }

        private void WRAP_CMD_toolStripMenuItem_CleanUsrData_Click(object[] argus)
        {
            CMD_toolStripMenuItem_CleanUsrData_Click();
        }

        /// <summary>
        /// Reads the folder first, then the export directory name, as
        /// toolStripMenuItem_ExportUsrData_Click passes them.
        /// </summary>
        private void WRAP_CMD_toolStripMenuItem_ExportUsrData_Click(object[] argus)
        {
            CMD_toolStripMenuItem_ExportUsrData_Click((string)argus[0],(string)argus[1]);
        }

        private void WRAP_CMD_toolStripMenuItem_ImportUsrData_Click(object[] argus)
        {
            CMD_toolStripMenuItem_ImportUsrData_Click((string)argus[0]);
        }
        private void WRAP_CMD_toolStripMenuItem_OutputTableWord_Click(object[] argus)
        {
            CMD_toolStripMenuItem_OutputTableWord_Click();
        }

        private void WRAP_CMD_toolStripMenuItem_Cascade_Click(object[] argus)
        {
            CMD_toolStripMenuItem_Cascade_Click();
        }

        private void WRAP_CMD_toolStripMenuItem_TileHorizontal_Click(object[] argus)
        {
            CMD_toolStripMenuItem_TileHorizontal_Click();
        }

        private void WRAP_CMD_toolStripMenuItem_TileVertical_Click(object[] argus)
        {
            CMD_toolStripMenuItem_TileVertical_Click();
        }

        private void WRAP_CMD_toolStripMenuItem_CloseAll_Click(object[] argus)
        {
            CMD_toolStripMenuItem_CloseAll_Click();
        }

        private void WRAP_CMD_aboutToolStripMenuItem_Click(object[] argus)
        {
            CMD_aboutToolStripMenuItem_Click();
        }

        private void WRAP_EVT_MDI_radioButton_LibAll_CheckedChanged(object[] argus)
        {
            EVT_MDI_radioButton_LibAll_CheckedChanged();
        }

        private void WRAP_EVT_MDI_radioButton_LibByDevice_CheckedChanged(object[] argus)
        {
            EVT_MDI_radioButton_LibByDevice_CheckedChanged();
        }

        private void WRAP_EVT_MDI_radioButton_LibByStd_CheckedChanged(object[] argus)
        {
            EVT_MDI_radioButton_LibByStd_CheckedChanged();
        }

        /// <summary>
        /// The clicked node arrives as an index path from CmdCenter.SolveHierPathFromTreeNode, so
        /// it fits the PARAM_ARRAY_INT signature instead of being a TreeNode object.
        /// </summary>
        private void WRAP_CMD_MDI_treeView_Library_NodeMouseClick(object[] argus)
        {
            CMD_MDI_treeView_Library_NodeMouseClick((int[])argus[0]);
        }

        private void WRAP_CMD_AssistantMDI_NewMdiChild(object[] argus)
        {
            CMD_AssistantMDI_NewMdiChild((string)argus[0]);
        }

        private void WRAP_CMD_MDI_button_Hide_Click(object[] argus)
        {
            CMD_MDI_button_Hide_Click();
        }

        private void WRAP_CMD_MDI_treeView_TRF_NodeMouseClick(object[] argus)
        {
            CMD_MDI_treeView_TRF_NodeMouseClick((int[])argus[0]);
        }

        /// <summary>
        /// Carries the tab index that TabControl_Lib_SelectedIndexChanged logged.
        /// </summary>
        private void WRAP_EVT_MDI_TabControl_Lib_SelectedIndexChanged(object[] argus)
        {
            EVT_MDI_TabControl_Lib_SelectedIndexChanged((int)argus[0]);
        }


        private void WRAP_EVT_AssistantMDI_FormClosed(object[] argus)
        {
            EVT_AssistantMDI_FormClosed();
        }

        /// <summary>
        /// Binds each command name to its wrapper and parameter signature. It runs from
        /// CmdCenter_Shown, so the commands exist before AssistantMDI_Shown issues
        /// CMD_AssistantMDI_NewMdiChild. The name strings must match exactly the ones used with
        /// RunCmd, LogEvt and UnregCmd elsewhere in this class.
        /// </summary>
        private void CmdCenter_registerCommands()
        {
            // One signature per command. Each array's length and element types must match what the
            // corresponding wrapper reads from argus.
            CmdCenter.PARAM_TYPE[] PARAMs_EVT_AssistantMDI_MdiChildActivate = {CmdCenter.PARAM_TYPE.PARAM_STRING };
            CmdCenter.PARAM_TYPE[] PARAMs_CMD_toolStripMenuItem_Connect_Click = {};
            CmdCenter.PARAM_TYPE[] PARAMs_CMD_toolStripMenuItem_OutputTRF_Click = { CmdCenter.PARAM_TYPE.PARAM_STRING, CmdCenter.PARAM_TYPE.PARAM_STRING };
            CmdCenter.PARAM_TYPE[] PARAMs_CMD_refreshToolStripMenuItem_Click = { };
            CmdCenter.PARAM_TYPE[] PARAMs_CMD_toolStripMenuItem_CleanTable_Click = { };
            CmdCenter.PARAM_TYPE[] PARAMs_CMD_toolStripMenuItem_CleanGlobalParam_Click = { };
            CmdCenter.PARAM_TYPE[] PARAMs_CMD_toolStripMenuItem_CleanUsrData_Click = { };
            CmdCenter.PARAM_TYPE[] PARAMs_CMD_toolStripMenuItem_ExportUsrData_Click = { CmdCenter.PARAM_TYPE.PARAM_STRING, CmdCenter.PARAM_TYPE.PARAM_STRING };
            CmdCenter.PARAM_TYPE[] PARAMs_CMD_toolStripMenuItem_ImportUsrData_Click = { CmdCenter.PARAM_TYPE.PARAM_STRING };
            CmdCenter.PARAM_TYPE[] PARAMs_CMD_toolStripMenuItem_OutputTableWord_Click = { };
            CmdCenter.PARAM_TYPE[] PARAMs_CMD_toolStripMenuItem_Cascade_Click = { };
            CmdCenter.PARAM_TYPE[] PARAMs_CMD_toolStripMenuItem_TileHorizontal_Click = { };
            CmdCenter.PARAM_TYPE[] PARAMs_CMD_toolStripMenuItem_TileVertical_Click = { };
            CmdCenter.PARAM_TYPE[] PARAMs_CMD_toolStripMenuItem_CloseAll_Click = { };
            CmdCenter.PARAM_TYPE[] PARAMs_CMD_aboutToolStripMenuItem_Click = { };
            CmdCenter.PARAM_TYPE[] PARAMs_EVT_MDI_radioButton_LibAll_CheckedChanged = { };
            CmdCenter.PARAM_TYPE[] PARAMs_EVT_MDI_radioButton_LibByDevice_CheckedChanged = { };
            CmdCenter.PARAM_TYPE[] PARAMs_EVT_MDI_radioButton_LibByStd_CheckedChanged = { };
            CmdCenter.PARAM_TYPE[] PARAMs_CMD_MDI_treeView_Library_NodeMouseClick = { CmdCenter.PARAM_TYPE.PARAM_ARRAY_INT };
            CmdCenter.PARAM_TYPE[] PARAMs_CMD_AssistantMDI_NewMdiChild = { CmdCenter.PARAM_TYPE.PARAM_STRING };
            CmdCenter.PARAM_TYPE[] PARAMs_CMD_MDI_button_Hide_Click = { };
            CmdCenter.PARAM_TYPE[] PARAMs_CMD_MDI_treeView_TRF_NodeMouseClick = { CmdCenter.PARAM_TYPE.PARAM_ARRAY_INT };
            CmdCenter.PARAM_TYPE[] PARAMs_EVT_MDI_TabControl_Lib_SelectedIndexChanged = { CmdCenter.PARAM_TYPE.PARAM_INT };
            CmdCenter.PARAM_TYPE[] PARAMs_EVT_AssistantMDI_FormClosed = { };

            // The delegate array is only created when it is still null, so calling this method
            // again registers the same delegate instances.
            if (WRAPs == null)
            {
                WRAPs = new CmdCenter.CMD_GENERIC[]
                {
                    WRAP_EVT_AssistantMDI_MdiChildActivate,
                    WRAP_CMD_toolStripMenuItem_Connect_Click,
                    WRAP_CMD_toolStripMenuItem_OutputTRF_Click,
                    WRAP_CMD_refreshToolStripMenuItem_Click,
                    WRAP_CMD_toolStripMenuItem_CleanTable_Click,
                    WRAP_CMD_toolStripMenuItem_CleanGlobalParam_Click,
                    WRAP_CMD_toolStripMenuItem_CleanUsrData_Click,
                    WRAP_CMD_toolStripMenuItem_ExportUsrData_Click,
                    WRAP_CMD_toolStripMenuItem_ImportUsrData_Click,
                    WRAP_CMD_toolStripMenuItem_OutputTableWord_Click,
                    WRAP_CMD_toolStripMenuItem_Cascade_Click,
                    WRAP_CMD_toolStripMenuItem_TileHorizontal_Click,
                    WRAP_CMD_toolStripMenuItem_TileVertical_Click,
                    WRAP_CMD_toolStripMenuItem_CloseAll_Click,
                    WRAP_CMD_aboutToolStripMenuItem_Click,
                    WRAP_EVT_MDI_radioButton_LibAll_CheckedChanged,
                    WRAP_EVT_MDI_radioButton_LibByDevice_CheckedChanged,
                    WRAP_EVT_MDI_radioButton_LibByStd_CheckedChanged,
                    WRAP_CMD_MDI_treeView_Library_NodeMouseClick,
                    WRAP_CMD_AssistantMDI_NewMdiChild,
                    WRAP_CMD_MDI_button_Hide_Click,
                    WRAP_CMD_MDI_treeView_TRF_NodeMouseClick,
                    WRAP_EVT_MDI_TabControl_Lib_SelectedIndexChanged,
                    WRAP_EVT_AssistantMDI_FormClosed
                };
            }


            // The index n must be the position of the intended wrapper in the array above. For
            // example, WRAPs[18] is WRAP_CMD_MDI_treeView_Library_NodeMouseClick, paired with its
            // single PARAM_ARRAY_INT signature.
            CmdCenter.RegCmd("EVT_AssistantMDI_MdiChildActivate", WRAPs[0], PARAMs_EVT_AssistantMDI_MdiChildActivate);
            CmdCenter.RegCmd("CMD_toolStripMenuItem_Connect_Click", WRAPs[1], PARAMs_CMD_toolStripMenuItem_Connect_Click);
            CmdCenter.RegCmd("CMD_toolStripMenuItem_OutputTRF_Click", WRAPs[2], PARAMs_CMD_toolStripMenuItem_OutputTRF_Click);
            CmdCenter.RegCmd("CMD_refreshToolStripMenuItem_Click", WRAPs[3], PARAMs_CMD_refreshToolStripMenuItem_Click);
            CmdCenter.RegCmd("CMD_toolStripMenuItem_CleanTable_Click", WRAPs[4], PARAMs_CMD_toolStripMenuItem_CleanTable_Click);
            CmdCenter.RegCmd("CMD_toolStripMenuItem_CleanGlobalParam_Click", WRAPs[5], PARAMs_CMD_toolStripMenuItem_CleanGlobalParam_Click);
            CmdCenter.RegCmd("CMD_toolStripMenuItem_CleanUsrData_Click", WRAPs[6], PARAMs_CMD_toolStripMenuItem_CleanUsrData_Click);
            CmdCenter.RegCmd("CMD_toolStripMenuItem_ExportUsrData_Click", WRAPs[7], PARAMs_CMD_toolStripMenuItem_ExportUsrData_Click);
            CmdCenter.RegCmd("CMD_toolStripMenuItem_ImportUsrData_Click", WRAPs[8], PARAMs_CMD_toolStripMenuItem_ImportUsrData_Click);
            CmdCenter.RegCmd("CMD_toolStripMenuItem_OutputTableWord_Click", WRAPs[9], PARAMs_CMD_toolStripMenuItem_OutputTableWord_Click);
            CmdCenter.RegCmd("CMD_toolStripMenuItem_Cascade_Click", WRAPs[10], PARAMs_CMD_toolStripMenuItem_Cascade_Click);
            CmdCenter.RegCmd("CMD_toolStripMenuItem_TileHorizontal_Click", WRAPs[11], PARAMs_CMD_toolStripMenuItem_TileHorizontal_Click);
            CmdCenter.RegCmd("CMD_toolStripMenuItem_TileVertical_Click", WRAPs[12], PARAMs_CMD_toolStripMenuItem_TileVertical_Click);
            CmdCenter.RegCmd("CMD_toolStripMenuItem_CloseAll_Click", WRAPs[13], PARAMs_CMD_toolStripMenuItem_CloseAll_Click);
            CmdCenter.RegCmd("CMD_aboutToolStripMenuItem_Click", WRAPs[14], PARAMs_CMD_aboutToolStripMenuItem_Click);
            CmdCenter.RegCmd("EVT_MDI_radioButton_LibAll_CheckedChanged", WRAPs[15], PARAMs_EVT_MDI_radioButton_LibAll_CheckedChanged);
            CmdCenter.RegCmd("EVT_MDI_radioButton_LibByDevice_CheckedChanged", WRAPs[16], PARAMs_EVT_MDI_radioButton_LibByDevice_CheckedChanged);
            CmdCenter.RegCmd("EVT_MDI_radioButton_LibByStd_CheckedChanged", WRAPs[17], PARAMs_EVT_MDI_radioButton_LibByStd_CheckedChanged);
            CmdCenter.RegCmd("CMD_MDI_treeView_Library_NodeMouseClick", WRAPs[18], PARAMs_CMD_MDI_treeView_Library_NodeMouseClick);
            CmdCenter.RegCmd("CMD_AssistantMDI_NewMdiChild", WRAPs[19], PARAMs_CMD_AssistantMDI_NewMdiChild);
            CmdCenter.RegCmd("CMD_MDI_button_Hide_Click", WRAPs[20], PARAMs_CMD_MDI_button_Hide_Click);
            CmdCenter.RegCmd("CMD_MDI_treeView_TRF_NodeMouseClick", WRAPs[21], PARAMs_CMD_MDI_treeView_TRF_NodeMouseClick);
            CmdCenter.RegCmd("EVT_MDI_TabControl_Lib_SelectedIndexChanged", WRAPs[22], PARAMs_EVT_MDI_TabControl_Lib_SelectedIndexChanged);
            CmdCenter.RegCmd("EVT_AssistantMDI_FormClosed", WRAPs[23], PARAMs_EVT_AssistantMDI_FormClosed);

        }

        /// <summary>
        /// Removes the same 24 names that CmdCenter_registerCommands binds. The two lists have to
        /// be kept in step when commands are added or renamed.
        /// </summary>
        private void CmdCenter_unregisterCommands()
        {
            CmdCenter.UnregCmd("EVT_AssistantMDI_MdiChildActivate");
            CmdCenter.UnregCmd("CMD_toolStripMenuItem_Connect_Click");
            CmdCenter.UnregCmd("CMD_toolStripMenuItem_OutputTRF_Click");
            CmdCenter.UnregCmd("CMD_refreshToolStripMenuItem_Click");
            CmdCenter.UnregCmd("CMD_toolStripMenuItem_CleanTable_Click");
            CmdCenter.UnregCmd("CMD_toolStripMenuItem_CleanGlobalParam_Click");
            CmdCenter.UnregCmd("CMD_toolStripMenuItem_CleanUsrData_Click");
            CmdCenter.UnregCmd("CMD_toolStripMenuItem_ExportUsrData_Click");
            CmdCenter.UnregCmd("CMD_toolStripMenuItem_ImportUsrData_Click");
            CmdCenter.UnregCmd("CMD_toolStripMenuItem_OutputTableWord_Click");
            CmdCenter.UnregCmd("CMD_toolStripMenuItem_Cascade_Click");
            CmdCenter.UnregCmd("CMD_toolStripMenuItem_TileHorizontal_Click");
            CmdCenter.UnregCmd("CMD_toolStripMenuItem_TileVertical_Click");
            CmdCenter.UnregCmd("CMD_toolStripMenuItem_CloseAll_Click");
            CmdCenter.UnregCmd("CMD_aboutToolStripMenuItem_Click");
            CmdCenter.UnregCmd("EVT_MDI_radioButton_LibAll_CheckedChanged");
            CmdCenter.UnregCmd("EVT_MDI_radioButton_LibByDevice_CheckedChanged");
            CmdCenter.UnregCmd("EVT_MDI_radioButton_LibByStd_CheckedChanged");
            CmdCenter.UnregCmd("CMD_MDI_treeView_Library_NodeMouseClick");
            CmdCenter.UnregCmd("CMD_AssistantMDI_NewMdiChild");
            CmdCenter.UnregCmd("CMD_MDI_button_Hide_Click");
            CmdCenter.UnregCmd("CMD_MDI_treeView_TRF_NodeMouseClick");
            CmdCenter.UnregCmd("EVT_MDI_TabControl_Lib_SelectedIndexChanged");
            CmdCenter.UnregCmd("EVT_AssistantMDI_FormClosed");
        }

        /// <summary>
        /// Called from the constructor. Registration is tied to the form's Shown event rather than
        /// to construction, and FormClosed is hooked so the close can be logged as an event.
        /// </summary>
        private void CmdCenter_init()
        {
            this.Shown += CmdCenter_Shown;
            FormClosed += CmdCenter_FormClosed;
        }

        /// <summary>
        /// Registers the commands, then looks for CmdCenter.ARGU_REPLAY in the raw process command
        /// line and passes everything after the marker to CmdCenter.Replay. For a command line of
        /// the form app.exe &lt;marker&gt;xyz, Replay receives "xyz", with nothing trimmed.
        /// </summary>
        private void CmdCenter_Shown(object sender, EventArgs e)
        {
            CmdCenter_registerCommands();

            //Cmd Replay
            string cmdline = Environment.CommandLine;
            // Plain substring search over the whole command line, executable path included. A
            // result of -1 means no replay was requested.
            int replayArgIdx = cmdline.IndexOf(CmdCenter.ARGU_REPLAY);
            if (replayArgIdx != -1)
            {
                CmdCenter.Replay(cmdline.Substring(replayArgIdx + CmdCenter.ARGU_REPLAY.Length));
            }
        }

        /// <summary>
        /// Logs the close as an event, so a replay can close the window again through
        /// EVT_AssistantMDI_FormClosed.
        /// </summary>
        private void CmdCenter_FormClosed(object sender, EventArgs e)
        {
            CmdCenter.LogEvt("EVT_AssistantMDI_FormClosed");
        }


        /// <summary>
        /// Replay target of the close event. If it is dispatched from a thread other than the
        /// form's, Close is marshalled through Invoke, because WinForms controls must be used from
        /// the thread that created them.
        /// </summary>
        private void EVT_AssistantMDI_FormClosed()
        {
            if (InvokeRequired)
            {
                Action del = () =>
                {
                    Close();
                };
                this.Invoke(del);
                return;
            }

            Close();
        }

        #endregion CmdCenter_applyAssistantMDI //AssistantMDI end

        /// <summary>
        /// The order of these steps matters. Controls must exist before RebuildTree fills the
        /// trees. CmdCenter_init subscribes its Shown handler before AssistantMDI_Shown is added at
        /// the end. Event handlers run in subscription order, so commands are registered before
        /// AssistantMDI_Shown calls RunCmd.
        /// </summary>
        public AssistantMDI()
        {
            InitializeComponent();            

            RebuildTree();

            // Ticks the language menu item whose Tag string equals the current UI culture name.
            resetLangChecked(System.Threading.Thread.CurrentThread.CurrentUICulture.Name);

            CmdCenter_init();

            // The delegate is kept in a field so DeviceConnectChange can pass this same instance
            // to Invoke when it is called on another thread.
            fpDeviceConnectChange = new DeviceConnectChangedDelegate(DeviceConnectChange);
            DeviceSDKManager.Get().OnConnectChanged += fpDeviceConnectChange;

            this.Shown += AssistantMDI_Shown;
        }

        /// <summary>
        /// Refreshes both tab titles with counts and repopulates the trees from AssistantManager.
        /// For example, with 3 entries in TRF_list the TRF tab reads the localized TRFGenerator
        /// text followed by " (3) ", and a null TRF_list counts as 0. The library tree is built in
        /// the layout of the checked radio button; if neither All nor ByDevice is checked, it falls
        /// through to the by-standard layout.
        /// </summary>
        public void RebuildTree()
        {
            int tabCount = 0;
            if (AssistantManager.Get().TRF_list != null)
            {
                tabCount = AssistantManager.Get().TRF_list.Count;
            }
            this.tabPage_TRF.Text = _rm.GetString("TRFGenerator") + " (" + tabCount + ") ";
            createTRFTree();

            // The library count comes from AssistantManager.WithoutAssistCount, not from the
            // number of tree nodes built below.
            this.tabPage_Lib.Text = _rm.GetString("StdAssist") + " (" + AssistantManager.Get().WithoutAssistCount() + ") ";
            if (radioButton_LibAll.Checked)
            {
                createLibraryTree();
                return;
            }
            else if (radioButton_LibByDevice.Checked)
            {
                createDeviceTree();
                return;
            }
            createStandardTree();
        }

        DeviceConnectChangedDelegate fpDeviceConnectChange;

        /// <summary>
        /// Handler for DeviceSDKManager.OnConnectChanged. It first moves to the UI thread, then
        /// rebuilds the trees so connection colours and the connected-device sub-nodes of TRFs
        /// update. After that it inspects only the active child's standard.
        /// </summary>
        public void DeviceConnectChange(assDeviceSDK sdk)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(fpDeviceConnectChange, new object[] { sdk });
                return;
            }

            RebuildTree();

            MDIChild child = (MDIChild)this.ActiveMdiChild;
            if (child == null)
                return;

            //if any sdk has been connected, need to restart program
            assStandard std = child.Standard;
            // A restart is offered when any referenced standard of the active child now has a
            // connected SDK while its RefStandardUsedArray entry at the same index is false. The
            // first such index ends the scan. Choosing OK calls Application.Restart, then
            // Environment.Exit(0) ends this process immediately.
            if (std.RefStandard != null)
            {
                bool needRestart = false;
                for (int i = 0; i < std.RefStandard.Length; i++)
                {
                    if (std.RefStandard[i].SDK.IsConnected && !(std.RefStandardUsedArray[i]))
                    {
                        needRestart = true;
                        break;
                    }
                }

                if (needRestart == true)
                {
                    if (DialogResult.OK == MessageBox.Show("Program needs to be restart to control the connected device!", "Restar Program"))
                    {
                        Application.Restart();
                        Environment.Exit(0);
                    }
                }
            }
        }

        /// <summary>
        /// Disposes every open child whose standard is the given one (compared by reference). It
        /// also disposes every child that lists that standard in its RefStandard array. For
        /// example, closing standard S also closes a TRF child whose RefStandard contains S.
        /// </summary>
        public void CloseChild(assStandard standard)
        {
            foreach (System.Windows.Forms.Form form in this.MdiChildren)
            {
                assStandard cur_standard = ((MDIChild)form).Standard;
                if (cur_standard == standard)
                {
                    form.Dispose();
                    continue;
                }

                if (cur_standard.RefStandard != null)
                { 
                    //check if it is inside refstandard
                    int j=0;
                    // Linear search. If j ends equal to Length, the standard was not found and
                    // this child stays open.
                    for (; j < cur_standard.RefStandard.Length; j++)
                    {
                        if (standard == cur_standard.RefStandard[j])
                            break;
                    }
                    if (j != cur_standard.RefStandard.Length)
                    {
                        form.Dispose();
                    }
                }
            }        
        }

        /// <summary>
        /// Disposes each child in the MdiChildren array taken at the time of the call.
        /// </summary>
        public void CloseAll()
        {
            foreach (System.Windows.Forms.Form form in this.MdiChildren)
            {
                form.Dispose();
            }
        }

        /// <summary>
        /// Enables or disables the three table-related menu items together.
        /// </summary>
        public void EnableTableRelated(bool OnOff)
        {
            this.toolStripMenuItem_OutputTableWord.Enabled = OnOff;
            this.toolStripMenuItem_OutputTableExcel.Enabled = OnOff;
            this.toolStripMenuItem_CleanTable.Enabled = OnOff;
        }

        /// <summary>
        /// The caption also acts as state. toolStripMenuItem_CleanGlobalParam_Click picks its
        /// confirmation text by checking whether the caption contains "Questionnaire", so editing
        /// these strings changes that choice.
        /// </summary>
        public void EnableTRFRelated(bool OnOff)
        {
            if(OnOff == true)
                this.toolStripMenuItem_CleanGlobalParam.Text = "Clean Questionnaire";
            else
                this.toolStripMenuItem_CleanGlobalParam.Text = "Clean Global Parameter";
        }

        /// <summary>
        /// Only enables. No code in this class sets the refresh item back to disabled.
        /// </summary>
        public void EnableTRFRefresh()
        {
            this.refreshToolStripMenuItem.Enabled = true;
        }

        /// <summary>
        /// Runs whenever the active child changes. With a child active, it enables the user-data
        /// menu, enables the TRF menu only when the standard IsTRF, and logs the activation by full
        /// name so a replay can reactivate it.
        /// </summary>
        private void AssistantMDI_MdiChildActivate(object sender, System.EventArgs e)
        {
            if (this.ActiveMdiChild != null)
            {
                this.usrDataToolStripMenuItem.Enabled = true;
                MDIChild child = (MDIChild)this.ActiveMdiChild;
                this.tRFToolStripMenuItem.Enabled = child.Standard.IsTRF;

                CmdCenter.LogEvt("EVT_AssistantMDI_MdiChildActivate", child.Standard.GetFullName());
            }
            else
            {
                this.usrDataToolStripMenuItem.Enabled = false;
                this.tRFToolStripMenuItem.Enabled = false;

                // Case of no active child with exactly one entry left in MdiChildren. If the list
                // panel is collapsed (_backupWidth > 0), toggling it brings the panel back.
                if(MdiChildren.Length==1)
                { 
                    if(_backupWidth>0)
                    { 
                        //Click the button to restore
                        CMD_MDI_button_Hide_Click();
                    }
                }
            }
        }

        /// <summary>
        /// Replay side of child activation. It takes the first child whose standard's full name
        /// equals stdName, restores it if minimized and brings it to the front unless it is already
        /// active. If no child matches, the windows stay as they are.
        /// </summary>
        private void EVT_AssistantMDI_MdiChildActivate(string stdName)
        {
            foreach (MDIChild child in MdiChildren)
            {
                if (child.Standard.GetFullName() == stdName)
                {
                    if (child != this.ActiveMdiChild)
                    {
                        if (child.WindowState == System.Windows.Forms.FormWindowState.Minimized)
                        {
                            child.WindowState = System.Windows.Forms.FormWindowState.Normal;
                        }
                        child.BringToFront();
                    }
                    return;
                }
            }

            return;
        }

        /// <summary>
        /// Paired with AssistantMDI_ResizeEnd: it hides the report table of a maximized active
        /// child while the size changes, and ResizeEnd shows it again. Splitter moves,
        /// maximize/restore in WndProc and the panel toggle all reuse the pair with null arguments,
        /// which neither method reads.
        /// </summary>
        private void AssistantMDI_ResizeBegin(object sender, System.EventArgs e)
        {
            //Only used when active
            if (this.ActiveMdiChild != null)
            {
                MDIChild active = (MDIChild)this.ActiveMdiChild;
                if (active.WindowState == FormWindowState.Maximized)
                {
                    active.ReprotTableInvisible();
                }
            }
        }

        /// <summary>
        /// Checks the window state at the end of the resize. A child that is maximized now gets
        /// ReprotTableVisible even if it was not maximized when the resize began.
        /// </summary>
        private void AssistantMDI_ResizeEnd(object sender, System.EventArgs e)
        {
            if (this.ActiveMdiChild != null)
            {
                MDIChild active = (MDIChild)this.ActiveMdiChild;
                if (active.WindowState == FormWindowState.Maximized)
                {
                    active.ReprotTableVisible();
                }
            }
        }

        /// <summary>
        /// SplitterMoving fires repeatedly during a drag, so ReprotTableInvisible can run several
        /// times before the single SplitterMoved.
        /// </summary>
        private void splitter1_SplitterMoving(object sender, SplitterEventArgs e)
        {
            AssistantMDI_ResizeBegin(null, null);
        }

        private void splitter1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            AssistantMDI_ResizeEnd(null, null);
        }

        /// <summary>
        /// Menu handlers in this class do their dialogs and confirmations first, then hand off to
        /// RunCmd. The CMD_ method that RunCmd reaches performs the action, and that is the only
        /// part a replay repeats.
        /// </summary>
        private void toolStripMenuItem_Connect_Click(object sender, EventArgs e)
        {
            CmdCenter.RunCmd("CMD_toolStripMenuItem_Connect_Click");            
        }

        /// <summary>
        /// Modal cloud connection dialog, disposed by the using block when it closes.
        /// </summary>
        private void CMD_toolStripMenuItem_Connect_Click()
        {
            //popup the dialog for connect cloud
            using (CloudLibDlg cloudDlg = new CloudLibDlg())
                cloudDlg.ShowDialog();
        }


        /// <summary>
        /// Builds the output name from the standard's XML file name without its extension, plus a
        /// timestamp in the _yyyy_MMdd_HHmm pattern and ".doc". The folder dialog starts in the
        /// last successful output folder, or in the current directory if that folder no longer
        /// exists. Cancelling the dialog returns before any command runs.
        /// </summary>
        public void toolStripMenuItem_OutputTRF_Click(object sender, EventArgs e)
        {
            MDIChild child = (MDIChild)this.ActiveMdiChild;
            if (child == null)
                return;

            //Generate Word
            string outputWord = Path.GetFileNameWithoutExtension(child.Standard.XMLPath) +
                DateTime.Now.ToString("_yyyy_MMdd_HHmm") + ".doc";

            FolderBrowserDialog browseDlg = new FolderBrowserDialog();
            browseDlg.Description = "Specify path for output file: "+ outputWord;

            string exportPath = LanguageSet.GetOutputWordPath();
            if (System.IO.Directory.Exists(exportPath))
                browseDlg.SelectedPath = exportPath;
            else
                browseDlg.SelectedPath = System.IO.Directory.GetCurrentDirectory();

            if (browseDlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            CmdCenter.RunCmd("CMD_toolStripMenuItem_OutputTRF_Click", browseDlg.SelectedPath,outputWord);
        }

        /// <summary>
        /// Casts the active child to TRFChild. The TRF menu that leads here is enabled only while
        /// the active child's standard IsTRF (see AssistantMDI_MdiChildActivate).
        /// </summary>
        void CMD_toolStripMenuItem_OutputTRF_Click(string SelectedPath,string outputWordName)
        {
            TRFChild child = (TRFChild)this.ActiveMdiChild;
            if (child == null)
                return;

            // License gate shared with CMD_refreshToolStripMenuItem_Click. A failed checkout shows
            // its message if there is one, then opens the license dialog, and output continues
            // only when that dialog returns OK.
            string strMessage;
            if (!(child.Standard.CheckoutLicense(out strMessage)))
            {
                if (!String.IsNullOrEmpty(strMessage))
                    MessageBox.Show(strMessage, "Checkout License Failed");

                TRFLicenseDlg license = new TRFLicenseDlg(child.Standard);

                if (System.Windows.Forms.DialogResult.OK != license.ShowDialog())
                    return;
            }

            // An empty folder, or ".", is replaced by the process's current directory before the
            // file path is built.
            if (String.IsNullOrEmpty(SelectedPath) || SelectedPath == ".")
                SelectedPath = System.IO.Directory.GetCurrentDirectory();

            string filePath = System.IO.Path.Combine(SelectedPath, outputWordName);

            //Call Route to output
            if (child.OutputTRF(filePath))
            {
                // The folder is remembered only after OutputTRF reports success, so a failed
                // output leaves the next dialog's starting folder unchanged.
                LanguageSet.SetOutputWordPath(SelectedPath);
            }
        }



        public void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CmdCenter.RunCmd("CMD_refreshToolStripMenuItem_Click");
        }

        /// <summary>
        /// Same license gate as the TRF output command, then asks the active TRF child to refresh.
        /// </summary>
        void CMD_refreshToolStripMenuItem_Click()
        {
            TRFChild child = (TRFChild)this.ActiveMdiChild;
            if (child == null)
                return;

            string strMessage;
            if (!(child.Standard.CheckoutLicense(out strMessage)))
            {
                if (!String.IsNullOrEmpty(strMessage))
                    MessageBox.Show(strMessage, "Checkout License Failed");

                TRFLicenseDlg license = new TRFLicenseDlg(child.Standard);

                if (System.Windows.Forms.DialogResult.OK != license.ShowDialog())
                    return;
            }

            child.RefreshTRF();
        }

        /// <summary>
        /// Confirmation happens here, before RunCmd, so the command method itself, and any replay
        /// of it, runs without asking.
        /// </summary>
        public void toolStripMenuItem_CleanTable_Click(object sender, EventArgs e)
        {
            if (System.Windows.Forms.DialogResult.Yes != MessageBox.Show("All Values in Result Table would be deleted!\nOK to proceed? ", "Confirm to Clean", MessageBoxButtons.YesNo))
                return;

            CmdCenter.RunCmd("CMD_toolStripMenuItem_CleanTable_Click");
        }

        void CMD_toolStripMenuItem_CleanTable_Click()
        {
            MDIChild child = (MDIChild)this.ActiveMdiChild;
            if (child == null)
                return;

            child.CleanTable();
        }

        /// <summary>
        /// Chooses the warning text from the menu caption set by EnableTRFRelated: the
        /// questionnaire wording when the caption mentions Questionnaire, the global-parameter
        /// wording otherwise.
        /// </summary>
        public void toolStripMenuItem_CleanGlobalParam_Click(object sender, EventArgs e)
        {
            string message;
            if (this.toolStripMenuItem_CleanGlobalParam.Text.Contains("Questionnaire"))
                message = "All Questionnaire Setting would be deleted!\nOK to proceed?";
            else
                message = "All Global Parameter Setting would be deleted!\nOK to proceed ?";


            if (System.Windows.Forms.DialogResult.Yes != MessageBox.Show(message, "Confirm to Clean", MessageBoxButtons.YesNo))
                return;

            CmdCenter.RunCmd("CMD_toolStripMenuItem_CleanGlobalParam_Click");
        }

        /// <summary>
        /// With no active child, nothing is cleaned.
        /// </summary>
        void CMD_toolStripMenuItem_CleanGlobalParam_Click()
        {
            MDIChild child = (MDIChild)this.ActiveMdiChild;
            if (child == null)
                return;

            child.CleanGlobalParameter();
        }

        /// <summary>
        /// Confirmation precedes RunCmd, as for the table clean above.
        /// </summary>
        public void toolStripMenuItem_CleanUsrData_Click(object sender, EventArgs e)
        {
            if (System.Windows.Forms.DialogResult.Yes != MessageBox.Show("All Tables' Result Values would be deleted!\nOK to proceed? ", "Confirm to Clean", MessageBoxButtons.YesNo))
                return;

            CmdCenter.RunCmd("CMD_toolStripMenuItem_CleanUsrData_Click"); 
        }
        /// <summary>
        /// Removes result values through the active child; with no child, the call does nothing.
        /// </summary>
        void CMD_toolStripMenuItem_CleanUsrData_Click()
        {
            MDIChild child = (MDIChild)this.ActiveMdiChild;
            if (child == null)
                return;

            child.CleanUsrData();
        }

        /// <summary>
        /// The export folder name is the standard's directory name, then "_UsrData", then the
        /// _yyyy_MMdd_HHmm timestamp. For a directory name "Std" this gives "Std_UsrData_" followed
        /// by the year, month-day and hour-minute parts. The starting folder is chosen the same way
        /// as for TRF output.
        /// </summary>
        public void toolStripMenuItem_ExportUsrData_Click(object sender, EventArgs e)
        {
            MDIChild child = (MDIChild)this.ActiveMdiChild;
            if (child == null)
                return;

            string exportDirName = child.Standard.GetDirName() + "_UsrData" + DateTime.Now.ToString("_yyyy_MMdd_HHmm");

            FolderBrowserDialog browseDlg = new FolderBrowserDialog();
            browseDlg.Description = "Specify path for output folder: "+ exportDirName;

            string exportPath = LanguageSet.GetExportPath();
            if(System.IO.Directory.Exists(exportPath))
                browseDlg.SelectedPath = exportPath;
            else
                browseDlg.SelectedPath = System.IO.Directory.GetCurrentDirectory();

            if (browseDlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            CmdCenter.RunCmd("CMD_toolStripMenuItem_ExportUsrData_Click", browseDlg.SelectedPath, exportDirName);

        }

        /// <summary>
        /// Combines the chosen folder and the name into the target path. On success it stores the
        /// parent folder, not the new subfolder, as the next starting point.
        /// </summary>
        void CMD_toolStripMenuItem_ExportUsrData_Click(string SelectedPath,string exportDirName)
        {
            MDIChild child = (MDIChild)this.ActiveMdiChild;
            if (child == null )
                return;

            if (String.IsNullOrEmpty(SelectedPath) || SelectedPath == ".")
                SelectedPath = System.IO.Directory.GetCurrentDirectory();


            string childPath = System.IO.Path.Combine(SelectedPath, exportDirName);

            if (child.ExportUsrData(childPath))
            {
                LanguageSet.SetExportPath(SelectedPath);
            }
        }

        /// <summary>
        /// Import asks for an existing folder and passes the selection through unchanged. Unlike
        /// export, an empty path is not replaced by the current directory before ImportUsrData is
        /// called.
        /// </summary>
        public void toolStripMenuItem_ImportUsrData_Click(object sender, EventArgs e)
        {
            //Let user choose the input directory

            FolderBrowserDialog browseDlg = new FolderBrowserDialog();
            browseDlg.Description = "Select folder to be imported ";

            string importPath = LanguageSet.GetImportPath();
            if (System.IO.Directory.Exists(importPath))
                browseDlg.SelectedPath = importPath;
            else
                browseDlg.SelectedPath = System.IO.Directory.GetCurrentDirectory();

            if (browseDlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            CmdCenter.RunCmd("CMD_toolStripMenuItem_ImportUsrData_Click", browseDlg.SelectedPath);
        }

        /// <summary>
        /// Stores the chosen folder only after the active child accepts the import. With no active
        /// child, nothing is imported and no path is stored.
        /// </summary>
        void CMD_toolStripMenuItem_ImportUsrData_Click(string SelectedPath)
        {
            MDIChild child = (MDIChild)this.ActiveMdiChild;
            if (child == null)
                return;

            if(child.ImportUsrData(SelectedPath))
            {
                LanguageSet.SetImportPath(SelectedPath);
            }
        }


        public void toolStripMenuItem_OutputTableWord_Click(object sender, EventArgs e)       
        {
            CmdCenter.RunCmd("CMD_toolStripMenuItem_OutputTableWord_Click");
        }
        /// <summary>
        /// Takes no arguments; the destination and format are left to the active child's
        /// OutputTable.
        /// </summary>
        void CMD_toolStripMenuItem_OutputTableWord_Click()
        {
            MDIChild child = (MDIChild)this.ActiveMdiChild;
            if (child == null)
                return;

            child.OutputTable();
        }

        /// <summary>
        /// The window layout commands take no arguments and act on the MDI client through
        /// LayoutMdi, arranging all non-minimized children.
        /// </summary>
        private void toolStripMenuItem_Cascade_Click(object sender, EventArgs e)
        {
            CmdCenter.RunCmd("CMD_toolStripMenuItem_Cascade_Click");
        }
        void CMD_toolStripMenuItem_Cascade_Click()
        {
            this.LayoutMdi(System.Windows.Forms.MdiLayout.Cascade);
        }

        private void toolStripMenuItem_TileHorizontal_Click(object sender, EventArgs e)
        {
            CmdCenter.RunCmd("CMD_toolStripMenuItem_TileHorizontal_Click");
        }
        void CMD_toolStripMenuItem_TileHorizontal_Click()
        {
            this.LayoutMdi(System.Windows.Forms.MdiLayout.TileHorizontal);
        }

        private void toolStripMenuItem_TileVertical_Click(object sender, EventArgs e)
        {
            CmdCenter.RunCmd("CMD_toolStripMenuItem_TileVertical_Click");
        }
        void CMD_toolStripMenuItem_TileVertical_Click()
        {
            this.LayoutMdi(System.Windows.Forms.MdiLayout.TileVertical);
        }

        private void toolStripMenuItem_CloseAll_Click(object sender, EventArgs e)
        {
            CmdCenter.RunCmd("CMD_toolStripMenuItem_CloseAll_Click");
        }
        /// <summary>
        /// Routes through CloseAll, which disposes each open child.
        /// </summary>
        void CMD_toolStripMenuItem_CloseAll_Click()
        {
            CloseAll();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CmdCenter.RunCmd("CMD_aboutToolStripMenuItem_Click");
        }
        /// <summary>
        /// Modal About box, disposed after it closes.
        /// </summary>
        void CMD_aboutToolStripMenuItem_Click()
        {
            using (AboutBox about = new AboutBox())
                about.ShowDialog();
        }

        #region Resize
        /// <summary>
        /// Wraps maximize and restore system commands with the same hide/show pair used for
        /// resizing. Windows uses the low four bits of a WM_SYSCOMMAND wParam internally, hence the
        /// 0xFFF0 mask: for example, 0xF032 masks to 0xF030 and counts as maximize.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            bool bResize = false;
            const int WM_SYSCOMMAND = 0x112;
            const int SC_MAXIMIZE = 0xF030;
            const int SC_RESTORE = 0xF120;

            if (m.Msg == WM_SYSCOMMAND)
            {
                int wParam = (m.WParam.ToInt32() & 0xFFF0);

                if (wParam == SC_MAXIMIZE || wParam == SC_RESTORE)
                {
                    AssistantMDI_ResizeBegin(null, null);
                    bResize = true;
                }
            }

            // base.WndProc performs the actual maximize or restore, so AssistantMDI_ResizeEnd
            // afterwards sees the new child window state.
            base.WndProc(ref m);
            if (bResize == true)
            {
                AssistantMDI_ResizeEnd(null, null);                
            }
        }
        #endregion Resize

        #region AssistentMDI_Evt_Lib

        /// <summary>
        /// Maps an SDK name to an image-list key by substring. For example, "XSECG5A" gives
        /// "SECG5", "SEEG2" gives "SEEG", and a name containing none of the markers gives null.
        /// When several markers appear, the earliest test in this order wins.
        /// </summary>
        string _solveLibIconKey(string sdkName)
        {
            // SECG5 is tested inside the SECG branch because any name containing SECG5 also
            // contains SECG. Testing SECG alone first would never yield SECG5.
            if (sdkName.IndexOf("SECG") != -1)
            {
                if (sdkName.IndexOf("SECG5") != -1)
                {
                    return "SECG5";
                }
                return "SECG";
            }
            if (sdkName.IndexOf("SEEG") != -1)
            {
                return "SEEG";
            }
            if (sdkName.IndexOf("CMRR") != -1)
            {
                return "CMRR";
            }
            if (sdkName.IndexOf("BPA") != -1)
            {
                return "BPA";
            }

            // On null, createDeviceTree substitutes "Device" and _loadStandard falls back to image
            // 0; the other tree builders assign the null key as is.
            return null;
        }

        /// <summary>
        /// Flat list of every standard that is not WithTRF. Each node reads "name[sdk]" and carries
        /// the standard in Tag, blue when its SDK is connected and black otherwise.
        /// </summary>
        private void createLibraryTree()
        {
            System.Windows.Forms.TreeView Tree = this.treeView_Library;
            Tree.Nodes.Clear();

            foreach (assStandard std in AssistantManager.Get())
            {
                if (std.WithTRF == false)
                {
                    TreeNode node = Tree.Nodes.Add(std.Name + "[" + std.GetSDKName() + "]");
                    node.Tag = std;
                    if (std.SDK.IsConnected == true)
                        node.ForeColor = Color.Blue;
                    else
                        node.ForeColor = Color.Black;

                    node.ImageKey = node.SelectedImageKey = _solveLibIconKey(std.GetSDKName());
                }
            }
        }

        /// <summary>
        /// Groups standards by SDK name under one root per SDK. For example, standards A and B on
        /// SDK X and C on SDK Y give roots X (A[X], B[X]) and Y (C[Y]), in the order first met
        /// while enumerating AssistantManager.
        /// </summary>
        private void createDeviceTree()
        {
            System.Windows.Forms.TreeView Tree = this.treeView_Library;
            Tree.Nodes.Clear();

            foreach (assStandard std in AssistantManager.Get())
            {
                if (std.WithTRF == false)
                {
                    string sdkName = std.GetSDKName();

                    //Check if sdkName existed
                    TreeNode sdkNameParent = null;
                    // Root nodes are matched by their text, which is the bare SDK name. Each new
                    // standard scans all existing roots, so the cost grows with the number of
                    // SDKs.
                    for (int i = 0; i < Tree.Nodes.Count; i++)
                    {
                        if (sdkName == Tree.Nodes[i].Text)
                        {
                            sdkNameParent = Tree.Nodes[i];
                            break;
                        }
                    }

                    if (sdkNameParent == null)
                    {
                        sdkNameParent = Tree.Nodes.Add(sdkName);
                        string iconKey = _solveLibIconKey(sdkName);
                        if(iconKey == null)
                            iconKey = "Device";

                        sdkNameParent.ImageKey = sdkNameParent.SelectedImageKey = iconKey;
                    }

                    // Only leaves carry a standard in Tag. The grouping roots have no Tag, so
                    // CMD_MDI_treeView_Library_NodeMouseClick ignores clicks on them.
                    TreeNode node = sdkNameParent.Nodes.Add(std.Name + "[" + std.GetSDKName() + "]");
                    node.Tag = std;
                    if (std.SDK.IsConnected == true)
                        node.ForeColor = Color.Blue;
                    else
                        node.ForeColor = Color.Black;
                }
            }

            //Expand All
            foreach (TreeNode node in Tree.Nodes)
            {
                node.Expand();
            }
        }

        /// <summary>
        /// Groups standards by Name under one root per distinct name. Roots get no Tag and no
        /// explicit image key, and every root is expanded at the end.
        /// </summary>
        private void createStandardTree()
        {
            System.Windows.Forms.TreeView Tree = this.treeView_Library;
            Tree.Nodes.Clear();

            foreach (assStandard std in AssistantManager.Get())
            {
                if (std.WithTRF == false)
                {
                    string stdName = std.Name;

                    //Check if stdName existed
                    TreeNode stdNameParent = null;
                    for (int i = 0; i < Tree.Nodes.Count; i++)
                    {
                        if (stdName == Tree.Nodes[i].Text)
                        {
                            stdNameParent = Tree.Nodes[i];
                            break;
                        }
                    }

                    if (stdNameParent == null)
                    {
                        stdNameParent = Tree.Nodes.Add(stdName);
                    }

                    // Leaf text puts the SDK first, as "sdk[name]", the reverse of the other two
                    // trees; the parent node already shows the name.
                    TreeNode node = stdNameParent.Nodes.Add(std.GetSDKName() + "[" + std.Name + "]");
                    node.Tag = std;
                    if (std.SDK.IsConnected == true)
                        node.ForeColor = Color.Blue;
                    else
                        node.ForeColor = Color.Black;

                    node.ImageKey = node.SelectedImageKey = _solveLibIconKey(std.GetSDKName());
                }
            }

            //Expand All
            foreach (TreeNode node in Tree.Nodes)
            {
                node.Expand();
            }
        }



        /// <summary>
        /// CheckedChanged fires both for the button being checked and for the one being unchecked.
        /// Acting only when Checked builds the tree once per switch. Logging here, rather than in
        /// the EVT_ method, means both user clicks and replays are logged.
        /// </summary>
        private void radioButton_LibAll_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton_LibAll.Checked)
            {
                CmdCenter.LogEvt("EVT_MDI_radioButton_LibAll_CheckedChanged");
                createLibraryTree();
            }
        }

        /// <summary>
        /// Replay sets the button, and the CheckedChanged handler above then rebuilds the tree.
        /// Setting a button that is already checked raises no event, so nothing is rebuilt in that
        /// case.
        /// </summary>
        void EVT_MDI_radioButton_LibAll_CheckedChanged()
        {
            radioButton_LibAll.Checked = true;
        }


        private void radioButton_LibByDevice_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton_LibByDevice.Checked)
            {
                CmdCenter.LogEvt("EVT_MDI_radioButton_LibByDevice_CheckedChanged");
                createDeviceTree();
            }
        }

        void EVT_MDI_radioButton_LibByDevice_CheckedChanged()
        {
            radioButton_LibByDevice.Checked = true;
        }

        private void radioButton_LibByStd_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton_LibByStd.Checked)
            {
                CmdCenter.LogEvt("EVT_MDI_radioButton_LibByStd_CheckedChanged");
                createStandardTree();
            }
        }


        void EVT_MDI_radioButton_LibByStd_CheckedChanged()
        {
            radioButton_LibByStd.Checked = true;
        }


        /// <summary>
        /// Converts the clicked node into an index path so it can travel through RunCmd as an int
        /// array.
        /// </summary>
        private void treeView_Library_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            int[] hierPath = CmdCenter.SolveHierPathFromTreeNode(e.Node);
            CmdCenter.RunCmd("CMD_MDI_treeView_Library_NodeMouseClick", hierPath);
        }

        /// <summary>
        /// The path is resolved against the tree as it is now, so a replayed path only reaches the
        /// same standard if the tree has the same layout. Nodes without a Tag, such as group roots,
        /// are ignored.
        /// </summary>
        void CMD_MDI_treeView_Library_NodeMouseClick(int[] hierPath)
        {
            TreeNode node = CmdCenter.SolveTreeNodeFromHierPath(treeView_Library, hierPath);

            if (node.Tag == null)
                return;

            _selectStandard((assStandard)node.Tag);
        }

        /// <summary>
        /// Opens or raises a standard. If a child already shows it, that child is restored if
        /// minimized and brought to the front. Otherwise a new child is loaded.
        /// </summary>
        private void _selectStandard(assStandard std)
        {
            foreach (MDIChild child in MdiChildren)
            {
                if (child.Standard == std)
                {
                    if (child.WindowState == System.Windows.Forms.FormWindowState.Minimized)
                    {
                        child.WindowState = System.Windows.Forms.FormWindowState.Normal;
                    }
                    child.BringToFront();
                    return;
                }
                else if (!std.IsTRF && child.Standard.IsTRF)
                {
                    if (child.Standard.RefStandard != null && child.Standard.RefStandard.Contains(std))
                    {
                        child.BringToFront();
                        MessageBox.Show(std.GetFullName() + " is used by opened " + child.Standard.GetFullName(), "Open Assistant Failed");
                        return;
                    }
                }
            }

            _loadStandard(std);

        }


        /// <summary>
        /// Opens a standard by directory name. Assistants are searched first, then TRFs. If neither
        /// has the name, an error is logged and nothing opens. AssistantMDI_Shown uses this command
        /// to reopen the last active standard.
        /// </summary>
        void CMD_AssistantMDI_NewMdiChild(string stdDirName)
        {
            assStandard std = null;
            if ((std = AssistantManager.Get().FindAssistant(stdDirName)) == null)
            {
                if ((std = AssistantManager.Get().FindTRF(stdDirName)) == null)
                {
                    CmdCenter.LogError("Missing Standard: " + stdDirName);
                    return;
                }
            }

            _loadStandard(std);
        }

        private void _loadStandard(assStandard std)
        {
            // TRF standards get a TRFChild and all others an ASTChild; both are used through the
            // MDIChild type.
            MDIChild childForm = null;
            if (std.IsTRF)
            {
                childForm = new TRFChild(std);
                // The wait cursor is set only for TRF children and is reset after Show below.
                Cursor.Current = Cursors.WaitCursor;
            }
            else
            {
                childForm = new ASTChild(std);
            }

            childForm.Text = std.Name + "[" + std.GetSDKName() + "]";

            // Icon choice: the "TRF" key for TRF standards, then the SDK-specific key from
            // _solveLibIconKey, else the first image in the list.
            Image iconImg;
            if (std.IsTRF)
                iconImg = this.imageList_Lib.Images["TRF"];
            else if (_solveLibIconKey(std.GetSDKName()) != null)
                iconImg = this.imageList_Lib.Images[_solveLibIconKey(std.GetSDKName())];
            else
                iconImg = this.imageList_Lib.Images[0];


            // The list image is copied into a Bitmap to obtain an HICON for Icon.FromHandle. The
            // Bitmap is disposed once the icon has been created from it.
            Bitmap bitmap = new Bitmap(iconImg);
            System.Drawing.Icon newIcon = System.Drawing.Icon.FromHandle(bitmap.GetHicon());
            bitmap.Dispose();
            childForm.Icon = newIcon;

            //Open Standard for assist.
            childForm.MdiParent = this;
            childForm.Show();

            // Every new child is maximized right after it is shown.
            childForm.WindowState = System.Windows.Forms.FormWindowState.Maximized;

            // Opening a TRF closes the separately opened assistant children that the TRF
            // references. The list is gathered first and closed afterwards, so MdiChildren is not
            // changed during the gathering loop.
            if (std.IsTRF)
            {
                Cursor.Current = Cursors.Default;

                //Check if any assistant is opened, and close them
                List<MDIChild> children = new List<MDIChild>();
                foreach (MDIChild child in MdiChildren)
                {
                    if (child.Standard != std && !child.Standard.IsTRF)
                    {
                        if (std.RefStandard != null && std.RefStandard.Contains(child.Standard))
                            children.Add(child);
                    }
                }

                if (children.Count > 0)
                {
                    string msg = "Used assistant:\n";
                    foreach (MDIChild child in children)
                    {
                        msg += ("\t" + child.Standard.GetFullName() + "\n");
                    }
                    msg += "would be closed!";
                    MessageBox.Show(msg, "Close Used Assistant");

                    foreach (MDIChild child in children)
                    {
                        child.Close();
                    }
                }
            }

            // The panel toggle runs after each load. A shown list is collapsed, and an already
            // collapsed list is expanded again.
            CMD_MDI_button_Hide_Click();
        }

        #endregion AssistantMDI_Evt_Lib

        private void button_Hide_Click(object sender, EventArgs e)
        {
            CmdCenter.RunCmd("CMD_MDI_button_Hide_Click");
        }
        
        /// <summary>
        /// Toggles the left panel. To collapse, it stores the current width, for example 250, in
        /// _backupWidth and shrinks the panel to the right edge of the hide button (X = 200 plus
        /// width 40 gives 240). It also switches the icon and tooltip to "show". To expand, it
        /// restores the stored width and sets _backupWidth back to -1. The resize pair around it
        /// hides a maximized child's table during the change.
        /// </summary>
        void CMD_MDI_button_Hide_Click()
        {
            AssistantMDI_ResizeBegin(null, null);

            if (_backupWidth < 0)
            {
                _backupWidth = panelLeft.Width;
                panelLeft.Width = button_Hide.Location.X + button_Hide.Width;                

  
                button_Hide.BackgroundImage = Properties.Resources.playback_next_icon_48;
                this.toolTip_Button.SetToolTip(this.button_Hide, _rm.GetString("ShowStdList"));
            }
            else
            {
                panelLeft.Width = _backupWidth;
                _backupWidth = -1;

                button_Hide.BackgroundImage = Properties.Resources.playback_prev_icon_48;                
                this.toolTip_Button.SetToolTip(this.button_Hide, _rm.GetString("HideStdList"));
            }

            AssistantMDI_ResizeEnd(null, null);
        }

        /// <summary>
        /// The cloud button behaves exactly like the Connect menu item, including going through
        /// RunCmd.
        /// </summary>
        private void button_CloudLib_Click(object sender, EventArgs e)
        {
            toolStripMenuItem_Connect_Click(null, null);
        }

        /// <summary>
        /// While the panel is collapsed, a click on any tab header expands it again through the
        /// hide command. Clicks outside the header rectangles, or any click while the panel is
        /// expanded, do nothing here.
        /// </summary>
        private void tabControl_Lib_MouseClick(object sender, MouseEventArgs e)
        {
            if(_backupWidth != -1)
            {
                for (int i = 0; i < tabControl_Lib.TabCount; i++)
                {
                    if (tabControl_Lib.GetTabRect(i).Contains(e.Location))
                    {
                        CmdCenter.RunCmd("CMD_MDI_button_Hide_Click");
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Owner drawing for the tab headers (DrawMode is OwnerDrawFixed). The selected tab is
        /// filled with the window colour and the others with the control colour. The origin is then
        /// moved to the tab's centre and rotated 270 degrees so the text reads bottom to top, and
        /// drawing at minus half the measured size centres it. For example, bounds 30x120 at (0,0)
        /// put the origin at (15,60), and a 100x16 title is drawn at (-50,-8). The first tab uses a
        /// dark blue brush and the others a lighter blue. ResetTransform clears the rotation before
        /// the next tab is drawn.
        /// </summary>
        private void tabControl_Lib_DrawItem(object sender, DrawItemEventArgs e)
        {
            var tabControl = (TabControl)sender;

            e.Graphics.FillRectangle(e.State == DrawItemState.Selected ? SystemBrushes.Window : SystemBrushes.Control, e.Bounds);

            SizeF sz = e.Bounds.Size;
            e.Graphics.TranslateTransform(e.Bounds.Left + sz.Width / 2, e.Bounds.Top + sz.Height / 2);
            e.Graphics.RotateTransform(270);

            SizeF strSz = e.Graphics.MeasureString(tabControl.TabPages[e.Index].Text, e.Font);
            using (SolidBrush brush = new SolidBrush(e.Index==0?Color.MidnightBlue:Color.FromArgb(102,153,196)))
                e.Graphics.DrawString(tabControl.TabPages[e.Index].Text, e.Font, brush,  -strSz.Width/2,-strSz.Height/2);

            e.Graphics.ResetTransform();
        }

        #region Evt_Lib_TRF
        /// <summary>
        /// One root per entry in TRF_list, using the "TRF" icon and holding the TRF in Tag.
        /// Sub-nodes are added only for referenced standards whose SDK is connected, labelled with
        /// the SDK name and the device info. A null TRF_list leaves the tree empty.
        /// </summary>
        private void createTRFTree()
        {
            treeView_TRF.Nodes.Clear();
            if (AssistantManager.Get().TRF_list == null)
                return;

            foreach (assStandard trf in AssistantManager.Get().TRF_list)
            {
                TreeNode node = treeView_TRF.Nodes.Add(trf.Name);
                node.Tag = trf;
                node.ImageKey = node.SelectedImageKey = "TRF";

                if (trf.RefStandard != null)
                {
                    for (int i = 0; i < trf.RefStandard.Length; i++)
                    {
                        assStandard refStd = trf.RefStandard[i];
                        if (refStd.SDK.IsConnected == true)
                        {
                            TreeNode SubNode = node.Nodes.Add(refStd.GetSDKName() + "[" + refStd.SDK.DeviceInfo() + "]");
                            SubNode.Tag = refStd;
                            if (refStd.SDK.IsConnected == true)
                                SubNode.ForeColor = Color.Blue;
                            else
                                SubNode.ForeColor = Color.Black;

                            SubNode.ImageKey = SubNode.SelectedImageKey = _solveLibIconKey(refStd.GetSDKName());
                        }
                    }
                }
            }
            //Expand All
            foreach (TreeNode node in treeView_TRF.Nodes)
            {
                node.Expand();
            }
        }

        /// <summary>
        /// Same index-path conversion as the library tree, so the click can be replayed.
        /// </summary>
        private void treeView_TRF_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            int[] hierPath = CmdCenter.SolveHierPathFromTreeNode(e.Node);            
            CmdCenter.RunCmd("CMD_MDI_treeView_TRF_NodeMouseClick", hierPath);
        }

        /// <summary>
        /// A root click opens the TRF through _selectStandard. A sub-node click toggles whether
        /// that referenced standard is used by the parent TRF.
        /// </summary>
        void CMD_MDI_treeView_TRF_NodeMouseClick(int[] hierPath)
        {            
            TreeNode node = CmdCenter.SolveTreeNodeFromHierPath(treeView_TRF, hierPath);


            if (node.Tag == null)
                return;
            if (node.Level > 0)
            {
                //sdk children
                assStandard std = (assStandard)node.Parent.Tag;
                // The change is refused while the parent TRF is open in any child window, leaving
                // RefStandardUsedArray untouched.
                if (std == null)
                    return;

                //check if open
                foreach (System.Windows.Forms.Form form in this.MdiChildren)
                {
                    if (((MDIChild)form).Standard == std)
                    {
                        MessageBox.Show("Can't change used assistant setting for opened TRF Generator!", "Update Failed");                        
                        return;
                    }
                }

                // The sub-node's position under its parent is the RefStandardUsedArray index. The
                // flag is flipped, written out through WriteUnuseRefStd, and an unused entry is
                // drawn in strikeout; a null font returns the node to the tree's font.
                int idx = node.Index;
                std.RefStandardUsedArray[idx] = !(std.RefStandardUsedArray[idx]);
                std.WriteUnuseRefStd();

                if(!std.RefStandardUsedArray[idx])
                { 
                    node.NodeFont = new Font(treeView_TRF.Font, FontStyle.Strikeout);
                }
                else
                {
                    node.NodeFont = null;
                }
            }
            else
            {
                _selectStandard((assStandard)node.Tag);
            }
        }


        /// <summary>
        /// Keeps the hide button's tooltip consistent with the panel state after a tab switch, then
        /// logs the new index for replay.
        /// </summary>
        private void TabControl_Lib_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_backupWidth < 0)
            {
                toolTip_Button.SetToolTip(button_Hide, _rm.GetString("HideStdList"));
            }
            else
            {
                toolTip_Button.SetToolTip(button_Hide, _rm.GetString("ShowStdList"));
            }

            CmdCenter.LogEvt("EVT_MDI_TabControl_Lib_SelectedIndexChanged", tabControl_Lib.SelectedIndex );
        }

        /// <summary>
        /// Replay sets the index. SelectedIndexChanged then fires only if the index differs from
        /// the current one.
        /// </summary>
        void EVT_MDI_TabControl_Lib_SelectedIndexChanged(int selIdx)
        {
            tabControl_Lib.SelectedIndex = selIdx;
        }

        #endregion

        /// <summary>
        /// Runs the tool version check on a new thread, passing the version the user chose to
        /// ignore. PromptUpdate is assigned before Start, so the callback is in place before the
        /// thread can reach it.
        /// </summary>
        private void UpdateToolCheck()
        {
            ToolLiveUpdate cloudUpdate = new ToolLiveUpdate();
            Thread cloudThread = new Thread(() => cloudUpdate.CheckLatestVersionThread(Properties.Settings.Default.IgnoreVersionAP));
            cloudUpdate.PromptUpdate = new ToolLiveUpdate.PromptUpdateCallback(PromptToolUpdate);

            cloudThread.Start();
        }

        /// <summary>
        /// Called from the checking thread. It re-enters itself on the UI thread through Invoke and
        /// returns that call's DialogResult to the caller. Installable versions get an "available"
        /// message; otherwise the message names the downloaded file. Ticking ignore stores this
        /// version, any other outcome clears the stored version, and the settings are saved on
        /// every prompt.
        /// </summary>
        private DialogResult PromptToolUpdate(string version, string downloadFile, string releaseNoteFile, bool isInstallVer)
        {
            if (this.InvokeRequired)
            {
                ToolLiveUpdate.PromptUpdateCallback cb = new ToolLiveUpdate.PromptUpdateCallback(PromptToolUpdate);
                return (DialogResult)this.Invoke(cb, new object[] { version, downloadFile, releaseNoteFile, isInstallVer });
            }

            string message;
            if (isInstallVer)
                message = "A new version (" + version + ") is available.\nUpdate now?";
            else
                message = "A new version (" + version + ") is downloaded as:\n"+ downloadFile+"\nUpdate now?";

            LiveUpdateConfirmForm confForm = new LiveUpdateConfirmForm(message, "MivoZa RDCA", releaseNoteFile, MessageBoxIcon.Question);
            DialogResult dr = confForm.ShowDialog();
            if (confForm.IgnoreUpdate == true)
                Properties.Settings.Default.IgnoreVersionAP = version;
            else
                Properties.Settings.Default.IgnoreVersionAP = "";

            Properties.Settings.Default.Save();

            return dr;
        }


        /// <summary>
        /// Same pattern as UpdateToolCheck for the cloud standards check. The server is kept in
        /// _checkUpdateServer, and the callback is set before the thread starts.
        /// </summary>
        private void UpdateCloudCheck()
        {
            _checkUpdateServer = new CloudServer(false);
            Thread cloudThread = new Thread(() => _checkUpdateServer.CheckLatestVersionThread());
            _checkUpdateServer.PromptUpdate = new CloudServer.PromptUpdateCallback(PromptCloudUpdate);

            cloudThread.Start();
        }

        /// <summary>
        /// Receives pairs of standards from the cloud check, marshals itself to the UI thread,
        /// removes the pairs the user chose to ignore, and shows the confirmation form only if any
        /// pairs remain.
        /// </summary>
        private void PromptCloudUpdate(List<KeyValuePair<assStandard, assStandard>> updateList)
        {
            if (this.InvokeRequired)
            {
                CloudServer.PromptUpdateCallback cb = new CloudServer.PromptUpdateCallback(PromptCloudUpdate);
                this.Invoke(cb, new object[] { updateList });
                return;
            }

            // The ignore setting is a "|"-separated list of "name;sdk;version" triples, for
            // example "A;X;1.2|B;Y;3.0". Empty pieces are dropped, and entries without exactly
            // three parts are skipped.
            if (!(Properties.Settings.Default.IgnoreCloudUpdate == null || Properties.Settings.Default.IgnoreCloudUpdate.Length == 0))
            {
                //parse
                string[] ignoreList = Properties.Settings.Default.IgnoreCloudUpdate.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string ignore in ignoreList)
                {
                    string[] splitStrs = ignore.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    if (splitStrs.Length != 3)
                        continue;

                    // Each triple removes at most the first pair whose server-side standard
                    // (Value) matches name, SDK name and Version.ToString() exactly. The caller's
                    // list is modified in place.
                    for (int i = 0; i < updateList.Count; ++i)
                    {
                        var serverPair = updateList[i];
                        if (serverPair.Value.Name == splitStrs[0])
                        {
                            if (serverPair.Value.GetSDKName() == splitStrs[1])
                            {
                                if (serverPair.Value.Version.ToString() == splitStrs[2])
                                {
                                    updateList.RemoveAt(i);
                                    break;
                                }
                            }
                        }

                    }

                }
            }


            // If every update was ignored, or none came in, no form is shown.
            if (updateList.Count <= 0)
                return;

            using (CloudUpdateConfirmForm cfmForm = new CloudUpdateConfirmForm(updateList))
                cfmForm.ShowDialog();

        }


        #region AssistantMDI_FormEvent
        /// <summary>
        /// Restores the window from saved settings. Maximized or minimized states set the state
        /// first, then the saved bounds. In the normal state the saved bounds are checked before
        /// use. After that, both update checks start, each on its own thread.
        /// </summary>
        private void AssistantMDI_Load(object sender, EventArgs e)
        {            
            if (Properties.Settings.Default.Maximised)
            {
                WindowState = FormWindowState.Maximized;
                Location = Properties.Settings.Default.Location;
                Size = Properties.Settings.Default.Size;
            }
            else
                if (Properties.Settings.Default.Minimised)
            {
                WindowState = FormWindowState.Minimized;
                Location = Properties.Settings.Default.Location;
                Size = Properties.Settings.Default.Size;
            }
            else
            {
                Rectangle screen = new Rectangle(SystemInformation.VirtualScreen.Location,
                    SystemInformation.VirtualScreen.Size);
                Rectangle windows = new Rectangle(Properties.Settings.Default.Location, Properties.Settings.Default.Size);

                // Saved bounds are used only if they are wider than 200, taller than 100, and
                // overlap the virtual screen that spans all monitors. For example, a window saved
                // at x=5000 on a 1920-wide virtual screen keeps the form's current bounds instead.
                if (windows.Width > 200 && windows.Height > 100)
                {                    
                    if ( screen.IntersectsWith(windows) )
                    {
                        Location = Properties.Settings.Default.Location;
                        Size = Properties.Settings.Default.Size;
                    }
                }
            }

            UpdateToolCheck();
            UpdateCloudCheck();
        }

        /// <summary>
        /// Startup behaviour. During a replay it does nothing, so the replayed commands decide what
        /// opens. With no standards and a null TRF_list, it opens the cloud dialog. Otherwise it
        /// reopens the last active standard through RunCmd.
        /// </summary>
        private void AssistantMDI_Shown(object sender, EventArgs e)
        {
            if (CmdCenter.IsReplay())
                return;

            // Both conditions must hold. A TRF_list that is non-null but empty does not open the
            // cloud dialog.
            if (AssistantManager.Get().Count <= 0 && AssistantManager.Get().TRF_list == null)
            {
                toolStripMenuItem_Connect_Click(null, null);
                return;
            }

            // The check accepts either an empty or a null saved name as "nothing to reopen".
            if (!(Properties.Settings.Default.LastActivedStandard =="" || Properties.Settings.Default.LastActivedStandard==null))
            {
                CmdCenter.RunCmd("CMD_AssistantMDI_NewMdiChild", Properties.Settings.Default.LastActivedStandard);
            }
        }

        /// <summary>
        /// Saves the window bounds, state, last active standard and the active child's own
        /// settings, then writes all settings once at the end.
        /// </summary>
        private void AssistantMDI_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (WindowState == System.Windows.Forms.FormWindowState.Maximized)
            {
                // Use the RestoreBounds as the current values will be 0, 0 and the size of the screen
                Properties.Settings.Default.Location = RestoreBounds.Location;
                Properties.Settings.Default.Size = RestoreBounds.Size;
                Properties.Settings.Default.Maximised = true;
                Properties.Settings.Default.Minimised = false;
            }
            else if (WindowState == System.Windows.Forms.FormWindowState.Normal)
            {
                Properties.Settings.Default.Location = Location;
                Properties.Settings.Default.Size = Size;
                Properties.Settings.Default.Maximised = false;
                Properties.Settings.Default.Minimised = false;
            }
            else
            {
                // The minimized case also stores RestoreBounds, because the current Location and
                // Size do not describe a usable window then.
                Properties.Settings.Default.Location = RestoreBounds.Location;
                Properties.Settings.Default.Size = RestoreBounds.Size;
                Properties.Settings.Default.Maximised = false;
                Properties.Settings.Default.Minimised = true;
            }

            // Only the active child's standard is remembered, by directory name, which is the key
            // CMD_AssistantMDI_NewMdiChild looks up. With no active child the name is cleared, so
            // the next start opens nothing.
            if(ActiveMdiChild !=null)
            {
                //Save own's Setting
                MDIChild child = (MDIChild)this.ActiveMdiChild;
                Properties.Settings.Default.LastActivedStandard = child.Standard.GetDirName();

                child.SaveSetting();
            }
            else
            {
                Properties.Settings.Default.LastActivedStandard = "";
            }

            Properties.Settings.Default.Save();
        }

        #endregion AssistantMDI_FormEvent


        /// <summary>
        /// Checks the language menu item whose Tag equals LangName by exact string comparison, for
        /// example "ja" for the Japanese item, and unchecks any other checked item. A name that
        /// matches no Tag therefore leaves every item unchecked, including the English default.
        /// </summary>
        private void resetLangChecked(string LangName)
        {
            foreach (ToolStripItem item in languageToolStripMenuItem.DropDownItems)
            {
                if(item is ToolStripMenuItem)
                {
                    ToolStripMenuItem menuItem = (ToolStripMenuItem)item;
                    if((string)menuItem.Tag == LangName)
                    {
                        menuItem.Checked = true;
                    }
                    else
                    {
                        if(menuItem.Checked == true)
                            menuItem.Checked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Clicking the language that is already checked does nothing. Otherwise, after the user
        /// confirms with OK, the Tag culture name is saved, and the application restarts and exits
        /// so the new language takes effect at the next start.
        /// </summary>
        private void ToolStripMenuItem_Lang_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            if (menuItem.Checked == true)
                return;


            if (DialogResult.OK != MessageBox.Show(_rm.GetString("RestrartAPforLang"), _rm.GetString("RestartAPTitle"), MessageBoxButtons.OKCancel))
                return;

            //Save the lang
            LanguageSet.SetLang((string)menuItem.Tag);
           

            Application.Restart();
            Environment.Exit(0);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Standard designer disposal: the component container, which holds the image list and
        /// tooltip, is disposed when disposing is true, then the base Form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout from localized resources. The image-list keys at indexes 1 to
        /// 7 (Device, SECG, SECG5, SEEG, CMRR, BPA, TRF) are the keys the tree builders and
        /// _loadStandard look up. tabControl_Lib is OwnerDrawFixed so tabControl_Lib_DrawItem
        /// paints its headers. menuStrip1 names the Windows menu as its MdiWindowListItem, so open
        /// children are listed there. The language items carry culture names in their Tag.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AssistantMDI));
            this.panelLeft = new System.Windows.Forms.Panel();
            this.button_CloudLib = new System.Windows.Forms.Button();
            this.button_Hide = new System.Windows.Forms.Button();
            this.tabControl_Lib = new System.Windows.Forms.TabControl();
            this.tabPage_TRF = new System.Windows.Forms.TabPage();
            this.treeView_TRF = new System.Windows.Forms.TreeView();
            this.imageList_Lib = new System.Windows.Forms.ImageList(this.components);
            this.tabPage_Lib = new System.Windows.Forms.TabPage();
            this.radioButton_LibByStd = new System.Windows.Forms.RadioButton();
            this.radioButton_LibByDevice = new System.Windows.Forms.RadioButton();
            this.radioButton_LibAll = new System.Windows.Forms.RadioButton();
            this.treeView_Library = new System.Windows.Forms.TreeView();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.cloudToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_Connect = new System.Windows.Forms.ToolStripMenuItem();
            this.usrDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_CleanGlobalParam = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_CleanUsrData = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_ExportUsrData = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_ImportUsrData = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_CleanTable = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_OutputTableWord = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_OutputTableExcel = new System.Windows.Forms.ToolStripMenuItem();
            this.tRFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generateWordTRFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_Cascade = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_TileHorizontal = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_TileVertical = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_CloseAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_ENG = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_CHS = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_CHT = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_JPN = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_KOR = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip_Button = new System.Windows.Forms.ToolTip(this.components);
            this.panelLeft.SuspendLayout();
            this.tabControl_Lib.SuspendLayout();
            this.tabPage_TRF.SuspendLayout();
            this.tabPage_Lib.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.button_CloudLib);
            this.panelLeft.Controls.Add(this.button_Hide);
            this.panelLeft.Controls.Add(this.tabControl_Lib);
            resources.ApplyResources(this.panelLeft, "panelLeft");
            this.panelLeft.Name = "panelLeft";
            // 
            // button_CloudLib
            // 
            resources.ApplyResources(this.button_CloudLib, "button_CloudLib");
            this.button_CloudLib.BackgroundImage = Properties.Resources.cloud_icon_48;
            this.button_CloudLib.Name = "button_CloudLib";
            this.toolTip_Button.SetToolTip(this.button_CloudLib, resources.GetString("button_CloudLib.ToolTip"));
            this.button_CloudLib.UseVisualStyleBackColor = true;
            this.button_CloudLib.Click += new System.EventHandler(this.button_CloudLib_Click);
            // 
            // button_Hide
            // 
            resources.ApplyResources(this.button_Hide, "button_Hide");
            this.button_Hide.BackgroundImage = Properties.Resources.playback_prev_icon_48;
            this.button_Hide.Name = "button_Hide";
            this.toolTip_Button.SetToolTip(this.button_Hide, resources.GetString("button_Hide.ToolTip"));
            this.button_Hide.UseVisualStyleBackColor = true;
            this.button_Hide.Click += new System.EventHandler(this.button_Hide_Click);
            // 
            // tabControl_Lib
            // 
            resources.ApplyResources(this.tabControl_Lib, "tabControl_Lib");
            this.tabControl_Lib.Controls.Add(this.tabPage_TRF);
            this.tabControl_Lib.Controls.Add(this.tabPage_Lib);
            this.tabControl_Lib.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabControl_Lib.Multiline = true;
            this.tabControl_Lib.Name = "tabControl_Lib";
            this.tabControl_Lib.SelectedIndex = 0;
            this.tabControl_Lib.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabControl_Lib_DrawItem);
            this.tabControl_Lib.SelectedIndexChanged += new System.EventHandler(this.TabControl_Lib_SelectedIndexChanged);
            this.tabControl_Lib.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tabControl_Lib_MouseClick);
            // 
            // tabPage_TRF
            // 
            this.tabPage_TRF.Controls.Add(this.treeView_TRF);
            resources.ApplyResources(this.tabPage_TRF, "tabPage_TRF");
            this.tabPage_TRF.Name = "tabPage_TRF";
            this.tabPage_TRF.UseVisualStyleBackColor = true;
            // 
            // treeView_TRF
            // 
            resources.ApplyResources(this.treeView_TRF, "treeView_TRF");
            this.treeView_TRF.ImageList = this.imageList_Lib;
            this.treeView_TRF.Name = "treeView_TRF";
            this.treeView_TRF.ShowRootLines = false;
            this.treeView_TRF.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_TRF_NodeMouseClick);
            // 
            // imageList_Lib
            // 
            this.imageList_Lib.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_Lib.ImageStream")));
            this.imageList_Lib.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_Lib.Images.SetKeyName(0, "book_side_icon&48.png");
            this.imageList_Lib.Images.SetKeyName(1, "Device");
            this.imageList_Lib.Images.SetKeyName(2, "SECG");
            this.imageList_Lib.Images.SetKeyName(3, "SECG5");
            this.imageList_Lib.Images.SetKeyName(4, "SEEG");
            this.imageList_Lib.Images.SetKeyName(5, "CMRR");
            this.imageList_Lib.Images.SetKeyName(6, "BPA");
            this.imageList_Lib.Images.SetKeyName(7, "TRF");
            // 
            // tabPage_Lib
            // 
            this.tabPage_Lib.Controls.Add(this.radioButton_LibByStd);
            this.tabPage_Lib.Controls.Add(this.radioButton_LibByDevice);
            this.tabPage_Lib.Controls.Add(this.radioButton_LibAll);
            this.tabPage_Lib.Controls.Add(this.treeView_Library);
            resources.ApplyResources(this.tabPage_Lib, "tabPage_Lib");
            this.tabPage_Lib.Name = "tabPage_Lib";
            this.tabPage_Lib.UseVisualStyleBackColor = true;
            // 
            // radioButton_LibByStd
            // 
            resources.ApplyResources(this.radioButton_LibByStd, "radioButton_LibByStd");
            this.radioButton_LibByStd.Name = "radioButton_LibByStd";
            this.radioButton_LibByStd.UseVisualStyleBackColor = true;
            this.radioButton_LibByStd.CheckedChanged += new System.EventHandler(this.radioButton_LibByStd_CheckedChanged);
            // 
            // radioButton_LibByDevice
            // 
            resources.ApplyResources(this.radioButton_LibByDevice, "radioButton_LibByDevice");
            this.radioButton_LibByDevice.Name = "radioButton_LibByDevice";
            this.radioButton_LibByDevice.UseVisualStyleBackColor = true;
            this.radioButton_LibByDevice.CheckedChanged += new System.EventHandler(this.radioButton_LibByDevice_CheckedChanged);
            // 
            // radioButton_LibAll
            // 
            resources.ApplyResources(this.radioButton_LibAll, "radioButton_LibAll");
            this.radioButton_LibAll.Checked = true;
            this.radioButton_LibAll.Name = "radioButton_LibAll";
            this.radioButton_LibAll.TabStop = true;
            this.radioButton_LibAll.UseVisualStyleBackColor = true;
            this.radioButton_LibAll.CheckedChanged += new System.EventHandler(this.radioButton_LibAll_CheckedChanged);
            // 
            // treeView_Library
            // 
            resources.ApplyResources(this.treeView_Library, "treeView_Library");
            this.treeView_Library.ImageList = this.imageList_Lib;
            this.treeView_Library.Name = "treeView_Library";
            this.treeView_Library.ShowRootLines = false;
            this.treeView_Library.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_Library_NodeMouseClick);
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.splitter1.Cursor = System.Windows.Forms.Cursors.SizeWE;
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            this.splitter1.SplitterMoving += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoving);
            this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
            // 
            // menuStrip1
            // 
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cloudToolStripMenuItem,
            this.usrDataToolStripMenuItem,
            this.tRFToolStripMenuItem,
            this.windowsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.MdiWindowListItem = this.windowsToolStripMenuItem;
            this.menuStrip1.Name = "menuStrip1";
            // 
            // cloudToolStripMenuItem
            // 
            this.cloudToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_Connect});
            this.cloudToolStripMenuItem.Name = "cloudToolStripMenuItem";
            resources.ApplyResources(this.cloudToolStripMenuItem, "cloudToolStripMenuItem");
            // 
            // toolStripMenuItem_Connect
            // 
            this.toolStripMenuItem_Connect.Image = Properties.Resources.cloud_icon_48;
            this.toolStripMenuItem_Connect.Name = "toolStripMenuItem_Connect";
            resources.ApplyResources(this.toolStripMenuItem_Connect, "toolStripMenuItem_Connect");
            this.toolStripMenuItem_Connect.Click += new System.EventHandler(this.toolStripMenuItem_Connect_Click);
            // 
            // usrDataToolStripMenuItem
            // 
            this.usrDataToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_CleanGlobalParam,
            this.toolStripMenuItem_CleanUsrData,
            this.toolStripSeparator3,
            this.toolStripMenuItem_ExportUsrData,
            this.toolStripMenuItem_ImportUsrData,
            this.toolStripSeparator2,
            this.toolStripMenuItem_CleanTable,
            this.toolStripMenuItem_OutputTableWord,
            this.toolStripMenuItem_OutputTableExcel});
            resources.ApplyResources(this.usrDataToolStripMenuItem, "usrDataToolStripMenuItem");
            this.usrDataToolStripMenuItem.Name = "usrDataToolStripMenuItem";
            // 
            // toolStripMenuItem_CleanGlobalParam
            // 
            this.toolStripMenuItem_CleanGlobalParam.Image = Properties.Resources.brush_icon_48;
            this.toolStripMenuItem_CleanGlobalParam.Name = "toolStripMenuItem_CleanGlobalParam";
            resources.ApplyResources(this.toolStripMenuItem_CleanGlobalParam, "toolStripMenuItem_CleanGlobalParam");
            this.toolStripMenuItem_CleanGlobalParam.Click += new System.EventHandler(this.toolStripMenuItem_CleanGlobalParam_Click);
            // 
            // toolStripMenuItem_CleanUsrData
            // 
            this.toolStripMenuItem_CleanUsrData.Image = Properties.Resources.doc_delete_icon_48;
            this.toolStripMenuItem_CleanUsrData.Name = "toolStripMenuItem_CleanUsrData";
            resources.ApplyResources(this.toolStripMenuItem_CleanUsrData, "toolStripMenuItem_CleanUsrData");
            this.toolStripMenuItem_CleanUsrData.Click += new System.EventHandler(this.toolStripMenuItem_CleanUsrData_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripMenuItem_ExportUsrData
            // 
            this.toolStripMenuItem_ExportUsrData.Image = Properties.Resources.doc_export_icon_48;
            this.toolStripMenuItem_ExportUsrData.Name = "toolStripMenuItem_ExportUsrData";
            resources.ApplyResources(this.toolStripMenuItem_ExportUsrData, "toolStripMenuItem_ExportUsrData");
            this.toolStripMenuItem_ExportUsrData.Click += new System.EventHandler(this.toolStripMenuItem_ExportUsrData_Click);
            // 
            // toolStripMenuItem_ImportUsrData
            // 
            this.toolStripMenuItem_ImportUsrData.Image = Properties.Resources.doc_import_icon_48;
            this.toolStripMenuItem_ImportUsrData.Name = "toolStripMenuItem_ImportUsrData";
            resources.ApplyResources(this.toolStripMenuItem_ImportUsrData, "toolStripMenuItem_ImportUsrData");
            this.toolStripMenuItem_ImportUsrData.Click += new System.EventHandler(this.toolStripMenuItem_ImportUsrData_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripMenuItem_CleanTable
            // 
            resources.ApplyResources(this.toolStripMenuItem_CleanTable, "toolStripMenuItem_CleanTable");
            this.toolStripMenuItem_CleanTable.Image = Properties.Resources.doc_empty_icon_48;
            this.toolStripMenuItem_CleanTable.Name = "toolStripMenuItem_CleanTable";
            this.toolStripMenuItem_CleanTable.Click += new System.EventHandler(this.toolStripMenuItem_CleanTable_Click);
            // 
            // toolStripMenuItem_OutputTableWord
            // 
            resources.ApplyResources(this.toolStripMenuItem_OutputTableWord, "toolStripMenuItem_OutputTableWord");
            this.toolStripMenuItem_OutputTableWord.Image = Properties.Resources.ExportWord1;
            this.toolStripMenuItem_OutputTableWord.Name = "toolStripMenuItem_OutputTableWord";
            this.toolStripMenuItem_OutputTableWord.Click += new System.EventHandler(this.toolStripMenuItem_OutputTableWord_Click);
            // 
            // toolStripMenuItem_OutputTableExcel
            // 
            resources.ApplyResources(this.toolStripMenuItem_OutputTableExcel, "toolStripMenuItem_OutputTableExcel");
            this.toolStripMenuItem_OutputTableExcel.Image = Properties.Resources.ExportExcel1;
            this.toolStripMenuItem_OutputTableExcel.Name = "toolStripMenuItem_OutputTableExcel";
            // 
            // tRFToolStripMenuItem
            // 
            this.tRFToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refreshToolStripMenuItem,
            this.generateWordTRFToolStripMenuItem});
            resources.ApplyResources(this.tRFToolStripMenuItem, "tRFToolStripMenuItem");
            this.tRFToolStripMenuItem.Name = "tRFToolStripMenuItem";
            // 
            // refreshToolStripMenuItem
            // 
            resources.ApplyResources(this.refreshToolStripMenuItem, "refreshToolStripMenuItem");
            this.refreshToolStripMenuItem.Image = Properties.Resources.refresh_icon_48;
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // generateWordTRFToolStripMenuItem
            // 
            this.generateWordTRFToolStripMenuItem.Image = Properties.Resources.ExportWord1;
            this.generateWordTRFToolStripMenuItem.Name = "generateWordTRFToolStripMenuItem";
            resources.ApplyResources(this.generateWordTRFToolStripMenuItem, "generateWordTRFToolStripMenuItem");
            this.generateWordTRFToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem_OutputTRF_Click);
            // 
            // windowsToolStripMenuItem
            // 
            this.windowsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_Cascade,
            this.toolStripMenuItem_TileHorizontal,
            this.toolStripMenuItem_TileVertical,
            this.toolStripMenuItem_CloseAll,
            this.toolStripSeparator1});
            this.windowsToolStripMenuItem.Name = "windowsToolStripMenuItem";
            resources.ApplyResources(this.windowsToolStripMenuItem, "windowsToolStripMenuItem");
            // 
            // toolStripMenuItem_Cascade
            // 
            this.toolStripMenuItem_Cascade.Name = "toolStripMenuItem_Cascade";
            resources.ApplyResources(this.toolStripMenuItem_Cascade, "toolStripMenuItem_Cascade");
            this.toolStripMenuItem_Cascade.Click += new System.EventHandler(this.toolStripMenuItem_Cascade_Click);
            // 
            // toolStripMenuItem_TileHorizontal
            // 
            this.toolStripMenuItem_TileHorizontal.Name = "toolStripMenuItem_TileHorizontal";
            resources.ApplyResources(this.toolStripMenuItem_TileHorizontal, "toolStripMenuItem_TileHorizontal");
            this.toolStripMenuItem_TileHorizontal.Click += new System.EventHandler(this.toolStripMenuItem_TileHorizontal_Click);
            // 
            // toolStripMenuItem_TileVertical
            // 
            this.toolStripMenuItem_TileVertical.Name = "toolStripMenuItem_TileVertical";
            resources.ApplyResources(this.toolStripMenuItem_TileVertical, "toolStripMenuItem_TileVertical");
            this.toolStripMenuItem_TileVertical.Click += new System.EventHandler(this.toolStripMenuItem_TileVertical_Click);
            // 
            // toolStripMenuItem_CloseAll
            // 
            this.toolStripMenuItem_CloseAll.Name = "toolStripMenuItem_CloseAll";
            resources.ApplyResources(this.toolStripMenuItem_CloseAll, "toolStripMenuItem_CloseAll");
            this.toolStripMenuItem_CloseAll.Click += new System.EventHandler(this.toolStripMenuItem_CloseAll_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.languageToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // languageToolStripMenuItem
            // 
            this.languageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_ENG,
            this.ToolStripMenuItem_CHS,
            this.ToolStripMenuItem_CHT,
            this.ToolStripMenuItem_JPN,
            this.ToolStripMenuItem_KOR});
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            resources.ApplyResources(this.languageToolStripMenuItem, "languageToolStripMenuItem");
            // 
            // ToolStripMenuItem_ENG
            // 
            this.ToolStripMenuItem_ENG.Checked = true;
            this.ToolStripMenuItem_ENG.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ToolStripMenuItem_ENG.Name = "ToolStripMenuItem_ENG";
            resources.ApplyResources(this.ToolStripMenuItem_ENG, "ToolStripMenuItem_ENG");
            this.ToolStripMenuItem_ENG.Tag = "en";
            this.ToolStripMenuItem_ENG.Click += new System.EventHandler(this.ToolStripMenuItem_Lang_Click);
            // 
            // ToolStripMenuItem_CHS
            // 
            this.ToolStripMenuItem_CHS.Name = "ToolStripMenuItem_CHS";
            resources.ApplyResources(this.ToolStripMenuItem_CHS, "ToolStripMenuItem_CHS");
            this.ToolStripMenuItem_CHS.Tag = "zh-Hans";
            this.ToolStripMenuItem_CHS.Click += new System.EventHandler(this.ToolStripMenuItem_Lang_Click);
            // 
            // ToolStripMenuItem_CHT
            // 
            this.ToolStripMenuItem_CHT.Name = "ToolStripMenuItem_CHT";
            resources.ApplyResources(this.ToolStripMenuItem_CHT, "ToolStripMenuItem_CHT");
            this.ToolStripMenuItem_CHT.Tag = "zh-Hant";
            this.ToolStripMenuItem_CHT.Click += new System.EventHandler(this.ToolStripMenuItem_Lang_Click);
            // 
            // ToolStripMenuItem_JPN
            // 
            this.ToolStripMenuItem_JPN.Name = "ToolStripMenuItem_JPN";
            resources.ApplyResources(this.ToolStripMenuItem_JPN, "ToolStripMenuItem_JPN");
            this.ToolStripMenuItem_JPN.Tag = "ja";
            this.ToolStripMenuItem_JPN.Click += new System.EventHandler(this.ToolStripMenuItem_Lang_Click);
            // 
            // ToolStripMenuItem_KOR
            // 
            this.ToolStripMenuItem_KOR.Name = "ToolStripMenuItem_KOR";
            resources.ApplyResources(this.ToolStripMenuItem_KOR, "ToolStripMenuItem_KOR");
            this.ToolStripMenuItem_KOR.Tag = "ko";
            this.ToolStripMenuItem_KOR.Click += new System.EventHandler(this.ToolStripMenuItem_Lang_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // AssistantMDI
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.menuStrip1);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "AssistantMDI";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AssistantMDI_FormClosing);
            this.Load += new System.EventHandler(this.AssistantMDI_Load);
            this.MdiChildActivate += new System.EventHandler(this.AssistantMDI_MdiChildActivate);
            this.ResizeBegin += new System.EventHandler(this.AssistantMDI_ResizeBegin);
            this.ResizeEnd += new System.EventHandler(this.AssistantMDI_ResizeEnd);
            this.panelLeft.ResumeLayout(false);
            this.tabControl_Lib.ResumeLayout(false);
            this.tabPage_TRF.ResumeLayout(false);
            this.tabPage_Lib.ResumeLayout(false);
            this.tabPage_Lib.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Designer-created control fields. panelLeft's width is what CMD_MDI_button_Hide_Click
        /// shrinks and restores.
        /// </summary>
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.TabControl tabControl_Lib;
        private System.Windows.Forms.TabPage tabPage_Lib;
        private System.Windows.Forms.TabPage tabPage_TRF;
        private System.Windows.Forms.TreeView treeView_Library;
        private System.Windows.Forms.RadioButton radioButton_LibByStd;
        private System.Windows.Forms.RadioButton radioButton_LibByDevice;
        private System.Windows.Forms.RadioButton radioButton_LibAll;
        /// <summary>
        /// Holds the icons selected by key in every tree and by _loadStandard; index 0 is the
        /// fallback image for children with no matching key.
        /// </summary>
        private System.Windows.Forms.ImageList imageList_Lib;
        private System.Windows.Forms.Button button_Hide;
        private System.Windows.Forms.TreeView treeView_TRF;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem windowsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Cascade;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_TileHorizontal;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_TileVertical;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_CloseAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem usrDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_ExportUsrData;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_ImportUsrData;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_CleanUsrData;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_CleanGlobalParam;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem cloudToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Connect;
        private System.Windows.Forms.ToolTip toolTip_Button;
        private System.Windows.Forms.Button button_CloudLib;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_CleanTable;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_OutputTableWord;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_OutputTableExcel;
        private System.Windows.Forms.ToolStripMenuItem tRFToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem refreshToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem generateWordTRFToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem languageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_ENG;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_CHT;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_CHS;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_JPN;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_KOR;

        #endregion

    }

}
