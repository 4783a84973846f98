/*
 * Shows (local, cloud) standard pairs as checked rows. When Update is clicked, it replaces each
 * checked local standard with its cloud copy and then restarts the program. Each row's Tag holds
 * its index into _updateList, so rows stay tied to their pairs even when some pairs get no row. An
 * assistant that comes with a TRF is folded into that TRF's row and is updated after the TRF
 * succeeds. Unchecked rows can be saved as an ignore string in the application settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace UniStdAssist
{
    public partial class CloudUpdateConfirmForm : Form
    {
        List<KeyValuePair<assStandard, assStandard>> _updateList;//key means original standard, value means the latest std from server
        /// <summary>
        /// Created on the first checked row. It stays null when nothing is checked, and the Yes
        /// handler uses that to decide whether to restart.
        /// </summary>
        CloudServer server;

        public CloudUpdateConfirmForm(List<KeyValuePair<assStandard, assStandard>> updateList)
        {
            InitializeComponent();
            _updateList = updateList;
            for (int i = 0; i < updateList.Count; i++)
            {
                var local = updateList[i].Key;
                var cloud = updateList[i].Value;
                // An assistant bundled with a TRF gets no row when the list also holds a TRF of
                // the same name. For example, pairs [TRF X, assistant X with TRF] give a single
                // row with Tag 0.
                if (local.WithTRF)
                {
                    //there are same assistant in assistant_list, then skip
                    bool isDuplicate = false;
                    for (int j = 0; j < _updateList.Count; j++)
                    {
                        if (j == i)
                            continue;
                        var trfAss = updateList[j].Key;
                        if (trfAss.IsTRF && trfAss.Name == local.Name)
                        {
                            isDuplicate = true;
                            break;
                        }
                    }
                    if (isDuplicate == true)
                        continue;
                }
                //add this one
                ListViewItem lvi = new ListViewItem(local.Name);
                lvi.SubItems.Add(local.GetSDKName());
                lvi.SubItems.Add(local.Version.ToShortDateString());
                lvi.SubItems.Add(cloud.Version.ToShortDateString());
                lvi.SubItems.Add(cloud.ReleaseNote);
                lvi.Checked = true;
                lvi.Tag = i;
                listView1.Items.Add(lvi);
            }
        }
        /// <summary>
        /// Polling callback for DownloadDlg; it returns false before any download has started.
        /// </summary>
        bool IsDownloading()
        {
            if (server == null)
                return false;
            return server._downloanding;
        }

        private static bool IsInsideFolder(string baseDir, string path)
        {
            string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns true only when the download ends with no error and no abort.
        /// </summary>
        bool _updateOne(assStandard localStd, assStandard cloudStd)
        {
            // The local copy is set aside as <dir>_bak, which the library scan skips, and is put
            // back if the download is aborted or fails; only the empty folder left in its place
            // is removed with the standard.
            string bakDir = localStd.Dir + "_bak";
            try
            {
                Directory.Move(localStd.Dir, bakDir);
                Directory.CreateDirectory(localStd.Dir);
            }
            catch
            {
                return false;
            }
            // Any non-null result from RemoveStandard is treated as failure.
            if (AssistantManager.Get().RemoveStandard(localStd) != null)
                return false;
            // DownloadCloud returns at once, and the modal dialog below polls IsDownloading until
            // the worker clears its flag.
            server.DownloadCloud(cloudStd);
            var dlg = new DownloadDlg("Downoad " + cloudStd.GetFullName() + " from Server");
            dlg.IsDownloading = IsDownloading;
            // Centres the dialog over this form in screen coordinates.
            Point center = new Point(this.Width / 2 - dlg.Width / 2, this.Height / 2 - dlg.Height / 2);
            dlg.Origin = this.PointToScreen(center);
            if (DialogResult.Abort == dlg.ShowDialog())
                //download abort
                server.SetAbort();
            dlg.Dispose();
            //clear dir
            if (server._downloadAbort || server._downloadErrMsg != null)
            {
                //indicate download abort, then remove child-dir
                int lastIdx = cloudStd.XMLPath.LastIndexOf('/');
                // The last folder in the XML URL names the partly written local folder. For
                // example, .../Assistant/Foo/Foo.xml gives RscPath/Assistant/Foo.
                string dirURL = lastIdx > 0 ? cloudStd.XMLPath.Substring(0, lastIdx) : cloudStd.XMLPath;
                string[] childs = dirURL.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                string assistantDir = Path.Combine(RscManager.Get().RscPath, "Assistant");
                try
                {
                    string childDir = Path.Combine(assistantDir, childs.Last());
                    if (IsInsideFolder(assistantDir, childDir))
                        Directory.Delete(childDir, true);
                }
                catch
                {
                }
                try
                {
                    // The backup is moved back only after the partial folder has been deleted,
                    // because the move needs that path to be free.
                    Directory.Move(bakDir, localStd.Dir);
                }
                catch
                {
                }
                return false;
            }
            try
            {
                // After a successful download, the set-aside copy is no longer needed.
                Directory.Delete(bakDir, true);
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// Each unchecked row adds "name;SDK;version|" to the ignore string when the ignore box is
        /// ticked.
        /// </summary>
        private void button_Yes_Click(object sender, EventArgs e)
        {
            string ignoreStr = "";
            foreach (ListViewItem item in listView1.Items)
            {
                if (item.Checked == true)
                {
                    // The first checked row creates the server and calls CloseAll on the first
                    // open form before any folder is moved.
                    if (server == null)
                    {
                        server = new CloudServer();
                        ((AssistantMDI)Application.OpenForms[0]).CloseAll();
                    }
                    // call update 
                    var localStd = _updateList[(int)item.Tag].Key;
                    var cloudStd = _updateList[(int)item.Tag].Value;
                    // A TRF's bundled assistants are updated only if the TRF itself succeeded.
                    if (_updateOne(localStd, cloudStd))
                    {
                        if (localStd.IsTRF)
                        {
                            //if trf, search assistant and update it as well
                            for (int i = 0; i < _updateList.Count; i++)
                            {
                                var assistant = _updateList[i].Key;
                                if (assistant.WithTRF && assistant.Name == localStd.Name)
                                {
                                    // The result is not checked; a failed assistant stays restored
                                    // from its backup.
                                    _updateOne(assistant, _updateList[i].Value);
                                }
                            }
                        }
                    }
                }
                else if (checkIgnore.Checked == true)
                {
                    //make ignore list
                    var cloudStd = _updateList[(int)item.Tag].Value;
                    ignoreStr += (cloudStd.Name + ";" + cloudStd.GetSDKName() + ";" + cloudStd.Version.ToString() + "|");
                }
            }
            // The saved string replaces the previous one and is empty when every row was checked.
            if (checkIgnore.Checked == true)
            {
                UniStdAssist.Properties.Settings.Default.IgnoreCloudUpdate = ignoreStr;
                UniStdAssist.Properties.Settings.Default.Save();
            }

            //Do update only if user check 1 item at least
            if (server != null)
            {
                //update COMPLETE, shutdown all assistants and mdi
                Application.Restart();
                // The process exits right after Restart is requested, ending all of its threads.
                Environment.Exit(0);
            }
        }
    }
}
