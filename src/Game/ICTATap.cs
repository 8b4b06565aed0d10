/*
 * Single parameterless callback invoked for a tap.
 */
namespace Belsavel.Game
{
	public interface ICTATap
	{
		void OnCTATap();
	}
}
