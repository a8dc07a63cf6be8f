/*
 * Reports whether a given process runs as 64-bit. It uses a different check on Windows, on Linux
 * and on any other platform.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using Common.Annotations;

namespace Common.Extensions {
    public static class ProcessExtensions {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Is64Bit([NotNull] this Process process) {
            // A WOW64 process is a 32-bit one on 64-bit Windows, so only a 64-bit OS with isWow64
            // false counts as 64-bit.
            if (OperatingSystem.IsWindows()) {
                bool isWow64;
                IsWow64Process(process.Handle, out isWow64);
                return Environment.Is64BitOperatingSystem && !isWow64;
            }

            if (OperatingSystem.IsLinux()) {
                using (FileStream executable = File.OpenRead("/proc/" + process.Id + "/exe")) {
                    // Byte 4 of an ELF header is its class field, where 2 marks a 64-bit image.
                    executable.Position = 4;
                    return executable.ReadByte() == 2;
                }
            }

            // Elsewhere the answer reflects the calling process's pointer size, not the given
            // process.
            return IntPtr.Size == 8;
        }

        [DllImport("kernel32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool IsWow64Process(IntPtr process, [MarshalAs(UnmanagedType.Bool)] out bool isWow64);
    }
}
