/*
 * Small components that start sound effects through AudioController.PlaySFX in response to UI
 * clicks and toggles, Messenger events, awakening, collisions, triggers, visibility changes and
 * Animator state entry and exit. None of them keeps playback state: each passes a configured file
 * name, and PlaySFX returns at once on a null or empty name, so an unset field plays nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Belsavel.Core;
using Belsavel.Audio;

namespace Belsavel.Audio
{
    [RequireComponent(typeof(Button))]
    public class AudioButtonClick : MonoBehaviour
    {
        [SerializeField]
        private string _audioFileName;

        public string AudioFileName
        {
            get { return _audioFileName; }
            set { _audioFileName = value; }
        }

        void Awake()
        {
            // The listener is added once, in Awake, on the Button the attribute requires on the
            // same object.
            GetComponent<Button>().onClick.AddListener(this.OnClickEvent);
        }

        public void OnClickEvent()
        {
            AudioController.Instance.PlaySFX(AudioFileName);
        }
    }
    
    public class AudioCustomListener : MonoBehaviour
    {
        public string EventName;
        public string AudioFilename;

        void Awake()
        {
            // Without an event name only this component is destroyed, leaving the GameObject
            // intact.
            if (!string.IsNullOrEmpty (EventName))
                Messenger.AddListener (EventName, OnEventListener);
            else
                Destroy (this);
        }
        
        void OnDestroy() 
        {
            // Pairs with the AddListener in Awake, using the same event name and handler.
            if (!string.IsNullOrEmpty (EventName))
                Messenger.RemoveListener (EventName, OnEventListener);
        }

        void OnEventListener()
        {
            AudioController.Instance.PlaySFX (AudioFilename);
        }
    }

    public class AudioOnAwake : MonoBehaviour
    {
        public string AudioFilename;

        void Awake()
        {
           // Plays once, when the component awakes.
           AudioController.Instance.PlaySFX (AudioFilename);
        }
    }

    [RequireComponent(typeof(Collider))]
    public class AudioOnCollisionEnter : MonoBehaviour
    {
        public string AudioFilename;

        /// <summary>
        /// Fires for every collision that starts, so contacts in quick succession each play their
        /// own copy.
        /// </summary>
        void OnCollisionEnter(Collision collision)
        {
           AudioController.Instance.PlaySFX (AudioFilename);
        }
    }

    [RequireComponent(typeof(Collider2D))]
    public class AudioOnCollisionEnter2D : MonoBehaviour
    {
        public string AudioFilename;

        void OnCollisionEnter2D(Collision2D coll)
        {
           AudioController.Instance.PlaySFX (AudioFilename);
        }
    }

    public class AudioOnObjectTapEnded : MonoBehaviour
    {
        public string AudioFilename;

        /// <summary>
        /// Not one of Unity's own messages; it plays only when something invokes OnObjectTapEnded
        /// on this component.
        /// </summary>
        void OnObjectTapEnded()
        {
           AudioController.Instance.PlaySFX (AudioFilename);
        }
    }

    [RequireComponent(typeof(Collider))]
    public class AudioOnTriggerEnter : MonoBehaviour
    {
        public string AudioFilename;

        void OnTriggerEnter(Collider other)
        {
           AudioController.Instance.PlaySFX (AudioFilename);
        }
    }

    [RequireComponent(typeof(Collider2D))]
    public class AudioOnTriggerEnter2D : MonoBehaviour
    {
        public string AudioFilename;

        void OnTriggerEnter2D(Collider2D other)
        {
           AudioController.Instance.PlaySFX (AudioFilename);
        }
    }

    public class AudioOnVisibility : MonoBehaviour
    {
        public string AudioFilenameWhenVisible;
        public string AudioFilenameWhenInvisible;

        #region MonoBehaviour

        void OnBecameVisible()
        {
            // Each direction has its own clip and is skipped when that name is empty.
            if (string.IsNullOrEmpty(AudioFilenameWhenVisible)) return;

            AudioController.Instance.PlaySFX(AudioFilenameWhenVisible);
        }

        void OnBecameInvisible()
        {
            if (string.IsNullOrEmpty(AudioFilenameWhenInvisible)) return;

            AudioController.Instance.PlaySFX(AudioFilenameWhenInvisible);
        }

        #endregion
        
    }

}

/* 
 * Animator Triggers
 */
public class AudioPlaySFXOnStateChange : StateMachineBehaviour
{
    public string enterStateClipName;
    public string exitStateClipName;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Only null is checked here; an empty name reaches PlaySFX, which ignores it.
        if (enterStateClipName != null)
        {
            Belsavel.Audio.AudioController.Instance.PlaySFX(enterStateClipName);
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (exitStateClipName != null)
        {
            Belsavel.Audio.AudioController.Instance.PlaySFX(exitStateClipName);
        }
    }
}

public class AudioPlaySFXStateMachineBehavior : StateMachineBehaviour
{
    public string clipName;

	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        if (string.IsNullOrEmpty (clipName))
            return;

        // Same singleton instance as AudioController.Instance, reached through the generic base.
        Singleton<Belsavel.Audio.AudioController>.Instance.PlaySFX (clipName);
	}

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Clearing clipName means later entries into the state play nothing until clipName is set
        // again.
        clipName = null;
    }
}


namespace Belsavel.Audio
{
    [RequireComponent(typeof(Toggle))]
    public class AudioToggleClick : MonoBehaviour
    {
        [SerializeField]
        private string _toggleOnSFX;
        [SerializeField]
        private string _toggleOffSFX;

        public string ToggleOnSFX
        {
            get { return _toggleOnSFX; }
            set { _toggleOnSFX = value; }
        }

        public string ToggleOffSFX
        {
            get { return _toggleOffSFX; }
            set { _toggleOffSFX = value; }
        }

        void Awake()
        {
            GetComponent<Toggle>().onValueChanged.AddListener(this.OnToggleEvent);
        }

        public void OnToggleEvent(bool value)
        {
            // The new toggle value picks which clip plays.
            if (value) AudioController.Instance.PlaySFX(ToggleOnSFX);
            else AudioController.Instance.PlaySFX(ToggleOffSFX);
        }
    }
}
