/*
 * Plays background music and one-shot sound effects through AudioNode children of this singleton,
 * and caches the AudioClips they load. One unmanaged music node is created in Awake and reused,
 * while each sound effect gets a fresh managed node that registers itself here in Init and removes
 * itself once finished. The registered set is what master volume changes and UnloadAll act on.
 * Nodes fetch clips back through GetAsycAudioAsset, which answers from the cache or loads through
 * the AssetManager in a coroutine. Awake must run before any other member, since it creates the
 * collections and the music node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Belsavel.Core;
using Belsavel.Core.AssetManagement;

namespace Belsavel.Audio
{
    public class AudioController : Singleton<AudioController>
    {
        public delegate void OnRetrieveAudioAsset(AudioClip clip);

        private Dictionary<string, AudioClip>   _cacheClips;
        /// <summary>
        /// Maps a file name to the Time.frameCount at which PlaySFXNoOverlap last started it.
        /// </summary>
        private Dictionary<string, int>         _lastPlayedSFX  = new Dictionary<string, int>();

        private AudioNode                   _sourceMusic;
        /// <summary>
        /// Registered managed effect nodes; the music node is unmanaged, so its Init does not add
        /// it here.
        /// </summary>
        private HashSet<AudioNode>          _availableSFXSources;

        private float                       _masterVolumeMusic  = 1f;
        private float                       _masterVolumeSFX    = 1f;

        public float MasterVolumeMusic
        {
            get { return _masterVolumeMusic; }
        }
        
        public float MasterVolumeSFX
        {
            get { return _masterVolumeSFX; }
        }

        void Awake()
        {
            _cacheClips             = new Dictionary<string, AudioClip>();
            _availableSFXSources    = new HashSet<AudioNode>();

            _sourceMusic            = CreateNewSource("music_source", unmanaged: true);
        }

        /// <summary>
        /// Stops and flushes the music, destroys each registered effect node's GameObject, then
        /// unloads and forgets each cached clip; the music node itself is kept for later use.
        /// </summary>
        public void UnloadAll()
        {
            StopBGMusic();

            foreach (AudioNode source in _availableSFXSources)
            {
                GameObject.Destroy(source.gameObject);
            }
            _availableSFXSources.Clear();

            foreach (var kvp in _cacheClips)
            {
                Resources.UnloadAsset(kvp.Value);
            }
            _cacheClips.Clear();
        }

        public void PlayBGMusic(string filename)
        {
            PlayBGMusic(filename, 1.0f);
        }

        public void PlayBGMusic(string filename, float volume)
        {
            // A playing track is stopped and its clip flushed, so the new one is fetched again
            // through GetAsycAudioAsset.
            if (_sourceMusic.IsPlaying) StopBGMusic();

            // Looping keeps IsFinished false, so the music node never cleans itself up when a
            // track ends.
            _sourceMusic.Init(this, filename, true);
            _sourceMusic.SetVolume(volume, MasterVolumeMusic);
            _sourceMusic.Play();
        }
        
        public void StopBGMusic()
        {
            _sourceMusic.StopAndFlush();
        }

        public void SetMasterVolumeMusic(float newVolume)
        {
            _masterVolumeMusic = Mathf.Max(0, newVolume);
            _sourceMusic.ChangeMasterVolume(newVolume);
        }

        public void PlaySFX(string filename, float volume = 1.0f)
        {
            if (string.IsNullOrEmpty(filename)) return;

            // Each call makes a new node, so overlapping calls play overlapping copies.
            AudioNode newSFXSource = CreateNewSource("source_" + filename, unmanaged: false);
            newSFXSource.Init(this, filename, loop: false);
            newSFXSource.SetVolume(volume, MasterVolumeSFX);
            newSFXSource.Play();
        }

        public void PlaySFXNoOverlap(string filename, int period = 10, float volume = 1.0f)
        {
            // Missing entries count as frame 0. Example with period 10: last played at frame 100,
            // a call at frame 110 gives a difference of 10 and is skipped, while frame 111 plays
            // and stores 111.
            var frameDiff = Time.frameCount - _lastPlayedSFX.GetValueOrDefault(filename);
            if (frameDiff > period) {
                PlaySFX(filename, volume);
                _lastPlayedSFX[filename] = Time.frameCount;
            }
        }

        public void SetMasterVolumeSFX(float newVolume)
        {
            _masterVolumeSFX = Mathf.Max(0, newVolume);

            // Only registered nodes are updated; new effects pick up the value through SetVolume
            // in PlaySFX.
            foreach (AudioNode source in _availableSFXSources)
            {
                source.ChangeMasterVolume(MasterVolumeSFX);
            }
        }

        #region Asset Loading
        public void GetAsycAudioAsset(string filename, OnRetrieveAudioAsset callback)
        {
            // Names without a dot get ".wav", so "click" and "click.wav" share one cache entry.
            if (!filename.Contains(".")) filename += ".wav";
            if (_cacheClips.ContainsKey(filename))
            {
                // A cached clip is handed back synchronously, before this method returns.
                callback(_cacheClips[filename]);
                return;
            }
            
            StartCoroutine(StartLoadingNewAudioAsset(filename, callback));
        }

        private IEnumerator StartLoadingNewAudioAsset(string filename, AudioController.OnRetrieveAudioAsset callback)
        {
            // If there's no extension, assume it's wav
            if (!filename.Contains(".")) filename += ".wav";

            AssetLoadRequest assetLoadRequest = Belsavel.Core.AssetManager.Instance.LoadAsset(filename, true);
            // The load request is itself run as a coroutine and waited on only when not already
            // finished.
            if (!assetLoadRequest.IsFinished) yield return StartCoroutine(assetLoadRequest);

            AudioClip clip = assetLoadRequest.Asset<AudioClip>();
            // When no AudioClip comes back the coroutine ends here and the callback is not called.
            if (clip == null) yield break;

            // Waits one frame, then checks the cache again: another load of the same file may have
            // stored its clip meanwhile, and reusing that instance keeps one clip per file name.
            yield return null;
            
            if (clip) 
            {
                if (_cacheClips.ContainsKey(filename)) {
                    clip = _cacheClips[filename];
                } else {
                    _cacheClips.Add(filename, clip);
                }
            }
            
            callback(clip);
        }
        #endregion

        #region AudioSource Management
        public void RegisterAudioNode(AudioNode node)
        {
            // Duplicate registrations are ignored.
            if (_availableSFXSources.Contains(node)) return;

            _availableSFXSources.Add(node);
        }

        public void UnregisterAudioNode(AudioNode node)
        {
            if (!_availableSFXSources.Contains(node)) return;

            _availableSFXSources.Remove(node);
        }

        private AudioNode CreateNewSource(string name, bool unmanaged = false)
        {
            GameObject sourceGO = new GameObject(name);
            sourceGO.transform.SetParent(this.transform);

            AudioNode source    = sourceGO.AddComponent<AudioNode>();
            source.Unmanaged    = unmanaged;

            return source;
        }
        #endregion

        public void UpdateMusicVolumeWithUserSettings()
        {
            // Maps the user's on/off setting to full or zero volume.
            SetMasterVolumeMusic(UserInfo.Instance.MusicSoundEnabled ? 1.0f : 0.0f);
        }
        
        public void UpdateSFXVolumeWithUserSettings()
        {
            SetMasterVolumeSFX(UserInfo.Instance.EffectsSoundEnabled ? 1.0f : 0.0f);
        }

    }
}
