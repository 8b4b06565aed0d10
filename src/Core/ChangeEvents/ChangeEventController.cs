/*
 * Collects client change events, stamps them with consecutive versions and sends them to the
 * server by attaching them to blocking API requests. Two queues share the work: ChangeEvents holds
 * new events, and PendingChangeEvents holds the batch in flight. A request success clears that
 * batch, while a non-sync error puts it back ahead of newer events. Update's timer, an app pause
 * and explicit flushes start ApplyChangesMessage requests. Both queues can be written to a file
 * and restored on the next run, with versions restamped from the first cached one.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;

using Belsavel.Core.API;
using Belsavel.Core.Protobuf;
using Belsavel.Core.GameContext;

namespace Belsavel.Core.ChangeEvents {
	public class ChangeEventController : Singleton<ChangeEventController>
	{
	    /// <summary>
	    /// Seconds since the last send or login after which Update flushes; with 20, a logged-in
	    /// client sends new events once more than 20 seconds have passed.
	    /// </summary>
	    public float changeEventTimerInterval = 20.0f;
	    public GameContextController gameContext;
	    /// <summary>
	    /// UpdateOnAdd saves the game context and the event file on every added event;
	    /// UpdateOnFlush saves them only when a flush finds new events and nothing in flight.
	    /// </summary>
	    public OfflineCacheUpdateMode offlineCacheUpdateMode;

		public enum OfflineCacheUpdateMode
		{
			UpdateOnAdd, UpdateOnFlush
		}

		/// <summary>
		/// New events not yet sent; replaced by a fresh queue each time a batch moves to
		/// PendingChangeEvents.
		/// </summary>
		public ChangeEventQueue ChangeEvents { get; private set; }
		/// <summary>
		/// Events attached to the request in flight; while it is non-empty no further batch is
		/// attached or flushed.
		/// </summary>
		public ChangeEventQueue PendingChangeEvents { get; private set; }
		private ProtobufCache<ChangeEventMessageList> _changeEventCache;
		/// <summary>
		/// Applied in list order by AddChangeEvent; each hook may return a different event, which
		/// the next hook then receives.
		/// </summary>
		public List<IChangeEventPreCommitHook> preSubmitHooks;

		/// <summary>
		/// Set once a version comes from the server or the cache file; until then CacheChangeEvents
		/// writes nothing.
		/// </summary>
		bool _hasBeenInitialized = false;
		/// <summary>
		/// Until login there is no timed send, no request from FlushChangeEvents and no server
		/// version check.
		/// </summary>
		bool _hasLoggedIn = false;
		float _lastSendChangeEventTime;

		/// <summary>
		/// The empty delegates let these events be raised with no subscribers without a null check.
		/// </summary>
		public static event StormAPI.APIRequestCallback OnSyncError = delegate {};
		public static event System.Action OnWillSendChangeEvents = delegate {};

		private string CachePath
		{
			get
			{
				return Application.persistentDataPath + "/changeEvents.pb";
			}
		}

		/// <summary>
		/// With no game context, setup stops here and both queues stay null. The observer watches
		/// the ChangeEventVersion property of the game context. Queues start at version 1 until a
		/// server or cached version replaces them.
		/// </summary>
		void Awake()
		{
			if (gameContext == null)
			{
				Debug.LogWarning("Game Context not attached to Change Event Controller", this);
				return;
			}
			var observer = this.gameObject.AddComponent<GameContextObserver>();
			observer.propertyName = "ChangeEventVersion";
			observer.provider = gameContext;
			observer.Subscribe();

			ChangeEvents = new ChangeEventQueue(1);
			PendingChangeEvents = new ChangeEventQueue(1);
			_changeEventCache = new ProtobufCache<ChangeEventMessageList>(CachePath);
			preSubmitHooks = new List<IChangeEventPreCommitHook>();

			StormAPI.OnAPIRequestSuccess += HandleAPIRequestSuccess;
			StormAPI.OnAPIRequestError += HandleAPIRequestError;
			LoginController.OnLoginSuccess += HandleLoginRequestSuccess;
		}

		void Update() {
			SendChangeEventOnTimerInterval();
		}

		protected override void OnDestroy() {
			// These events are static, so they must be removed here or they keep this destroyed
			// instance referenced.
			StormAPI.OnAPIRequestSuccess -= HandleAPIRequestSuccess;
			StormAPI.OnAPIRequestError -= HandleAPIRequestError;
			LoginController.OnLoginSuccess -= HandleLoginRequestSuccess;

			// Saving after unsubscribing keeps unsent and in-flight events for
			// RestoreCachedChangeEvents on the next run.
			CacheChangeEvents();
			base.OnDestroy();
		}

		void OnApplicationPause(bool pause) {
			if (pause) {
				// The file is written before the flush, so the events survive if the app is killed
				// while paused.
				CacheChangeEvents();
				FlushChangeEvents();
			}
		}

		void OnApplicationQuit() {
			FlushChangeEvents();
		}

		public void AddChangeEvent(IChangeEvent changeEvent) {
            var currentEvent = changeEvent;
            foreach (var preSubmitHook in preSubmitHooks)
            {
                // Hooks see the version the event is about to receive; ChangeEvents.AddChangeEvent
                // then stamps it.
                currentEvent = preSubmitHook.EditChangeEventBeforeSubmit(currentEvent, ChangeEvents.NextChangeEventVersion);
            }
			ChangeEvents.AddChangeEvent(currentEvent);
			// Next version minus one is the version just stamped: an event stamped 8 leaves Next
			// at 9 and reports 8 to the game context.
			gameContext.UpdateChangeEventVersion (ChangeEvents.NextChangeEventVersion-1);
			if (offlineCacheUpdateMode == OfflineCacheUpdateMode.UpdateOnAdd) {
				gameContext.SaveToOfflineCache();
				CacheChangeEvents();
			}
		}

		public void PiggybackChangeEventsOntoRequestMessage<T>(T requestMessage) where T: IAPIRequest
        {
			// The timer restarts for every request, even when no events are attached.
			_lastSendChangeEventTime = Time.time;
			if (ChangeEvents.IsEmpty || !PendingChangeEvents.IsEmpty) {
				return;
			}
			
			if (!requestMessage.RequestMessage.IsBlockingCall) {
				return;
			}

			OnWillSendChangeEvents();
			// The batch is copied into PendingChangeEvents and ChangeEvents restarts at the next
			// version, so events added during the request are numbered after it; a batch of v5–v7
			// leaves ChangeEvents empty at base 8.
			PendingChangeEvents = new ChangeEventQueue(ChangeEvents);
			ChangeEvents = new ChangeEventQueue(ChangeEvents.NextChangeEventVersion);
			requestMessage.RequestMessage.changeEvents = PendingChangeEvents.GetSelfDescribedMessageList();
		}

		public void CacheChangeEvents() {
			if (!_hasBeenInitialized) {
				return;
			}

			if (ChangeEvents.IsEmpty && PendingChangeEvents.IsEmpty) {
				return;
			}

			// Pending events go first and the combined queue restamps from the pending base, so
			// the file holds one unbroken version run.
			ChangeEventQueue allChanges = new ChangeEventQueue(PendingChangeEvents.BaseChangeEventVersion);
			allChanges.AddEventsFromQueue(PendingChangeEvents);
			allChanges.AddEventsFromQueue(ChangeEvents);
			ChangeEventMessageList changeEventSetMessage = new ChangeEventMessageList(allChanges.ToArray());
			_changeEventCache.WriteToCache(changeEventSetMessage);
		}

		/// <summary>
		/// The first cached version becomes the base, and each event goes through AddChangeEvent
		/// again, so hooks rerun and the game context version updates. A read failure is only
		/// logged, and the file is deleted either way; in UpdateOnAdd mode the re-adds rewrite the
		/// file just before it is deleted.
		/// </summary>
		public void RestoreCachedChangeEvents() {
			if (!_changeEventCache.CacheExists()) {
				return;
			}

			try
			{
				var cachedEvents = _changeEventCache.ReadFromCache();
				var cachedChangeEvents = cachedEvents.GetChangeEventList();

				if (cachedChangeEvents.Length > 0) {

					InitWithChangeEventVersion(cachedChangeEvents[0].ChangeEventMessage.version);
					foreach (var changeEvent in cachedChangeEvents) {
						AddChangeEvent(changeEvent);
					}
				}
			}
			catch(ProtobufCacheException ex)
			{
				Debug.LogWarning(ex.Message);
			}

			if (_changeEventCache.CacheExists()) {
				_changeEventCache.DeleteCache();
			}
		}

		public void HandleAPIRequestSuccess(IAPIRequest request, ResponseMessage response) {
			// Any successful request ends the in-flight batch, whether or not it carried events.
			ResetPendingChangeEvents();
		}

		public void HandleAPIRequestError(IAPIRequest request, ResponseMessage response) {
			// Only a call-result error on a blocking call is a sync error; both queues then
			// restart from the server context's version plus one, dropping local events.
			bool wasBlockingSyncError = response.ErrorMessage.errorType == ErrorMessage.ErrorType.CallResultError && request.RequestMessage.IsBlockingCall;

			if (wasBlockingSyncError) {
				var serverContext = ProtobufMessage.Deserialize<GameContextMessage>(response.gameContext);
				InitWithServerChangeEventVersion(serverContext.ChangeEventVersion);
				Debug.LogWarning("TODO: Sync Error Dialog");
				OnSyncError(request, response);
			}
			else {
				// Every other error puts the batch back so it is sent again.
				RequeuePendingEventsBeforeLastRequest();
			}
		}

		public void HandleLoginRequestSuccess(IAPIRequest request, ResponseMessage response) {
			_hasLoggedIn = true;
			_lastSendChangeEventTime = Time.time;
		}

		void RequeuePendingEventsBeforeLastRequest() {
			// The pending batch becomes the front of ChangeEvents and newer events follow,
			// restamped from the pending base: pending v5–v6 and new v7 become v5–v7, with pending
			// empty at base 5.
			ChangeEventQueue existingEvents = new ChangeEventQueue(ChangeEvents);
			ChangeEvents = new ChangeEventQueue(PendingChangeEvents);
			ChangeEvents.AddEventsFromQueue(existingEvents);
			ResetPendingChangeEvents();
		}

		void ResetPendingChangeEvents() {
			// After a success with ChangeEvents at base 8, pending restarts at 8 and the game
			// context gets 7 as the last used version.
			PendingChangeEvents = new ChangeEventQueue(ChangeEvents.BaseChangeEventVersion);
			gameContext.UpdateChangeEventVersion (ChangeEvents.BaseChangeEventVersion-1);
		}

		void GameContextUpdated(GameContextObserver.GameContextUpdatedArgs args) {
			// The value is the server's change event version; the first one sets up the queues,
			// later ones are checked against the local base.
			uint serverVersion = (uint)args.value;
			if (!_hasBeenInitialized) {
				InitWithServerChangeEventVersion(serverVersion);
			}
			else {
				CheckForServerVersionMismatch(serverVersion);
			}
		}

		void InitWithChangeEventVersion (uint changeEventVersion) {
			PendingChangeEvents = new ChangeEventQueue(changeEventVersion);
			ChangeEvents = new ChangeEventQueue(changeEventVersion);
			_hasBeenInitialized = true;
		}

		void InitWithServerChangeEventVersion(uint serverChangeEventVersion) {
			// Zero is ignored; otherwise queues start one past the server's version, so server 41
			// gives base 42.
			if (serverChangeEventVersion <= 0) {
				return;
			}
			InitWithChangeEventVersion(serverChangeEventVersion + 1);
		}

		void CheckForServerVersionMismatch(uint serverChangeEventVersion) {
			if (!_hasLoggedIn) {
				return;
			}
			uint minimumValidEventVersion = serverChangeEventVersion + 1;
			// When the server is ahead of the in-flight base, ChangeEvents gets a placeholder
			// stamped server plus one so later events follow it: server 50 with pending base 42
			// stamps 51, and the next event gets 52.
			if (minimumValidEventVersion > PendingChangeEvents.BaseChangeEventVersion) {
				ChangeEvents.SetNextChangeEventVersion(minimumValidEventVersion);
				Debug.LogWarning(string.Format("Change Event Version is higher than local version. Setting next change event version to {0}", minimumValidEventVersion));
			}
		}

		void SendChangeEventOnTimerInterval() {
			if (!_hasLoggedIn) {
				return;
			}

			if (Time.time - _lastSendChangeEventTime > changeEventTimerInterval) {
				FlushChangeEvents();
			}
		}

		public void FlushChangeEvents() {
			// Nothing happens with no new events or with a batch in flight. The UpdateOnFlush save
			// runs even before login; only the request needs it.
			if (ChangeEvents.IsEmpty || !PendingChangeEvents.IsEmpty) {
				return;
			}
		
			if(offlineCacheUpdateMode == OfflineCacheUpdateMode.UpdateOnFlush){ 
				gameContext.SaveToOfflineCache(); 
				CacheChangeEvents(); 
			}

			if (!_hasLoggedIn) {
				return;
			}

			_lastSendChangeEventTime = Time.time;
			StormAPI.Instance.PerformRequest<ApplyChangesMessage>();
		}

		public void DebugAddChangeEvents() {
			// Queues a tap event and a performance event with fixed sample values.
			var fpsSample = new Belsavel.PerformanceTracking.ChangeEvents.FPSSampleMessage();
			fpsSample.fpsAvg = 24;
			fpsSample.fpsStdDeviation = 0;
			var perfEvent = new Belsavel.PerformanceTracking.ChangeEvents.PerformanceTrackingChangeEventMessage(fpsSample, null);

			var tapEvent = new Belsavel.Game.ChangeEvents.TapOnConstructedCellChangeEventMessage(1, 0);
			AddChangeEvent(tapEvent);
			AddChangeEvent(perfEvent);
		}

		public void DebugSubmitChangeEvents() {
			// Requests ApplyChangesMessage without FlushChangeEvents' empty, in-flight and login
			// checks.
			StormAPI.Instance.PerformRequest<ApplyChangesMessage>();
		}

		public void DebugForceSyncError() {
			// Adds a quest-skip event built from -1 arguments and submits it at once.
			SkipQuestTaskChangeEventMessage forceErrorEvent = new SkipQuestTaskChangeEventMessage(-1,-1,-1);
			AddChangeEvent(forceErrorEvent);
			DebugSubmitChangeEvents();
		}
	}

}
