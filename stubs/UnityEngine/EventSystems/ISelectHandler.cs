// Unity engine stand-in: ISelectHandler.
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Called as the object becomes the selected one.
	/// </summary>
	public interface ISelectHandler
	{
		void OnSelect(BaseEventData eventData);
	}
}
