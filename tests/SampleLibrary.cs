using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UniStdAssist;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UniStdAssist.Tests
{
    /// <summary>
    /// Points the program's data folder (LocalApplicationData) at a fresh temporary folder and
    /// installs the sample standards of stubs/server/CloudLib into its Assistant library, once
    /// per test run, before anything reads RscManager.
    /// </summary>
    public static class SampleLibrary
    {
        public static readonly string Root;
        public static readonly string CloudLib;
        /// <summary>The port the program's web requests go to (http_proxy), see StandIn.</summary>
        public static readonly int ProxyPort;

        static SampleLibrary()
        {
            Root = Path.Combine(Path.GetTempPath(), "UniStdAssistTests_" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "data"));
            Environment.SetEnvironmentVariable("HOME", Directory.CreateDirectory(Path.Combine(Root, "home")).FullName);
            // The servers' stand-in listens here while a test runs it; otherwise requests fail.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            ProxyPort = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ProxyPort);
            CloudLib = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(SampleLibrary).Assembly.Location), "../../../../stubs/server/CloudLib"));
            string library = Path.Combine(RscManager.Get().RscPath, "Assistant");
            foreach (string kindDir in Directory.GetDirectories(CloudLib))
                foreach (string categoryDir in Directory.GetDirectories(kindDir))
                    foreach (string standardDir in Directory.GetDirectories(categoryDir))
                        CopyFolder(standardDir, Path.Combine(library, Path.GetFileName(standardDir)));
        }

        public static AssistantManager Manager { get { return AssistantManager.Get(); } }

        /// <summary>A freshly loaded copy of an installed standard, by its folder name.</summary>
        public static assStandard Open(string dirName)
        {
            assStandard std = Manager.FindStandard(dirName);
            Assert.NotNull(std);
            Assert.True(std.Reload());
            return std;
        }

        public static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            foreach (string dir in Directory.GetDirectories(from))
                CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir)));
        }
    }
}
