/*
 * Downloads the asset bundles of the packages an IPackageReporter supplies, one package after
 * another, and reports progress. RegisterPackageReporter must be called before StartDownloading;
 * an optional IPackageManagerAssistant sets the order. StartDownloading restarts a single
 * coroutine that gives each package not yet downloaded a BatchAsyncRequest of AssetManager cache
 * loaders and waits for it. Completion is judged per bundle from
 * AssetManager.IsLoaderFinishedDownloading, not from the requests, and the counters behind
 * Progress reset to zero when a run ends or is stopped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.Core
{
    public class PackageManager : Singleton<PackageManager> 
    {
        /// <summary>
        /// Keyed by package name; holds only the package the run is waiting on, and is created in
        /// Awake, so Awake must run before StopDownloading.
        /// </summary>
        private Dictionary<string, IAsyncRequest> ActiveRequests { get; set; }
        private IPackageReporter Reporter { get; set; }
        private IPackageManagerAssistant Assistant { get; set; }
        private int TotalPackagesDownloading { get; set; }
        private int CompletedDownloadedPackages { get; set; }
        
        public void RegisterPackageReporter(IPackageReporter reporter) 
        {
            this.Reporter = reporter;
        }
        
        public void RegisterPackageManagerAssistant(IPackageManagerAssistant assistant) 
        {
            this.Assistant = assistant;
        }
        
        /// <summary>
        /// Starts the process of downloading the packages
        /// </summary>
        public void StartDownloading() 
        {
            StopDownloading();
            // Started by name so StopCoroutine("DownloadPackages") can find and stop it.
            StartCoroutine("DownloadPackages");
        }

        /// <summary>
        /// Stops the current process of downloading the packages,
        /// and clears all the current requests and progress
        /// </summary>
        public void StopDownloading() 
        {
            StopCoroutine("DownloadPackages");
            ActiveRequests.Clear();
            CompletedDownloadedPackages = 0;
            TotalPackagesDownloading = 0;
        }
        
        /// <summary>
        /// returns whether the package manager is carrying on any downloads
        /// </summary>
        public bool IsDownloading() 
        {
            // True from the start of a run until it ends or is stopped, since only then is the
            // total reset to 0.
            return TotalPackagesDownloading > 0;
        }
        
        /// <summary>
        /// The progress of the downloaded packages
        /// </summary>
        public float Progress() 
        {
            if (TotalPackagesDownloading == 0) {
                // With no run in progress, progress reads as complete.
                return 1.0f;
            }
            // Counts whole packages, including those already downloaded before the run; 3 of 4
            // gives 0.75.
            return (float)CompletedDownloadedPackages/TotalPackagesDownloading;
        }
        
        private IEnumerator DownloadPackages() 
        {
            // The reporter's packages are read once per run.
            IList<IPackage> packagesToDownload = Reporter.Packages.Values.ToList();
            if (Assistant != null) 
            {   
                packagesToDownload = Assistant.PrioritizePackages(packagesToDownload);
            }

            TotalPackagesDownloading = packagesToDownload.Count;
            CompletedDownloadedPackages = 0;
            
            foreach (IPackage package in packagesToDownload) {
                if (!IsDownloaded(package)) {
                    BatchAsyncRequest request = StartDownloadingPackage(package);
                    ActiveRequests[package.Name] = request;
                    yield return StartCoroutine(request);
                    // A failed package is only logged; it still counts as completed and the loop
                    // moves on.
                    if (request.Error != null) {
                        Debug.LogWarningFormat("Failed package {0} with error {1}", package.Name, request.Error);
                    }
                }

                CompletedDownloadedPackages += 1;
                
                ActiveRequests.Remove(package.Name);  
            }
            
            // Resets the counters so IsDownloading() turns false and Progress() returns 1.
            StopDownloading();
        }
        
        /// <summary>
        /// Returns whether a package has been downloaded
        /// </summary>
        public bool IsDownloaded(string packageName) 
        {
            return (Reporter.Packages.ContainsKey(packageName) && IsDownloaded(Reporter.Packages[packageName]));
        }
        
        public bool IsDownloaded(IPackage package) 
        {
            // Complete only when every bundle of the package has finished downloading.
            return PackageDownloadProgress(package) >= 1.0;
        }
        
        /// <summary>
        /// Returns whether a package is being downloaded
        /// </summary>
        public bool IsDownloading(string packageKey) {
            return Reporter.Packages.ContainsKey(packageKey) && IsDownloading(Reporter.Packages[packageKey]);
        }
        
        public bool IsDownloading(IPackage p) {
            // True only while the run is waiting on this package's request.
            return ActiveRequests.ContainsKey(p.Name);
        }
        
        /// <summary>
        /// returns the normalized progress of a downloading package
        /// </summary>
        public float PackageDownloadProgress(string packageKey) 
        {
            if (Reporter.Packages.ContainsKey(packageKey)) {
                return PackageDownloadProgress(Reporter.Packages[packageKey]);
            }
            return 0;
        }
        
        public float PackageDownloadProgress(IPackage package)
        {
            AssetManager assetManager = AssetManager.Instance;
            int finished = 0;
            foreach (string bundleName in package.Bundles) {
                if (assetManager.IsLoaderFinishedDownloading(bundleName)) {
                    finished++;
                }
            }
            // Fraction of finished bundles; 1 of 4 gives 0.25.
            return (float)finished/package.Bundles.Count;         
        }
        
        private BatchAsyncRequest StartDownloadingPackage(IPackage package) 
        {
            AssetManager assetManager = AssetManager.Instance;
            List<IAsyncRequest> requests = new List<IAsyncRequest>();
            foreach(string bundleName in package.Bundles) {
                // Finished bundles are skipped and null loader requests dropped, so the batch may
                // be empty.
                if (!assetManager.IsLoaderFinishedDownloading(bundleName)) {
                    IAsyncRequest request = assetManager.CacheLoader(bundleName);
                    if (request != null) {
                        requests.Add(request);
                    }
                }
            }
            return new BatchAsyncRequest(requests);
        }
        
        private void Awake() {
            ActiveRequests = new Dictionary<string, IAsyncRequest>();
        }
    }
}
