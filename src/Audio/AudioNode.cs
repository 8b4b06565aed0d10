/*
 * Wraps one AudioSource that plays a clip named by file, fetching the clip through AudioController
 * and keeping it for replays. Init must come first, as it creates the source, records the
 * controller and registers managed nodes; Play then asks the controller for the clip when none is
 * held, and the load callback starts playback only if nothing stopped it meanwhile. Effective
 * volume is the nominal volume times the master volume. A managed node destroys its GameObject and
 * unregisters itself once a non-looping clip reaches its end or its load returns no clip.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.Core.AssetManagement;

namespace Belsavel.Audio
{
    public class AudioNode : MonoBehaviour
    {
        private AudioController _audioController;

        private string          _audioFileName;
        private AudioClip       _cachedClip;
        private AudioSource     _source;

        private float           _nominalVolume  = 1.0f;
        private float           _masterVolume   = 1.0f;

        private bool            _loop;
        private bool            _shouldPlay;

        public float Volume
        {
            get
            {
                return _source ? _source.volume : 0;
            }
        }

        public float Progress
        {
            get
            {
                if (_source == null || _cachedClip == null) return 0;

                // Fraction of the clip played, from sample positions; 22050 of 44100 samples gives
                // 0.5.
                return ((float)_source.timeSamples) / ((float)_cachedClip.samples);
            }
        }

        public bool IsFinished
        {
            get 
            {
                // Looping nodes never count as finished.
                return !_loop && Progress >= 1;
            }
        }

        public bool IsPlaying
        {
            get
            {
                return _source != null && _source.isPlaying;
            }
        }

        /// <summary>
        /// When true the node is not registered with the controller and is not cleaned up when its
        /// load returns no clip.
        /// </summary>
        public bool Unmanaged;

        public void Init(AudioController controller, string audioName, bool loop)
        {
            _audioController    = controller;
            _loop               = loop;

            if (_source == null)
            {
                _source           = gameObject.AddComponent<UnityEngine.AudioSource>();
                _source.loop      = _loop;
            }

            // Switching to a different file stops the current playback.
            if (_audioFileName != audioName)
            {
                _audioFileName = audioName;
                Stop();
            }
          
            if (!Unmanaged) _audioController.RegisterAudioNode(this);
        }

        public void RewindAudio()
        {
             if (!_source) return;

            _source.time = 0;
        }

        public void Play()
        {
            if (!_source) return;

            // Recorded before loading so OnAudioAssetLoadResponse knows whether playback is still
            // wanted.
            _shouldPlay = true;

            if (_cachedClip == null)
            {
                _audioController.GetAsycAudioAsset(_audioFileName, OnAudioAssetLoadResponse);
            }
            else
            {
                // A source that is already playing is not restarted.
                if (!_source.isPlaying)
                {
                    _source.clip = _cachedClip;
                    _source.Play();
                }
            }
        }

        public void Stop()
        {
            if (_source) _source.Stop();
            
            // Clearing the flag keeps a pending load from starting playback.
            _shouldPlay = false;
        }

        public void StopAndFlush()
        {
            Stop();
            // Dropping the clip makes the next Play fetch it again through the controller.
            _cachedClip = null;
            if (_source) _source.clip = null;
        }

        public void Pause()
        {
            if (_source) _source.Pause();
            
            _shouldPlay = false;
        }

        public void SetVolume(float newVolume)
        {
            SetVolume(newVolume, _masterVolume);
        }
        
        public void SetVolume(float newVolume, float masterVolume)
        {
            newVolume       = Mathf.Max(0, newVolume);
            _nominalVolume  = newVolume;
            ChangeMasterVolume(masterVolume);
        }
        
        public void ChangeMasterVolume(float masterVolume)
        {
            _masterVolume = masterVolume;
            // For example nominal 0.5 with master 0.8 gives 0.4; only the nominal part is clamped
            // at 0.
            if (_source) _source.volume    = _nominalVolume * _masterVolume;
        }

        void Update()
        {
            // Checked every frame, so a finished managed node removes itself without outside help.
            if (IsFinished)
                OnAudioClipFinished();
        }

        private void OnAudioAssetLoadResponse(AudioClip clip)
        {
            if (clip == null && !Unmanaged)
            {
                CleanUp();
                return;
            }

            // A stop or pause during loading leaves the clip unused.
            if (!_shouldPlay) return;

            _cachedClip = clip;
            // With _cachedClip now set, Play takes the branch that starts the source.
            Play();
        }

        private void OnAudioClipFinished()
        {
            CleanUp();
        }

        private void CleanUp()
        {
            // Unity defers Destroy to the end of the frame, so unregistering afterwards still
            // runs.
            Destroy(gameObject);
            _audioController.UnregisterAudioNode(this);
        }
    }
}
