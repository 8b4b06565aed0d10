// Unity engine stand-in: AnimatorStateInfo, what an Animator tells of its current state.
namespace UnityEngine
{
	/// <summary>The current state of an Animator's layer: its hashes, how far it has played and how long one play lasts.</summary>
	public struct AnimatorStateInfo
	{
		readonly int _fullPathHash;
		readonly int _shortNameHash;
		readonly float _normalizedTime;
		readonly float _length;

		internal AnimatorStateInfo(int fullPathHash, int shortNameHash, float normalizedTime, float length)
		{
			_fullPathHash = fullPathHash;
			_shortNameHash = shortNameHash;
			_normalizedTime = normalizedTime;
			_length = length;
		}

		/// <summary>The hash of "Base Layer.[Machine.]State".</summary>
		public int fullPathHash { get { return _fullPathHash; } }

		/// <summary>The hash of the state's own name.</summary>
		public int shortNameHash { get { return _shortNameHash; } }

		/// <summary>The plays done so far: 0.5 halfway through the first, 1 at its end, and on beyond.</summary>
		public float normalizedTime { get { return _normalizedTime; } }

		/// <summary>The seconds one play lasts.</summary>
		public float length { get { return _length; } }

		/// <summary>Whether the state is the one named, by its full path ("Base Layer.Idle") or its own name ("Idle").</summary>
		public bool IsName(string name)
		{
			int hash = Animator.StringToHash(name);
			return hash == _fullPathHash || hash == _shortNameHash;
		}
	}
}
