using System.Linq;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Loot;

namespace Belsavel.Game
{
	/// <summary>
	/// The game's loot drops ("LootDrops"), and the change event hook that drops them: an added
	/// event that can drop loot tries its valid drops in priority order; a drop falls when the hash
	/// of the event's loot prefix, seeded by the drop's priority, is below its chance (modulo 100),
	/// so the same event rolls the same. The first drop that falls is shown at the event's drop
	/// position, and an event drops at most one.
	/// </summary>
	public class AppLootDropList : GameContextModel<AppLootDropListMessage, AppLootDropList>, IChangeEventPreCommitHook
	{
		ILootDropHandler _lootDropHandler = new LootDropHandler();

		void Start()
		{
			ChangeEventController.Instance.preSubmitHooks.Add(this);
		}

		public IChangeEvent EditChangeEventBeforeSubmit(IChangeEvent eventMessage, uint eventVersion)
		{
			var lootDropEvent = eventMessage as ILootDropChangeEvent;
			if (lootDropEvent == null || !IsAvailable() || Data.values == null)
			{
				return eventMessage;
			}
			// The loot prefix reads the version that the event is about to receive.
			eventMessage.ChangeEventMessage.version = eventVersion;
			var lootDrops = Data.values.Where(lootDrop => lootDrop.IsValid() && lootDropEvent.IsValid(lootDrop.BaseLootDrop().itemLoot));
			foreach (var lootDrop in lootDrops.OrderBy(lootDrop => lootDrop))
			{
				if (MathUtils.ComputeHash(lootDropEvent.LootHashPrefix(), lootDrop.BaseLootDrop().priority) % 100 < lootDrop.BaseLootDrop().dropChance)
				{
					_lootDropHandler.ApplyReward(lootDrop.GetLootDropReward().getReward(), lootDropEvent.DropPosition());
					break;
				}
			}
			return eventMessage;
		}
	}
}
