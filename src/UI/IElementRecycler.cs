/*
 * Stores GameObjects for reuse and returns one by reuse identifier; the container is write-only.
 */
using UnityEngine;

namespace Belsavel.UI
{
	public interface IElementRecycler
	{
		RectTransform ReusableElementsContainer { set; }
		
		GameObject GetReusableElement(string reuseIdentifier);
		void StoreElementForReuse(GameObject element);
	}
}
