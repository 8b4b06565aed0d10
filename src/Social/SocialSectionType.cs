/*
 * Gifts, Requests and Friends valued 0, 1 and 2.
 */
namespace Belsavel.Social
{
	public enum SocialSectionType
	{
		Gifts,
		Requests,
		Friends
	}
}
