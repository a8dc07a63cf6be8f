/*
 * A package version with its file; File here is the Models.File type from this namespace, not
 * System.IO.File.
 */
namespace SoftwareUpdater.Shared.Models
{
    public sealed class Package
    {
        public string Version { get; set; }

        public File File { get; set; }
    }
}
