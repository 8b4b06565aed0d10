// Unity engine stand-in: IDeselectHandler.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Called as the object stops being the selected one.
	/// </summary>
	public interface IDeselectHandler
	{
		void OnDeselect(BaseEventData eventData);
	}
}
