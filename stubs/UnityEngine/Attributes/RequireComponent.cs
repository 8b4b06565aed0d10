// Unity engine stand-in: RequireComponent.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Names up to three components that AddComponent adds first when the object does not have
	/// them yet. Unused slots are null.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type Type0;
		public readonly Type Type1;
		public readonly Type Type2;

		public RequireComponent(Type requiredComponent)
		{
			Type0 = requiredComponent;
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2)
		{
			Type0 = requiredComponent;
			Type1 = requiredComponent2;
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
		{
			Type0 = requiredComponent;
			Type1 = requiredComponent2;
			Type2 = requiredComponent3;
		}
	}
}
