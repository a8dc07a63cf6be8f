/*
 * A WebClient whose HTTP requests accept and transparently decompress GZip or Deflate responses.
 */
using System;
using System.Net;
using System.Runtime.CompilerServices;

namespace Common.Types {
    public class CompressionAwareWebClient : WebClient {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override WebRequest GetWebRequest(Uri address) {
            HttpWebRequest request = (HttpWebRequest) base.GetWebRequest(address);

            // Decompression is set only when the base call produced a request.
            if (request != null) {
                // Request GZIP-ed compression
                request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            }
            return request;
        }
    }
}
