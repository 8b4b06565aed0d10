/*
 * Reads an editor or device touch handler and turns its state into one simulated touch per frame,
 * with a position, a delta and a TouchPhase. It broadcasts this through static events. TouchBegin
 * fires only when every TouchValidator accepts the starting position. A rejected or invalidated
 * touch sends no TouchMove until it ends. TouchEnd and TouchCancel always fire, and TouchCancel
 * fires on every frame with no touch activity at all.
 */
using UnityEngine;

namespace Belsavel.InputHandling
{
    public class TouchInput : Singleton<TouchInput>
    {	
        //
        // Data Structures
        //
        public class TouchEventData
        {
            private Vector2 _lastTouchPosition;
            private Vector2 _touchPosition;
            private Vector2 _touchDelta;

            public TouchEventData(Vector2 lastTouchPosition, Vector2 touchPosition, Vector2 touchDelta)
            {
                _lastTouchPosition = new Vector2(lastTouchPosition.x, lastTouchPosition.y);
                _touchPosition = new Vector2(touchPosition.x, touchPosition.y);
                _touchDelta = new Vector2(touchDelta.x, touchDelta.y);
            }

            public Vector2 LastTouchPosition
            {
                get { return _lastTouchPosition; }
            }

            public Vector2 TouchPosition
            {
                get { return _touchPosition; }
            }

            public Vector2 TouchDelta
            {
                get { return _touchDelta; }
            }
        }

        //
        // Delegates
        //
        public delegate void TouchEvent(TouchEventData data);

        //
        // Events
        //
        public static event TouchEvent TouchBegin = delegate {};
        /// <summary>
        /// Each event starts with an empty handler, so Invoke never meets a null delegate even with
        /// no subscribers.
        /// </summary>
        public static event TouchEvent TouchMove = delegate {};
		public static event TouchEvent TouchEnd = delegate {};
        public static event TouchEvent TouchCancel = delegate {};

        //
        // Interface
        //
        private ITouchHandler _touchHandler;

        //
        // Fields
        //
        private int _lastTouchCount;
        private bool _touchCountChanged;
        /// <summary>
        /// An empty list is filled in Awake from TouchValidator components on this GameObject. A
        /// list filled in the inspector is used as it is.
        /// </summary>
        public System.Collections.Generic.List<TouchValidator> touchValidators = new System.Collections.Generic.List<TouchValidator>();

        private TouchPhase _simulatedTouchPhase = TouchPhase.Canceled;
        private Vector2 _simulatedTouchDelta = new Vector2(0, 0);
        private Vector2 _simulatedLastTouchPosition = new Vector2(0, 0);
        /// <summary>
        /// Controls whether TouchMove fires for the current touch. Update sets it when a touch
        /// begins, InvalidateCurrentTouch clears it, and Update sets it back to true when a touch
        /// ends or is cancelled.
        /// </summary>
        private bool _initialTouchValid = true;

        private void Awake()
        {		

			// Choosing the handler by Application.isEditor lets mouse input stand in for touches
			// while running in the editor.
			if(Application.isEditor)
			{
                _touchHandler = new EditorTouchHandler();
            }
			else
			{
                _touchHandler = new DeviceTouchHandler();
            }

			if(touchValidators.Count == 0)
			{
				TouchValidator[] validators = gameObject.GetComponents<TouchValidator>();
				foreach(TouchValidator validator in validators)
				{
					touchValidators.Add(validator);
				}
			}
        }

        public static bool IsTouchDown
        {
            get { return Instance._touchHandler.IsTouchDown; }
        }

        public static bool IsTouchUp
        {
            get { return Instance._touchHandler.IsTouchUp; }
        }

        public static bool IsTouching
        {
            get { return Instance._touchHandler.IsTouching; }
        }

        public static int TouchCount
        {
            get
            {
                // Only TouchCount checks for a missing handler, so it can be read before Awake.
                // The other static properties need the handler to exist.
                if(Instance._touchHandler == null)
                {
                    return 0;
                }

                return Instance._touchHandler.TouchCount;
            }
        }

        public static Vector2 TouchPosition
        {
            get { return Instance._touchHandler.TouchPosition; }
        }

        public static bool TouchCountChanged
        {
            get { return Instance._touchCountChanged; }
        }

