/*
 * Bundles the current file info with the latest file and package; it only carries data and has no
 * comparison logic.
 */
using SoftwareUpdater.Shared.Models;

namespace SoftwareUpdater.Shared.Request
{
    internal sealed class IsNewerVersionAvailableRequest
    {
        public FileInfo CurrentFile { get; set; }

        public File LatestFile { get; set; }

        public Package LatestPackage { get; set; }
    }
}
