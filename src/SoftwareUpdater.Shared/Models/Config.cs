namespace SoftwareUpdater.Shared.Models
{
    internal sealed class Config
    {
        public string Id { get; set; }

        public string PackageName { get; set; }

        public string FilePath { get; set; }

        public string Arguments { get; set; }
    }
}
