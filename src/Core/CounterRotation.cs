/*
 * Each LateUpdate sets this object's local Euler angles to the negated local angles of another
 * transform, which defaults to the parent in Start.
 */
using UnityEngine;

namespace Belsavel.Core
{
public class CounterRotation : MonoBehaviour {
    public Transform transformToCounter;

    void Start () {
        if (transformToCounter == null) {
            transformToCounter = transform.parent;
        }
    }

    void LateUpdate () {
        transform.localEulerAngles = new Vector3(
            -transformToCounter.localEulerAngles.x, 
            -transformToCounter.localEulerAngles.y, 
            -transformToCounter.localEulerAngles.z);
    }
}
}
