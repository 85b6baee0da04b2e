using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace KNmConmaBD.Tests
{
    /// <summary>
    /// The stand-in application server (stubs/AppServer) run as its own process on a loopback port.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        public const string Service = "AppServer";
        public static readonly object[] Codes = { "NM001", "jperez", "PC01", "1", "NM", "10", "CO" };
        public readonly string HostPort;
        private Process process;

        public StandIn()
        {
            // Port 0 lets the system choose a free port. The listener is stopped right away so the
            // child process can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            HostPort = "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Start();
        }

        public void Start()
        {
            var listening = new ManualResetEventSlim();
            process = new Process
            {
                StartInfo = new ProcessStartInfo("mono",
                    "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppServer.exe") + "\" " + HostPort + " " + Service)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                },
            };
            process.OutputDataReceived += (sender, e) =>
            {
                if (e.Data != null && e.Data.StartsWith("Listening at"))
                    listening.Set();
            };
            process.Start();
            process.BeginOutputReadLine();
            if (!listening.Wait(TimeSpan.FromSeconds(30)))
                throw new TimeoutException("The stand-in did not start at " + HostPort);
        }

        /// <summary>A KNmConma that has run Set_Appserver and ProgramLogin against this server.</summary>
        public KNmConma LogIn()
        {
            var conma = new KNmConma();
            conma.Set_Appserver(HostPort, Service);
            object dataOut;
            string error;
            // A nonzero status means the login was refused, and the server's error text becomes
            // the exception message.
            if (conma.ProgramLogin(Codes, out dataOut, out error) != 0)
                throw new InvalidOperationException(error);
            return conma;
        }

        public void Kill()
        {
            process.Kill();
            process.WaitForExit(10000);
        }

        public void Dispose()
        {
            // Process.Kill throws on a process that has already exited, which is the case after a
            // test's own Kill without a restart.
            if (!process.HasExited)
                Kill();
        }
    }
}
