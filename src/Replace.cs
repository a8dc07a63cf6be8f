/*
 * Copies a file's bytes over another file and then deletes the source. If reading or writing
 * throws, the delete is never reached and the source stays in place.
 */
using System.IO;
using System.Runtime.CompilerServices;

namespace SoftwareUpdater.Shared.Activities
{
    internal static class Replace
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void File(string fileToReplace, string newFile)
        {
            byte[] bytes = System.IO.File.ReadAllBytes(newFile);
            System.IO.File.WriteAllBytes(fileToReplace, bytes);
            System.IO.File.Delete(newFile);
        }
    }
}
