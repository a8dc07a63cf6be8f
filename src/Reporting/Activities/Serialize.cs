/*
 * Turns an ExceptionReport into a JSON string by writing it to a memory stream with
 * DataContractJsonSerializer. The serializer writes UTF-8 by default, so decoding the buffer with
 * Encoding.UTF8 gives back the text.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using Reporting.Models;
using System.Runtime.CompilerServices;

namespace Reporting.Activities
{
    internal static class Serialize
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ExceptionReport(ExceptionReport report)
        {
            DataContractJsonSerializer dataSerializer = new DataContractJsonSerializer(typeof(ExceptionReport));
            using (MemoryStream stream = new MemoryStream())
            {
                dataSerializer.WriteObject(stream, report);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }
}
