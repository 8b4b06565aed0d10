using System.Collections.Generic;

using UnityEngine;

using TypeReferences;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// The expansions next to the board: one object (from expansionPrefab, which carries the game's
	/// ExpansionBehaviour) per expansion that can be built next, over the slots it covers. Model
	/// (of modelType) is the expansions' data source and listener. Reloaded with the board and
	/// whenever an expansion is added, so a finished one goes and the next ones come.
	/// </summary>
	public class BoardExpansionFeature : BoardFeature
	{
		public GameObject expansionPrefab;

		[ClassExtends(typeof(BoardExpansionFeatureModel))]
		public ClassTypeReference modelType = typeof(BoardExpansionFeatureModel);

		readonly List<ExpansionBehaviour> _expansions = new List<ExpansionBehaviour>();

		public BoardExpansionFeatureModel Model { get; private set; }

		protected override void HandleAwake()
		{
			BoardExpansionFeatureModel.OnExpansionAdded += HandleExpansionAdded;
		}

		protected override void HandleOnDestroy()
		{
			BoardExpansionFeatureModel.OnExpansionAdded -= HandleExpansionAdded;
		}

		void HandleExpansionAdded(int expansionId)
		{
			ReloadData();
		}

		protected override void ReloadData()
		{
			foreach (ExpansionBehaviour expansion in _expansions)
			{
				if (expansion != null)
				{
					Destroy(expansion.gameObject);
				}
			}
			_expansions.Clear();

			Model = (BoardExpansionFeatureModel)System.Activator.CreateInstance(modelType.Type);
			if (expansionPrefab == null || !Model.BoardModel.IsAvailable() || !Model.ExpansionListModel.IsAvailable())
			{
				return;
			}
			foreach (IExpansionMessage message in Model.ExpansionListModel.Expansions)
			{
				if (!Model.IsAdjacentExpansion(message))
				{
					continue;
				}
				ExpansionMessage expansion = message.BaseExpansion;
				GameObject expansionObject = Instantiate(expansionPrefab);
				expansionObject.name = "Expansion " + expansion.expansionId;
				expansionObject.transform.SetParent(transform, false);
				Rect rect = expansion.BoundingRect;
				expansionObject.transform.localPosition = new Vector3(rect.x + rect.width / 2, 0, rect.y + rect.height / 2);
				ExpansionBehaviour behaviour = expansionObject.GetComponent<ExpansionBehaviour>();
				behaviour.Setup(expansion.expansionId, Model, Model);
				_expansions.Add(behaviour);
			}
		}
	}
}
