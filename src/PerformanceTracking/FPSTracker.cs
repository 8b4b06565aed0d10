using UnityEngine; // SerializeField, WaitForSeconds
using System.Collections;
using System.Collections.Generic; // SortedDictionary
using Belsavel.Core; // ReadOnlyAttribute
using Belsavel.PerformanceTracking.ChangeEvents; // FPSSampleMessage

namespace Belsavel.PerformanceTracking{
	/// <summary>
    /// Tracks the frame rate data of a game. Samples FPS every X seconds. Caches the info in a data message we can later send to the server.
	/// </summary>
	public class FPSTracker : MonoBehaviour {
		/// <summary>
		/// Catch-all top bucket, so any rate above maxFrameRateSampleBucket still gets counted.
		/// </summary>
		private const int kMaxFrameRateSample = 1000;

		/// <summary>
        /// The number of seconds between FPS samples.
		/// </summary>
		public float timeBetweenSamples = 5.0f;

		/// <summary>
		/// The minimum sample to take.
		/// </summary>
		[SerializeField]
		[ReadOnly]
		private float _frameRateMin = float.MaxValue;

		/// <summary>
        /// Buckets FPS in sample counts of every X. Specify the sample step here.
		/// </summary>
		public int minFrameRateSampleBucket = 15;

		/// <summary>
        /// The maximum FPS to track. 
		/// </summary>
		public int maxFrameRateSampleBucket = 45;

		/// <summary>
        /// Bucket sampling step to take, e.g. the X in ps = { 0..X..2X..3X....n*X }. 
		/// </summary>
		public int frameRateSampleBucketStep = 5;

		[SerializeField]
		[ReadOnly]
		private int _samplesTaken;

		[SerializeField]
		[ReadOnly]
		private float _frameRateAverage;

		[SerializeField]
		[ReadOnly]
		private float _frameRateVarianceSum;

		private int _frameLastSampleTaken;
		private float _timeLastSampleTaken;
		
		protected SortedDictionary<int, int> _frameRateCounts = new SortedDictionary<int, int>();
		protected SortedDictionary<int, float> _frameRateTimes = new SortedDictionary<int, float>();

		/// <summary>
		/// If FPS tracking is enabled
		/// </summary>
		/// <value><c>true</c> if this instance is FPS tracking enabled; otherwise, <c>false</c>.</value>
		public bool IsFPSTrackingEnabled{get; private set;}

		void Awake() {
			InitFrameSamples();
		}

		public void SetEnableFPSTracking(bool enabled) {
			if (IsFPSTrackingEnabled != enabled) {
				if (enabled) {
					StartTracking();
				}else {
					StopTracking();
				}
			}
		}

		public void ResetTracking() {
			_samplesTaken = 0;
			_frameRateVarianceSum = 0;
			_frameRateAverage = 0;
			// Reset to int.MaxValue so the first sample always becomes the new minimum.
			_frameRateMin = int.MaxValue;
			_frameRateCounts = new SortedDictionary<int, int>();
			_frameRateTimes = new SortedDictionary<int, float>();
			// Save buckets for counting FPS
			InitFrameSamples();

			// Restart the sample window now, so the next sample does not span time from before the
			// reset.
			UpdateSampleTakenMetaInfo();
		}

		void StopTracking() {
			IsFPSTrackingEnabled = false;
			ResetTracking();
			// Stopping coroutines after ResetTracking ends the TakeSamples loop even if it has not
			// yet rechecked IsFPSTrackingEnabled.
			StopAllCoroutines();
		}

		void StartTracking () {
			// Guard against two TakeSamples coroutines running at once.
			if (IsFPSTrackingEnabled) {
				StopTracking();
			}

			IsFPSTrackingEnabled = true;
            StartCoroutine(TakeSamples());
		}

		public bool HasData() {
			return _samplesTaken > 0;
		}

        public IEnumerator TakeSamples() {
			UpdateSampleTakenMetaInfo(); // Reset beginning samples

            // Wait one interval first so the first sample covers a full window.
            yield return new WaitForSeconds(timeBetweenSamples);
            while (IsFPSTrackingEnabled) {
                TakeSample();
                yield return new WaitForSeconds(timeBetweenSamples);
            }
        }

