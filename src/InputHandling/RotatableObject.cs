/*
 * Animates a rotation of this GameObject about the y axis to a multiple of 90 degrees, then
 * reports that it has finished. RotateObject records the start angle and the snapped target angle
 * and sets the rotating flag. Update then advances an eased interpolation once per frame until
 * progress reaches 1. SnapToTarget jumps straight to the target instead. Both ways of finishing
 * clear the flag and send OnObjectRotated through NotifyListener.
 */
using UnityEngine;

namespace Belsavel.InputHandling
{
    public class RotatableObject : MonoBehaviour
    {
        public GameObject listener;

        protected bool _rotating;
        protected float _startAngle;
        protected float _targetAngle;
        protected float _lerp;

        public float rotateSpeed = 7.0f;
        public AnimationCurve rotateCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);

        protected void Update()
        {
            // Test rotation code
            if(Input.GetKeyDown(KeyCode.RightArrow))
            {
                RotateObject(90.0f);
            }
            else if(Input.GetKeyDown(KeyCode.LeftArrow))
            {
                RotateObject(-90.0f);
            }

            // Rotation update by using relative Mathf.Lerp of rotation
            if(_rotating)
            {
                // _lerp is the progress from 0 to 1. At rotateSpeed 7 it reaches 1 after about 1/7
                // of a second, about 0.14 s. rotateCurve then reshapes that linear progress into
                // eased motion.
                _lerp = Mathf.Clamp(_lerp + Time.deltaTime * rotateSpeed, 0.0f, 1.0f);
                // LerpAngle goes the short way around, so a start of 350 and a target of 450 turns
                // 90 degrees through 360 rather than back through 180.
                float lerpAngle = Mathf.LerpAngle(_startAngle, _targetAngle, rotateCurve.Evaluate(_lerp));
                transform.rotation = Quaternion.Euler(0, lerpAngle, 0);

                if(_lerp >= 1.0f)
                {
                    _rotating = false;
                    // _rotating is cleared before notifying, so a receiver that calls RotateObject
                    // starts a fresh rotation that is not cancelled afterwards.
                    NotifyListener();
                }
            }
        }

        public void RotateObject(float angle = 90.0f)
        {
            _lerp = 0.0f;
            _rotating = true;
            _startAngle = gameObject.transform.rotation.eulerAngles.y;
            // Rounding to the nearest multiple of 90 stops small drift from adding up. A start of
            // 88.7 plus 90 gives 178.7 / 90 ≈ 1.99, which rounds to 2, so the target is 180. A
            // call made mid-rotation starts again from the current angle.
            _targetAngle = (int)(Mathf.Round( (_startAngle + angle) / 90.0f) * 90.0f);
        }

        // Snap to target
        protected void SnapToTarget()
        {
            if(_rotating)
            {
                _rotating = false;
                transform.rotation = Quaternion.Euler(0, _targetAngle, 0);
                NotifyListener();
            }
        }

        protected void NotifyListener()
        {
            // When listener is null the message goes to this object's own components, and
            // DontRequireReceiver means no handler is needed.
            var target = listener ?? gameObject;
            target.SendMessage("OnObjectRotated", this, SendMessageOptions.DontRequireReceiver);
        }

    }
}
