/*
 * Present, refresh and dismiss calls for pooled view controllers.
 */
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
	public interface IPoolableViewController
	{
		void Present();
		void Refresh();
		void Dismiss();
	}
}
