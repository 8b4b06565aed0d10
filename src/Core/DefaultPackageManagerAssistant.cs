/*
 * Orders packages by ascending Priority, so lower numbers come first; ties keep input order.
 */
using System.Collections.Generic;
using Belsavel.Core;
using System.Linq;

namespace Belsavel.Core {
    
    public class DefaultPackageManagerAssistant : IPackageManagerAssistant
    {
        public IList<IPackage> PrioritizePackages (ICollection<IPackage> packages)
        {
            return packages.OrderBy(p => p.Priority).ToList();
        }
    }
}
