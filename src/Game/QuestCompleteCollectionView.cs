/*
 * Binds the collection view on this game object to a QuestCompleteCollectionViewController. Awake
 * finds the ICollectionView, so Configure must run after Awake. Configure installs the controller
 * as both callback subscriber and data provider, then reloads so the cells are built from its
 * rewards.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.Rewards;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class QuestCompleteCollectionView : MonoBehaviour, IConfigurable<QuestCompleteCollectionViewController>
	{
		public ICollectionView collectionView;

		public GridLayoutGroup Layout;

		private QuestCompleteCollectionViewController _controller;
		
		void Awake ()
		{
			collectionView = this.gameObject.GetComponent<ICollectionView>();
		}
		
		public void Configure(QuestCompleteCollectionViewController data)
		{
			_controller = data;
			collectionView.ElementCallbackSubscriber = _controller;
			collectionView.DataProvider = _controller;
			
			collectionView.ReloadData();
		}
	}
}
