// Unity engine stand-in: BaseEventData.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// The data of an event that is sent to a handler (select and deselect carry no more).
	/// </summary>
	public class BaseEventData
	{
	}
}
