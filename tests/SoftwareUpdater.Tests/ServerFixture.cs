/*
 * Test fixture that writes package releases into a temporary folder, starts a Python HTTP server
 * script on a free port and collects the server's stdout lines for tests to wait on. Environment
 * variables name the server's package, ping and exception endpoints. The constructor returns only
 * once the port accepts connections, and Dispose kills the server and deletes the whole folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SoftwareUpdater.Tests
{
    // Runs stubs/server.py on a free loopback port over a temporary packages folder, and points the program at it.
    public sealed class ServerFixture : IDisposable
    {
        /// <summary>
        /// Each script writes its first word and its arguments to its own path plus .out, so tests
        /// can tell which version ran and with what arguments.
        /// </summary>
        public const string OldScript = "#!/bin/sh\necho old \"$@\" > \"$0.out\"\n";
        public const string NewScript = "#!/bin/sh\necho new \"$@\" > \"$0.out\"\n";

        /// <summary>
        /// Filled on the process's output thread and read by WaitForLine, so every access locks the
        /// list.
        /// </summary>
        private readonly List<string> _lines = new List<string>();
        private readonly Process _server;

        public ServerFixture()
        {
            Folder = Directory.CreateTempSubdirectory("softwareupdater").FullName;
            string packages = Directory.CreateDirectory(Path.Combine(Folder, "packages")).FullName;
            // Layout is packages, then package, then version, then tool.sh; tool gets an older and
            // a newer release, while corrupt gets only 2.0.
            WriteRelease(packages, "tool", "1.0", OldScript);
            WriteRelease(packages, "tool", "2.0", NewScript);
            string corrupt = WriteRelease(packages, "corrupt", "2.0", NewScript);
            // Overwrites the published checksum of the corrupt release, which the
            // mismatching-download test relies on to make Main throw InvalidDataException.
            System.IO.File.WriteAllText(Path.Combine(corrupt, "tool.sh.md5"), "00000000000000000000000000000000");

            // Binding to port 0 lets the operating system choose a free port, which is released
            // again so the server can listen on it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint) listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "http://127.0.0.1:" + port;
            Environment.SetEnvironmentVariable("SOFTWAREUPDATER_SERVER_URL", Url + "/package");
            Environment.SetEnvironmentVariable("SOFTWAREUPDATER_PING_URL", Url + "/softwareupdater.ping");
            Environment.SetEnvironmentVariable("REPORTING_EXCEPTION_URL", Url + "/exception");

            ProcessStartInfo start = new ProcessStartInfo("python3") { RedirectStandardOutput = true, UseShellExecute = false };
            start.ArgumentList.Add(FindServerScript());
            start.ArgumentList.Add(port.ToString());
            start.ArgumentList.Add(packages);
            _server = Process.Start(start);
            // The handler is attached before reading starts so no line is missed; Data is null at
            // end of stream, which WaitForLine skips.
            _server.OutputDataReceived += (sender, line) => { lock (_lines) { _lines.Add(line.Data); } };
            _server.BeginOutputReadLine();
            WaitUntil(() => Connects(port), "the stand-in server did not start");
        }

        public string Folder { get; private set; }

        public string Url { get; private set; }

        public string WaitForLine(Func<string, bool> match)
        {
            string found = null;
            WaitUntil(() => { lock (_lines) { found = _lines.FirstOrDefault(l => l != null && match(l)); } return found != null; },
                   "the stand-in server printed no such line");
            return found;
        }

        /// <summary>
        /// Polls every 20 ms and throws TimeoutException with the given message once 15 seconds
        /// have passed; a condition already true returns at once.
        /// </summary>
        public static void WaitUntil(Func<bool> condition, string failure)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed > TimeSpan.FromSeconds(15))
                {
                    throw new TimeoutException(failure);
                }

                Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            _server.Kill();
            _server.WaitForExit();
            Directory.Delete(Folder, true);
        }

        private static bool Connects(int port)
        {
            try
            {
                // A successful connect is closed at once; a refused one throws SocketException,
                // meaning the server is not listening yet.
                new TcpClient("127.0.0.1", port).Dispose();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        private static string WriteRelease(string packages, string package, string version, string content)
        {
            string folder = Directory.CreateDirectory(Path.Combine(packages, package, version)).FullName;
            System.IO.File.WriteAllText(Path.Combine(folder, "tool.sh"), content);
            return folder;
        }

        private static string FindServerScript()
        {
            // Walks up from the test binaries' folder to the root and returns the first
            // stubs/server.py found.
            for (DirectoryInfo folder = new DirectoryInfo(AppContext.BaseDirectory); folder != null; folder = folder.Parent)
            {
                string script = Path.Combine(folder.FullName, "stubs", "server.py");
                if (System.IO.File.Exists(script))
                {
                    return script;
                }
            }

            throw new FileNotFoundException("stubs/server.py");
        }
    }
}
