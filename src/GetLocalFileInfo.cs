/*
 * Describes a file on disk for update checks: it returns FileInfo.NotPresent when the file is
 * missing, and otherwise its version resource and MD5 digest.
 */
using System.Diagnostics;
using System.IO;
using Common.Util;
using FileInfo = SoftwareUpdater.Shared.Models.FileInfo;
using System.Runtime.CompilerServices;

namespace SoftwareUpdater.Shared.Activities
{
    internal static class GetLocalFileInfo
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FileInfo Execute(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return FileInfo.NotPresent;
            }

            // FileVersion is null when the file has no version resource.
            string version = FileVersionInfo.GetVersionInfo(filePath).FileVersion;
            string md5 = Hash.Md5FromFile(filePath);
            return new FileInfo(version, md5);
        }
    }
}
