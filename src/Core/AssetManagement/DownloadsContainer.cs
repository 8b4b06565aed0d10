using System;
using System.Collections;
using System.Collections.Generic;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Core.AssetManagement
{
    /// <summary>
    /// Runs queued downloads as coroutines on this object, keeping at most MaxActiveDownloads in
    /// flight; Awake must run before any download is queued.
    /// </summary>
    public class DownloadsContainer : MonoBehaviour
    {
        private Queue<Download> _pendingDownloads;
        private HashSet<Download> _activeDownloads;
        private Dictionary<string, Download> _downloads; // a tracking dictionary to ensure no duplicated downloads

        /// <summary>
        /// Defaults to zero, and while it stays zero StartNextDownload starts nothing and queued
        /// downloads wait forever.
        /// </summary>
        public int MaxActiveDownloads { get; set; }

        private void Awake()
        {
            _pendingDownloads = new Queue<Download>();
            _activeDownloads = new HashSet<Download>();
            _downloads = new Dictionary<string, Download>();
        }

        // Queue a download and returns a DownloadRequest object.
        public DownloadRequest<T> QueueDownload<T>(Download download) where T : class
        {
            // A second request for the same URL shares the download already tracked instead of
            // queuing it again.
            if (_downloads.ContainsKey(download.Url)) {
                return new DownloadRequest<T>(_downloads[download.Url]);
            }

            // The URL stays tracked until the download finishes, so duplicates are merged only
            // while it is pending or active.
            _downloads[download.Url] = download;

            // Queuing does not start anything; the caller must call StartNextDownload afterwards.
            _pendingDownloads.Enqueue(download);

            return new DownloadRequest<T>(download);
        }

        // Attempt to start a queued download. Returns true if free slots are left
        // to start a download. For example, if MaxActiveDownloads is two and a single
        // download is already processing, this will return true, otherwise -- if a slot
        // has already been taken, it will return false. Using in a loop is therefore
        // safe. You basically wish to call it when you add a new download or when a
        // download is processed.
        public bool StartNextDownload()
        {
            bool hasFreeSlot = false;

            // process download only if we have a spare slot
            while (_activeDownloads.Count < MaxActiveDownloads && _pendingDownloads.Count > 0) {
                Download download = _pendingDownloads.Dequeue();
                StartCoroutine(ProcessDownload(download));
                hasFreeSlot = true;
            }

            return hasFreeSlot;
        }

        // A coroutine to process a download.
        IEnumerator ProcessDownload(Download download)
        {
            // Added before the request starts so the slot counts as taken from this moment on.
            _activeDownloads.Add(download);
            download.StartRequest();

            // wait for coroutine to finish downloading.
            yield return StartCoroutine(download);

            if (download.Error != null) {
                Debug.LogWarningFormat("Download {0} failed:\n{1}", download.Url, download.Error);
            }

            // The slot is freed and the URL untracked before StartNextDownload, so the next queued
            // item can take this slot and the same URL could be queued afresh.
            _activeDownloads.Remove(download);
            _downloads.Remove(download.Url);

            StartNextDownload();

            // This download might die after this call.
            yield return 0;

            // Disposal waits one frame after the next download is started and after any waiter on
            // the request has resumed.
            download.Dispose();
        }
    }
}
