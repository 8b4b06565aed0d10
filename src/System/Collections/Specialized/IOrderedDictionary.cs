/*
 * Combines the non-generic IOrderedDictionary with IDictionary<TKey, TValue>; Add returns an int,
 * and the int indexer is redeclared with new so it yields TValue instead of object.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections;

namespace System.Collections.Specialized
{
	public interface IOrderedDictionary<TKey, TValue> : 
		System.Collections.Specialized.IOrderedDictionary, 
		System.Collections.Generic.IDictionary<TKey, TValue>
	{
		int Add( TKey key, TValue value );
		void Insert( int index, TKey key, TValue value );
		new TValue this[int index] { get; set; }
	}
}
