/*
 * Checks a web server for a newer build of the running program and downloads it. If the user
 * agrees, it launches the download and exits. CheckLatestVersionThread does all the work while
 * holding the shared static lock, so overlapping calls run one after another. It reads a two-line
 * text file from the server and compares the first line with the executing assembly version
 * through _checkVersion. It then fetches the package named on the second line, and the
 * PromptUpdate callback decides whether that package is started.
 */
using System;
using System.Net;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;
using LiveUpdate;

namespace LiveUpdate
{
    class LiveUpdateLock
    {
        /// <summary>
        /// Shared by every ToolLiveUpdate instance, so concurrent update checks run one at a time.
        /// </summary>
        public static object theLock = new object();
    }

    class ToolLiveUpdate
    {
        private string ToolVersion
        {
            get
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                return assembly.GetName().Version.ToString();
            }
        }

        private int _checkVersion(string server, string tool)
        {
            if (string.Compare(server, tool) == 0) return 0;
            string[] serverVer = server.Split('.');
            string[] toolVer = tool.Split('.');
            if (serverVer.Length != toolVer.Length) return -1;
            for (int i = 0; i < serverVer.Length; ++i)
            {
                int sv = int.Parse(serverVer[i]);
                int tv = int.Parse(toolVer[i]);
                if (sv != tv) return (sv < tv) ? -1 : 1;
            }
            return 0;
        }

        /// <summary>
        /// Receives the new version, the local package path, the release note path or null, and the
        /// installer flag; only DialogResult.Yes starts the package.
        /// </summary>
        public delegate DialogResult PromptUpdateCallback(string version, string downloadFile, string releaseNoteFile, bool isInstallVer);
        public PromptUpdateCallback PromptUpdate;

        [DllImport("Shell32.dll")]
        static extern int SHGetKnownFolderPath(
            [MarshalAs(UnmanagedType.LPStruct)] Guid rfid,
            uint dwFlags,
            IntPtr hToken,
            out IntPtr ppszPath);

        public void CheckLatestVersionThread(string ignoreVersion)
        {
            lock (LiveUpdateLock.theLock)
            {
                string strdomain = "http://licensing.example:800";
                string strLocalLatestPath = "/Release/USA/AP/";
                string strTool = "Main";

                //query latest version
                string strToolLatestPath = strdomain + strLocalLatestPath + strTool + "/latest.txt";
                string strTempLatestVer = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                using WebClient webClient = new WebClient();
                try
                {
                    webClient.DownloadFile(strToolLatestPath, strTempLatestVer);
                }
                catch (Exception)
                {
                    // connetion fail, donot prompt anything
                    return;
                }

                string[] latestLines = File.ReadAllLines(strTempLatestVer);
                File.Delete(strTempLatestVer);
                // The file must hold the version on its first line and the package base name,
                // without extension, on its second; fewer lines end the check silently.
                if (latestLines.Length < 2) return;

                string strLatestVersion = latestLines[0].Trim();
                int cmp = _checkVersion(strLatestVersion, ToolVersion);

                if (cmp <= 0) return;         // server is older
                if (string.Compare(strLatestVersion, ignoreVersion) == 0) return;     // ingnore this version

                // PromptUpdate is required only once a newer, non-ignored version has been found.
                if (PromptUpdate == null) throw new Exception();
                // An uninstaller beside the executable marks an installed copy, which gets the
                // .exe package; otherwise the .zip package is fetched.
                bool isInstallVer = File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "unins000.exe"));
                string strInstallOrZip = (isInstallVer) ? ".exe" : ".zip";
                string fileDownload = latestLines[1].Trim() + strInstallOrZip;
                string strToolLatestUrl = strdomain + strLocalLatestPath + strTool + "/" + fileDownload;
                string strTempPack;
                // The installer gets a random name in the temp folder. The zip keeps its server
                // name in a shell known folder, falling back to the temp folder when the lookup
                // fails.
                if(isInstallVer)
                {
                    strTempPack = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".exe");
                }
                else
                {
                    IntPtr outPath;
                    int result = SHGetKnownFolderPath(new Guid("{374DE290-123F-4565-9164-39C4925E467B}"), 0x4000, new IntPtr(0), out outPath);
                    if (result >= 0)
                        strTempPack = Path.Combine(Marshal.PtrToStringUni(outPath), fileDownload);
                    else
                        strTempPack = Path.Combine(Path.GetTempPath(), fileDownload);
                    Marshal.FreeCoTaskMem(outPath);
                }
                try
                {
                    webClient.DownloadFile(strToolLatestUrl, strTempPack);
                }
                catch (Exception)
                {
                    return;
                }

                //Query Release Note
                string miscLatestPath = strdomain + strLocalLatestPath + strTool + "/ReleaseNote.txt";
                string localReleaseNote = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                // The release note is optional: a failed download passes null to PromptUpdate
                // instead of ending the check.
                try
                {
                    webClient.DownloadFile(miscLatestPath, localReleaseNote);
                }
                catch (Exception)
                {
                    localReleaseNote = null;
                }

                // On any answer but Yes, the package and note are deleted. On Yes, only the note
                // is deleted, the package is started and the application exits.
                if (PromptUpdate(strLatestVersion, strTempPack, localReleaseNote, isInstallVer) != System.Windows.Forms.DialogResult.Yes)
                {
                    File.Delete(strTempPack);
                    if(localReleaseNote != null) File.Delete(localReleaseNote);
                    return;
                }
                if (localReleaseNote != null) File.Delete(localReleaseNote);
                Process.Start(new ProcessStartInfo(strTempPack));
                Application.Exit();
            }
        }
    }
}
