using UnityEngine;

namespace Belsavel.Core.GameContext
{
	/// <summary>
	/// Root of the "Prefabs/GameContextComponentLoader" prefab, which holds the game's models, one
	/// object each with its property name set. SharedInit instantiates the prefab and calls
	/// LoadComponents before the controller loads the cache or logs in.
	/// </summary>
	public class GameContextComponentLoader : MonoBehaviour
	{
		/// <summary>
		/// Initializes every model under this object, inactive ones included, with the controller.
		/// The models are collected first, so a model that adds another model while it
		/// initializes (as StoreProductManager does) is not initialized twice.
		/// </summary>
		public void LoadComponents(GameContextController gameContextController)
		{
			IGameContextModel[] models = GetComponentsInChildren<IGameContextModel>(true);
			foreach (IGameContextModel model in models)
			{
				model.InitGameContextModel(gameContextController);
			}
		}
	}
}
