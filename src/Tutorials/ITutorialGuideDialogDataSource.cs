/*
 * Read-only dialog data: character image name, text, a Vector3 bubble offset, and the bubble
 * Direction and Anchor.
 */
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Tutorials
{
	public interface ITutorialGuideDialogDataSource
	{
		string CharacterImageName { get; }
		string DialogText { get; }
		Vector3 BubbleOffset { get; }
		Direction BubbleDirection { get; }
		Anchor BubbleAnchor { get; }
	}
}
