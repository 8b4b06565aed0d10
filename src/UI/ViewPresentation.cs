/*
 * Immediate is 0, so it is the default presentation.
 */
namespace Belsavel.UI
{
	public enum ViewPresentation
	{
		Immediate,
		Background
	}
}
