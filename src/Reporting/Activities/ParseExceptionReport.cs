/*
 * Builds an ExceptionReport from an exception and a caller-supplied id. Each field comes from a
 * small helper that reads the exception, the process, the OS or the current thread. The stack
 * trace field joins the outer trace with every inner exception's message and trace by walking the
 * InnerException chain recursively. The date is stored as ToBinary text in invariant culture.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using Reporting.Models;
using System.Runtime.CompilerServices;

namespace Reporting.Activities
{
    internal static class ParseExceptionReport
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ExceptionReport From(Exception error, string id)
        {
            // The helpers run when From is called, so the date, culture and OS details reflect
            // that moment.
            return new ExceptionReport
            {
                Id = id,
                ApplicationName = GetApplicationName(),
                ApplicationVersion = GetAssemblyFileVersion(),
                MethodName = GetMethodName(error),
                OsName = GetOsName(),
                OsVersion = GetOsVersion(),
                OsPlatform = GetOsPlatform(),
                Culture = GetUiCulture(),
                ExceptionName = GetExceptionName(error),
                ExceptionDateBinary = GetCurrentUtcDateAsBinary(),
                Message = GetErrorMessage(error),
                StackTrace = CollectInnerExceptionStackTraces(error.StackTrace, error)
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetErrorMessage(Exception error)
        {
            return error.Message;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetCurrentUtcDateAsBinary()
        {
            // ToBinary packs the ticks and the Kind into one long that DateTime.FromBinary can
            // restore; invariant culture keeps the digits free of locale formatting.
            return DateTime.UtcNow.ToBinary().ToString(CultureInfo.InvariantCulture);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetExceptionName(Exception error)
        {
            return error.GetType().Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetUiCulture()
        {
            // This is the culture name, such as "en-US", and it is empty for the invariant
            // culture.
            return Thread.CurrentThread.CurrentUICulture.Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetOsPlatform()
        {
            // An 8-byte pointer means a 64-bit process, so this gives the process bitness: a
            // 32-bit process on a 64-bit OS reports "x86".
            return IntPtr.Size == 8 ? "x64" : "x86";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetOsVersion()
        {
            return Environment.OSVersion.VersionString;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetOsName()
        {
            // Gives the PlatformID enum name, such as Win32NT.
            return Environment.OSVersion.Platform.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetMethodName(Exception error)
        {
            // TargetSite is the method in which the exception was thrown.
            return error.TargetSite.Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetApplicationName()
        {
            // GetFileName strips any directory part from the domain's friendly name.
            string appName = Path.GetFileName(AppDomain.CurrentDomain.FriendlyName);
            return string.IsNullOrEmpty(appName) ? string.Empty : appName.Trim();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetAssemblyFileVersion()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // This reports the file version of the assembly that contains this code, which is not
            // necessarily the running application's.
            return FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion;
        }

        /// <summary>
        /// Each call appends a line "Inner exception: message trace" for the next inner exception
        /// and then recurses into it. An exception A wrapping B, which wraps C, gives A's trace,
        /// then a line for B, then a line for C.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string CollectInnerExceptionStackTraces(string accu, Exception exception)
        {
            Exception inner = exception.InnerException;
            if (null == inner)
            {
                // Trimming once at the end removes the leading line break left when the outer
                // trace is empty.
                return accu.Trim();
            }

            accu = string.Format("{0}{1}Inner exception: {2} {3}", accu, Environment.NewLine, inner.Message, inner.StackTrace);

            return CollectInnerExceptionStackTraces(accu, inner);
        }
    }
}
