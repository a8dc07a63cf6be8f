/*
 * Serializable request naming a client and a package; the constructor sets both, and because the
 * private setters are marked DataMember, DataContractSerializer can also fill them when reading.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace SoftwareUpdater.Shared.Request
{
    [DataContract]
    internal sealed class PackageInfoRequest
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PackageInfoRequest(string clientId, string packageName)
        {
            ClientId = clientId;
            PackageName = packageName;
        }

        [DataMember]
        public string ClientId { get; private set; }

        [DataMember]
        public string PackageName { get; private set; }
    }
}
