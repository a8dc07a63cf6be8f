/*
 * Downloads one resource from a URI to a local path with a WebClient and sends a fixed User-Agent.
 * Errors from the request or from writing the file propagate to the caller.
 */
using System;
using System.Net;
using System.Runtime.CompilerServices;

namespace SoftwareUpdater.Shared.Activities
{
    internal static class Download
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void File(Uri downloadUrl, string downloadPath)
        {
            using (WebClient webClient = new WebClient())
            {
                webClient.Headers["User-Agent"] = "SoftwareUpdater";
                webClient.DownloadFile(downloadUrl, downloadPath);	
            }
        }
    }
}
