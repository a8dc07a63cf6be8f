/*
 * Version and Md5 pair for a file; private setters keep both fixed after construction.
 */
using System.Runtime.CompilerServices;

namespace SoftwareUpdater.Shared.Models
{
    public sealed class FileInfo
    {
        /// <summary>
        /// Shared instance for a missing file; its empty strings keep Version and Md5 non-null, and
        /// the private setters stop code outside the class from changing it.
        /// </summary>
        public static readonly FileInfo NotPresent = new FileInfo(string.Empty, string.Empty);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FileInfo(string version, string md5)
        {
            Version = version;
            Md5 = md5;
        }

        public string Version { get; private set; }

        public string Md5 { get; private set; }
    }
}
