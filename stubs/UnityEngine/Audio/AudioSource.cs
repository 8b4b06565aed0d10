// Unity engine stand-in: AudioSource, which plays a clip (silently: it only keeps the play position as time passes).
namespace UnityEngine
{
	/// <summary>
	/// Plays a clip. The play position follows the engine's real time from Play (which starts over unless the source was
	/// paused); a clip that does not loop stops at its end and keeps that position (timeSamples equals the clip's samples)
	/// until it is played, stopped or moved again.
	/// </summary>
	public class AudioSource : Behaviour
	{
		bool _playing;
		float _startedAt;
		float _offset;

		public AudioClip clip { get; set; }

		public float volume { get; set; } = 1f;

		public bool loop { get; set; }

		public bool isPlaying { get { return _playing && (loop || Position() < Length()); } }

		/// <summary>The play position in seconds.</summary>
		public float time
		{
			get { return Position(); }
			set
			{
				_offset = value;
				_startedAt = Time.realtimeSinceStartup;
			}
		}

		public int timeSamples { get { return (int)(Position() * AudioClip.Frequency); } }

		public void Play()
		{
			if (clip == null) return;
			if (_playing || Position() >= Length()) _offset = 0f;
			_playing = true;
			_startedAt = Time.realtimeSinceStartup;
		}

		public void Stop()
		{
			_playing = false;
			_offset = 0f;
		}

		public void Pause()
		{
			_offset = Position();
			_playing = false;
		}

		float Length() { return clip == null ? 0f : clip.samples / (float)AudioClip.Frequency; }

		float Position()
		{
			float position = _playing ? _offset + Time.realtimeSinceStartup - _startedAt : _offset;
			if (loop && Length() > 0f) return position % Length();
			return System.Math.Min(position, Length());
		}
	}
}
