using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;

namespace Belsavel.UI
{
	/// <summary>
	/// The default element factory of a collection view: stand-ins are empty objects sized as the
	/// data provider asks, and elements are instantiated from their prefabs through PrefabLoader.
	/// </summary>
	public class ElementFactory : MonoBehaviour, IElementFactory
	{
		private ICollectionViewDataProvider _dataProvider;

		public ICollectionViewDataProvider DataProvider
		{
			set { _dataProvider = value; }
		}

		/// <summary>
		/// An empty object named after the data provider's stand-in name, holding the element's
		/// place in a layout until the element is loaded.
		/// </summary>
		public GameObject GetStandin(int index)
		{
			var standin = new GameObject(_dataProvider.GetStandinName(index), typeof(RectTransform), typeof(LayoutElement));
			var size = _dataProvider.GetElementSize(index);
			var layoutElement = standin.GetComponent<LayoutElement>();
			layoutElement.preferredWidth = size.width;
			layoutElement.preferredHeight = size.height;
			return standin;
		}

		/// <summary>
		/// The callback gets the new instance, parented under this object for now, some frames
		/// later.
		/// </summary>
		public void LoadElement(string prefabName, OnLoadCallback callback)
		{
			PrefabLoader.InstantiateOnObject(gameObject, prefabName, element => callback(element));
		}
	}
}
