/*
 * At Start, copies the inspector's sorting layer name and order onto the required TrailRenderer.
 */
using UnityEngine;

namespace Belsavel.Core
{
[RequireComponent(typeof(TrailRenderer))]
public class TrailRendererSortingOrder : MonoBehaviour {

    public string sortingLayerName;
    public int sortingOrderInLayer;

    // Use this for initialization
    void Start () {
        TrailRenderer trailRenderer = GetComponent<TrailRenderer>();

        if(!string.IsNullOrEmpty(sortingLayerName))  
            trailRenderer.sortingLayerName = sortingLayerName;

        // Zero counts as unset, so an order of 0 never overrides the renderer's existing value. An
        // empty layer name is skipped the same way.
        if(sortingOrderInLayer != 0)
            trailRenderer.sortingOrder = sortingOrderInLayer;
        
    }

}
}
