/*
 * The single entry point that owns the FPS, load-time and connection-error trackers on its own
 * game object and exposes itself as a static instance. Tracking turns on from a serialized flag in
 * Awake, or when app constants arrive through the game context. While tracking is on, TrackData is
 * attached to ChangeEventController.OnWillSendChangeEvents. Each time that event fires, any FPS
 * and load-time data are flushed into one PerformanceTrackingChangeEventMessage and queued with
 * the change event controller.
 */
using System.Collections.Generic;
using UnityEngine;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.AppConstants;
using Belsavel.PerformanceTracking.ChangeEvents;

namespace Belsavel.PerformanceTracking {
	/// <summary>
	/// The only point of touch for the Performance Tracking system. Tracks, groups, and submits debug data in change events
    /// to the server with zero additional code written on the client.
	/// </summary>
	public class PerformanceTracker : MonoBehaviour {
		
		[SerializeField][Tooltip("Enables performance tracking when awaking. While this is enabled, a change event is sent every Update cycle")]
		bool _enableTrackingOnAwake;

		bool _isTrackingEnabled;

		private FPSTracker _fpsTracker;
		private LoadTimeTracker _loadTimeTracker;
		private ConnectionErrorTracker _connectionErrorTracker;

		private static PerformanceTracker _performanceTracker;
		public static PerformanceTracker PerfTracker {
			get { return _performanceTracker; }
			set { 
				_performanceTracker = value;
                // Assigning the instance also keeps its object alive across scene loads.
                DontDestroyOnLoad(_performanceTracker);
			}
		}

        void Awake() {
            GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
			_fpsTracker = gameObject.GetOrAddComponent<FPSTracker>();
			_loadTimeTracker = gameObject.GetOrAddComponent<LoadTimeTracker>();
			_connectionErrorTracker = gameObject.GetOrAddComponent<ConnectionErrorTracker>();
			// The trackers must exist before this call, because it forwards the flag to them.
			EnablePerformanceTracking(_enableTrackingOnAwake);

			PerfTracker = this;
		}

        void OnDestroy() {
            GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;

            ChangeEventController.OnWillSendChangeEvents -= TrackData;
        }
        void HandleOnGameContextUpdated(Dictionary<string, object> updatedKeys) {
            // Ignores updates that do not include app constants or arrive before the constants are
            // available.
            if (!updatedKeys.ContainsKey("AppConstants") || !Singleton<SharedConstants>.Instance.IsAvailable()) {
                // We only care about app constants.
                return;
            }

            EnablePerformanceTracking(Singleton<SharedConstants>.Instance.IsPerformanceTrackingEnabled);
        }

		public void EnablePerformanceTracking(bool enabled) {
			// Activation and event subscription change only on a real state change, but the child
			// trackers are always told the current state.
			if (_isTrackingEnabled != enabled) {
				gameObject.SetActive(enabled);
				_isTrackingEnabled = enabled;

				if(enabled) {
					StartTracking();
				}else {
					StopTracking();
				}
			}

			_fpsTracker.SetEnableFPSTracking(enabled);
			_loadTimeTracker.SetEnableLoadTimeTracking(enabled);
		}

		public bool StartTrackingKey(string key) {
			return _loadTimeTracker.StartTimer(key);
		}

		public bool EndTrackingKey(string key) {
			return _loadTimeTracker.EndTimer(key);
		}

		public void StartTracking() {
			// Unsubscribing first keeps TrackData attached at most once however often this runs.
			StopTracking();
			ChangeEventController.OnWillSendChangeEvents += TrackData;
		}

		public void StopTracking() {
			ChangeEventController.OnWillSendChangeEvents -= TrackData;
		}

		private bool CanTrackData() {
			return _fpsTracker.HasData() || _loadTimeTracker.HasData();
		}

		private void TrackData() {
			if (!CanTrackData()) {
				return;
			}
            
			// FPS data may be null when only load times exist; both flushes also reset their
			// trackers.
			var fpsData = _fpsTracker.FlushData();
			var loadTimeData = _loadTimeTracker.FlushData();
			var perfTrackingMessage = new PerformanceTrackingChangeEventMessage(fpsData, loadTimeData);
			Singleton<ChangeEventController>.Instance.AddChangeEvent(perfTrackingMessage);
		}
	}
}
