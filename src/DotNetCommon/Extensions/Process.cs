using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

using Common.Annotations;

namespace Common.Extensions {
    public static class ProcessExtensions {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Is64Bit([NotNull] this Process process) {
            return IntPtr.Size == 8;
        }
    }
}
