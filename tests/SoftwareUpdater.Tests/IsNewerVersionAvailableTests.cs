/*
 * Checks IsNewerVersionAvailable with a local FileInfo against a package of a given version and
 * MD5; IsNewer passes the same File both as LatestFile and as the package's file.
 */
using SoftwareUpdater.Shared.Activities;
using SoftwareUpdater.Shared.Models;
using SoftwareUpdater.Shared.Request;
using Xunit;

namespace SoftwareUpdater.Tests
{
    public class IsNewerVersionAvailableTests
    {
        [Fact]
        public void NewerWhenThePackageVersionIsHigherOrTheFileDiffersOrIsMissing()
        {
            // A higher package version counts as newer even when the MD5s differ only in letter
            // case.
            Assert.True(IsNewer(new FileInfo("1.0", "abc"), "2.0", "ABC"));
            Assert.True(IsNewer(new FileInfo("2.0", "abc"), "2.0", "def"));
            Assert.True(IsNewer(FileInfo.NotPresent, "2.0", "abc"));
        }

        [Fact]
        public void NotNewerWhenTheFileIsEqualOrThePackageOlder()
        {
            // The same version with MD5s that differ only in letter case counts as equal, and a
            // local version above the package's is not replaced.
            Assert.False(IsNewer(new FileInfo("2.0", "abc"), "2.0", "ABC"));
            Assert.False(IsNewer(new FileInfo("3.0", "abc"), "2.0", "abc"));
        }

        private static bool IsNewer(FileInfo local, string packageVersion, string packageMd5)
        {
            File file = new File { Md5 = packageMd5, Url = "http://127.0.0.1/tool" };
            return IsNewerVersionAvailable.Execute(new IsNewerVersionAvailableRequest
            {
                CurrentFile = local,
                LatestFile = file,
                LatestPackage = new Package { Version = packageVersion, File = file }
            });
        }
    }
}
