/*
 * An ordered list of change events numbered consecutively from a base version. Adding an event
 * overwrites its version with the next free number, so copying or merging queues renumbers events
 * from the receiving queue's base. The controller keeps new and in-flight batches in it and turns
 * it into arrays for requests and the cache file.
 */
using System.Collections.Generic;
using System;
using System.Collections;

using Belsavel.Core.Protobuf;

namespace Belsavel.Core.ChangeEvents {
    [System.Serializable]
    public class ChangeEventQueue : System.Collections.Generic.IEnumerable<IChangeEvent>
    {
	    List<IChangeEvent> _queue;
        
		public uint NextChangeEventVersion {
			get {
				// Base when empty, otherwise the last version plus one; base 5 holding events 5
				// and 6 gives 7.
				return IsEmpty ? BaseChangeEventVersion : _queue.GetLast().ChangeEventMessage.version + 1;
			}
		}

		/// <summary>
		/// Matches the first event's version when events were added to an empty queue;
		/// DiscardChangeEventsBeforeVersion and SetNextChangeEventVersion also move it.
		/// </summary>
		public uint BaseChangeEventVersion { get; private set; }

		public String VersionDescription {
			get {
				if (IsEmpty) {
					return String.Format("(empty) v{0}", BaseChangeEventVersion);
				}
				return String.Format("v{0}-v{1}", _queue.GetFirst().ChangeEventMessage.version, _queue.GetLast().ChangeEventMessage.version);
			}
		}

	    protected ChangeEventQueue() {
		    _queue = new List<IChangeEvent>();
	    }

	    public ChangeEventQueue(uint changeEventVersion) : this() {
			BaseChangeEventVersion = changeEventVersion;
		}

		/// <summary>
		/// Starts at the other queue's base and restamps its events in order.
		/// </summary>
		public ChangeEventQueue(ChangeEventQueue otherQueue) : this(otherQueue.BaseChangeEventVersion) {
			if (otherQueue == null) {
				throw new Exception("Adding events from null queue");
			}
			AddEventsFromQueue(otherQueue);
		}

	    public bool IsEmpty {
		    get {
			    return _queue.IsEmpty();
		    }
	    }

	    public void AddChangeEvent(IChangeEvent changeEvent) {
			// The event object itself is changed, so an event shared by two queues carries the
			// version of the last queue it was added to.
			changeEvent.ChangeEventMessage.version = NextChangeEventVersion;
		    _queue.Add(changeEvent);
	    }

		public void AddEventsFromQueue(ChangeEventQueue otherQueue) {
			foreach (var changeEvent in otherQueue) {
				AddChangeEvent(changeEvent);
			}
		}

		public void DiscardChangeEventsBeforeVersion(uint givenVersion) {
			// Drops one front event per version below givenVersion: base 3 holding 3–6 with
			// givenVersion 5 leaves 5–6 at base 5. Emptied, the base jumps to givenVersion.
			while (!IsEmpty && BaseChangeEventVersion < givenVersion) {
				_queue.RemoveAt(0);
				BaseChangeEventVersion += 1;
			}

			if (IsEmpty) {
				BaseChangeEventVersion = givenVersion;
			}
		}

		public void SetNextChangeEventVersion (uint givenVersion) {
			// Appends a placeholder with null contents stamped givenVersion, making the next
			// version givenVersion plus one; the base follows it only when the queue was empty.
			var firstEvent = new Belsavel.PerformanceTracking.ChangeEvents.PerformanceTrackingChangeEventMessage(null, null);
			firstEvent.ChangeEventMessage.version = givenVersion;
			_queue.Add(firstEvent);
			BaseChangeEventVersion = _queue.GetFirst().ChangeEventMessage.version;
		}

		public void ClearAllChangeEvents() {
			// The base is kept, so NextChangeEventVersion falls back to it.
			_queue.Clear();
		}

	    public IEnumerator<IChangeEvent> GetEnumerator() {
			foreach (IChangeEvent changeEvent in _queue) {
				// Enumeration stops at the first null entry, so copies and merges lose it and
				// every event after it.
				if (changeEvent == null) {
					break;
				}
				yield return changeEvent;
			}
	    }

		public SelfDescribingProtobufMessage[] GetSelfDescribedMessageList() {
			var retValue = new SelfDescribingProtobufMessage[_queue.Count];
			for (int i=0; i<_queue.Count; i++) {
				// IChangeEvent extends ISerializableByteArray, so each event is wrapped as is.
				retValue[i] = new SelfDescribingProtobufMessage(_queue[i]);
			}
			return retValue;
		}

	    public IChangeEvent[] ToArray() {
			return _queue.ToArray();
		}

		System.Collections.IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

    }
}
