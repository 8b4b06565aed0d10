/*
 * Exposes the package list from the game-context data as an IPackageReporter. Packages is empty
 * while the data is unavailable, and the interface view builds a fresh name-keyed dictionary of
 * Package wrappers on every access.
 */
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;

namespace Belsavel.Core
{
    public class ContentPackages : GameContextModel<ContentPackagesMessage, ContentPackages>, IPackageReporter
    {
        public List<PackageMessage> Packages
        {
            get {
                if (!IsAvailable()) {
                    return new List<PackageMessage>();
                }

                return Data.packages;
            }
        }

        IDictionary<string, IPackage> IPackageReporter.Packages
        {
            // ToDictionary throws if two packages share a name.
            get { return Packages.ToDictionary(p => p.name, p => (IPackage)new Package(p)); }
        }
    }

    [ProtoBuf.ProtoContract]
    public class ContentPackagesMessage : Belsavel.Core.Protobuf.ProtobufMessage
    {
        [ProtoBuf.ProtoMember(1)]
        public List<PackageMessage> packages;
    }
}
