/*
 * Shows the cloud library next to the locally installed standards and TRFs, and downloads, updates
 * or removes items between them. The constructor builds the local trees; on Shown the cloud lists
 * are fetched under a modal progress dialog, each cloud standard whose Name matches a TRF is
 * attached to that TRF, and the cloud trees are built with colors that mark each item as not
 * installed, out of date or current. Selecting a node stores it in _activeCloudNode or
 * _activeLocalNode, and the button handlers act on that node. Each user action is logged to
 * CmdCenter under an EVT_ or CMD_ name, and a matching method registered under the same name
 * repeats it from its arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Newtonsoft.Json;
using BriteLor;
using System.Drawing;

namespace UniStdAssist
{
    public partial class CloudLibDlg : Form
    {
        /// <summary>
        /// Cloud standards, filled by server.ConnectCloudServer when the form is shown; entries
        /// claimed by a TRF get WithTRF set and are left out of the cloud library tree.
        /// </summary>
        private List<assStandard> cloudAssMgr = new List<assStandard>();
        /// <summary>
        /// Cloud TRFs, filled by the same ConnectCloudServer call; after Shown each may hold the
        /// matching standards from cloudAssMgr in RefStandard.
        /// </summary>
        private List<assStandard> cloudTRFMgr = new List<assStandard>();
        private CloudServer server;
        /// <summary>
        /// Node last selected in either cloud tree; the Download and Update commands read its Tag
        /// and recolor it afterwards.
        /// </summary>
        private TreeNode _activeCloudNode = null;
        /// <summary>
        /// Node last selected in either local tree; the Remove command reads its Tag.
        /// </summary>
        private TreeNode _activeLocalNode = null;
        /// <summary>
        /// Back color of the category folders that _solveCategoryNode creates in the cloud trees.
        /// </summary>
        private Color _colorBG = Color.SkyBlue;
        /// <summary>
        /// Fore color of the cloud roots and of cloud items with no local copy;
        /// treeView_Library_AfterSelect enables Download only for nodes drawn in exactly this
        /// color.
        /// </summary>
        private Color _colorCloud = Color.SteelBlue;
        /// <summary>
        /// Fore color of cloud items whose local copy has a different Version.
        /// </summary>
        private Color _colorUpdate = Color.Crimson;

        #region BriteLor Command Center Functions

        #region Command Declaration 
        /// <summary>
        /// Delegates built once and handed to CmdCenter.RegCmd; the index of each one matches its
        /// order in CmdCenter_registerCommands.
        /// </summary>
        CmdCenter.CMD_GENERIC[] WRAPs;
        #endregion Command Declaration 

        /// <summary>
        /// Each WRAP_ method turns the object[] that CmdCenter passes into the typed arguments of
        /// the EVT_ or CMD_ method it forwards to; these three take no argument.
        /// </summary>
        private void WRAP_EVT_radioButton_LocalAll_CheckedChanged(object[] argus)
        {
            EVT_radioButton_LocalAll_CheckedChanged();
        }

        private void WRAP_EVT_radioButton_LocalByDevice_CheckedChanged(object[] argus)
        {
            EVT_radioButton_LocalByDevice_CheckedChanged();
        }

        private void WRAP_EVT_radioButton_LocalByStd_CheckedChanged(object[] argus)
        {
            EVT_radioButton_LocalByStd_CheckedChanged();
        }

        /// <summary>
        /// argus[0] holds the tab index, matching the PARAM_INT type given when this wrapper is
        /// registered.
        /// </summary>
        private void WRAP_EVT_TabControl_Local_SelectedIndexChanged(object[] argus)
        {
            EVT_TabControl_Local_SelectedIndexChanged((int)argus[0]);
        }

        private void WRAP_EVT_radioButton_LibAll_CheckedChanged(object[] argus)
        {
            EVT_radioButton_LibAll_CheckedChanged();
        }

        private void WRAP_EVT_radioButton_LibByDevice_CheckedChanged(object[] argus)
        {
            EVT_radioButton_LibByDevice_CheckedChanged();
        }

        private void WRAP_EVT_radioButton_LibByStd_CheckedChanged(object[] argus)
        {
            EVT_radioButton_LibByStd_CheckedChanged();
        }

        private void WRAP_EVT_TabControl_Lib_SelectedIndexChanged(object[] argus)
        {
            EVT_TabControl_Lib_SelectedIndexChanged((int)argus[0]);
        }

        /// <summary>
        /// argus[0] holds the int[] tree path, matching PARAM_ARRAY_INT at registration.
        /// </summary>
        private void WRAP_EVT_treeView_Library_AfterSelect(object[] argus)
        {
            EVT_treeView_Library_AfterSelect((int[])argus[0]);
        }

        private void WRAP_EVT_treeView_LocalLibrary_AfterSelect(object[] argus)
        {
            EVT_treeView_LocalLibrary_AfterSelect((int[])argus[0]);
        }

        private void WRAP_CMD_button_Download_Click(object[] argus)
        {
            CMD_button_Download_Click();
        }

        private void WRAP_CMD_button_Update_Click(object[] argus)
        {
            CMD_button_Update_Click();
        }

        private void WRAP_CMD_button_Remove_Click(object[] argus)
        {
            CMD_button_Remove_Click();
        }

        /// <summary>
        /// argus[0] holds the DialogResult, matching PARAM_DIALOG_RESULT at registration.
        /// </summary>
        private void WRAP_EVT_CloudLibDlg_FormClosed(object[] argus)
        {
            EVT_CloudLibDlg_FormClosed((DialogResult)argus[0]);
        }

        /// <summary>
        /// Runs on every Shown; the name strings here must equal those passed to LogEvt and RunCmd
        /// elsewhere in this class, or a logged event has no handler to replay it.
        /// </summary>
        private void CmdCenter_registerCommands()
        {

            // The delegate array is built only the first time, so a form shown again registers the
            // same delegate objects.
            if (WRAPs == null)
            {
                WRAPs = new CmdCenter.CMD_GENERIC[14];

                WRAPs[0] = new CmdCenter.CMD_GENERIC(WRAP_EVT_radioButton_LocalAll_CheckedChanged);
                WRAPs[1] = new CmdCenter.CMD_GENERIC(WRAP_EVT_radioButton_LocalByDevice_CheckedChanged);
                WRAPs[2] = new CmdCenter.CMD_GENERIC(WRAP_EVT_radioButton_LocalByStd_CheckedChanged);
                WRAPs[3] = new CmdCenter.CMD_GENERIC(WRAP_EVT_TabControl_Local_SelectedIndexChanged);
                WRAPs[4] = new CmdCenter.CMD_GENERIC(WRAP_EVT_radioButton_LibAll_CheckedChanged);
                WRAPs[5] = new CmdCenter.CMD_GENERIC(WRAP_EVT_radioButton_LibByDevice_CheckedChanged);
                WRAPs[6] = new CmdCenter.CMD_GENERIC(WRAP_EVT_radioButton_LibByStd_CheckedChanged);
                WRAPs[7] = new CmdCenter.CMD_GENERIC(WRAP_EVT_TabControl_Lib_SelectedIndexChanged);
                WRAPs[8] = new CmdCenter.CMD_GENERIC(WRAP_EVT_treeView_Library_AfterSelect);
                WRAPs[9] = new CmdCenter.CMD_GENERIC(WRAP_EVT_treeView_LocalLibrary_AfterSelect);
                WRAPs[10] = new CmdCenter.CMD_GENERIC(WRAP_CMD_button_Download_Click);
                WRAPs[11] = new CmdCenter.CMD_GENERIC(WRAP_CMD_button_Update_Click);
                WRAPs[12] = new CmdCenter.CMD_GENERIC(WRAP_CMD_button_Remove_Click);
                WRAPs[13] = new CmdCenter.CMD_GENERIC(WRAP_EVT_CloudLibDlg_FormClosed);
            }

            CmdCenter.RegCmd("EVT_radioButton_LocalAll_CheckedChanged", WRAPs[0]);
            CmdCenter.RegCmd("EVT_radioButton_LocalByDevice_CheckedChanged", WRAPs[1]);
            CmdCenter.RegCmd("EVT_radioButton_LocalByStd_CheckedChanged", WRAPs[2]);
            // Only the tab, tree and close events carry an argument; the param type tells
            // CmdCenter what to put in argus[0].
            CmdCenter.RegCmd("EVT_TabControl_Local_SelectedIndexChanged", WRAPs[3], CmdCenter.PARAM_TYPE.PARAM_INT);

            CmdCenter.RegCmd("EVT_radioButton_LibAll_CheckedChanged", WRAPs[4]);
            CmdCenter.RegCmd("EVT_radioButton_LibByDevice_CheckedChanged", WRAPs[5]);
            CmdCenter.RegCmd("EVT_radioButton_LibByStd_CheckedChanged", WRAPs[6]);
            CmdCenter.RegCmd("EVT_TabControl_Lib_SelectedIndexChanged", WRAPs[7], CmdCenter.PARAM_TYPE.PARAM_INT);

            CmdCenter.RegCmd("EVT_treeView_Library_AfterSelect", WRAPs[8], CmdCenter.PARAM_TYPE.PARAM_ARRAY_INT);
            CmdCenter.RegCmd("EVT_treeView_LocalLibrary_AfterSelect", WRAPs[9], CmdCenter.PARAM_TYPE.PARAM_ARRAY_INT);

            CmdCenter.RegCmd("CMD_button_Download_Click", WRAPs[10]);
            CmdCenter.RegCmd("CMD_button_Update_Click", WRAPs[11]);
            CmdCenter.RegCmd("CMD_button_Remove_Click", WRAPs[12]);
            CmdCenter.RegCmd("EVT_CloudLibDlg_FormClosed", WRAPs[13], CmdCenter.PARAM_TYPE.PARAM_DIALOG_RESULT);
        }

        /// <summary>
        /// Drops every name registered above; called from CmdCenter_FormClosed so no command stays
        /// bound to this closed form.
        /// </summary>
        private void CmdCenter_unregisterCommands()
        {
            CmdCenter.UnregCmd("EVT_radioButton_LocalAll_CheckedChanged");
            CmdCenter.UnregCmd("EVT_radioButton_LocalByDevice_CheckedChanged");
            CmdCenter.UnregCmd("EVT_radioButton_LocalByStd_CheckedChanged");
            CmdCenter.UnregCmd("EVT_TabControl_Local_SelectedIndexChanged");
            CmdCenter.UnregCmd("EVT_radioButton_LibAll_CheckedChanged");
            CmdCenter.UnregCmd("EVT_radioButton_LibByDevice_CheckedChanged");
            CmdCenter.UnregCmd("EVT_radioButton_LibByStd_CheckedChanged");
            CmdCenter.UnregCmd("EVT_TabControl_Lib_SelectedIndexChanged");
            CmdCenter.UnregCmd("EVT_treeView_Library_AfterSelect");
            CmdCenter.UnregCmd("EVT_treeView_LocalLibrary_AfterSelect");
            CmdCenter.UnregCmd("CMD_button_Download_Click");
            CmdCenter.UnregCmd("CMD_button_Update_Click");
            CmdCenter.UnregCmd("CMD_button_Remove_Click");
            CmdCenter.UnregCmd("EVT_CloudLibDlg_FormClosed");

        }

        /// <summary>
        /// Runs in the constructor after InitializeComponent, which has already added
        /// CloudLibDlg_Shown to Shown, so on display the cloud trees are built before
        /// CmdCenter_Shown registers commands.
        /// </summary>
        private void CmdCenter_init()
        {
            this.Shown += CmdCenter_Shown;
            this.FormClosed += CmdCenter_FormClosed;
        }

        /// <summary>
        /// Commands are registered before CmdCenter.ShowDialog so the names are in place when that
        /// call returns.
        /// </summary>
        private void CmdCenter_Shown(object sender, EventArgs e)
        {
            CmdCenter_registerCommands();


            CmdCenter.ShowDialog();


        }

        /// <summary>
        /// Unregisters first, then logs the close with the form's DialogResult so
        /// EVT_CloudLibDlg_FormClosed can repeat it with the same result.
        /// </summary>
        private void CmdCenter_FormClosed(object sender, EventArgs e)
        {
            CmdCenter_unregisterCommands();
            CmdCenter.LogEvt("EVT_CloudLibDlg_FormClosed", this.DialogResult);
        }

        /// <summary>
        /// Repeats a logged close: the stored result is put back on the form before closing, and
        /// CmdCenter.CloseDialog runs after Close returns.
        /// </summary>
        private void EVT_CloudLibDlg_FormClosed(DialogResult result)
        {
            this.DialogResult = result;

            // Close is marshalled with Invoke when called off the UI thread, since a form must be
            // closed on the thread that owns it.
            if (this.InvokeRequired)
                this.Invoke(new Action(() => { this.Close(); }));
            else
                this.Close();

            CmdCenter.CloseDialog();
        }

        #endregion BriteLor Command Center Functions

        /// <summary>
        /// InitializeComponent must run first because syncLocalTree fills tree nodes and tab texts
        /// that it creates.
        /// </summary>
        public CloudLibDlg()
        {
            InitializeComponent();
            // Passing "-qaCloudLib" on the process command line switches the server object into
            // its QA test mode; the flag is read once here, per dialog.
            bool isQATest = Environment.CommandLine.Contains("-qaCloudLib");
            server = new CloudServer(isQATest);
            syncLocalTree();

            CmdCenter_init();
        }

        #region Local Tree

        /// <summary>
        /// Maps an SDK name to an image key of imageList_Cloud by substring, tested in the order
        /// SECG, SEEG, CMRR, BPA; a name with none of them gives null.
        /// </summary>
        private string _solveSDKIconKey(string sdkName)
        {
            if (sdkName.Contains("SECG"))
            {
                // "SECG5" contains "SECG", so the longer key is tested inside the SECG branch; for
                // example "XSECG5" gives "SECG5" and "XSECG" gives "SECG".
                if (sdkName.Contains("SECG5"))
                    return ("SECG5");
                else
                    return ("SECG");
            }
            else if (sdkName.Contains("SEEG"))
                return ("SEEG");
            else if (sdkName.Contains("CMRR"))
                return ("CMRR");
            else if (sdkName.Contains("BPA"))
                return ("BPA");

            return (null);
        }

        /// <summary>
        /// Flat local view under the "Local Library" root: one node per local standard, labelled
        /// "Name[SDK]" with the standard as Tag.
        /// </summary>
        private void createLibraryTree()
        {
            TreeNode node = treeView_LocalLibrary.Nodes[0];
            node.Nodes.Clear();

            foreach (assStandard ass in AssistantManager.Get())
            {
                // Standards flagged WithTRF are skipped here and in the other local views.
                if (!ass.WithTRF)
                {
                    TreeNode subnode = node.Nodes.Add(ass.Name + "[" + ass.GetSDKName() + "]");
                    subnode.Tag = ass;
                    // Blue marks a standard whose SDK reports IsConnected; all others are black.
                    subnode.ForeColor = ass.SDK.IsConnected ? Color.Blue : Color.Black;
                    subnode.ImageKey = subnode.SelectedImageKey = _solveSDKIconKey(ass.GetSDKName());
                }
            }

            node.Expand();
        }

        /// <summary>
        /// Groups local standards under one Gainsboro folder per SDK name, each standard labelled
        /// "Name[SDK]".
        /// </summary>
        private void createDeviceTree()
        {
            TreeNode node = treeView_LocalLibrary.Nodes[0];
            node.Nodes.Clear();


            foreach (assStandard ass in AssistantManager.Get())
            {
                if (!ass.WithTRF)
                {
                    string sdkName = ass.GetSDKName();
                    TreeNode folderNode = null;
                    // Folder lookup is a linear scan on node text, so the first standard of an SDK
                    // creates its folder and later ones reuse it.
                    for (int i = 0; i < node.Nodes.Count; i++)
                    {
                        if (sdkName == node.Nodes[i].Text)
                        {
                            folderNode = node.Nodes[i];
                            break;
                        }
                    }
                    if (folderNode == null)
                    {
                        folderNode = node.Nodes.Add(sdkName);
                        folderNode.BackColor = Color.Gainsboro;
    
                        // Folders whose SDK name matches no known key get the "Device" image
                        // instead of null.
                        string iconKey = _solveSDKIconKey(sdkName);
                        if (iconKey == null)
                            iconKey = "Device";
                        folderNode.ImageKey = folderNode.SelectedImageKey = iconKey;
                    }

                    TreeNode subnode = folderNode.Nodes.Add(ass.Name + "[" + ass.GetSDKName() + "]");
                    subnode.Tag = ass;
                    subnode.ForeColor = ass.SDK.IsConnected ? Color.Blue : Color.Black;

                }
            }

            // Only the root's direct children are expanded; the root itself keeps its current
            // state.
            foreach (TreeNode folderNode in node.Nodes)
                folderNode.Expand();
        }

        /// <summary>
        /// Groups local standards under one folder per standard Name, with leaves labelled
        /// "SDK[Name]" so siblings differ by SDK.
        /// </summary>
        private void createStandardTree()
        {
            TreeNode node = treeView_LocalLibrary.Nodes[0];
            node.Nodes.Clear();


            foreach (assStandard ass in AssistantManager.Get())
            {
                if (!ass.WithTRF)
                {
                    string stdName = ass.Name;
                    TreeNode folderNode = null;
                    for (int i = 0; i < node.Nodes.Count; i++)
                    {
                        if (stdName == node.Nodes[i].Text)
                        {
                            folderNode = node.Nodes[i];
                            break;
                        }
                    }
                    if (folderNode == null)
                    {
                        folderNode = node.Nodes.Add(stdName);
                        folderNode.BackColor = Color.Gainsboro;
                    }

                    TreeNode subnode = folderNode.Nodes.Add(ass.GetSDKName() + "[" + ass.Name + "]");
                    subnode.Tag = ass;
                    subnode.ForeColor = ass.SDK.IsConnected ? Color.Blue : Color.Black;

                    subnode.ImageKey = subnode.SelectedImageKey = _solveSDKIconKey(ass.GetSDKName());
                }
            }

            foreach (TreeNode folderNode in node.Nodes)
                folderNode.Expand();
        }

        /// <summary>
        /// Lists local TRFs as leaves under the "Local TRF" root, each with the TRF image and the
        /// TRF as Tag.
        /// </summary>
        private void createTRFTree()
        {
            TreeNode node = treeView_LocalTRF.Nodes[0];
            node.Nodes.Clear();

            // With no TRF list the root is left with no children.
            if (AssistantManager.Get().TRF_list == null)
            {
                return;
            }

            foreach (assStandard ass in AssistantManager.Get().TRF_list)
            {
                TreeNode subnode = node.Nodes.Add(ass.Name);
                subnode.Tag = ass;
                subnode.ImageKey = subnode.SelectedImageKey = "TRF";
            }

            node.ExpandAll();
        }



        #endregion Local Tree


        #region Local Radio Button/Tab Change
        /// <summary>
        /// CheckedChanged fires for the button losing the check as well as the one gaining it; the
        /// Checked test means only the newly checked button logs and rebuilds the tree.
        /// </summary>
        private void radioButton_LocalAll_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton_LocalAll.Checked)
            {
                CmdCenter.LogEvt("EVT_radioButton_LocalAll_CheckedChanged");
                createLibraryTree();
            }
        }

        /// <summary>
        /// Replays the choice by checking the button; that raises CheckedChanged and rebuilds the
        /// tree, but does nothing if the button is already checked.
        /// </summary>
        private void EVT_radioButton_LocalAll_CheckedChanged()
        {
            this.radioButton_LocalAll.Checked = true;
        }

        private void radioButton_LocalByDevice_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton_LocalByDevice.Checked)
            {

                CmdCenter.LogEvt("EVT_radioButton_LocalByDevice_CheckedChanged");
                createDeviceTree();
            }
        }

        private void EVT_radioButton_LocalByDevice_CheckedChanged()
        {
            this.radioButton_LocalByDevice.Checked = true;
        }

        private void radioButton_LocalByStd_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton_LocalByStd.Checked)
            {
                CmdCenter.LogEvt("EVT_radioButton_LocalByStd_CheckedChanged");
                createStandardTree();
            }

        }

        private void EVT_radioButton_LocalByStd_CheckedChanged()
        {
            this.radioButton_LocalByStd.Checked = true;
        }

        /// <summary>
        /// Only logs the index; the tab change itself needs no code here.
        /// </summary>
        private void TabControl_Local_SelectedIndexChanged(object sender, EventArgs e)
        {
            CmdCenter.LogEvt("EVT_TabControl_Local_SelectedIndexChanged", this.tabControl_Local.SelectedIndex);
        }

        private void EVT_TabControl_Local_SelectedIndexChanged(int selIdx)
        {
            this.tabControl_Local.SelectedIndex = selIdx;
        }

        #endregion Local Radio Button/Tab Change

        #region Cloud Tree

        /// <summary>
        /// Depth-first search from node for the first node whose Tag standard has the given
        /// directory name; nodes with a null Tag, such as roots and folders, are not tested but
        /// their children are.
        /// </summary>
        private TreeNode iFindTreeNodeRecursive(TreeNode node, string dirName)
        {
            if (node.Tag != null && ((assStandard)node.Tag).GetDirName() == dirName)
                return (node);

            foreach (TreeNode subnode in node.Nodes)
            {
                TreeNode sol = iFindTreeNodeRecursive(subnode, dirName);
                if (sol != null)
                    return (sol);
            }

            return (null);
        }

        /// <summary>
        /// The cloud library tree is searched before the cloud TRF tree, so a match there wins.
        /// </summary>
        private TreeNode findCloudTreeNode(string dirName)
        {
            TreeNode stdNode = iFindTreeNodeRecursive(treeView_Library.Nodes[0], dirName);

            if (stdNode != null)
                return (stdNode);

            return (iFindTreeNodeRecursive(treeView_TRF.Nodes[0], dirName));
        }

        /// <summary>
        /// Returns the folder under the cloud library or cloud TRF root, chosen by IsTRF, named
        /// after the parent folder of the standard's Dir, creating it if needed.
        /// </summary>
        private TreeNode _solveCategoryNode(assStandard standard)
        {
            TreeNode rootNode = standard.IsTRF ? treeView_TRF.Nodes[0] : treeView_Library.Nodes[0];
            // GetDirectoryName then GetFileName keep only the last folder above Dir; for example
            // "Cloud/ECG_Set/Std1" gives "ECG_Set".
            string stdDir = Path.GetDirectoryName(standard.Dir);
            stdDir = Path.GetFileName(stdDir);

            TreeNode folderNode = null;
            for (int i = 0; i < rootNode.Nodes.Count; i++)
            {
                if (stdDir == rootNode.Nodes[i].Text)
                {
                    folderNode = rootNode.Nodes[i];
                    break;
                }
            }
            if (folderNode == null)
            {
                folderNode = rootNode.Nodes.Add(stdDir);
                folderNode.BackColor = _colorBG;

                // Icon by substring in the order BPA, EEG, ECG; "ECG_Set" gets "ECG_Type", and a
                // name with none of them keeps the tree's default image.
                if(stdDir.Contains ("BPA"))
                    folderNode.ImageKey = folderNode.SelectedImageKey = "BPA_Type";
                else if(stdDir.Contains ("EEG"))
                    folderNode.ImageKey = folderNode.SelectedImageKey = "EEG_Type";
                else if(stdDir.Contains ("ECG"))
                    folderNode.ImageKey = folderNode.SelectedImageKey = "ECG_Type";
            }

            return (folderNode);
        }

        /// <summary>
        /// Cloud library view: each standard not claimed by a TRF goes under its category folder as
        /// "Name[SDK]", and the whole tree is expanded.
        /// </summary>
        private void createCloudLibTree()
        {
            TreeNode rootNode = treeView_Library.Nodes[0];

            rootNode.ForeColor = _colorCloud;
            rootNode.Nodes.Clear();

            foreach (assStandard ass in this.cloudAssMgr)
            {
                if (!ass.WithTRF)
                {
                    TreeNode subnode = _solveCategoryNode(ass).Nodes.Add(ass.Name + "[" + ass.GetSDKName() + "]");
                    subnode.Tag = ass;

                    assStandard local;
                    // The cloud item is matched to a local standard by directory name; the
                    // resulting color is what treeView_Library_AfterSelect later reads to enable
                    // Download or Update.
                    if ((local = AssistantManager.Get().FindAssistant(ass.GetDirName())) != null)
                    {
                        // Any difference in Version, older or newer, gives the update color; equal
                        // versions give black.
                        if (local.Version != ass.Version)
                            subnode.ForeColor = _colorUpdate;
                        else
                            subnode.ForeColor = Color.Black;
                    }
                    else
                        subnode.ForeColor = _colorCloud;

                    subnode.ImageKey = subnode.SelectedImageKey = _solveSDKIconKey(ass.GetSDKName());
                }
            }

            rootNode.ExpandAll();
        }

        /// <summary>
        /// Same as createCloudLibTree with an extra Gainsboro level per SDK name inside each
        /// category folder.
        /// </summary>
        private void createCloudDeviceTree()
        {
            TreeNode rootNode = treeView_Library.Nodes[0];

            rootNode.ForeColor = _colorCloud;
            rootNode.Nodes.Clear();

            foreach (assStandard ass in this.cloudAssMgr)
            {
                if (!ass.WithTRF)
                {
                    TreeNode folderNode = _solveCategoryNode(ass);
                    
                    string sdkName = ass.GetSDKName();
                    TreeNode stdFolderNode = null;
                    for (int i = 0; i < folderNode.Nodes.Count; i++)
                    {
                        if (sdkName == folderNode.Nodes[i].Text)
                        {
                            stdFolderNode = folderNode.Nodes[i];
                            break;
                        }
                    }
                    if (stdFolderNode == null)
                    {
                        stdFolderNode = folderNode.Nodes.Add(sdkName);
                        stdFolderNode.BackColor = Color.Gainsboro;
    
                        string iconKey = _solveSDKIconKey(sdkName);
                        if (iconKey == null)
                            iconKey = "Device";
                            
                        stdFolderNode.ImageKey = stdFolderNode.SelectedImageKey = iconKey;
                    }                    
                        
                        
                    TreeNode subnode = stdFolderNode.Nodes.Add(ass.Name + "[" + ass.GetSDKName() + "]");
                    subnode.Tag = ass;

                    assStandard local;
                    if ((local = AssistantManager.Get().FindAssistant(ass.GetDirName())) != null)
                    {
                        if (local.Version != ass.Version)
                            subnode.ForeColor = _colorUpdate;
                        else
                            subnode.ForeColor = Color.Black;
                    }
                    else
                        subnode.ForeColor = _colorCloud;
                }
            }

            rootNode.ExpandAll();
        }

        /// <summary>
        /// Same as createCloudDeviceTree but the inner folders are per standard Name and leaves
        /// read "SDK[Name]".
        /// </summary>
        private void createCloudStandardTree()
        {
            TreeNode rootNode = treeView_Library.Nodes[0];

            rootNode.ForeColor = _colorCloud;
            rootNode.Nodes.Clear();

            foreach (assStandard ass in this.cloudAssMgr)
            {
                if (!ass.WithTRF)
                {
                    TreeNode folderNode = _solveCategoryNode(ass);
                    
                    string stdName = ass.Name;
                    TreeNode stdFolderNode = null;
                    for (int i = 0; i < folderNode.Nodes.Count; i++)
                    {
                        if (stdName == folderNode.Nodes[i].Text)
                        {
                            stdFolderNode = folderNode.Nodes[i];
                            break;
                        }
                    }
                    if (stdFolderNode == null)
                    {
                        stdFolderNode = folderNode.Nodes.Add(stdName);
                        stdFolderNode.BackColor = Color.Gainsboro;
                    }                    
                        
                        
                    TreeNode subnode = stdFolderNode.Nodes.Add(ass.GetSDKName() + "[" + ass.Name + "]");
                    subnode.Tag = ass;

                    assStandard local;
                    if ((local = AssistantManager.Get().FindAssistant(ass.GetDirName())) != null)
                    {
                        if (local.Version != ass.Version)
                            subnode.ForeColor = _colorUpdate;
                        else
                            subnode.ForeColor = Color.Black;
                    }
                    else
                        subnode.ForeColor = _colorCloud;

                    subnode.ImageKey = subnode.SelectedImageKey = _solveSDKIconKey(ass.GetSDKName());
                }
            }

            rootNode.ExpandAll();
        }

        /// <summary>
        /// Cloud TRF view: each TRF under its category folder, colored against the local TRF found
        /// by FindTRF rather than FindAssistant.
        /// </summary>
        private void createCloudTRFTree()
        {
            TreeNode rootNode = treeView_TRF.Nodes[0];

            rootNode.ForeColor = _colorCloud;
            rootNode.Nodes.Clear();


            foreach (assStandard trf in cloudTRFMgr)
            {
     
                TreeNode subnode = _solveCategoryNode(trf).Nodes.Add(trf.Name);
                subnode.Tag = trf;

                assStandard local;
                if ((local = AssistantManager.Get().FindTRF(trf.GetDirName())) != null)
                {
                    if (local.Version != trf.Version)
                        subnode.ForeColor = _colorUpdate;
                    else
                        subnode.ForeColor = Color.Black;
                }
                else
                    subnode.ForeColor = _colorCloud;

                subnode.ImageKey = subnode.SelectedImageKey = "TRF";

            }

            rootNode.ExpandAll();
        }


        #endregion Cloud Tree

        #region Cloud Radio Button/Tab Change

        /// <summary>
        /// Same guard as the local radio buttons: only the newly checked button logs and rebuilds
        /// the cloud tree, which also recomputes every node color.
        /// </summary>
        private void radioButton_LibAll_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton_LibAll.Checked)
            {
                CmdCenter.LogEvt("EVT_radioButton_LibAll_CheckedChanged");
                createCloudLibTree();
            }
        }

        private void EVT_radioButton_LibAll_CheckedChanged()
        {
            this.radioButton_LibAll.Checked = true;
        }

        private void radioButton_LibByDevice_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton_LibByDevice.Checked)
            {
                CmdCenter.LogEvt("EVT_radioButton_LibByDevice_CheckedChanged");
                createCloudDeviceTree();
            }
        }

        private void EVT_radioButton_LibByDevice_CheckedChanged()
        {
            this.radioButton_LibByDevice.Checked = true;
        }

        private void radioButton_LibByStd_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton_LibByStd.Checked)
            {
                CmdCenter.LogEvt("EVT_radioButton_LibByStd_CheckedChanged");
                createCloudStandardTree();
            }
        }

        private void EVT_radioButton_LibByStd_CheckedChanged()
        {
            this.radioButton_LibByStd.Checked = true;
        }

        private void TabControl_Lib_SelectedIndexChanged(object sender, EventArgs e)
        {
            CmdCenter.LogEvt("EVT_TabControl_Lib_SelectedIndexChanged", this.tabControl_Lib.SelectedIndex);
        }

        private void EVT_TabControl_Lib_SelectedIndexChanged(int selIdx)
        {
            this.tabControl_Lib.SelectedIndex = selIdx;
        }

        #endregion Cloud Radio Button/Tab Change



        /// <summary>
        /// Passed to each DownloadDlg as its IsDownloading delegate, so the dialog can poll the
        /// server's download flag.
        /// </summary>
        public bool IsDownloading()
        {
            return (server._downloanding);
        }

        /// <summary>
        /// Connects, waits, links TRFs to their standards, then builds the cloud trees; the linking
        /// must come before createCloudLibTree because that tree skips WithTRF standards.
        /// </summary>
        private void CloudLibDlg_Shown(object sender, EventArgs e)
        {
            // This call fills the two cloud lists; the modal dialog below stays up while the
            // server reports it is downloading.
            server.ConnectCloudServer(this.cloudAssMgr, this.cloudTRFMgr);

            DownloadDlg downloadDlg = new DownloadDlg("Extract Data from Server");
            downloadDlg.IsDownloading = IsDownloading;

            // Centers the dialog over this form; for a form 900 by 740 and a dialog 400 by 200 the
            // offset is (250, 270), then converted to screen coordinates.
            Point pt = new Point(
                this.Width / 2 - downloadDlg.Width / 2,
                this.Height / 2 - downloadDlg.Height / 2);
            downloadDlg.Origin = this.PointToScreen(pt);

            // An Abort result from the dialog is passed on to the server.
            if (DialogResult.Abort == downloadDlg.ShowDialog())
                server.SetAbort();

            // The error box is shown only when the user did not abort.
            if (!server._downloadAbort && server._downloadErrMsg != null)
            {
                MessageBox.Show(server._downloadErrMsg, "Connect to Server Failed");
            }


            // Counts the standards moved under TRFs so the library tab can show how many remain.
            int assCount = 0;
            foreach (assStandard trf in this.cloudTRFMgr)
            {
                // Sized to the full standard count as an upper bound; only the first idx entries
                // are used.
                assStandard[] auxList = new assStandard[this.cloudAssMgr.Count];
                int idx = 0;

                foreach (assStandard ass in this.cloudAssMgr)
                {
                    // A standard joins the first TRF with the same Name; once WithTRF is set, a
                    // later TRF of that Name cannot claim it.
                    if (!ass.WithTRF && ass.Name == trf.Name)
                    {
                        ass.WithTRF = true;
                        assCount++;

                        auxList[idx++] = ass;
                    }
                }

                // RefStandard is set, with every entry marked used, only when at least one
                // standard matched; otherwise the TRF's RefStandard is left as it was.
                if (idx > 0)
                {
                    trf.RefStandard = new assStandard[idx];
                    trf.RefStandardUsedArray = new bool[idx];

                    for (int i = 0; i < idx; i++)
                    {
                        trf.RefStandard[i] = auxList[i];
                        trf.RefStandardUsedArray[i] = true;
                    }
                }
            }

            // Counts are appended to the designer titles; with 10 standards of which 6 were
            // claimed, the library tab reads "Standard Assistant(4)".
            this.tabPage_TRF.Text += "(" + this.cloudTRFMgr.Count.ToString() + ")";
            createCloudTRFTree();

            this.tabPage_Lib.Text += "(" + (this.cloudAssMgr.Count - assCount).ToString() + ")";
            createCloudLibTree();

            // On a first run with no local standards and no TRF list, outside replay, the user is
            // prompted and the first leaf of the cloud TRF tree is selected.
            if (!CmdCenter.IsReplay() && AssistantManager.Get().Count <= 0 && AssistantManager.Get().TRF_list == null)
            {
                MessageBox.Show("Please select necessary TRF to download.", "Download Cloud TRF");

                TreeNode node = treeView_TRF.Nodes[0];
                // Follows the first child at each level down to a leaf; selecting it raises
                // AfterSelect, which sets the Download and Update buttons for that item.
                while (node.Nodes.Count > 0)
                    node = node.Nodes[0];
                if (node != null)
                    treeView_TRF.SelectedNode = node;
            } 
        }

        /// <summary>
        /// Depth-first search for the node whose Tag is this exact standard object, compared by
        /// reference.
        /// </summary>
        private TreeNode _recusiveSolveTreeNodeByStd(TreeNode node, assStandard std)
        {
            if ((assStandard)node.Tag == std)
                return (node);

            foreach (TreeNode subnode in node.Nodes)
            {
                TreeNode sol;
                if ((sol = _recusiveSolveTreeNodeByStd(subnode, std)) != null)
                    return (sol);
            }

            return (null);
        }

        /// <summary>
        /// Shared by the cloud library and cloud TRF trees. A node with a standard Tag enables
        /// Download if drawn in the cloud color and Update otherwise, and fills the info box;
        /// folders and roots disable both.
        /// </summary>
        private void treeView_Library_AfterSelect(object sender, TreeViewEventArgs e)
        {
            _activeCloudNode = e.Node;
            assStandard ass = (assStandard)_activeCloudNode.Tag;
            if (ass != null)
            {
                button_Download.Enabled = e.Node.ForeColor == _colorCloud;
                button_Update.Enabled = e.Node.ForeColor != _colorCloud;

                textBox_CloudInfo.Text = "Standard: " + ass.Name
                    + "\r\nSDK: \t" + ass.GetSDKName()
                    + "\r\nVersion:\t" + ass.Version.ToShortDateString()
                    + "\r\nRelease Info:" + ass.ReleaseNote;

                // For an installed item the local copy is looked up as a TRF or a standard and
                // selected in the matching local tree, which raises the local AfterSelect and
                // fills the local info box.
                if (e.Node.ForeColor != _colorCloud)
                {
                    assStandard localStd;
                    if(ass.IsTRF)
                        localStd = AssistantManager.Get().FindTRF(ass.GetDirName());
                    else
                        localStd = AssistantManager.Get().FindAssistant(ass.GetDirName());

                    if (localStd != null)
                    {
                        if (ass.IsTRF)
                        {
                            TreeNode node = _recusiveSolveTreeNodeByStd(this.treeView_LocalTRF.Nodes[0], localStd);
                            if (node != null)
                                this.treeView_LocalTRF.SelectedNode = node;
                        }
                        else
                        {
                            TreeNode node = _recusiveSolveTreeNodeByStd(this.treeView_LocalLibrary.Nodes[0], localStd);
                            if (node != null)
                                treeView_LocalLibrary.SelectedNode = node;
                        }
                    }
                }
            }
            else
            {
                button_Download.Enabled = false;
                button_Update.Enabled = false;
                textBox_CloudInfo.Text = "";
            }

            // The path is taken from the sender tree, so it is relative to whichever cloud tree
            // raised the event.
            int[] iArray = CmdCenter.SolveHierPathFromTreeNode(((TreeView)sender).SelectedNode);
            CmdCenter.LogEvt("EVT_treeView_Library_AfterSelect", iArray);
        }

        /// <summary>
        /// Replays a cloud selection in the tree of the current cloud tab, so the tab must already
        /// be restored for the path to point into the right tree.
        /// </summary>
        private void EVT_treeView_Library_AfterSelect(int[] iArray)
        {
            TreeView treeView;
            if (this.tabControl_Lib.SelectedTab == this.tabPage_Lib)
                treeView = this.treeView_Library;
            else
                treeView = this.treeView_TRF;

            TreeNode node = CmdCenter.SolveTreeNodeFromHierPath(treeView, iArray);
            treeView.SelectedNode = node;
        }

        /// <summary>
        /// Shared by both local trees; any node with a standard Tag enables Remove, other nodes
        /// disable it and clear the info box.
        /// </summary>
        private void treeView_LocalLibrary_AfterSelect(object sender, TreeViewEventArgs e)
        {
            _activeLocalNode = e.Node;
            assStandard ass = (assStandard)_activeLocalNode.Tag;
            if (ass != null)
            {
                button_Remove.Enabled = true;

                textBox_LocalInfo.Text = "Standard: " + ass.Name
                    + "\r\nSDK: \t" + ass.GetSDKName()
                    + "\r\nVersion:\t" + ass.Version.ToShortDateString()
                    + "\r\nRelease Info:" + ass.ReleaseNote;
            }
            else
            {
                button_Remove.Enabled = false;
                textBox_LocalInfo.Text = "";
            }

            int[] iArray = CmdCenter.SolveHierPathFromTreeNode(((TreeView)sender).SelectedNode);
            CmdCenter.LogEvt("EVT_treeView_LocalLibrary_AfterSelect", iArray);
        }

        /// <summary>
        /// Replays a local selection in the tree of the current local tab.
        /// </summary>
        private void EVT_treeView_LocalLibrary_AfterSelect(int[] iArray)
        {
            TreeView treeView;
            if (this.tabControl_Local.SelectedTab == this.tabPage_LocalLib)
                treeView = this.treeView_LocalLibrary;
            else
                treeView = this.treeView_LocalTRF;

            TreeNode node = CmdCenter.SolveTreeNodeFromHierPath(treeView, iArray);
            treeView.SelectedNode = node;
        }

        /// <summary>
        /// Downloads the item and, for a TRF, each standard in RefStandard in order, returning
        /// false at the first failure; items already done stay on disk.
        /// </summary>
        private bool downloadCloud(assStandard cloudStd)
        {
            if (!downloadOneCloud(cloudStd))
                return (false);

            if (!cloudStd.IsTRF)
                return (true);

            foreach (assStandard ass in cloudStd.RefStandard)
            {
                if (!downloadOneCloud(ass))
                    return (false);
            }

            return (true);
        }

        /// <summary>
        /// Starts one download, blocks on a progress dialog until it ends or is aborted, reports
        /// errors, and returns true only with no abort and no error message.
        /// </summary>
        private bool downloadOneCloud(assStandard cloudStd)
        {
            // The server download runs while the modal dialog below polls IsDownloading.
            server.DownloadCloud(cloudStd);

            DownloadDlg downloadDlg = new DownloadDlg("Download " + cloudStd.GetFullName() + " from Server");
            downloadDlg.IsDownloading = IsDownloading;

            Point pt = new Point(
                this.Width / 2 - downloadDlg.Width / 2,
                this.Height / 2 - downloadDlg.Height / 2);
            downloadDlg.Origin = this.PointToScreen(pt);

            // Abort and error are read from the server after the dialog closes; they decide both
            // the cleanup and the return value.
            if (DialogResult.Abort == downloadDlg.ShowDialog())
                server.SetAbort();

            if (!server._downloadAbort && server._downloadErrMsg != null)
            {
                MessageBox.Show(server._downloadErrMsg, "Download Failed");
            }

            // On abort or error, the folder that holds the XML file of XMLPath is deleted from
            // Assistant. Example: "a/b/Foo.Kind/Foo.xml" gives "Foo.Kind".
            // Delete errors are swallowed because the folder may never have been created.
            if (server._downloadAbort || server._downloadErrMsg != null)
            {
                string[] sArray = cloudStd.XMLPath.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                string path = Path.Combine(Path.Combine(RscManager.Get().RscPath, "Assistant"), sArray[sArray.Length - 2]);

                try
                {
                    Directory.Delete(path, true);
                }
                catch
                {
                }
            }

            return (!server._downloadAbort && server._downloadErrMsg == null);
        }

        /// <summary>
        /// Refreshes both local tab titles and rebuilds the local TRF tree and the local library
        /// view chosen by the checked radio button.
        /// </summary>
        private void syncLocalTree()
        {
            int trfCount = 0;
            // A missing TRF list counts as zero TRFs.
            if (AssistantManager.Get().TRF_list != null)
                trfCount = AssistantManager.Get().TRF_list.Count;
            this.tabPage_LocalTRF.Text = "Standard TRF (" + trfCount.ToString() + ")";
            createTRFTree();


            this.tabPage_LocalLib.Text = "Standard Assistant (" + AssistantManager.Get().WithoutAssistCount().ToString() + ")";
            if (radioButton_LocalAll.Checked)
                createLibraryTree();
            else if (this.radioButton_LocalByDevice.Checked)
                createDeviceTree();
            else if (this.radioButton_LocalByStd.Checked)
                createStandardTree();


            // The trees were rebuilt and hold no selection, so Remove starts disabled until a node
            // is chosen again.
            button_Remove.Enabled = false;
        }

        /// <summary>
        /// Asks for confirmation only when the main form has MDI children open, because the command
        /// closes them all.
        /// </summary>
        private void button_Download_Click(object sender, EventArgs e)
        {
            // The first open form is taken to be the AssistantMDI; the cast fails if it is not.
            if (((AssistantMDI)Application.OpenForms[0]).MdiChildren.Length > 0)
            {
                string prompt = ((assStandard)_activeCloudNode.Tag).GetFullName()
                    + " would be downloaded!\n\nAll opened standard would be closed, too!";
                if (DialogResult.OK != MessageBox.Show(prompt, "Confirm to download", MessageBoxButtons.OKCancel))
                    return;
            }

            CmdCenter.RunCmd("CMD_button_Download_Click");
        }

        /// <summary>
        /// Closes every open standard, makes sure the Assistant folder exists, downloads the active
        /// cloud item, then reloads the local data, main tree and local trees.
        /// </summary>
        private void CMD_button_Download_Click()
        {
            AssistantMDI asstMDI = (AssistantMDI)Application.OpenForms[0];
            asstMDI.CloseAll();

            string assistDir = Path.Combine(RscManager.Get().RscPath, "Assistant");
            // A failure to create the folder is shown and ends the command before any download
            // starts.
            if (!Directory.Exists(assistDir))
            {
                try
                {
                    Directory.CreateDirectory(assistDir);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Create Assistant Directory Failed for:\n" + ex.ToString(), "Download Failed");
                    return;
                }
            }

            assStandard ass = (assStandard)_activeCloudNode.Tag;
            // On a failed or aborted download nothing is reloaded and the node keeps its color.
            if (!downloadCloud(ass))
                return;

            // The reload must come before syncLocalTree, which reads the refreshed lists.
            AssistantManager.Get().Reload();        // reload local assistant
            asstMDI.RebuildTree();
            syncLocalTree();

            // Gray is neither the cloud color nor used by tree building, so reselecting this node
            // enables Update, not Download, until the cloud tree is rebuilt.
            _activeCloudNode.ForeColor = Color.Gray;
            this.button_Download.Enabled = false;
        }

        /// <summary>
        /// Builds a prompt with both versions and asks for confirmation before running the update
        /// command.
        /// </summary>
        private void button_Update_Click(object sender, EventArgs e)
        {
            assStandard cloudStd = (assStandard)_activeCloudNode.Tag;
            // FindStandard is expected to return the local copy; the prompt reads its Version and
            // Name directly.
            assStandard localStd = AssistantManager.Get().FindStandard(cloudStd.GetDirName());

            string prompt = "Local Version: " + localStd.Version.ToShortDateString()
                + "\nCloud Version: " + cloudStd.Version.ToShortDateString()
                + "\n\n" + localStd.Name + " would be updated!";

            if (((AssistantMDI)Application.OpenForms[0]).MdiChildren.Length > 0)
            {
                prompt += "\n\nAll opened standard would be closed, too!"; 
            }

            if (DialogResult.OK != MessageBox.Show(prompt, "Update " + localStd.Name, MessageBoxButtons.OKCancel))
                return;

            CmdCenter.RunCmd("CMD_button_Update_Click");
        }

        /// <summary>
        /// The local copy is removed before the new one is downloaded. It is first set aside as
        /// &lt;dir&gt;_bak, which the library scan skips, and put back if the download fails.
        /// </summary>
        private void CMD_button_Update_Click()
        {
            ((AssistantMDI)Application.OpenForms[0]).CloseAll();

            //cloud standard
            assStandard cloudStd = (assStandard)_activeCloudNode.Tag;
            // The local copy is found by directory name, as in button_Update_Click.
            assStandard localStd = AssistantManager.Get().FindStandard(cloudStd.GetDirName());

            // removeOneLocal deletes the empty folders left in place of the set-aside ones.
            List<string> dirs = new List<string> { localStd.Dir };
            // For a TRF its referenced standards' folders are set aside too, since removeOneLocal
            // deletes those as well.
            if (localStd.IsTRF && localStd.RefStandard != null)
                dirs.AddRange(localStd.RefStandard.Select(ass => ass.Dir));
            foreach (string dir in dirs)
            {
                // For example ".../Assistant/Foo" becomes ".../Assistant/Foo_bak" and an empty
                // "Foo" is created in its place.
                Directory.Move(dir, dir + "_bak");
                Directory.CreateDirectory(dir);
            }

            // A removal error is shown and the command ends here.
            string error = removeOneLocal(localStd);
            if (error != null)
            {
                MessageBox.Show(error, "Fail to Remove");
                return;
            }

            // Each set-aside folder is then either discarded on success or restored on failure.
            bool downloaded = downloadCloud(cloudStd);
            foreach (string dir in dirs)
            {
                if (downloaded)
                    Directory.Delete(dir + "_bak", true);
                else
                {
                    // On failure any partly downloaded folder is deleted first, since
                    // Directory.Move needs the target to be absent.
                    if (Directory.Exists(dir))
                        Directory.Delete(dir, true);
                    Directory.Move(dir + "_bak", dir);
                }
            }

            AssistantManager.Get().Reload();        // reload local assistant
            ((AssistantMDI)Application.OpenForms[0]).RebuildTree();
            syncLocalTree();

            // Only a successful update grays the node; after a failure it keeps its color.
            if (downloaded)
                _activeCloudNode.ForeColor = Color.Gray;
        }

        /// <summary>
        /// Removes a TRF's referenced standards first, then the item itself; returns the first
        /// error message, or the result of the last RemoveStandard, with null for success.
        /// </summary>
        private string removeOneLocal(assStandard localStd)
        {
            if (localStd.IsTRF && localStd.RefStandard != null)
            {
                foreach (assStandard ass in localStd.RefStandard)
                {
                    string error = AssistantManager.Get().RemoveStandard(ass);
                    if (error != null)
                        return (error);
                }
            }

            return (AssistantManager.Get().RemoveStandard(localStd));
        }

        /// <summary>
        /// Confirms removal of the active local item, warning when open standards will be closed,
        /// then runs the remove command.
        /// </summary>
        private void button_Remove_Click(object sender, EventArgs e)
        {
            string prompt = ((assStandard)_activeLocalNode.Tag).GetFullName() + " would be removed!";
            if (((AssistantMDI)Application.OpenForms[0]).MdiChildren.Length > 0)
            {
                prompt += "\n\nAll opened standard would be closed, too!"; 
            }

            if (DialogResult.OK != MessageBox.Show(prompt, "Confirm to Remove", MessageBoxButtons.OKCancel))
                return;

            CmdCenter.RunCmd("CMD_button_Remove_Click");
        }

        /// <summary>
        /// Colors for the owner-drawn side tabs; the selected cloud tab uses sky blue and the
        /// selected local tab midnight blue, both with white text.
        /// </summary>
        private Color SUB_TAB_BACKGROUND = SystemColors.Window;
        private Color SUB_TAB_FORECOLOR = SystemColors.WindowText;
        private Color SUB_TAB_SELECT_BACKGROUD = Color.SkyBlue;
        private Color SUB_TAB_SELECT_BACKGROUD_LOCAL = Color.MidnightBlue;
        private Color SUB_TAB_SELECT_FORECOLOR = Color.FromArgb(255, 255, 255);

        /// <summary>
        /// Owner draw for the left-aligned cloud tabs: fills the tab, then draws its title rotated
        /// to read vertically.
        /// </summary>
        private void tabControl_Lib_DrawItem(object sender, DrawItemEventArgs e)
        {
            TabControl tabCtrl = (TabControl)sender;

            using (SolidBrush brush = new SolidBrush(e.State == DrawItemState.Selected ? SUB_TAB_SELECT_BACKGROUD : SUB_TAB_BACKGROUND))
                e.Graphics.FillRectangle(brush, e.Bounds);

            SizeF sizeF = (SizeF)e.Bounds.Size;
            // The origin moves to the tab's center before rotating 270 degrees, so the text turns
            // about that point.
            e.Graphics.TranslateTransform(e.Bounds.Left + sizeF.Width / 2, e.Bounds.Top + sizeF.Height / 2);
            e.Graphics.RotateTransform(270.0f);

            // Offsetting by half the measured size centers the text on the rotated origin.
            SizeF sizeStr = e.Graphics.MeasureString(tabCtrl.TabPages[e.Index].Text, e.Font);
            using (SolidBrush brush = new SolidBrush(e.State == DrawItemState.Selected ? SUB_TAB_SELECT_FORECOLOR : SUB_TAB_FORECOLOR))
                e.Graphics.DrawString(tabCtrl.TabPages[e.Index].Text, e.Font, brush,
                    -(sizeStr.Width / 2), -(sizeStr.Height / 2));

            // The transform is reset so later drawing on the same Graphics is not rotated.
            e.Graphics.ResetTransform();
        }

        /// <summary>
        /// Same drawing as tabControl_Lib_DrawItem, with the local selected background color.
        /// </summary>
        private void tabControl_Local_DrawItem(object sender, DrawItemEventArgs e)
        {
            TabControl tabCtrl = (TabControl)sender;

            using (SolidBrush brush = new SolidBrush(e.State == DrawItemState.Selected ? SUB_TAB_SELECT_BACKGROUD_LOCAL : SUB_TAB_BACKGROUND))
                e.Graphics.FillRectangle(brush, e.Bounds);

            SizeF sizeF = (SizeF)e.Bounds.Size;
            e.Graphics.TranslateTransform(e.Bounds.Left + sizeF.Width / 2, e.Bounds.Top + sizeF.Height / 2);
            e.Graphics.RotateTransform(270.0f);

            SizeF sizeStr = e.Graphics.MeasureString(tabCtrl.TabPages[e.Index].Text, e.Font);
            using (SolidBrush brush = new SolidBrush(e.State == DrawItemState.Selected ? SUB_TAB_SELECT_FORECOLOR : SUB_TAB_FORECOLOR))
                e.Graphics.DrawString(tabCtrl.TabPages[e.Index].Text, e.Font, brush,
                    -(sizeStr.Width / 2), -(sizeStr.Height / 2));

            e.Graphics.ResetTransform();
        }

        /// <summary>
        /// Both tab controls list the TRF page at index 0 and the library page at index 1, so
        /// copying the index keeps both sides on the same kind of list.
        /// </summary>
        private void tabControl_Lib_Selected(object sender, TabControlEventArgs e)
        {
            this.tabControl_Local.SelectedIndex = e.TabPageIndex;
        }

        /// <summary>
        /// Mirror of tabControl_Lib_Selected for the local side.
        /// </summary>
        private void tabControl_Local_Selected(object sender, TabControlEventArgs e)
        {
            this.tabControl_Lib.SelectedIndex = e.TabPageIndex;
        }

        /// <summary>
        /// Closes open standards, removes the active local item, reloads local data and trees, then
        /// marks its cloud counterpart as not installed.
        /// </summary>
        private void CMD_button_Remove_Click()
        {
            AssistantMDI asstMDI = (AssistantMDI)Application.OpenForms[0];
            asstMDI.CloseAll();

            assStandard std = (assStandard)_activeLocalNode.Tag;
            // The directory name is read before removal, since it is needed to find the cloud node
            // after the local trees are rebuilt.
            string stdDirName = std.GetDirName();

            {
                string error = removeOneLocal(std);
                if (error != null)
                {
                    MessageBox.Show(error, "Fail to Remove");
                    return;
                }
            }

            AssistantManager.Get().Reload();
            asstMDI.RebuildTree();
            syncLocalTree();

            TreeNode cloudNode;
            // The cloud node, if any, gets the cloud color so a later selection enables Download;
            // the current buttons are set directly only when it is the active cloud node.
            if ((cloudNode = findCloudTreeNode(stdDirName)) != null)
            {
                cloudNode.ForeColor = _colorCloud;
                // A selected cloud item gets the buttons AfterSelect gives a not-installed item.
                if (cloudNode == _activeCloudNode)
                {
                    this.button_Download.Enabled = true;
                    this.button_Update.Enabled = false;
                }
            }
        }
    }
}
