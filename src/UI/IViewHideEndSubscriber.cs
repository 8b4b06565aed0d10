/*
 * Extends IViewEventSubscriber with a hide-end callback receiving the view.
 */
using UnityEngine;

namespace Belsavel.UI
{
	public interface IViewHideEndSubscriber : IViewEventSubscriber
	{
		void OnViewHideEnd( GameObject view );
	}
}
