using System;
using UnityEngine;

namespace Belsavel.UI
{
	/// <summary>
	/// Runs the tweens under its object (TweenRectTranslationPoints on it or its children) from
	/// progress 0 to 1 over DurationInSeconds. PlayOneShot runs once and then calls back; Play
	/// repeats from the start until it is set false; ResetController stops and puts the tweens
	/// back at their start.
	/// </summary>
	public class TweenController : MonoBehaviour
	{
		[SerializeField]
		private float _durationInSeconds = 1f;

		/// <summary>
		/// Set in a prefab for tweens that run once each time the object is enabled, with no one
		/// to call PlayOneShot. A play already started (before the object was shown) is left alone.
		/// </summary>
		public bool playOnEnable;

		private bool _playing;
		private bool _oneShot;
		private float _elapsed;
		private Action _onComplete;

		public float DurationInSeconds
		{
			get { return _durationInSeconds; }
			set { _durationInSeconds = value; }
		}

		public bool Play
		{
			get
			{
				return _playing;
			}
			set
			{
				// Stopping keeps the tweens where they are and drops a pending one-shot callback.
				if (value)
				{
					Begin(false, null);
				}
				else
				{
					_playing = false;
					_onComplete = null;
				}
			}
		}

		/// <summary>
		/// Plays from the start once; the callback (which may be null) runs when the end is reached.
		/// </summary>
		public void PlayOneShot(Action onComplete)
		{
			Begin(true, onComplete);
		}

		public void ResetController()
		{
			_playing = false;
			_onComplete = null;
			_elapsed = 0f;
			Apply(0f);
		}

		void OnEnable()
		{
			if (playOnEnable && !_playing)
			{
				PlayOneShot(null);
			}
		}

		void Update()
		{
			if (!_playing)
			{
				return;
			}

			_elapsed += Time.deltaTime;
			float progress = _durationInSeconds > 0f ? Mathf.Clamp(_elapsed / _durationInSeconds, 0f, 1f) : 1f;
			Apply(progress);

			if (progress < 1f)
			{
				return;
			}

			if (_oneShot)
			{
				_playing = false;
				var onComplete = _onComplete;
				_onComplete = null;
				if (onComplete != null)
				{
					onComplete();
				}
			}
			else
			{
				_elapsed = 0f;
			}
		}

		private void Begin(bool oneShot, Action onComplete)
		{
			_oneShot = oneShot;
			_onComplete = onComplete;
			_elapsed = 0f;
			_playing = true;
			Apply(0f);
		}

		private void Apply(float progress)
		{
			foreach (var tween in GetComponentsInChildren<TweenRectTranslationPoints>(true))
			{
				tween.Evaluate(progress);
			}
		}
	}
}