        public void TakeSample() {
			// Rate over the whole window, e.g. 150 frames in 5 seconds gives 30 FPS.
			int framesPassed = Time.frameCount - _frameLastSampleTaken;
			float secondsPassed = Time.time - _timeLastSampleTaken;
			// If no time has passed this divides by zero and yields infinity or NaN; the default
			// 5-second wait keeps the window non-zero.
			float framesPerSeconds = framesPassed / secondsPassed;

			_samplesTaken++;
			// _samplesTaken must be incremented before this, since the running mean divides by it.
			UpdateFrameRateStats(framesPerSeconds);
			IncrementFrameRateCounts(framesPerSeconds, secondsPassed);

			UpdateSampleTakenMetaInfo(); // Save current sample for next sample
        }

       	void UpdateSampleTakenMetaInfo() {
			_timeLastSampleTaken = Time.time;
			_frameLastSampleTaken = Time.frameCount;
		}

		void UpdateFrameRateStats(float frameRate) {
			if (frameRate < _frameRateMin) {
				_frameRateMin = frameRate;
			}
			
			float prevMean = _frameRateAverage;
            // Welford's online update; e.g. samples 20 then 30 give mean 20, then 25, with
            // variance sum 0 + 10*5 = 50.
            _frameRateAverage += (frameRate - _frameRateAverage) / _samplesTaken;
            _frameRateVarianceSum += (frameRate - prevMean) * (frameRate - _frameRateAverage);
		}

 		void IncrementFrameRateCounts(float frameRate, float seconds) {
      		// Keys are sorted ascending, so the sample goes into the smallest bucket at or above
      		// it. With the defaults 29.5 lands in bucket 30.
      		foreach(int bucket in _frameRateCounts.Keys) {
      			if (frameRate <= bucket) {
    				_frameRateCounts[bucket] = _frameRateCounts[bucket] + 1 ;
    				_frameRateTimes[bucket] = _frameRateTimes[bucket] + seconds;
    				break;
      			}
      		}
		}

		void InitFrameSamples() {
			if (_frameRateCounts.Count == 0) {
				// save some buckets. Less resolution at the high end
				for (int sample = minFrameRateSampleBucket + frameRateSampleBucketStep; sample <= maxFrameRateSampleBucket; sample += frameRateSampleBucketStep) {
					_frameRateCounts[sample] = 0;
					_frameRateTimes[sample] = 0.0f;
                }
                // Every finite rate up to 1000 has a bucket here; a rate above 1000 is dropped.
                _frameRateCounts[kMaxFrameRateSample] = 0;
				_frameRateTimes[kMaxFrameRateSample] = 0.0f;
			}
		}

		public FPSSampleMessage FlushData() {
			// Returns null when there are no samples. The change event then carries no FPS data.
			if (_samplesTaken <= 0) {
				return null;
			}
			
			FPSSampleMessage retVal = new FPSSampleMessage();
			retVal.fpsAvg = _frameRateAverage;
			retVal.fpsMin = _frameRateMin;
			retVal.fpsStdDeviation = FrameRateStdDeviation();

			// add FPS buckets
			if (_frameRateCounts.Count == _frameRateTimes.Count) {
				retVal.fpsBuckets = new int[_frameRateCounts.Count];
				retVal.fpsBucketCounts = new int[_frameRateCounts.Count];
				retVal.fpsBucketTimes = new float[_frameRateCounts.Count];

				int i=0;
				foreach(int bucket in _frameRateCounts.Keys) {
					retVal.fpsBuckets[i] = bucket;
					retVal.fpsBucketCounts[i] = _frameRateCounts[bucket];
					retVal.fpsBucketTimes[i] = _frameRateTimes[bucket];
					i++;
				}
			}

			// Flushing clears the stats, so each report covers only the time since the last flush.
			ResetTracking();

			return retVal;
		}

		private float FrameRateStdDeviation() {
			if (_samplesTaken == 0) {
				return 0.0f;
			}
			// Population standard deviation, e.g. variance sum 50 over 2 samples gives sqrt(25) =
			// 5.
			return Mathf.Sqrt(_frameRateVarianceSum / _samplesTaken);
		}
	}
}
