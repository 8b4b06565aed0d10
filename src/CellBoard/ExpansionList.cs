using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Belsavel.Core;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// Typed view over the "Expansions" game-context dictionary, keyed by expansion id. Values are
	/// cast to T on read. The framework's SharedExpansionList and the game's list observe the one
	/// message.
	/// </summary>
	public abstract class ExpansionList<T, S> : GameContextModel<ExpansionDictionaryMessage, S> where S : MonoBehaviour where T : IExpansionMessage
	{
		/// <summary>
		/// Every expansion, in id order.
		/// </summary>
		public IEnumerable<T> Expansions
		{
			get { return Data.data.OrderBy(pair => pair.Key).Select(pair => (T)pair.Value); }
		}

		/// <summary>
		/// The expansion, or default(T) (null) for an unknown id or before the list has loaded.
		/// </summary>
		public T GetExpansionById(int expansionId)
		{
			object expansion;
			if (Data == null || !Data.data.TryGetValue(expansionId, out expansion))
			{
				return default(T);
			}
			return (T)expansion;
		}
	}
}
