using System.Collections.Generic;

namespace Belsavel.UI
{
	/// <summary>
	/// View controller pool for dynamically showing the needed view controllers
	/// and reusing existing ones
	/// </summary>
	public class ViewControllerPool<T> where T : IPoolableViewController
	{
		IViewControllerPoolDelegate<T> _delegate;
		List<T> _viewControllers = new List<T>();
		
		public ViewControllerPool(IViewControllerPoolDelegate<T> inDelegate)
		{
			_delegate = inDelegate;
		}
		
		/// <summary>
		/// Refresh the pool, re-creating view controllers as needed
		/// </summary>
		public void Refresh()
		{
			// remove extra views
			for (int i = _viewControllers.Count - 1; i >= 0 ; --i)
			{
				T vc = _viewControllers[i];
				
				// Kept controllers are refreshed with their index. Those at or past PoolCount are
				// dismissed. With 5 held and a count of 3, items 4 and 3 go.
				if (i < _delegate.PoolCount)
				{
					_delegate.RefreshPoolableViewController(vc, i);
				}
				else
				{
					vc.Dismiss();
					// Remove deletes the first equal item. Controllers that compare equal could
					// make it delete the wrong entry.
					_viewControllers.Remove(vc);
				}
			}
			
			// expand to cover refreshed data
			for (int i = _viewControllers.Count; i < _delegate.PoolCount; ++i)
			{
				T vc = _delegate.MakePoolableViewController(i);
				vc.Present();
				
				_viewControllers.Add(vc);
			}
		}

		/// <summary>
		/// Clear the whole pool
		/// </summary>
		public void Clear()
		{
			foreach (var viewController in _viewControllers)
			{
				viewController.Dismiss();
			}

			// Every controller is dismissed before the list is emptied, so none is left presented.
			_viewControllers.Clear();
		}
	}
}
