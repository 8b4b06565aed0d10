/*
 * Computes two-finger gesture values straight from Unity's Input touches, with no use of
 * TouchInput's simulated touch. Each method rebuilds each finger's previous position as its
 * position minus its deltaPosition.
 */
using UnityEngine;

namespace Belsavel.InputHandling
{
    public class TouchUtils
    {
        public static float GetPinchDistanceChange(int firstTouchIndex, int secondTouchIndex)
        {
            // The check fails when either index is at or above the touch count, and the method
            // then returns 0, meaning no pinch.
            if (Input.touchCount <= firstTouchIndex || Input.touchCount <= secondTouchIndex)
            {
                return 0.0f;
            }
	
            Touch touch0 = Input.GetTouch(firstTouchIndex);
            Touch touch1 = Input.GetTouch(secondTouchIndex);

            Vector2 touch0PrevPosition = touch0.position - touch0.deltaPosition;
            Vector2 touch1PrevPosition = touch1.position - touch1.deltaPosition;
            float prevTouchDeltaMag = (touch0PrevPosition - touch1PrevPosition).magnitude;

            float touchDeltaMag = (touch0.position - touch1.position).magnitude;
            // The result is the previous distance minus the current one, so it is positive when
            // the fingers close. Going from 200 to 150 pixels apart returns 50. Spreading them
            // apart gives a negative value.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

            return deltaMagnitudeDiff;
        }

        public static Vector2 GetPinchCenter(int firstTouchIndex, int secondTouchIndex)
        {
            if (Input.touchCount <= firstTouchIndex || Input.touchCount <= secondTouchIndex)
            {
                return Vector2.zero;
            }
	
            Touch touch0 = Input.GetTouch(firstTouchIndex);
            Touch touch1 = Input.GetTouch(secondTouchIndex);

            Vector2 touch0PrevPosition = touch0.position - touch0.deltaPosition;
            Vector2 touch1PrevPosition = touch1.position - touch1.deltaPosition;
            // This averages the previous-frame positions, not the current ones, so the centre lags
            // the fingers by one frame's movement.
            Vector2 sum = touch0PrevPosition + touch1PrevPosition;

            return sum * 0.5f; // / 2 for average
        }

        public static float GetAngleChange(int firstTouchIndex, int secondTouchIndex)
        {
            Touch touch0 = Input.GetTouch(firstTouchIndex);
            Touch touch1 = Input.GetTouch(secondTouchIndex);

            Vector2 touch0PrevPosition = touch0.position - touch0.deltaPosition;
            Vector2 touch1PrevPosition = touch1.position - touch1.deltaPosition;

            Vector2 vectorA = touch0PrevPosition - touch1PrevPosition;
            Vector2 vectorB = touch0.position - touch1.position;  

            vectorA.Normalize();
            vectorB.Normalize();	

            // The angle is in radians, from 0 to π. For vectorA (1, 0) and vectorB (0, 1), the dot
            // product is 0, giving π/2.
            float angle = Mathf.Acos(Vector2.Dot(vectorA, vectorB));
            // Acos returns NaN if rounding pushes the dot product outside -1 to 1. That case is
            // treated as no rotation.
            if(float.IsNaN(angle))
            {	
                return 0.0f;	
            }

            // This is the z part of the 2D cross product, and its sign gives the direction. In the
            // example above it is 1·1 − 0·0 = 1, so the result stays +π/2.
            float sign = vectorA.x * vectorB.y - vectorA.y * vectorB.x;
            if(sign < 0.0f)
            {
                angle *= -1;
            }

            return angle;
        }

    }
}
