/*
 * Delegate receiving the loaded GameObject, as taken by IElementFactory.LoadElement.
 */
using UnityEngine;

namespace Belsavel.UI
{
	public delegate void OnLoadCallback( GameObject element );
}
