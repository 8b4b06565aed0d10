using System.Collections.Generic;

using UnityEngine;

using Belsavel.Core.GameContext;

namespace Belsavel.CellBoard
{
	/// <summary>
	/// A part of the board kept beside BoardManager (storage, walls, floor, catch-up simulation):
	/// it wakes and is destroyed with its object, and reads the board model again (ReloadData)
	/// when it starts and whenever the "Board" model is updated.
	/// </summary>
	public abstract class BoardFeature : MonoBehaviour
	{
		const string kBoardModelKey = "Board";

		void Awake()
		{
			HandleAwake();
		}

		void Start()
		{
			GameContextController.OnGameContextUpdated += HandleGameContextUpdated;
			ReloadData();
		}

		void OnDestroy()
		{
			GameContextController.OnGameContextUpdated -= HandleGameContextUpdated;
			HandleOnDestroy();
		}

		protected virtual void HandleAwake()
		{
		}

		protected virtual void HandleOnDestroy()
		{
		}

		/// <summary>
		/// Brings the feature in step with the board model.
		/// </summary>
		protected abstract void ReloadData();

		void HandleGameContextUpdated(Dictionary<string, object> keysUpdated)
		{
			if (keysUpdated.ContainsKey(kBoardModelKey))
			{
				ReloadData();
			}
		}
	}
}
