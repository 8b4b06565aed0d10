/*
 * Three callbacks for completion, error and each value; in T makes observers contravariant.
 */
using System;

namespace Belsavel.Core
{
	public interface IObserver<in T>
	{
		void OnCompleted();
		void OnError( Exception exception );
		void OnNext( T value );
	}
}
