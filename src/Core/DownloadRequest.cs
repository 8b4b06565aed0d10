/*
 * Typed view of a Download for callers. It forwards error, progress, finish state and asset to the
 * download and can be yielded, waiting until the download finishes. DownloadRequestError is a
 * failure that is already finished and has no download behind it.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Belsavel.Core
{
public class DownloadRequest<T> : IEnumerator, IAsyncRequest where T : class
{
	private Download _download;

	public DownloadRequest(Download download)
	{
		this._download = download;
	}

	#region IAsyncRequest interface

	public virtual string Error
	{
		get { return this._download.Error; }
	}

	public virtual T DownloadAsset
	{
		get { return this._download.GetAsset<T>(); }
	}

	public virtual bool IsFinished
	{
		get { return this._download.IsFinished; }
	}

	public virtual float Progress
	{
		get { return this._download.Progress; }
	}

	#endregion

	#region IEnumerator interface

	public object Current
	{
		get { return null; }
	}

	public virtual bool MoveNext()
	{
		return this._download.MoveNext();
	}

	public void Reset()
	{
	}

	#endregion
}

public class DownloadRequestError<T> : DownloadRequest<T> where T : class
{
	private string _errorMessage;

	/// <summary>
	/// The base receives null, so every member that would touch _download is overridden. Because
	/// MoveNext returns false, yielding this request ends at once.
	/// </summary>
	public DownloadRequestError(string errorMessage)
		: base(null)
	{
		this._errorMessage = errorMessage;
	}
	
	public override string Error
	{
		get {return _errorMessage;}
	}
	
	public override T DownloadAsset
	{
		get{  return null;}
	}
	
	public override bool IsFinished
	{
		get {return true;}
	}
	
	public override float Progress
	{
		get {return 1.0f;}
	}
	
	public override bool MoveNext()
	{
		return false;
	}
}
}
