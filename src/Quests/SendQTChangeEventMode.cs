/*
 * Three modes valued 0 to 2, from never sending to always sending.
 */
namespace Belsavel.Quests
{
	public enum SendQTChangeEventMode
	{
		NeverSend,
		SendOnCompletion,
		AlwaysSend
	}
}
