/*
 * Swaps a skinned mesh and its material based on the camera's distance, using parallel arrays.
 * Start checks that there is one more mesh than distances and as many materials as meshes, and
 * disables the component if either check fails. It then squares the distances once so that Update
 * can compare squared lengths every frame.
 */
using UnityEngine;

namespace Belsavel.Core
{
public class CharacterLODController : MonoBehaviour {
	public Mesh[]		lodMeshes;				// LOD low-to-high
	public Material[]	materials;				// LOD low-to-high
	public float[]    	distances;				// distances to LOD swap

	private Vector3		camPos;
	private float[] 	distancesSquared;

	void Start() {
		if ( lodMeshes.Length != distances.Length+1 ) {
			Debug.LogWarning(string.Format("{0}: doesn't have proper inputs.  Make sure the number of meshes is one more than the number of distances.", name) );
			enabled = false;
			return;
		}
		
		if ( lodMeshes.Length != materials.Length ) {
			Debug.LogWarning(string.Format("{0}: doesn't have proper inputs.  Make sure the number of meshes is equal to the number of materials.", name) );
			enabled = false;
			return;
		}
		
		// store distance squared to save computation during gameplay
		distancesSquared = new float[distances.Length];
		for ( int i = 0; i < distances.Length; i++ ) {
			distancesSquared[i] = distances[i]*distances[i];
		}
	}

	void Update() {
		camPos = Camera.main.transform.position;

		SkinnedMeshRenderer meshRenderer = GetComponent<SkinnedMeshRenderer>();

		float distanceSquared = (camPos - transform.position).sqrMagnitude;
		float thresholdSquared = float.MaxValue;
		float distanceSquaredToCheck = float.MaxValue;

		int i;
		// A band is non-empty only when distances descend, since each threshold is the lower bound
		// under the previous one. With distances {20, 10} and three meshes, a camera 15 away (225)
		// matches only i = 1 and gets index 1. A camera 25 away gets index 2.
		for ( i = 0; i < distancesSquared.Length; i++ ) {
			thresholdSquared = distancesSquared[i];
			if (distanceSquared > thresholdSquared && distanceSquared < distanceSquaredToCheck) {
				meshRenderer.sharedMesh = lodMeshes[lodMeshes.Length-i-1];
				GetComponent<Renderer>().material = materials[lodMeshes.Length-i-1];
			}

			distanceSquaredToCheck = thresholdSquared;
		}

		// After the loop this holds the last threshold, so anything nearer gets index 0. A
		// distance of exactly 0 changes nothing.
		if(distanceSquared > 0 && distanceSquared < distanceSquaredToCheck) {
			meshRenderer.sharedMesh = lodMeshes[0];
			GetComponent<Renderer>().material = materials[0];
		}
	}
}
}
