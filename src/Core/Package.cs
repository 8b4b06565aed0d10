/*
 * Read-only IPackage view over a PackageMessage; each property reads the message on access, and
 * Bundles returns the message's own list, so changes to the message show through.
 */
using System.Collections;
using System.Collections.Generic;
using System;

namespace Belsavel.Core
{
    [Serializable]
    public class Package : IPackage
    {
        private PackageMessage packageMessage; 
        
        public Package(PackageMessage packageMessage) 
        {
            this.packageMessage = packageMessage;
        }
        
        public IList<string> Bundles {
            get { return packageMessage.bundles; }
        }

        public string Name {
            get { return packageMessage.name; }
        }

        public int Priority {
            get { return packageMessage.priority; }
        }
        
        public int MinLevel {
            get { return packageMessage.minLevel; }   
        }
    }
}
