/*
 * Invisible is 0, so default(Visibility) is Invisible.
 */
namespace Belsavel.UI
{
	public enum Visibility
	{
		Invisible,
		Visible
	}
}
