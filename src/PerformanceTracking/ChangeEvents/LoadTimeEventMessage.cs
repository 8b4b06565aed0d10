using System;
using UnityEngine;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.PerformanceTracking.ChangeEvents{

	/// <summary>
	/// A message to describe a time it took to do certain tasks.
	/// </summary>
	[ProtoContract]
	[Serializable]
	public class LoadTimeEventMessage : ProtobufMessage {
		/// <summary>
		/// Protobuf field numbers are the wire contract; renumbering or reusing one breaks decoding
		/// of messages already sent.
		/// </summary>
		[ProtoMember(1)]
		public string identifier;
		[ProtoMember(2)]
		public long loadTimeMS;
		[ProtoMember(3)]
		public bool timedOut;

		/// <summary>
		/// protobuf-net needs a parameterless constructor to create the object when deserializing.
		/// </summary>
		public LoadTimeEventMessage(){}

		public LoadTimeEventMessage(string id, long loadTime, bool timedout) {
			identifier = id;
			loadTimeMS = loadTime;
			timedOut = timedout;
		}
	}
}
