/*
 * None takes the implicit value 0, while Oven and Mixer carry explicit values 1 and 16.
 */
namespace Belsavel.Game
{
	public enum ApplianceType
	{
		None,
		Oven = 1,
		Mixer = 16
	}
}
