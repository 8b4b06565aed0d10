/*
 * Wraps one protobuf-net ValueMember so its value can be read or written on an object by
 * reflection. The constructor looks up an instance field with the member's name, public or not,
 * and falls back to a property only when no field exists. GetValue and SetValue use whichever was
 * found and throw MissingFieldException when neither was.
 */
using System;
using System.Reflection;
using Belsavel.Core.Protobuf;
using ProtoBuf.Meta;

namespace Belsavel.Core.Protobuf.Meta
{
	public class MetaFieldInfo
	{
        private FieldInfo _fieldInfo;
        private PropertyInfo _propertyInfo;
        private ValueMember _protobufInfo;

        public MetaFieldInfo(ValueMember protobufInfo)
        {
            Type fieldParentType = protobufInfo.ParentType;

            var flag = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

            // Instance binding only, so a static member of that name is not found and leaves both
            // lookups null.
            _fieldInfo = protobufInfo.ParentType.GetField(protobufInfo.Member.Name, flag);
            if (_fieldInfo == null)
            {
                _propertyInfo = fieldParentType.GetProperty(protobufInfo.Member.Name, flag);
            }

            _protobufInfo = protobufInfo;
        }

        public Type GetFieldType()
        {
            // Reports the type protobuf-net records for the member, taken from the ValueMember
            // rather than from reflection.
            return _protobufInfo.MemberType;
        }

        public string GetFieldName()
        {
            return _protobufInfo.Member.Name;
        }

        public object GetValue(object obj)
        {
            if (_fieldInfo != null)
            {
                return _fieldInfo.GetValue(obj);
            }

            if (_propertyInfo == null)
            {
                // The exception names the runtime type of obj, which can differ from ParentType.
                throw new MissingFieldException(obj.GetType().Name, this.GetFieldName());
            }

            return _propertyInfo.GetValue(obj, null);
		}

        public void SetValue(object obj, object value)
        {
            if (_fieldInfo != null)
            {
                _fieldInfo.SetValue(obj, value);
            }
            else if (_propertyInfo != null)
            {
                _propertyInfo.SetValue(obj, value, null);
            }
            else
            {
                throw new MissingFieldException(obj.GetType().Name, _protobufInfo.Member.Name);
            }
        }
	}
}
