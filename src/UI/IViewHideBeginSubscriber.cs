/*
 * Extends IViewEventSubscriber with a hide-begin callback receiving the view.
 */
using UnityEngine;

namespace Belsavel.UI
{
	public interface IViewHideBeginSubscriber : IViewEventSubscriber
	{
		void OnViewHideBegin( GameObject view );
	}
}
