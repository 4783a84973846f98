using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace UniStdAssist.Tests
{
    /// <summary>
    /// Runs stubs/server/server.py, the stand-in for the cloud library, update and licence
    /// servers, on the port the tests' http_proxy names, serving the given folder.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        readonly Process _server;

        public StandIn(string root = null)
        {
            string script = Path.Combine(SampleLibrary.CloudLib, "..", "server.py");
            _server = Process.Start(new ProcessStartInfo("python3",
                "\"" + script + "\" " + SampleLibrary.ProxyPort + (root == null ? "" : " \"" + root + "\""))
            { UseShellExecute = false });
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", SampleLibrary.ProxyPort))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new Exception("the server stand-in did not start");
        }

        public void Dispose()
        {
            _server.Kill();
            _server.WaitForExit();
        }
    }
}
