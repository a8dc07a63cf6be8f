/*
 * Decides whether an update should be installed by comparing the local file with the latest
 * release. An update is reported when the package version parses higher than the local one, or
 * when the MD5 digests differ. A changed file with an equal version therefore still counts as
 * newer. Version strings are padded to four components before they are compared.
 */
using System;
using System.Runtime.CompilerServices;
using SoftwareUpdater.Shared.Request;
using FileInfo = SoftwareUpdater.Shared.Models.FileInfo;

namespace SoftwareUpdater.Shared.Activities
{
    internal static class IsNewerVersionAvailable
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Execute(IsNewerVersionAvailableRequest request)
        {
            FileInfo localFile = request.CurrentFile;
            Models.File latestReleaseFile = request.LatestFile;
            Models.Package latestPackage = request.LatestPackage;

            // The digest check runs only when the version check is false, and ignoring case lets
            // hex digests in either letter case match.
            return IsHigherVersion(latestPackage.Version, localFile.Version)
                   || !localFile.Md5.Equals(latestReleaseFile.Md5, StringComparison.InvariantCultureIgnoreCase);

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsHigherVersion(string package, string local)
        {
            // Missing or unparseable versions return false, which leaves the decision to the
            // digest comparison.
            if (string.IsNullOrEmpty(package) || string.IsNullOrEmpty(local))
            {
                return false;
            }

            Version packageVersion;
            try
            {
                packageVersion = NormalizeVersion(package);
            }
            catch
            {
                return false;
            }

            Version localVersion;
            try
            {
                localVersion = NormalizeVersion(local);
            }
            catch
            {
                return false;
            }

            return packageVersion.CompareTo(localVersion) > 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Version NormalizeVersion(string s)
        {
            try
            {
                Version v = new Version(s);
                int major = (v.Major == -1) ? 0 : v.Major;
                int minor = (v.Minor == -1) ? 0 : v.Minor;
                int build = (v.Build == -1) ? 0 : v.Build;
                int revision = (v.Revision == -1) ? 0 : v.Revision;

                return new Version(major, minor, build, revision);
            }
            catch
            {
                // Any parse error, such as "abc" or the single component "1", becomes
                // InvalidOperationException, which IsHigherVersion turns into false.
                throw new InvalidOperationException();
            }
        }
    }
}
