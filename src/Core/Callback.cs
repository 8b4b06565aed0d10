namespace Belsavel.Core
{
	/// <summary>
	/// A handler with no arguments and no result.
	/// </summary>
	public delegate void Callback();
}
