/*
 * Adapts a DownloadRequest of an AssetBundle to the AssetLoadRequest interface, passing its error,
 * completion and progress straight through from the wrapped download.
 */
using Belsavel.Core;
using UnityEngine;

public class AssetLoaderDownloadRequest : AssetLoadRequest
{
    public AssetLoaderDownloadRequest(DownloadRequest<AssetBundle> downloadRequest)
    {
        DownloadRequest = downloadRequest;
    }

    DownloadRequest<AssetBundle> DownloadRequest { get; set; }

    public override string Error { get { return DownloadRequest.Error; } }
    public override bool IsFinished { get { return DownloadRequest.IsFinished; } }
    public override float Progress { get { return DownloadRequest.Progress; } }

    public override T Asset<T>()
    {
        // Only a request for AssetBundle itself returns the downloaded bundle; any other type
        // gives null.
        if (typeof (T).Equals(typeof (AssetBundle)))
        {
            return DownloadRequest.DownloadAsset as T;
        }

        return null;
    }
}
