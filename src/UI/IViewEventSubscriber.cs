namespace Belsavel.UI
{
	/// <summary>
	/// The base of the view event subscribers. A ViewShowHideHelper keeps a list of these and calls
	/// each one through the IView*Subscriber interfaces it also implements.
	/// </summary>
	public interface IViewEventSubscriber
	{
	}
}
