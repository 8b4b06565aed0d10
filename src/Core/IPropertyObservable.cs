/*
 * Property-level observable that subscribes an IPropertyObserver and returns an IDisposable
 * handle.
 */
using System;

namespace Belsavel.Core
{
	public interface IPropertyObservable<out T>
	{
		IDisposable Subscribe( IPropertyObserver<T> observer );
	}
}
