namespace Belsavel.Tutorials.Actions
{
	/// <summary>
	/// An action that does nothing and is done at once; it stands in until a real one is loaded.
	/// </summary>
	public class NullTutorialAction : TutorialAction
	{
		public override void OnActionStarted()
		{
		}

		public override void OnActionEnded()
		{
		}
	}
}
