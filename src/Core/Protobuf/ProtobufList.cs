using System;
using UnityEngine;
using DateTime = System.DateTime;
using ProtoBuf.Meta;

namespace Belsavel.Core.Protobuf
{    
    /// <summary>
    /// Base class for protobuf list messages.
    /// </summary>
    public abstract class ProtobufList<T> : ProtobufMessage
    {
		#region Members
        public T[] values;
		#endregion
		
		#region Constructors
		protected ProtobufList() : base() { }
		#endregion
        
		#region Protobuf Serialization
		/// <summary>
		/// Inits the serializer. This is called by the template manager using reflection
		/// to avoid bleeding internal method to public.
		/// </summary>
		protected new static void InitSerializer(System.Type type, bool isDynamic)
		{
			RuntimeTypeModel model = RuntimeTypeModel.Default;
			MetaType metaType =  model.Add(type, true);
			// Field 1 carries the whole array; OverwriteList replaces it rather than appending.
			ValueMember valueMember = metaType.AddField(1, "values", typeof(T[]), typeof(T[]));
			valueMember.OverwriteList = true;
			valueMember.DynamicType = isDynamic;
		}
		#endregion
		
    }
}
