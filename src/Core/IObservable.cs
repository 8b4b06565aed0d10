/*
 * Subscribing returns an IDisposable; out T lets IObservable<string> serve where
 * IObservable<object> is expected.
 */
using System;

namespace Belsavel.Core
{
	public interface IObservable<out T>
	{
		IDisposable Subscribe( IObserver<T> observer );
	}
}
