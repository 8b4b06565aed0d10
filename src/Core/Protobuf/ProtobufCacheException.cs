using System;

namespace Belsavel.Core.Protobuf
{
	/// <summary>
	/// Thrown by ProtobufCache when a cache file is missing, cannot be read or parsed, or cannot be
	/// written. The underlying error, if any, is the inner exception.
	/// </summary>
	public class ProtobufCacheException : Exception
	{
		public ProtobufCacheException(string message, Exception innerException) : base(message, innerException) { }
	}
}
