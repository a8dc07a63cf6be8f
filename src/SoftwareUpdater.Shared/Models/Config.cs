/*
 * Plain settable settings for one package: its id, package name, file path and arguments, with no
 * validation or defaults.
 */
namespace SoftwareUpdater.Shared.Models
{
    public sealed class Config
    {
        public string Id { get; set; }

        public string PackageName { get; set; }

        public string FilePath { get; set; }

        public string Arguments { get; set; }
    }
}
