/*
 * Mutable struct of public fields; assignment copies it, so edits to a copy never reach the
 * original.
 */
using Belsavel.Quests;

namespace Belsavel.Game
{
    public struct QuestListItemViewConfig
	{
		public QuestListCollectionViewController controller;
		public IQuest quest;
		public bool newBadgeVisible;
	}
}
