/*
 * Measures named load times with one stopwatch per string key. StartTimer begins a key and
 * EndTimer records its elapsed milliseconds as a LoadTimeEventMessage. A cleanup coroutine runs
 * while any timer is open and records timers that run past maxLoadTrackingTime as timed out.
 * FlushData hands back the collected records and clears them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections; // Enumerator
using System.Diagnostics;
using Belsavel.Core;

namespace Belsavel.PerformanceTracking{
    /// <summary>
    /// A simple class that tracks load times.
    /// </summary>
	public class LoadTimeTracker : MonoBehaviour{
        /// <summary>
        /// Lower bound in seconds on the wait between cleanup passes.
        /// </summary>
        private const float kMinTimerCleanup = 10f;
        /// <summary>
        /// Seconds one cleanup pass may run before it stops and resumes on the next pass.
        /// </summary>
        private const float cleanupTime = 0.1f;

		[Tooltip("Unit: Seconds")]
        public float maxLoadTrackingTime = 60f;

        [SerializeField]
        [ReadOnly]
		List<ChangeEvents.LoadTimeEventMessage> _loadTimeData = new List<ChangeEvents.LoadTimeEventMessage>();
		
		/// <summary>
		/// Open timers by key; a key stays here from StartTimer until EndTimer or a timeout removes
		/// it.
		/// </summary>
		Dictionary<string, Stopwatch> _timers = new Dictionary<string, Stopwatch>();
		/// <summary>
		/// Guards against starting a second cleanup coroutine while one is running.
		/// </summary>
		bool _cleaningTimers;

        public void SetEnableLoadTimeTracking(bool enabled) {
            if (!enabled) {
                StopLoadTimeTracking();
            }
            this.enabled = enabled;
        }

        /// <summary>
        /// The flag is reset by hand because StopAllCoroutines halts the cleanup loop before it can
        /// clear it itself.
        /// </summary>
        void StopLoadTimeTracking() {
            StopAllCoroutines();
            _timers.Clear();
            _loadTimeData.Clear();
            _cleaningTimers = false;
        }

        public bool HasData() {
            return _loadTimeData.Count > 0;
        }

        public bool CanStartTimer(string key) {
            if (!isActiveAndEnabled) {
                return false;
            }
			// A key already being timed is refused, so restarting it does not discard the first
			// measurement.
			return !_timers.ContainsKey(key);
		}

		public bool StartTimer(string key) {
			if (!CanStartTimer(key)) {
				return false;
			}
            
			Stopwatch timer = new Stopwatch();
			timer.Start();
			_timers[key] = timer;

            StartCleanUpTimersIfNecessary();

			return true;
		}

		public bool CanEndTimer(string key) {
			return _timers.ContainsKey(key);
		}

		public bool EndTimer(string key) {
			if (!CanEndTimer(key)) {
				return false;
			}

			Stopwatch timer = _timers[key];
            // Elapsed time is read before Stop, so the recorded value is the time up to this call.
            CollectData(key, timer.ElapsedMilliseconds);
            timer.Stop();

            _timers.Remove(key);
			return true;
		}

        void StartCleanUpTimersIfNecessary() {
			if (!_cleaningTimers) {
                StartCoroutine(CleanUpTimers());
			}
        }

        IEnumerator CleanUpTimers() {
            _cleaningTimers = true;

            // The loop ends once no timers remain, and StartTimer launches a new one as needed.
            // For example, maxLoadTrackingTime 60 gives a 30-second wait, while 10 gives max(5,
            // 10) = 10 seconds.
            while (_timers.Count > 0) {
                float timerStep = CleanupWaitTime();
                yield return new WaitForSeconds(timerStep);

                float startTime = Time.time;

                // Keys are copied first because removing entries while enumerating the dictionary
                // would throw.
                string[] ids = new string[_timers.Count];
                _timers.Keys.CopyTo(ids, 0);

                foreach (var id in ids) {
                    Stopwatch timer = _timers[id];

                    if (timer.Elapsed.TotalSeconds > maxLoadTrackingTime) {
                        CollectData(id, timer.ElapsedMilliseconds, true);
                        _timers.Remove(id);
                    }
                    
                    if (Time.time - startTime > cleanupTime) {
                        // Ran for too long, continue the next time to cleanup;
                        break;
                    }
                }
            }

            _cleaningTimers = false;
            yield break;
        }

        float CleanupWaitTime() {
            return Mathf.Max(maxLoadTrackingTime / 2.0f, kMinTimerCleanup);
        }

        void CollectData(string id, long timePassedMilliSec, bool timedOut = false) {
			_loadTimeData.Add(new ChangeEvents.LoadTimeEventMessage(id, timePassedMilliSec, timedOut));
		}

		public ChangeEvents.LoadTimeEventMessage[] FlushData() {
			// Returns an empty array, not null, when nothing was collected.
			ChangeEvents.LoadTimeEventMessage[] retVal = new ChangeEvents.LoadTimeEventMessage[_loadTimeData.Count];
			_loadTimeData.CopyTo(retVal);
			_loadTimeData.Clear();
			return retVal;
		}
	}
}
