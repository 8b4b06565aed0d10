/*
 * Read-only text and image, with a dismiss call.
 */
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
	public interface IFloatingTextViewController
	{
		string Text { get; }
		string Image { get; }

		void DismissFloatingText();
	}
}
