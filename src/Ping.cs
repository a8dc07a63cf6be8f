using System;
using System.Net;
using System.Reflection;
using SoftwareUpdater.Shared.Models;
using System.Runtime.CompilerServices;

namespace SoftwareUpdater.Shared.Activities
{
    internal static class Ping
    {
        /// <summary>
        /// This is read once on first use, with a built-in default used when the variable is unset.
        /// </summary>
        private static readonly string LogFilePingUrl = Environment.GetEnvironmentVariable("SOFTWAREUPDATER_PING_URL") ?? "https://analytics.example/softwareupdater.ping";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogFile(Config config)
        {
                // GetCallingAssembly names the assembly that called LogFile, and NoInlining keeps
                // inlining from changing which assembly that is.
                Assembly assembly = Assembly.GetCallingAssembly();
                Version version = assembly.GetName().Version;
                var userAgent = string.Format("{0} {1}", config.Id, version);

                SendPing(LogFilePingUrl, userAgent);
        }

        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SendPing(string url, string userAgent)
        {
            using (WebClient webClient = new WebClient())
            {
                webClient.Headers["User-Agent"] = userAgent;
                // Opening the stream sends the request, and the empty using block closes the
                // response without reading it.
                using (webClient.OpenRead(url)){}
            }
        }
    }
}