        public static Vector2 TouchDeltaPosition
        {
            get { return Instance._simulatedTouchDelta; }
        }

        public static Vector2 PreviousTouchPosition
        {
            // Previous position is the current position minus the simulated delta: at (120, 80)
            // with delta (20, -5) it is (100, 85).
            get { return TouchPosition - TouchDeltaPosition; }
        }

        public static TouchPhase Phase
        {
            get { return Instance._simulatedTouchPhase; }
        }

        public void InvalidateCurrentTouch()
        {
            // Zeroing the delta makes readers of TouchDeltaPosition see no movement for the rest
            // of this touch, not only the skipped TouchMove events.
            _initialTouchValid = false;
            ResetSimulatedTouch();
        }

        private bool IsTouchValid
        {
            get
            {
                Vector2 position = TouchPosition;
                // Every validator must accept the point, and an empty list accepts any touch.
                foreach(var validator in touchValidators)
                {
                    if(!validator.IsTouchValid(position))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        private void ResetSimulatedTouch()
        {
            _simulatedLastTouchPosition = TouchPosition;        
            _simulatedTouchDelta = Vector2.zero;
        }

        private void Update()
        {

            // Detect touch state change.
            _touchCountChanged = (TouchCount != _lastTouchCount) ? true : false;
            // _touchCountChanged must be computed before the branches below, because the touching
            // branch uses it to suppress delta.
            _lastTouchCount = TouchCount;

            if(IsTouchDown)
            {
                ResetSimulatedTouch();
                // The phase is set to Began before TouchBegin fires, so subscribers see it. The
                // end and cancel branches set the phase only after firing.
                _simulatedTouchPhase = TouchPhase.Began;
                if(IsTouchValid)
                {
                    TouchEventData eventData = new TouchEventData(_simulatedLastTouchPosition, TouchPosition, _simulatedTouchDelta);
                    TouchBegin.Invoke(eventData); 
                    _initialTouchValid = true;
                }
                else
                {
                    _initialTouchValid = false;
                }
            }
            else if(IsTouching)
            {
                // When a finger is added or lifted, the primary position can jump. Resetting
                // reports that jump as zero delta, not as movement.
                if(_touchCountChanged)
                {
                    ResetSimulatedTouch();
                }
                else
                {
                    // With last (100, 100) and current (110, 95), the delta is (10, -5) and the
                    // phase becomes Moved. An unchanged position gives Stationary.
                    _simulatedTouchDelta = TouchPosition - _simulatedLastTouchPosition;
                }
                TouchEventData eventData = new TouchEventData(_simulatedLastTouchPosition, TouchPosition, _simulatedTouchDelta);

                if((_simulatedTouchDelta.x != 0) || (_simulatedTouchDelta.y != 0))
                {
                    _simulatedTouchPhase = TouchPhase.Moved;
                }
                else
                {
                    _simulatedTouchPhase = TouchPhase.Stationary;
                }

                if(_initialTouchValid)
                {
                    TouchMove.Invoke(eventData);
                }

                // The last position is stored only after the event is built, so the delta on the
                // next frame is measured from this frame's position.
                _simulatedLastTouchPosition = TouchPosition;
            }
            else if(IsTouchUp)
            {
                ResetSimulatedTouch();
                // The reset makes both positions equal to the final position and the delta zero.
                // TouchEnd therefore carries no movement.
                TouchEventData eventData = new TouchEventData(_simulatedLastTouchPosition, _simulatedLastTouchPosition, _simulatedTouchDelta);

				TouchEnd.Invoke(eventData); 
                // The phase changes after TouchEnd fires, so a handler reading Phase during
                // TouchEnd still sees the last Moved or Stationary.
                _simulatedTouchPhase = TouchPhase.Ended;
                _initialTouchValid = true;
            }
            else
            {
                // Nothing is down, held or released on this frame. This branch runs on every idle
                // frame, not only when a touch is interrupted.
                ResetSimulatedTouch();
                TouchEventData eventData = new TouchEventData(_simulatedLastTouchPosition, _simulatedLastTouchPosition, _simulatedTouchDelta);
                TouchCancel.Invoke(eventData);
                _simulatedTouchPhase = TouchPhase.Canceled;	
                _initialTouchValid = true;
            }
        }
    }
}
