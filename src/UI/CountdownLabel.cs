/*
 * Shows a live countdown in the text of a FontController on the same object. SetupCountdown stores
 * an absolute target time, and OnEnable starts a coroutine. Once a second it rewrites the label
 * and calls the per-tick callback until zero is reached, then it fires the completion callback.
 * Only OnEnable starts that loop, so setup has to happen before the component is enabled.
 */
using Belsavel.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Belsavel.UI
{
    [RequireComponent(typeof(FontController))]
    public class CountdownLabel : MonoBehaviour
    {
        public delegate void OnCountdownComplete();
        public delegate void OnCountingDown(long remaining);
        public delegate string TimeFormatDelegate(int seconds);

        private FontController _label;
        /// <summary>
        /// Both callbacks default to no-op delegates, so the coroutine can call them without null
        /// checks. Passing null to SetupCountdown keeps whichever callback is already stored.
        /// </summary>
        private OnCountdownComplete _onCountdownCompleteCallback = () => { };
        private OnCountingDown _onCountingDownCallback = (t) => { };

        /// <summary>
        /// When true, the component removes itself both when it is disabled and after it completes.
        /// Destroy(this) removes only this component, not its GameObject.
        /// </summary>
        public bool DestroyAfterUse = true;
        public TimeFormatDelegate TimeFormatter = TimeUtils.FormatInHMS;
        private long _targetTime;

        private void Awake()
        {
            _label = GetComponent<FontController>();
        }

        private void OnEnable()
        {
            long timeDiff = _targetTime - TimeUtils.Now;
            // A value of zero means SetupCountdown never ran. A target already in the past also
            // starts nothing, so the completion callback does not fire either.
            if (_targetTime != 0 && timeDiff > 0)
            {
                StartCoroutine(CountdownUpdate(_targetTime));
            }
        }

        private void OnDisable()
        {
            DestroyIfNecessary();
        }

        public void SetupCountdown(long totalSeconds, OnCountingDown onCountingDownCallback = null, OnCountdownComplete onCompleteCallback = null)
        {
            if (onCountingDownCallback != null)
            {
                _onCountingDownCallback = onCountingDownCallback;
            }
            if (onCompleteCallback != null)
            {
                _onCountdownCompleteCallback = onCompleteCallback;
            }
            _targetTime = totalSeconds + TimeUtils.Now;
        }

        private void DestroyIfNecessary()
        {
            if (DestroyAfterUse)
            {
                Destroy(this);
            }
        }

        private IEnumerator CountdownUpdate(long targetTime)
        {
            int timeRemaining;
            do
            {
                timeRemaining = (int)(targetTime - TimeUtils.Now);
                // An overshoot reads as 0 and ends the loop. For example, a target of 100 with now
                // at 102 gives -2, which becomes 0.
                timeRemaining = Mathf.Max(0, timeRemaining);
                _label.text = TimeFormatter(timeRemaining);
                _onCountingDownCallback(timeRemaining);
                if (timeRemaining != 0)
                {
                    yield return new WaitForSeconds(1);
                }
            }
            while (timeRemaining != 0);
            _onCountdownCompleteCallback();
            DestroyIfNecessary();
        }
    }
}
