/*
 * Serializable data for a quest view: the quest giver image path, the quest name, the flavor text
 * and the view's controller.
 */
using System;
using UnityEngine;
using Belsavel.Quests;
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.UI;

namespace Belsavel.Game
{
	[Serializable]
	public class QuestViewConfig
	{
		public string questGiverImagePath;
		public string questName;
		public string flavorText;
		public QuestViewController controller;
	}
}
