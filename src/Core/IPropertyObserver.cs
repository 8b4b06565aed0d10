using System;

namespace Belsavel.Core
{
	public interface IPropertyObserver<in T>
	{
		void OnCompleted();
		void OnError( Exception exception );
		/// <summary>
		/// Receives the changed object together with the new value of the property.
		/// </summary>
		void OnNext( T value, object propertyValue );
		
		// The name of the property being observed
		string GetObservedProperty();
	}
}
