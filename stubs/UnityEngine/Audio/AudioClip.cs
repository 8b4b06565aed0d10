// Unity engine stand-in: AudioClip, a sound asset (no samples: the stand-in plays nothing).
namespace UnityEngine
{
	public class AudioClip : Object { }
}
