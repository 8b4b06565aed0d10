/*
 * Parameterless void delegate for dimension change notifications.
 */
namespace Belsavel.UI
{
	public delegate void OnRectTransformDimensionsChangeDelegate();
}
