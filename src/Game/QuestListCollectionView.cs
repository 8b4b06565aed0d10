/*
 * Binds the quest list collection view on this game object to its controller.
 * QuestListCollectionViewConfig carries the controller and the index to select first. Configure
 * installs the controller as data provider and callback subscriber, and allows a single selection
 * that cannot be cleared. It then sets the initial selection and reloads. Awake must run first to
 * find the ICollectionView.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class QuestListCollectionViewConfig
	{
		public QuestListCollectionViewController controller;
		public int initialSelectionIndex;
	}

	public class QuestListCollectionView : MonoBehaviour, IConfigurable<QuestListCollectionViewConfig>
	{
		private QuestListCollectionViewController _controller;
		private ICollectionView _collectionView;
		
		void Awake ()
		{
			this._collectionView = this.gameObject.GetComponent<ICollectionView>();
		}

		public void Configure(QuestListCollectionViewConfig config)
		{
			_controller = config.controller;
			_collectionView.ElementCallbackSubscriber = this._controller;
			_collectionView.DataProvider = this._controller;
			
			_collectionView.ElementSelector.AllowDeselection = false;
			_collectionView.ElementSelector.AllowMultiselection = false;
			_collectionView.ElementSelector.SelectedIndex = config.initialSelectionIndex;
			
			_collectionView.ReloadData();
		}
	}
}
