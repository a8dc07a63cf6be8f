/*
 * Asks the update server for the newest package. It builds a PackageInfoRequest from the client id
 * and package name, serializes it with Json.Serialize, and POSTs it through
 * WebClient.UploadString. The reply body is then deserialized into a Package.
 */
using System;
using System.Net;
using System.Text;
using Common.Util;
using SoftwareUpdater.Shared.Models;
using SoftwareUpdater.Shared.Request;
using System.Runtime.CompilerServices;

namespace SoftwareUpdater.Shared.Activities
{
    internal static class GetLatestPackageInfo
    {
        /// <summary>
        /// This is read once, when the class is first used; the environment variable overrides the
        /// built-in default, and later changes to it have no effect.
        /// </summary>
        private static readonly string ServerUrl = Environment.GetEnvironmentVariable("SOFTWAREUPDATER_SERVER_URL") ?? "http://softwareupdate.example/package";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Package Execute(string clientId, string packageName)
        {
            PackageInfoRequest packageInfoRequest = new PackageInfoRequest(clientId, packageName);
            string serializedRequest = Json.Serialize(packageInfoRequest);

            string serializedPackage;
            using (WebClient webClient = new WebClient())
            {
                webClient.Headers["Content-Type"] = "application/json";
                webClient.Headers["User-Agent"] = "SoftwareUpdater";
                webClient.Encoding = Encoding.UTF8;
                // With Encoding set to UTF8, both the request text and the decoded response use
                // UTF-8.
                serializedPackage = webClient.UploadString(ServerUrl, serializedRequest);
            }

            // An empty reply makes Require throw ArgumentException, and a reply that is not a
            // Package yields null.
            return Json.Deserialize<Package>(serializedPackage);
        }
    }
}
