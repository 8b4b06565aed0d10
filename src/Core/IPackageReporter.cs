/*
 * Reports known packages as a dictionary keyed by string.
 */
using System.Collections.Generic;

namespace Belsavel.Core
{
	public interface IPackageReporter
	{
		IDictionary<string, IPackage> Packages { get; }
	}
}
