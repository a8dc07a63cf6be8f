namespace SoftwareUpdater.Shared.Models
{
    internal sealed class Package
    {
        public string Version { get; set; }

        public File File { get; set; }
    }
}
