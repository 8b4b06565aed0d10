// Unity engine stand-in: AudioClip, a sound asset (no samples: the stand-in plays nothing).
namespace UnityEngine
{
	/// <summary>A sound: every clip of the stand-in is one second of silence at 44100 samples a second.</summary>
	public class AudioClip : Object
	{
		internal const int Frequency = 44100;

		public int samples { get { return Frequency; } }
	}
}
