/*
 * Holds at most one view: the first passed to UpdateUniqueView is kept, and each later one is
 * destroyed instead.
 */
using UnityEngine;

namespace Belsavel.UI
{
	public abstract class UniqueChildViewHolder : MonoBehaviour
	{
		private GameObject _uniqueView;

		public GameObject UniqueView
		{
			get 
			{
				return _uniqueView;	
			}
		}

		public void UpdateUniqueView(GameObject uniqueView)
		{
			if (_uniqueView != null)
			{
				Destroy(uniqueView);
			}
			else
			{
				_uniqueView = uniqueView;
			}
		}
	}
}
