namespace Belsavel.Actions
{
	/// <summary>
	/// Something the game does to its scene on request (highlight an object, move the camera, fade
	/// views): Execute does it, Stop ends whatever it keeps running, Undo puts back what it changed.
	/// </summary>
	public interface IGameAction
	{
		void Execute();
		void Stop();
		void Undo();
	}
}
