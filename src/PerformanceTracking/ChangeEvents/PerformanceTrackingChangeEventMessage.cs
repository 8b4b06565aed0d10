/*
 * Wraps performance data in a protobuf change event carrying one FPS sample and an array of
 * load-time records. The caller fills it from flushed tracker data; either part may be null or
 * empty.
 */
using ProtoBuf;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Protobuf;
	
namespace Belsavel.PerformanceTracking.ChangeEvents{
	/// <summary>
	/// A container for any performance tracking related events.
	/// </summary>
	[ProtoContract]
	public class PerformanceTrackingChangeEventMessage : ProtobufMessage, IChangeEvent {
		/// <summary>
		/// Field numbers 1 to 3 define the wire format and must stay stable.
		/// </summary>
		[ProtoMember(1, Name = @"changeEventMessage")]
		public ChangeEventMessage ChangeEventMessage { get; set;}

		[ProtoMember(2)]
		public FPSSampleMessage fpsSample;
		[ProtoMember(3)]
        public LoadTimeEventMessage[] loadTimes;

		public PerformanceTrackingChangeEventMessage(){}

		public PerformanceTrackingChangeEventMessage(
			FPSSampleMessage fpsData,
			LoadTimeEventMessage[] loadTimeData){
			// Each message gets its own fresh change event header.
			ChangeEventMessage = new ChangeEventMessage();
			fpsSample = fpsData;
			loadTimes = loadTimeData;
		}
	}
}
