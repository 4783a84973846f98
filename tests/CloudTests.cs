/*
 * Exercises the cloud features against the sample library: listing and downloading standards,
 * updating, removing and downloading them again through the cloud dialog, offering newer cloud
 * versions, offering and ignoring a tool update, and a refused server login. Each test runs inside
 * a StandIn scope, given either no folder or a copied cloud library whose one standard has a
 * rewritten DateTime. The UI tests hand Driver.WhileModal a callback that receives the open forms,
 * acts on them and returns true once it has closed what it opened. The tests share
 * SampleLibrary.Manager and the installed resource folder, so those that change installed
 * standards copy the sample folder back and call Reload in finally.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BriteLor;
using UniStdAssist;
using Xunit;

namespace UniStdAssist.Tests
{
    public class CloudTests
    {
        /// <summary>
        /// Polls _downloanding every 100 ms for at most 300 rounds, about 30 seconds. A download
        /// that never finishes therefore fails the first assertion, and a finished one that
        /// recorded an error fails the second.
        /// </summary>
        static void WaitFor(CloudServer cloud)
        {
            for (int i = 0; i < 300 && cloud._downloanding; i++)
                Thread.Sleep(100);
            Assert.False(cloud._downloanding);
            Assert.Null(cloud._downloadErrMsg);
        }

        [Fact]
        public void CloudCatalogueListsTheLibraryAndDownloadsAStandard()
        {
            // The installed folder of NIBP.BPA, which is deleted below and must exist again with
            // its files after the download.
            string local = Path.Combine(RscManager.Get().RscPath, "Assistant", "NIBP.BPA");
            Assert.NotNull(SampleLibrary.Manager);
            using (new StandIn())
            {
                var standards = new List<assStandard>();
                var trfs = new List<assStandard>();
                CloudServer cloud = new CloudServer();
                // Both lists are read only after WaitFor has seen the download flag clear.
                cloud.ConnectCloudServer(standards, trfs);
                WaitFor(cloud);
                // Names are sorted before comparing, so the order of the listing does not matter:
                // seven standard folders and two TRF names are expected.
                Assert.Equal(new[] { "CMRR3.CMRR3", "CMRR3P.CMRR3+", "Forms.CMRR3", "IEC60601-2-25.SECG4", "JJG1041.SECG5", "NIBP.BPA", "YY1139.SECG4" },
                    standards.Select(s => s.GetDirName()).OrderBy(n => n).ToArray());
                Assert.Equal(new[] { "IEC 60601-2-25:2011", "YY 1139-2013" }, trfs.Select(t => t.Name).OrderBy(n => n).ToArray());

                // A removed standard leaves the library's lookups and counts with its folder.
                int count = SampleLibrary.Manager.WithoutAssistCount();
                // The test treats a null result from RemoveStandard as success, and then checks
                // that the folder, the lookup and the count all reflect the removal.
                Assert.Null(SampleLibrary.Manager.RemoveStandard(SampleLibrary.Manager.FindAssistant("NIBP.BPA")));
                Assert.False(Directory.Exists(local));
                Assert.Null(SampleLibrary.Manager.FindAssistant("NIBP.BPA"));
                Assert.Equal(count - 1, SampleLibrary.Manager.WithoutAssistCount());
                // The entry to download is taken from the catalogue just listed, so the download
                // uses the cloud copy of NIBP.BPA.
                cloud.DownloadCloud(standards.Single(s => s.GetDirName() == "NIBP.BPA"));
                WaitFor(cloud);
            }
            Assert.True(File.Exists(Path.Combine(local, "NIBP.xml")));
            Assert.True(File.Exists(Path.Combine(local, "BPA.dll")));
            // Reload is needed before the lookup, because the removal dropped the standard from
            // the manager's lookups.
            SampleLibrary.Manager.Reload();
            Assert.NotNull(SampleLibrary.Manager.FindAssistant("NIBP.BPA"));
        }

        /// <summary>
        /// Depth-first search that returns the first node in pre-order whose Tag is an assStandard
        /// with the given folder name, or null when none matches.
        /// </summary>
        static TreeNode FindNode(TreeNodeCollection nodes, string dirName)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag is assStandard std && std.GetDirName() == dirName)
                    return node;
                TreeNode inner = FindNode(node.Nodes, dirName);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        [Fact]
        public void CloudDialogUpdatesRemovesAndDownloadsAgain()
        {
            const string dirName = "CMRR3P.CMRR3+";
            Assert.NotNull(SampleLibrary.Manager);
            // The cloud library is copied under newerPlus and the served CMRR3P.xml gets a later
            // DateTime. The cloud copy is then newer (version month 9) than the installed one
            // (month 3).
            string root = Path.Combine(SampleLibrary.Root, "newerPlus");
            SampleLibrary.CopyFolder(SampleLibrary.CloudLib, Path.Combine(root, "CloudLib"));
            string xml = Path.Combine(root, "CloudLib", "Assistant", "CMRR", dirName, "CMRR3P.xml");
            File.WriteAllText(xml, File.ReadAllText(xml).Replace("DateTime=\"2026-03-01 09:00:00\"", "DateTime=\"2026-09-01 09:00:00\""));
            string served = Path.GetDirectoryName(xml);
            // The callback acts only on even steps. Each posted command first sets the step odd
            // and moves it to the next even value once RunCmd returns. Step 0 selects and hides
            // the standard, 2 checks the kept copy and restores it, 4 reads the update and
            // reselects, 6 checks the buttons and downloads, and 8 closes the dialog.
            int step = 0, keptMonth = 0, updatedMonth = 0;
            bool downloadableAfterRemove = false;
            try
            {
                using (AssistantMDI mdi = new AssistantMDI())
                {
                    mdi.Show();
                    Driver.Pump(500);
                    using (new StandIn(root))
                    {
                        Driver.WhileModal(() => CmdCenter.RunCmd("CMD_toolStripMenuItem_Connect_Click"), forms =>
                        {
                            // The main window's own update check may still offer the newer standard.
                            Form offer = forms.FirstOrDefault(f => f is CloudUpdateConfirmForm);
                            if (offer != null)
                            {
                                offer.Close();
                                return false;
                            }
                            Form failed = forms.FirstOrDefault(f => f.Text == "Download Failed");
                            if (failed != null)
                            {
                                failed.BeginInvoke(new System.Action(failed.Close));
                                return false;
                            }
                            CloudLibDlg dlg = forms.OfType<CloudLibDlg>().FirstOrDefault();
                            // Nothing is done while a download dialog is open or a posted command
                            // is still running, so commands never overlap.
                            if (dlg == null || forms.Any(f => f is DownloadDlg) || step % 2 == 1)
                                return false;
                            TreeView cloudTree = Driver.Find<TreeView>(dlg, "treeView_Library");
                            if (step == 0)
                            {
                                TreeNode cloudNode = FindNode(cloudTree.Nodes, dirName);
                                if (cloudNode == null)
                                    return false;
                                cloudTree.SelectedNode = cloudNode;
                                // Taken off the server after the listing: the first Update's download fails.
                                Directory.Move(served, served + "_gone");
                                step = 1;
                                Driver.Post(dlg, () => { CmdCenter.RunCmd("CMD_button_Update_Click"); step = 2; });
                            }
                            else if (step == 2)
                            {
                                // The failed update leaves the installed standard as it was.
                                assStandard kept = SampleLibrary.Manager.FindAssistant(dirName);
                                keptMonth = kept == null ? 0 : kept.Version.Month;
                                // If the failed update changed the installed version, the dialog
                                // is closed early and the assertion on keptMonth reports it.
                                if (keptMonth != 3)
                                {
                                    dlg.Close();
                                    return true;
                                }
                                Directory.Move(served + "_gone", served);
                                step = 3;
                                Driver.Post(dlg, () => { CmdCenter.RunCmd("CMD_button_Update_Click"); step = 4; });
                            }
                            else if (step == 4)
                            {
                                // The updated version is read from the main window's library tree,
                                // not the dialog's, and 9 is expected.
                                updatedMonth = ((assStandard)FindNode(Driver.Find<TreeView>(mdi, "treeView_Library").Nodes, dirName).Tag).Version.Month;
                                // Selecting the installed item in the cloud tree also selects its local node.
                                cloudTree.SelectedNode = cloudTree.Nodes[0];
                                cloudTree.SelectedNode = FindNode(cloudTree.Nodes, dirName);
                                step = 5;
                                Driver.Post(dlg, () => { CmdCenter.RunCmd("CMD_button_Remove_Click"); step = 6; });
                            }
                            else if (step == 6)
                            {
                                // After the removal, the standard should be offered for download
                                // and no longer for update.
                                downloadableAfterRemove = Driver.Find<Button>(dlg, "button_Download").Enabled && !Driver.Find<Button>(dlg, "button_Update").Enabled;
                                step = 7;
                                Driver.Post(dlg, () => { CmdCenter.RunCmd("CMD_button_Download_Click"); step = 8; });
                            }
                            else
                            {
                                // Step 8 is reached once the download command has returned, and
                                // the dialog is closed to end the wait.
                                dlg.Close();
                                return true;
                            }
                            return false;
                        });
                    }
                }
                Assert.Equal(3, keptMonth);
                Assert.Equal(9, updatedMonth);
                Assert.True(downloadableAfterRemove);
                // The final download must have installed the newer cloud copy.
                Assert.Equal(9, SampleLibrary.Manager.FindAssistant(dirName).Version.Month);
            }
            finally
            {
                // The sample copy is put back for the other tests.
                SampleLibrary.CopyFolder(Path.Combine(SampleLibrary.CloudLib, "Assistant", "CMRR", dirName), Path.Combine(RscManager.Get().RscPath, "Assistant", dirName));
                // Reload makes the manager see the restored folder rather than the version left by
                // this test.
                SampleLibrary.Manager.Reload();
            }
        }

        [Fact]
        public void UpdateCheckOffersStandardsNewerInTheCloud()
        {
            Assert.NotNull(SampleLibrary.Manager);
            string root = Path.Combine(SampleLibrary.Root, "newer");
            SampleLibrary.CopyFolder(Path.Combine(SampleLibrary.CloudLib), Path.Combine(root, "CloudLib"));
            string xml = Path.Combine(root, "CloudLib", "Assistant", "CMRR", "CMRR3.CMRR3", "CMRR3.xml");
            File.WriteAllText(xml, File.ReadAllText(xml).Replace("DateTime=\"2026-03-01 09:00:00\"", "DateTime=\"2026-09-01 09:00:00\""));
            List<KeyValuePair<assStandard, assStandard>> offered = null;
            string local = Path.Combine(RscManager.Get().RscPath, "Assistant", "CMRR3.CMRR3");
            try
            {
                using (new StandIn(root))
                {
                    CloudServer cloud = new CloudServer();
                    // The offer list is captured here instead of being shown, so the check can run
                    // without a form.
                    cloud.PromptUpdate = list => offered = list;
                    // The check is run directly on the test thread, so offered has been set when
                    // it returns.
                    cloud.CheckLatestVersionThread();
                    // Exactly one pair is expected: the installed CMRR3 as Key and its newer cloud
                    // copy (month 9) as Value.
                    var update = offered.Single();
                    Assert.Same(SampleLibrary.Manager.FindAssistant("CMRR3.CMRR3"), update.Key);
                    Assert.Equal(9, update.Value.Version.Month);

                    // Yes in the offer restarts the program, so its update of one standard is run
                    // alone; a folder where a file is expected makes its download fail.
                    Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(xml), "broken.dat"));
                    using (CloudUpdateConfirmForm form = new CloudUpdateConfirmForm(offered))
                    {
                        // The form's private server field gets a fresh CloudServer, and _updateOne
                        // is invoked through reflection. Its false result is taken as the failed
                        // update.
                        typeof(CloudUpdateConfirmForm).GetField("server", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, new CloudServer());
                        Assert.False((bool)typeof(CloudUpdateConfirmForm).GetMethod("_updateOne", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(form, new object[] { update.Key, update.Value }));
                    }
                }
                // The local standard is kept as it was.
                Assert.Contains("DateTime=\"2026-03-01 09:00:00\"", File.ReadAllText(Path.Combine(local, "CMRR3.xml")));
                // The installed library file must also survive the failed update.
                Assert.True(File.Exists(Path.Combine(local, "CMRR3.dll")));
            }
            finally
            {
                // The sample copy is restored and reloaded even if an assertion failed, because
                // other tests use CMRR3.
                SampleLibrary.CopyFolder(Path.Combine(SampleLibrary.CloudLib, "Assistant", "CMRR", "CMRR3.CMRR3"), local);
                SampleLibrary.Manager.Reload();
            }
        }

        [Fact]
        public void ToolUpdateIsDownloadedOfferedAndCanBeIgnored()
        {
            Assert.NotNull(SampleLibrary.Manager);
            // The path where the tool update package for version 1.1.0 is expected to be
            // downloaded.
            string package = Path.Combine(SampleLibrary.Root, "home", "Downloads", "UniStdAssist_1.1.0.zip");
            string message = null;
            using (new StandIn())
            {
                using (AssistantMDI mdi = new AssistantMDI())
                {
                    // The prompt is raised by the main window after it is shown, so Show runs
                    // inside WhileModal and messages are pumped until the callback has read the
                    // label.
                    Driver.WhileModal(() => { mdi.Show(); Driver.PumpUntil(() => message != null); }, forms =>
                    {
                        Form prompt = forms.FirstOrDefault(f => f is LiveUpdateConfirmForm);
                        if (prompt == null)
                            return false;
                        message = Driver.Find<Label>(prompt, "labelMessage").Text;
                        // The package is downloaded before the question, and removed on No.
                        Assert.True(File.Exists(package));
                        // Ignore is ticked before No, and the click is posted so it runs after the
                        // callback returns.
                        Driver.Find<CheckBox>(prompt, "checkIgnore").Checked = true;
                        Driver.Post(prompt, () => Driver.Find<Button>(prompt, "buttonNo").PerformClick());
                        return true;
                    });
                }
                // The message names the offered version in four-part form.
                Assert.Contains("1.1.0.0", message);
                Assert.False(File.Exists(package));
                // Once ignored, the same version is not offered again.
                using (AssistantMDI mdi = new AssistantMDI())
                {
                    mdi.Show();
                    // Three seconds of pumping give a second window time to run its update check;
                    // no prompt may appear for the ignored version.
                    Driver.Pump(3000);
                    Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is LiveUpdateConfirmForm);
                }
            }
        }

        [Fact]
        public void RefusedLoginLeavesTheTRFLicenceCheckFailing()
        {
            Assert.NotNull(SampleLibrary.Manager);
            string refusal = null;
            bool loggedIn = true;
            using (new StandIn())
            {
                bool clicked = false;
                // Login runs inside WhileModal. The callback fills the password and clicks once,
                // records and closes the refusal box, and then closes the login form.
                Driver.WhileModal(() => loggedIn = MivoZa.ServerLoginForm.Login("trf-2-25", "tester"), forms =>
                {
                    Form box = forms.FirstOrDefault(f => f.Text == "Server Responce Error");
                    if (box != null)
                    {
                        refusal = box.Text;
                        box.BeginInvoke(new System.Action(box.Close));
                        return false;
                    }
                    Form login = forms.FirstOrDefault(f => f is MivoZa.ServerLoginForm);
                    // Once the login form is gone, the wait ends only if a refusal was seen.
                    if (login == null)
                        return refusal != null;
                    if (!clicked)
                    {
                        clicked = true;
                        Driver.Find<TextBox>(login, "textPassword").Text = "secret";
                        Driver.Post(login, () => Driver.Find<Button>(login, "btnLogin").PerformClick());
                    }
                    else if (refusal != null)
                    {
                        // Closing the login form after the refusal is expected to make Login
                        // return false.
                        login.Close();
                        return true;
                    }
                    return false;
                });
                Assert.False(loggedIn);
                // The licence checkout must then fail as well; reason and days are not examined.
                Assert.False(MivoZa.ServerLoginForm.Checkout("trf-2-25", out string reason, out int days));
            }
        }
    }
}
