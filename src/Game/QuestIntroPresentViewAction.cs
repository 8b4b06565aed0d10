using System;
using Belsavel.UI;
using Belsavel.Quests;

namespace Belsavel.Game
{
    /// <summary>
    /// Will compare to quest itself if the View Action involves quest intro
    /// Will call default to CompareTo if this object is compared to a regular
    /// present view action
    /// </summary>
    public class QuestIntroPresentViewAction : PresentViewAction {

    	Belsavel.Quests.IQuest _quest;

    	public QuestIntroPresentViewAction(Action action, float delay, Belsavel.Quests.IQuest quest)
    		: base(action, delay)
    	{
    		_quest = quest;
    	}

    	public override int CompareTo(PresentViewAction obj)
    	{
    		QuestIntroPresentViewAction p = obj as QuestIntroPresentViewAction;
    		if (p != null)
    		{
    			// Both sides are intro actions here, so their quests are compared directly.
    			return QuestInterfaceComparer.QuestInterfaceCompare(_quest, p._quest);
    		}
    		else
    		{
    			return base.CompareTo(obj);
    		}
    	}

    }
}
