/*
 * Sets the main texture offset of the first or second assigned material to an entry from offsets,
 * chosen by index. Each method checks first that its material slot exists and is not null, and
 * only logs if it is not.
 */
using UnityEngine;
using System.Collections.Generic;

using Belsavel.Core;

public class CharUVOffset : MonoBehaviour {

	const int kMtlOne = 0;
	const int kMtlTwo = 1;
	
	public List<Material> materials;
	public List<Vector2> offsets;
	
	public void OffsetUVFirstMtl(int offsetIndex)
	{
		if(materials.Count >= 1)
		{
			if(materials[kMtlOne] == null)
			{
				Debug.Log("Please assign a material to mtl 1!");
				return;
			}
			
			// offsetIndex must be a valid index into offsets, or the list access throws.
			materials[kMtlOne].SetTextureOffset("_MainTex", offsets[offsetIndex]);
		}
		else
		{
			Debug.Log("You have not specified enough materials!");
		}
	}
	
	public void OffsetUVSecondMtl(int offsetIndex)
	{
		if(materials.Count >= 2)
		{
			if(materials[kMtlTwo] == null)
			{
				Debug.Log("Please assign a material to mtl 2!");
				return;
			}
			
			materials[kMtlTwo].SetTextureOffset("_MainTex", offsets[offsetIndex]);
		}
		else
		{
			Debug.Log("You have not specified enough materials!");
		}
	}
}
