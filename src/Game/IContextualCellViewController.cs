/*
 * Extends IConfigurable<MonoBehaviour> and adds Present and Dismiss for a cell view.
 */
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Game
{
	public interface IContextualCellViewController : IConfigurable<MonoBehaviour>
	{
		void Present();
		void Dismiss();
	}
}
