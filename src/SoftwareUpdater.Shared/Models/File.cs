namespace SoftwareUpdater.Shared.Models
{
    internal sealed class File
    {
        public string Md5 { get; set; }

        public string Url { get; set; }
    }
}
