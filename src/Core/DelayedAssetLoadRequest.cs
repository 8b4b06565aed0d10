/*
 * Stands in for an asset load whose bundle is still downloading. AssetManager either sets
 * DelayedLoadRequest once the loaders are ready or calls CancelRequest on failure. Until then it
 * reports unfinished, zero progress, no error and a null asset.
 */
using System;

namespace Belsavel.Core
{
public class DelayedAssetLoadRequest : AssetLoadRequest
{
	const string kCancelError = "Error: Canceled before delayed load request started";

	bool _canceled;
	string _assetName;
	
	public AssetLoadRequest DelayedLoadRequest { get; set; }

	public override string Error
	{
		get
		{
			// Cancellation takes precedence even if a real request was already attached.
			if (this._canceled)
			{
				return kCancelError;
			}
			if (this.DelayedLoadRequest != null)
			{
				return this.DelayedLoadRequest.Error;
			}
			return null;
		}
	}

	public override bool IsFinished
	{
		get { return this._canceled || (this.DelayedLoadRequest != null && this.DelayedLoadRequest.IsFinished); }
	}

	public override float Progress
	{
		get
		{
			if (this._canceled || this.DelayedLoadRequest == null)
			{
				return 0;
			}
			return this.DelayedLoadRequest.Progress;
		}
	}

	public override T Asset<T>()
	{
		if (!this._canceled && this.DelayedLoadRequest != null)
		{
			return this.DelayedLoadRequest.Asset<T>();
		}
		return null;
	}

	public string AssetName
	{
		get { return this._assetName; }
	}

	public DelayedAssetLoadRequest(string assetName)
	{
		this._assetName = assetName;
	}

	public void CancelRequest()
	{
		this._canceled = true;
	}
}
}
