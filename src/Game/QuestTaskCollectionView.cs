/*
 * Binds the task collection view on this game object to a QuestTaskCollectionViewController,
 * allowing a single selection that cannot be cleared. Awake finds the ICollectionView. Configure,
 * which the controller's ReloadData calls again, installs the controller and reloads the cells.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class QuestTaskCollectionView : MonoBehaviour, IConfigurable<QuestTaskCollectionViewController>
	{
		private QuestTaskCollectionViewController _controller;
		private ICollectionView _collectionView;

		void Awake ()
		{
			this._collectionView = this.gameObject.GetComponent<ICollectionView>();
		}

		public void Configure(QuestTaskCollectionViewController controller)
		{
			_controller = controller;
			this._collectionView.ElementCallbackSubscriber = this._controller;
			this._collectionView.DataProvider = this._controller;
			
			this._collectionView.ElementSelector.AllowDeselection = false;
			this._collectionView.ElementSelector.AllowMultiselection = false;

			this._collectionView.ReloadData();
		}
	}
}
