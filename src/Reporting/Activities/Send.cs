/*
 * Posts a serialized report as UTF-8 JSON to an endpoint taken from an environment variable, or
 * from a built-in default when the variable is unset. Every exception from the request is caught
 * and discarded, so the caller never sees a failed send.
 */
using System;
using System.Net;
using System.Text;
using System.Runtime.CompilerServices;

namespace Reporting.Activities
{
    internal static class Send
    {
        /// <summary>
        /// This is read once, when the class is first used.
        /// </summary>
        private static readonly string ExceptionEndpoint = Environment.GetEnvironmentVariable("REPORTING_EXCEPTION_URL") ?? "http://report.example/exception";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SerializedReport(string serializedReport)
        {
            try
            {
                using (WebClient webClient = new WebClient())
                {
                    webClient.Encoding = Encoding.UTF8;
                    webClient.Headers["Content-Type"] = "application/json";
                    webClient.Headers["User-Agent"] = "Reporting";
                    webClient.UploadString(ExceptionEndpoint, serializedReport);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
