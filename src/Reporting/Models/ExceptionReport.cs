/*
 * Data contract describing one captured exception together with the application, operating system
 * and culture it occurred under; every property is a DataMember, so all twelve are included when
 * it is serialized.
 */
using System.Runtime.Serialization;

namespace Reporting.Models
{
    [DataContract]
    internal sealed class ExceptionReport
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string ApplicationName { get; set; }

        [DataMember]
        public string ApplicationVersion { get; set; }

        [DataMember]
        public string MethodName { get; set; }

        [DataMember]
        public string OsName { get; set; }

        [DataMember]
        public string OsVersion { get; set; }

        [DataMember]
        public string OsPlatform { get; set; }

        [DataMember]
        public string Culture { get; set; }

        [DataMember]
        public string ExceptionName { get; set; }

        /// <summary>
        /// The exception date is carried as a string, not a DateTime, so its format is whatever the
        /// code that fills the report writes.
        /// </summary>
        [DataMember]
        public string ExceptionDateBinary { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string StackTrace { get; set; }
    }
}
