/*
 * Takes write-only container and boundary transforms, keeps settable layout and visibility dirty
 * flags, and exposes per-element visibility and delta int arrays.
 */
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.UI
{
	public interface IElementVisibilityDetector
	{
		RectTransform ElementsContainer { set; }
		RectTransform VisibilityBoundary { set; }
		
		bool IsLayoutDirty { get; set; }
		bool IsVisibilityDirty { get; set; }
		
		int[] ElementsVisibility { get; }
		int[] ElementsVisibilityDelta { get; }
	}
}
