/*
 * Signed values: 1 when visibility changes to visible, -1 to invisible, 0 unchanged.
 */
namespace Belsavel.UI
{
	public enum VisibilityDelta
	{
		VisibilityNotChanged = 0,
		VisibilityChangedToVisible = 1,
		VisibilityChangedToInvisible = -1
	}
}
