/*
 * End-to-end tests that run Program.Main against the fixture's server with a config file and a
 * local shell script, then check the script's content, its .out output and the lines the server
 * prints. Other tests call RunProgram, Report.Exception, Uri.IsAvailable and
 * CompressionAwareWebClient directly against the same server. One fixture serves the whole class,
 * so each test uses its own client Id and subfolder.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Common.Extensions;
using Common.Types;
using Common.Util;
using Reporting.Activities;
using Reporting.Models;
using SoftwareUpdater.Shared.Activities;
using SoftwareUpdater.Shared.Models;
using Xunit;

namespace SoftwareUpdater.Tests
{
    public class UpdaterTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture _server;

        public UpdaterTests(ServerFixture server)
        {
            _server = server;
        }

        [Fact]
        public void MainReplacesAnOlderFileStartsItAndPings()
        {
            string program = LocalProgram("older", ServerFixture.OldScript);

            // The old local script is replaced by release 2.0, which then runs with the arguments
            // a b and writes new a b.
            Assert.Equal(0, Program.Main(new[] { WriteConfig("client-older", "tool", program) }));

            Assert.Equal(ServerFixture.NewScript, System.IO.File.ReadAllText(program));
            Assert.Equal("new a b", ReadWhenWritten(program + ".out"));
            // Waits for a server line made of the client Id and this assembly's version, the sign
            // that the background ping arrived.
            _server.WaitForLine(line => line == "client-older " + typeof(Program).Assembly.GetName().Version);
        }

        [Fact]
        public void MainLeavesAnUpToDateFileAndStartsIt()
        {
            string program = LocalProgram("current", ServerFixture.NewScript);
            // A fixed write time: replacing the file would change it, so finding it unchanged
            // shows the file was left alone.
            DateTime written = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            System.IO.File.SetLastWriteTimeUtc(program, written);

            Assert.Equal(0, Program.Main(new[] { WriteConfig("client-current", "tool", program) }));

            Assert.Equal("new a b", ReadWhenWritten(program + ".out"));
            Assert.Equal(written, System.IO.File.GetLastWriteTimeUtc(program));
        }

        [Fact]
        public void MainKeepsTheLocalFileWhenTheDownloadDoesNotMatchThePublishedMd5()
        {
            string program = LocalProgram("corrupt", ServerFixture.OldScript);

            // Main returns 1 for the checksum mismatch, the exception report reaches the server as
            // JSON carrying the config Id, and the script keeps its old content.
            Assert.Equal(1, Program.Main(new[] { WriteConfig("client-corrupt", "corrupt", program) }));

            ExceptionReport report = Json.Deserialize<ExceptionReport>(_server.WaitForLine(line => line.Contains("\"Id\":\"client-corrupt\"")));
            Assert.Equal("InvalidDataException", report.ExceptionName);
            Assert.Equal(ServerFixture.OldScript, System.IO.File.ReadAllText(program));
        }

        [Fact]
        public void MainReportsAnUnknownPackageWithTheConfigId()
        {
            string program = LocalProgram("unknown", ServerFixture.OldScript);

            Assert.Equal(1, Program.Main(new[] { WriteConfig("client-unknown", "no-such-package", program) }));

            ExceptionReport report = Json.Deserialize<ExceptionReport>(_server.WaitForLine(line => line.Contains("\"Id\":\"client-unknown\"")));
            // Fetching package info fails before RunProgram is reached, so the script never runs
            // and no .out file exists.
            Assert.Equal("WebException", report.ExceptionName);
            Assert.False(System.IO.File.Exists(program + ".out"));
        }

        [Fact]
        public void RunProgramWaitsForAProgramThatWritesMoreThanAPipeHolds()
        {
            // The command writes 200000 bytes to each of stdout and stderr, more than a pipe
            // buffer holds, so the call returns only if both streams are drained while waiting;
            // Task.Run with a 15 second Wait turns a hang into a failure.
            Task<int> run = Task.Run(() => RunProgram.AndWaitForExitCode("/bin/sh", "-c \"head -c 200000 /dev/zero; head -c 200000 /dev/zero >&2; exit 3\""));

            Assert.True(run.Wait(15000));
            Assert.Equal(3, run.Result);
        }

        [Fact]
        public void ReportExceptionSendsTheInnerStackTraceToo()
        {
            Exception error = Assert.ThrowsAny<Exception>(() => ThrowOuter());

            Report.Exception(error);

            ExceptionReport report = Json.Deserialize<ExceptionReport>(_server.WaitForLine(line => line.Contains("outer failure")));
            // Without an Id the report carries an empty one, and its stack trace text includes the
            // inner exception's message and frames.
            Assert.Equal(string.Empty, report.Id);
            Assert.Contains(nameof(ThrowOuter), report.StackTrace);
            Assert.Contains("Inner exception: inner failure", report.StackTrace);
            Assert.Contains(nameof(ThrowInner), report.StackTrace);
        }

        [Fact]
        public void ServedFilesAreAvailableAndDownloadWholeThroughGzip()
        {
            Uri served = new Uri(_server.Url + "/files/tool/2.0/tool.sh");

            // An existing release path is available and a missing version is not; with gzip
            // requested, the client must still return the original bytes.
            Assert.True(served.IsAvailable());
            Assert.False(new Uri(_server.Url + "/files/tool/9.0/tool.sh").IsAvailable());
            using (CompressionAwareWebClient client = new CompressionAwareWebClient())
            {
                client.Headers["Accept-Encoding"] = "gzip";
                Assert.Equal(Encoding.UTF8.GetBytes(ServerFixture.NewScript), client.DownloadData(served));
            }
        }

        private string LocalProgram(string name, string content)
        {
            // Each test gets its own subfolder under the fixture folder, and the script is made
            // executable for its owner so it can be started.
            string program = Path.Combine(Directory.CreateDirectory(Path.Combine(_server.Folder, name)).FullName, "tool.sh");
            System.IO.File.WriteAllText(program, content);
            System.IO.File.SetUnixFileMode(program, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            return program;
        }

        private string WriteConfig(string id, string packageName, string program)
        {
            Config config = new Config { Id = id, PackageName = packageName, FilePath = program, Arguments = "a b" };
            // The config sits next to the script, and this path is what Main receives as args[0].
            string path = program + ".config.json";
            System.IO.File.WriteAllText(path, Json.Serialize(config));
            return path;
        }

        private static string ReadWhenWritten(string path)
        {
            // Waits for the trailing newline that echo writes, so a partly written file is not
            // read; Trim then removes that newline.
            ServerFixture.WaitUntil(() => System.IO.File.Exists(path) && System.IO.File.ReadAllText(path).EndsWith("\n"),
                                    "the program was not started");
            return System.IO.File.ReadAllText(path).Trim();
        }

        /// <summary>
        /// NoInlining keeps ThrowOuter and ThrowInner as their own stack frames, so their names
        /// appear in the reported stack trace.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ThrowOuter()
        {
            try
            {
                ThrowInner();
            }
            catch (Exception error)
            {
                throw new InvalidOperationException("outer failure", error);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ThrowInner()
        {
            throw new ArgumentException("inner failure");
        }
    }
}
