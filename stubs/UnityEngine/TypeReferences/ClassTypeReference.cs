// Type References package stand-in: ClassTypeReference, a class chosen in the inspector and kept by name.
using System;

namespace TypeReferences
{
	/// <summary>A reference to a class, kept as its assembly-qualified name so that it is copied with its object; a prefab definition sets "FIELD.Type = TYPE".</summary>
	[Serializable]
	public sealed class ClassTypeReference
	{
		string _classRef;

		public Type Type
		{
			get { return string.IsNullOrEmpty(_classRef) ? null : Type.GetType(_classRef); }
			set { _classRef = value == null ? "" : value.AssemblyQualifiedName; }
		}

		public static implicit operator ClassTypeReference(Type type) { return new ClassTypeReference { Type = type }; }
	}
}
