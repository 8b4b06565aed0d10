using System.Collections.Generic;

namespace Belsavel.Core
{
	/// <summary>
	/// Orders a package session's packages into the sequence they should download in.
	/// </summary>
	public interface IPackageManagerAssistant
	{
		// Takes a list of packages required for the current package session
		// and prioritizes the order in which packages should be downloaded.
		IList<IPackage> PrioritizePackages( ICollection<IPackage> packages );
	}
}
