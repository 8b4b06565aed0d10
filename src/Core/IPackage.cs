/*
 * Package description with a list of bundle names, a name, an int priority and a minimum level.
 */
using System.Collections.Generic;

namespace Belsavel.Core
{
	public interface IPackage
	{
		IList<string> Bundles { get; }
		string Name { get; }
		int Priority { get; }
		int MinLevel { get; }
	}
}
