/*
 * Converts objects to and from JSON text with DataContractJsonSerializer, and uses UTF-8 between
 * the serializer's byte streams and .NET strings. Both methods reject null or empty input up front
 * through Require.That. The serializer is built for the generic type argument rather than for the
 * object's runtime type.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Runtime.CompilerServices;
using Common.Annotations;
using Common.Extensions;

namespace Common.Util
{
    public static class Json
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static string Serialize<TObjectToConvert>([NotNull] TObjectToConvert obj) where TObjectToConvert : class
        {
            Require.That(obj.IsNotNull(), "Provided object is null");
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(TObjectToConvert));

            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        [CanBeNull]
        public static TResult Deserialize<TResult>([NotNull] string json) where TResult : class
        {
            Require.That(string.IsNullOrEmpty(json).IsFalse(), "Provided json string is null or empty.");

            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(TResult));
                // The "as" cast turns a result that is not a TResult into null instead of
                // throwing, so callers must handle a null return.
                return serializer.ReadObject(ms) as TResult;
            }
        }
    }
}
