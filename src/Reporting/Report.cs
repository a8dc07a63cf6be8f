/*
 * Public entry point for error reporting that builds a report, serializes it to JSON and sends it,
 * in that order. Exception uses an empty id, while ExceptionWithId passes the caller's. Send
 * failures are swallowed, but exceptions raised while building or serializing the report reach the
 * caller.
 */
using System;
using System.Runtime.CompilerServices;

namespace Reporting.Activities
{
    public static class Report
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Exception(Exception error)
        {
            var report = ParseExceptionReport.From(error, string.Empty);
            var jsonReport = Serialize.ExceptionReport(report);
            Send.SerializedReport(jsonReport);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ExceptionWithId(Exception error, string id)
        {
            var report = ParseExceptionReport.From(error, id);
            var jsonReport = Serialize.ExceptionReport(report);
            Send.SerializedReport(jsonReport);
        }
    }
}
