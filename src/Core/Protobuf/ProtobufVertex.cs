using System;
using UnityEngine;
using DateTime = System.DateTime;
using ProtoBuf.Meta;

namespace Belsavel.Core.Protobuf
{
    public abstract class ProtobufVertex<T> : ProtobufMessage
    {
		public T x;
		public T y;
		public T z;

		#region Constructors
		protected ProtobufVertex() : base() { }
		#endregion

		#region Protobuf Serialization
		/// <summary>
		/// Inits the serializer. This is called by the template manager using reflection
		/// to avoid bleeding internal method to public.
		/// </summary>
		protected new static void InitSerializer(System.Type type, bool isDynamic)
		{
			RuntimeTypeModel model = RuntimeTypeModel.Default;
			MetaType metaType = model.Add(type, true);
			
			metaType.AddField(1, "x", typeof(T), typeof(T));
			metaType.AddField(2, "y", typeof(T), typeof(T));
			metaType.AddField(3, "z", typeof(T), typeof(T));
		}
		#endregion
	}
}
