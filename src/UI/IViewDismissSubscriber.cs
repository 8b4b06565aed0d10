/*
 * Extends IViewEventSubscriber with a dismiss callback receiving the view GameObject.
 */
using UnityEngine;

namespace Belsavel.UI
{
	public interface IViewDismissSubscriber : IViewEventSubscriber
	{
		void OnViewDismiss( GameObject view );
	}
}
