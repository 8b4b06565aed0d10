using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.PerformanceTracking.ChangeEvents{

	/// <summary>
	/// The frame rate samples taken since the last flush: average, minimum and standard deviation,
	/// and for each FPS bucket the number of samples and the seconds they covered.
	/// </summary>
	[ProtoContract]
	[Serializable]
	public class FPSSampleMessage : ProtobufMessage {
		[ProtoMember(1)]
		public float fpsAvg;
		[ProtoMember(2)]
		public float fpsMin;
		[ProtoMember(3)]
		public float fpsStdDeviation;
		[ProtoMember(4)]
		public int[] fpsBuckets;
		[ProtoMember(5)]
		public int[] fpsBucketCounts;
		[ProtoMember(6)]
		public float[] fpsBucketTimes;
	}
}
