/*
 * Starts an external program with arguments and either waits for its exit code or returns right
 * after launch. Both paths share one ProcessStartInfo setup, which starts the program directly
 * without the shell, with no window, and with only standard input redirected.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace SoftwareUpdater.Shared.Activities
{
    internal static class RunProgram
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int AndWaitForExitCode(string programPath, string arguments)
        {
            ProcessStartInfo processInfos = CreateProcessStartInfos(programPath, arguments);
            Process process = Process.Start(processInfos);
            // WaitForExit blocks until the process ends, and ExitCode can be read only after that.
            process.WaitForExit();
            return process.ExitCode;
        }

        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AndContinue(string programPath, string arguments)
        {
            ProcessStartInfo processInfos = CreateProcessStartInfos(programPath, arguments);
            Process.Start(processInfos);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ProcessStartInfo CreateProcessStartInfos(string programPath, string arguments)
        {
            return new ProcessStartInfo
            {
                FileName = programPath,
                Arguments = arguments,
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardError = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = false
            };
        }
    }
}
