/*
 * Each frame, moves its GameObject to the last sibling under its parent ViewManager whenever
 * another view sits above it.
 */
using UnityEngine;

namespace Belsavel.UI
{
	public class TopMostView : MonoBehaviour {

		private ViewManager _parentViewManager;

		void Update () {
			if (!ParentViewManager.IsTopView(gameObject))
			{
				ParentViewManager.MoveToTop(gameObject);
			}
		}

		private ViewManager ParentViewManager
		{
			get 
			{ 
				if (_parentViewManager == null)
				{
					_parentViewManager = ViewManager.GetParentViewManager(transform);
				}

				return _parentViewManager;
			}
		}
	}
}
