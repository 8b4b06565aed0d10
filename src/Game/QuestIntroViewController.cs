/*
 * Shows a quest's intro dialog. The constructor copies the quest's title, intro message and id.
 * Present queues a view action that carries the message's delay, and ShowView hides the HUD,
 * configures the view and shows it. Closing hides the dialog and asks the quest UI manager to open
 * the quest screen with this quest selected. Dismissal pops the presentation queue and removes the
 * hidden HUD state.
 */
using UnityEngine;
using Belsavel.Quests;
using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game
{
    public class QuestIntroViewController : IViewEventSubscriber, IViewDismissSubscriber
    {
    	private QuestIntroView _questIntroView;
    	private string _questName;
    	private IntroViewMessage _questMessage;
    	private int _questId;

        /// <summary>
        /// Only copies of the quest's data and id are kept, not the quest object itself.
        /// </summary>
        public QuestIntroViewController(IQuest questItem)
    	{
    		_questName = questItem.GetData().title;
    		_questMessage = questItem.GetData().introView;
    		_questId = questItem.Id;
    	}

    	public static void Present(QuestIntroViewController controller, ViewPresentation type)
    	{
            // We get the reference quest instead of passing along quest 
            // as it can locked memory.
            IQuest quest = Singleton<QuestManager>.Instance.LoadQuestById(controller._questId);
    		float delay = controller._questMessage.delay;
            // The action carries the quest so that intro actions are compared by quest rather than
            // by the base comparison.
            QuestIntroPresentViewAction pa = new QuestIntroPresentViewAction(controller.ShowView, delay, quest);
    		Singleton<ViewPresentationManager>.Instance.Push(pa, type);
    	}

    	private void ShowView()
    	{
    		ViewManagerRegistry.MainViewManager.Create<Dialog>("QuestIntroDialog", dialog => {
    			// Push hud hidden state
    			Singleton<HUDStack>.Instance.Push(HUDStack.State.Hidden);

    			// Subscribe to view events to listen for button clicks
    			_questIntroView = dialog.GetComponent<QuestIntroView>();
                _questIntroView.Configure(new QuestIntroViewConfig { controller = this, message = _questMessage, title = _questName });

    			dialog.SubscribeToViewEvents(this);
    			dialog.Show();
    		});
    	}

    	public void OnViewDismiss(GameObject view)
    	{
    		if (Singleton<ViewPresentationManager>.Instance != null)
    		{
    			Singleton<ViewPresentationManager>.Instance.Pop();
    		}
    		if (Singleton<HUDStack>.Instance != null)
    		{
    			// Balances the Hidden state pushed in ShowView.
    			Singleton<HUDStack>.Instance.Remove(HUDStack.State.Hidden);
    		}
    		view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
    	}

    	public void CloseDialog()
    	{
    		_questIntroView.GetComponent<Dialog>().Hide();

    		// Present quest dialog and pass selected quest id
    		Singleton<QuestUIManager>.Instance.PresentQuestViewController(_questId);
    	}
    }
}
