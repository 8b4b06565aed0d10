/*
 * Feeds the active quests of a QuestViewController into the quest list. ReloadData rebuilds the
 * whole list through the view's Configure and reselects the quest view controller's selected
 * index. Each cell is a QuestListItemView configured with its quest, plus a new badge when the
 * quest is new. A tapped cell reports its index back as the selected active quest.
 */
using System;
using UnityEngine;
using Belsavel.Quests;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class QuestListCollectionViewController : ICollectionElementDataProvider<IQuest>, ICollectionElementCallbackSubscriber, ICollectionViewDataProvider
	{		
		private QuestViewController _questViewController;
		private QuestListCollectionView _collectionView;

		public QuestListCollectionViewController(QuestListCollectionView inView, QuestViewController inController)
		{
			_collectionView = inView;
			_questViewController = inController;
		}

		public void ReloadData()
		{
			_collectionView.Configure(new QuestListCollectionViewConfig { controller = this, initialSelectionIndex = _questViewController.SelectedActiveQuestIndex  });
		}
		
		private void Dismiss()
		{
			
		}

		public void OnCellTapped(int index)
		{
			_questViewController.OnActiveQuestSelected(index);
		}

		public void OnSetupElement(ICollectionViewElement element)
		{
			QuestListItemView questItemView = element as QuestListItemView;
			IQuest quest = this.GetElementData(element.Index);
			
			questItemView.Configure(new QuestListItemViewConfig { controller = this, 
																  quest = quest,
																  newBadgeVisible = quest.IsNew,
															  	});
		}

		public void OnCleanupElement(ICollectionViewElement element)
		{
			QuestListItemView questItem = element as QuestListItemView;
			questItem.Cleanup();
		}
		
		public int GetElementsCount ()
		{
			// GetElementsCount and GetElementData both read the QuestViewController's ActiveQuests
			// on each call, so an element index is a position in that list as it is now.
			return _questViewController.ActiveQuests.Count;
		}
		
		public string GetElementName (int index)
		{
			return "QuestItemCell";
		}
		
		public string GetStandinName (int index)
		{
			return "----------";
		}
		
		public Size GetElementSize (int index)
		{
			// Every cell is a fixed 170 by 170, with no flexible growth.
			return new Size(170, 170);
		}
		
		public Size GetElementMinSize (int index)
		{
			return new Size(170, 170);
		}
		
		public int GetElementFlexibleWidth (int index)
		{
			return 0;
		}
		
		public int GetElementFlexibleHeight (int index)
		{
			return 0;
		}
		
		public IQuest GetElementData(int index)
		{
			return _questViewController.ActiveQuests[index];
		}
	}
}
