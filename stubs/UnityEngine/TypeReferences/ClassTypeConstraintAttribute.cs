// Type References package stand-in: the attributes that limit which classes a ClassTypeReference field offers in the inspector.
using System;
using UnityEngine;

namespace TypeReferences
{
	/// <summary>Limits a ClassTypeReference field to some classes (the inspector's choice; the stand-in checks nothing).</summary>
	public abstract class ClassTypeConstraintAttribute : PropertyAttribute { }

	/// <summary>Offers the classes that implement an interface.</summary>
	public sealed class ClassImplementsAttribute : ClassTypeConstraintAttribute
	{
		public ClassImplementsAttribute(Type interfaceType) { }
	}

	/// <summary>Offers the classes that derive from a class.</summary>
	public sealed class ClassExtendsAttribute : ClassTypeConstraintAttribute
	{
		public ClassExtendsAttribute(Type baseType) { }
	}
}
