using UnityEngine;
using Belsavel.UI;
using Belsavel.Quests;
using Belsavel.Core;

namespace Belsavel.Game
{
    /// <summary>
    /// The top level class that controls the UI elements of quests.
    ///  Add selectively new manager that controls specific area of quest UI.
    /// </summary>
    public class QuestUIManager : Singleton<QuestUIManager>
    {
    	private QuestViewController _questViewController;
    	private QuestArrowModel _questArrowModel;

    	/// <summary>
    	/// Protected so instances come only through Singleton.
    	/// </summary>
    	protected QuestUIManager() 
        {
    		_questArrowModel = new QuestArrowModel();
    	}

    	public QuestArrowModel QuestArrowModel
    	{
    		get { return _questArrowModel; }
    	}

    	/// <summary>
    	/// The returned object removes the three QuestManager listeners added here; dispose it to
    	/// stop handling quest events.
    	/// </summary>
    	public System.IDisposable Initialize()
    	{
    		AddListeners();

    		// Show all quest intro dialogs created on bundle upgrade
    		foreach (var quest in Singleton<VisibleQuestList>.Instance.QuestList) 
            {
    			if (HasNewIncompleteMandatoryIntroView(quest))
    			{
    				// Show in background
    				ShowIntroView(quest, ViewPresentation.Background);
    			}
    		}

    		return new Unsubscriber(OnQuestProgress, OnQuestCompleted, OnQuestStarted);
    	}
    		
    	private class Unsubscriber : System.IDisposable
    	{
    		private QuestManager.QuestTaskDelegate _onQuestProgress;
    		private QuestManager.QuestDelegate _onQuestCompleted;
    		private QuestManager.QuestDelegate _onQuestStarted;

    		public Unsubscriber(QuestManager.QuestTaskDelegate progress, 
    			QuestManager.QuestDelegate completed, 
    			QuestManager.QuestDelegate started)
    		{
    			_onQuestProgress = progress;
    			_onQuestCompleted = completed;
    			_onQuestStarted = started;
    		}

    		public void Dispose()
    		{
    			QuestManager.OnQuestTaskProgress -= _onQuestProgress;
    			QuestManager.OnQuestComplete -= _onQuestCompleted;
    			QuestManager.OnQuestStarted -= _onQuestStarted;
    		}
    	}

    	/// <summary>
    	/// Clears quest arrows each time; -1 means no particular quest and selects the first one.
    	/// </summary>
    	public void PresentQuestViewController(int selectedQuestId = -1)
    	{
    		_questArrowModel.Clear();

    		if (_questViewController == null)
    		{
    			// We shouldn't have a quest ui open when selecting a new quest from map
    			if (selectedQuestId != -1)
    			{
    				IQuest quest = Singleton<QuestManager>.Instance.LoadQuestById(selectedQuestId);
    				// Marked seen here because a quest picked from the map would otherwise show as
    				// new in the list.
    				if (quest.IsNew)
    				{
    					quest.IsNew = false;
    					OnQuestUIStatusUpdate();
    				}
    			}

    			// OnQuestViewDismiss clears this field, so only one quest dialog controller exists
    			// at a time.
    			_questViewController = new QuestViewController(OnQuestViewDismiss, selectedQuestId);
    			QuestViewController.Present(_questViewController, ViewPresentation.Immediate);
    		}
    		else
    		{
    			// With a dialog already open only the selection changes, and IsNew is left for the
    			// controller to handle.
    			_questViewController.ForceSelectQuestById(selectedQuestId);
    		}
    	}

    	public void OnNewQuestSelected(IQuest quest)
    	{
    		if (HasIntroView(quest))
    		{
    			ShowIntroView(quest, ViewPresentation.Immediate);
    		}
    	}

        // Call whenever we notice a change in the quests that affects UI
        // (Like a new quest being discovered, currently no status change for quests)
    	public void OnQuestUIStatusUpdate()
    	{
    		// Resorting the visible list changes which quest each index refers to.
    		Singleton<VisibleQuestList>.Instance.SortCurrentQuestList();
    	}

    	private void AddListeners()
    	{
    		QuestManager.OnQuestTaskProgress += OnQuestProgress;
    		QuestManager.OnQuestComplete += OnQuestCompleted;
    		QuestManager.OnQuestStarted += OnQuestStarted;
    	}

    	void OnQuestProgress(IQuestTask task)
    	{
    	}

    	void OnQuestStarted(IQuest quest)
    	{
    		// Intros for newly started quests queue in the background instead of interrupting.
    		if (HasNewIncompleteMandatoryIntroView(quest))
    		{
    			ShowIntroView(quest, ViewPresentation.Background);
    		}
    	}

    	void OnQuestCompleted(IQuest quest)
    	{
            // Don't show quest complete if player not at entrance node
            if (quest.IsVisible)
            {
                
                QuestCompleteViewController.Present(
                    new QuestCompleteViewController(quest),
                    ViewPresentation.Immediate);
            }
    	}

    	void OnQuestViewDismiss()
    	{
    		_questViewController = null;
    	}

    	private void ShowIntroView(IQuest quest, ViewPresentation presentationType)
    	{
    		QuestIntroViewController.Present(new QuestIntroViewController(quest), presentationType);
    	}

    	/// <summary>
    	/// True only for a new quest with a mandatory intro that cannot yet complete.
    	/// </summary>
    	private bool HasNewIncompleteMandatoryIntroView(IQuest quest)
    	{
            return quest.IsNew && HasIntroView(quest) && !quest.CanComplete() && quest.GetData().introView.mandatory;
    	}

    	private bool HasIntroView(IQuest quest)
    	{
    		// Guards every step, so a null quest or missing data counts as having no intro.
    		return quest != null && quest.GetData() != null && quest.GetData().introView != null;
    	}

    }
}
