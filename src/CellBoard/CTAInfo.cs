/*
 * Maps CTA state names to prefab names from its game-context data; unknown names give null.
 */
using Belsavel.Core;
using Belsavel.Core.GameContext;

namespace Belsavel.CellBoard {
	public class CTAInfo : GameContextModel<CTAInfoMessage, CTAInfo> {
	
		public string PrefabNameForState(string stateName) {
			string prefabName = null;
			Data.data.TryGetValue(stateName, out prefabName);
			return prefabName;
		}
	}
}
