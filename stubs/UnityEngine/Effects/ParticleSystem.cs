// Unity engine stand-in: ParticleSystem (draws nothing).
namespace UnityEngine
{
	/// <summary>A particle effect; the stand-in draws nothing, so playing it does nothing.</summary>
	public class ParticleSystem : Component
	{
		public bool playOnAwake { get; set; } = true;

		public void Play() { }
	}
}
