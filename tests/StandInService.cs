using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace AppServerClient.Tests
{
    /// <summary>
    /// Runs the stand-in service under Mono on a free loopback port for the tests, and keeps what it prints.
    /// </summary>
    public class StandInService : IDisposable
    {
        public const string ServicePath = "KNmZenvovexWCF";

        /// <summary>
        /// Set once per fixture, so after Restart proxies that are still open point at the new
        /// process.
        /// </summary>
        public readonly string BaseAddress = "net.tcp://127.0.0.1:" + FreePort() + "/";

        public readonly List<string> Lines = new List<string>();

        private Process process;

        public StandInService()
        {
            this.Start();
        }

        /// <summary>
        /// Port 0 lets the system pick an unused port; the listener stops at once, so the port is
        /// only known to be free at that moment.
        /// </summary>
        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Kills the service, so that every open session drops, and starts it again on the same port.
        /// </summary>
        public void Restart()
        {
            this.Dispose();
            this.Start();
        }

        public void Dispose()
        {
            this.process.Kill();
            // Waiting for exit keeps Restart from starting the new process while the old one still
            // runs.
            this.process.WaitForExit();
        }

        private void Start()
        {
            string configuration = Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd('/')));
            string exe = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/KNmZenvovexServer/bin", configuration, "net48/KNmZenvovexServer.exe"));
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + this.BaseAddress + " " + ServicePath);
            start.RedirectStandardOutput = true;
            TaskCompletionSource<bool> listening = new TaskCompletionSource<bool>();
            this.process = Process.Start(start);
            // The handler is attached before BeginOutputReadLine, which starts the reading, so no
            // printed line is missed.
            this.process.OutputDataReceived += (sender, e) =>
            {
                if (e.Data != null)
                {
                    lock (this.Lines)
                    {
                        this.Lines.Add(e.Data);
                    }
                    if (e.Data.Contains("listening"))
                    {
                        listening.TrySetResult(true);
                    }
                }
            };
            this.process.BeginOutputReadLine();
            if (!listening.Task.Wait(TimeSpan.FromSeconds(30)))
            {
                throw new InvalidOperationException("The stand-in service did not start: " + exe);
            }
        }
    }
}
