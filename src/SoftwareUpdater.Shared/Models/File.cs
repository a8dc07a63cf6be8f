/*
 * Pairs a file's Md5 string with the URL it is fetched from.
 */
namespace SoftwareUpdater.Shared.Models
{
    public sealed class File
    {
        public string Md5 { get; set; }

        public string Url { get; set; }
    }
}
