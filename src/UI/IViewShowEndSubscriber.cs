/*
 * Extends IViewEventSubscriber with a show-end callback receiving the view.
 */
using UnityEngine;

namespace Belsavel.UI
{
	public interface IViewShowEndSubscriber : IViewEventSubscriber
	{
		void OnViewShowEnd( GameObject view );
	}
}
