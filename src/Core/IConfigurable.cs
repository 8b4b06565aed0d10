namespace Belsavel.Core
{
	/// <summary>
	/// A view or controller that is set up from one configuration object (its data, config or
	/// controller).
	/// </summary>
	public interface IConfigurable<T>
	{
		void Configure(T config);
	}
}
