/*
 * Loads prefabs by name through an OnLoadCallback, returns a standin per index, and takes a
 * write-only data provider.
 */
using UnityEngine;

namespace Belsavel.UI
{
	public interface IElementFactory
	{
		ICollectionViewDataProvider DataProvider { set; }
		GameObject GetStandin( int index );
		void LoadElement( string prefabName, OnLoadCallback callback );
	}
}
