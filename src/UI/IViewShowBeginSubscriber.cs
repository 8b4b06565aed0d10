/*
 * Extends IViewEventSubscriber with a show-begin callback receiving the view.
 */
using UnityEngine;

namespace Belsavel.UI
{
	public interface IViewShowBeginSubscriber : IViewEventSubscriber
	{
		void OnViewShowBegin( GameObject view );
	}
}
