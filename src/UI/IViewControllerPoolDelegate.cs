/*
 * Supplies a pool size, creates a view controller for an index, and refreshes one for an index.
 */
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
	public interface IViewControllerPoolDelegate<T>
	{
		int PoolCount { get; }
		T MakePoolableViewController( int index );
		void RefreshPoolableViewController( T viewController, int index );
	}
}
