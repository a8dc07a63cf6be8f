/*
 * Updates a local file from a package server and then starts it. Main reads a JSON config from the
 * path in args[0], sends a ping in the background, and compares the latest package with the local
 * file. Only when a newer version is available does it download to a temporary file, check the MD5
 * and swap the file in. The file is then run with the configured arguments and Main returns 0; any
 * exception on the way is reported and Main returns 1.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Common.Util;
using Reporting.Activities;
using SoftwareUpdater.Shared.Activities;
using SoftwareUpdater.Shared.Models;
using SoftwareUpdater.Shared.Request;
using FileInfo = SoftwareUpdater.Shared.Models.FileInfo;

namespace SoftwareUpdater
{
    internal static class Program
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Main(string[] args)
        {
            // Declared outside the try so the catch can report the Id, falling back to an empty Id
            // when reading the config itself failed.
            Config config = null;
            try
            {
                config = Json.Deserialize<Config>(System.IO.File.ReadAllText(args[0]));
                Do.Async(() => Ping.LogFile(config));

                Package latestPackage = GetLatestPackageInfo.Execute(config.Id, config.PackageName);
                FileInfo localFile = GetLocalFileInfo.Execute(config.FilePath);
                IsNewerVersionAvailableRequest request = new IsNewerVersionAvailableRequest
                {
                    CurrentFile = localFile,
                    LatestFile = latestPackage.File,
                    LatestPackage = latestPackage
                };

                if (IsNewerVersionAvailable.Execute(request))
                {
                    string downloadPath = Path.GetTempFileName();
                    Download.File(new Uri(latestPackage.File.Url), downloadPath);
                    if (!Hash.Md5FromFile(downloadPath).Equals(latestPackage.File.Md5, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The temporary download is removed before throwing, so a rejected file is
                        // left neither in place nor in the temp folder.
                        System.IO.File.Delete(downloadPath);
                        throw new InvalidDataException("The downloaded file does not match the published MD5.");
                    }

                    Replace.File(config.FilePath, downloadPath);
                }

                RunProgram.AndContinue(config.FilePath, config.Arguments);
                return 0;
            }
            catch (Exception error)
            {
                Report.ExceptionWithId(error, config == null ? string.Empty : config.Id);
                return 1;
            }
        }
    }
}
