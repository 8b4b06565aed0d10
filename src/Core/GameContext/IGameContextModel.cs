namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// A component that takes its data from the game context: GameContextComponentLoader hands
	/// it the controller at start, and it registers its observer and cache component there.
	/// </summary>
	public interface IGameContextModel
	{
		void InitGameContextModel(GameContextController gcController);
	}
}
