/*
If a game object needs a reference to a real transform this class should be added to it.
This is mainly for clicking or determining a destiation for a Belsavel.Game.NPC
This should be added as a child of the game object in the hierarchy.

The most common use case will be as follows

	<Game Object> (This is where the script needs to be attached)
		Empty/Sprite
			Transform Holder

*/
namespace Belsavel.Game 
{
	using UnityEngine;
	using Belsavel.CellBoard.NPCs;

	public class TransformHolder : MonoBehaviour 
	{
		public Transform transformRef;

		// There should only be a single the object's children
		public static Transform GetTransformReference(GameObject obj){

			// GetComponentInChildren also searches obj itself and returns the first holder it
			// finds, or null if there is none.
			TransformHolder holder = obj.GetComponentInChildren<TransformHolder> ();
			if (holder != null) {
				// A holder with transformRef unset also yields null.
				return holder.transformRef;
			} else {
				return null;
			}
		}
	}
}
