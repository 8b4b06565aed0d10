namespace Belsavel.UI
{
	/// <summary>
	/// How a Gradient effect spreads its colours: Local runs the gradient over each character on its
	/// own.
	/// </summary>
	public enum GradientMode
	{
		Local
	}
}
