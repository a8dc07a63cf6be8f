/*
 * Checks whether a URI can be reached. File URIs are tested by whether the local path exists, and
 * others by opening a read stream with WebClient and closing it at once.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;

using Common.Annotations;

namespace Common.Extensions {
    public static class UriExtensions {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsAvailable([NotNull] this Uri url) {
            if (url.IsFile) {
                return File.Exists(url.LocalPath);
            }

            try {
                using (var client = new WebClient()) {
                    using (client.OpenRead(url)) {
                        return true;
                    }
                }
            }
            catch {
                // Any exception while opening, such as a network or HTTP error, counts as
                // unavailable.
                return false;
            }
        }
    }
}
