/*
 * Wraps one WWW request with start, cancel and dispose state, and can be yielded from a coroutine
 * because MoveNext returns true until the download finishes. The started and canceled flags are
 * bits of _requestStateMask. StartRequest creates the WWW through the overridable CreateRequest,
 * and Dispose releases it. GetAsset reads the finished response as a bundle, bytes, texture or
 * audio clip.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;
using WWW = UnityEngine.WWW;

namespace Belsavel.Core
{
public class Download : IDisposable, IEnumerator
{
	private const string kCanceledError = "This request was canceled";
	private const string kDisposedError = "This request has been disposed, and should not be accessed.";

	private const int kCanceledBit = 1;
	private const int kStartedBit = 2;

	public Download(string url)
	{
		this._url = url;
		this._disposed = false;
	}

	public string Url
	{
		get { return this._url; }
	}

	public WWW Request
	{
		get { return this._request; }
	}
	
	public float Progress
	{
		get
		{
			if (this.Request != null)
			{
				return this.Request.progress;
			}
			// CancelRequest disposes the WWW, so Request is null afterwards and a canceled
			// download reports full progress.
			if (this.IsCanceled)
			{
				return 1.0f;
			}
			return 0;
		}
	}

	public bool IsFinished
	{
		get { return this.IsCanceled || (this.Request != null && this.Request.isDone); }
	}

	public bool IsStarted
	{
		get { return (this._requestStateMask & kStartedBit) != 0; }
	}

	public bool IsCanceled
	{
		get { return (this._requestStateMask & kCanceledBit) != 0; }
	}
	
	public string Error
	{
		get
		{
			// Cancellation outranks a WWW error, and disposal is reported only when no WWW remains
			// and the download was not canceled. A download that was never started reports null.
			if (this.IsCanceled)
			{
				return kCanceledError;
			}

			if (this.Request != null)
			{
				return this.Request.error;
			}

			if (this._disposed)
			{
				return kDisposedError;
			}
			return null;
		}
	}
	
	public void StartRequest()
	{
		if (!this._disposed)
		{
			this._request = this.CreateRequest(this.Url);
			this._requestStateMask |= kStartedBit;
		}
		else
		{
			Debug.LogWarningFormat("Trying to start a disposed download request: {0}", Url);
		}
	}

	public void CancelRequest()
	{
		this.Dispose();
		this._requestStateMask |= kCanceledBit;
	}
	
	protected virtual WWW CreateRequest(string url)
	{
		return new WWW(url);
	}

	public T GetAsset<T>() where T : class
	{
		// Unfinished, canceled and failed downloads all return null, as does any T not handled
		// below.
		if (!this.IsFinished || this.IsCanceled || this.Error != null)
		{
			return null;
		}
		
		var type = typeof(T);
		if (type.Equals(typeof(AssetBundle)))
		{
			return this.Request.assetBundle as T;
		}
		
		if (type.Equals(typeof(byte[])))
		{
			return this.Request.bytes as T;
		}

		if (type.Equals(typeof(Texture2D)))
		{
			return this.Request.texture as T;
		}
		
		if (type.Equals(typeof(AudioClip)))
		{
			return this.Request.audioClip as T;
		}
		
		return null;
	}
	
	#region IEnumerator interface
	public object Current	{	get { return null; }}
	
	/// <summary>
	/// A download that has not started is not finished, so a coroutine yielding it keeps waiting
	/// until something starts it.
	/// </summary>
	public bool MoveNext()	{	return !this.IsFinished; }

	public void Reset()
	{	}
	#endregion
	
	#region IDisposable interface
	public void Dispose()
	{
		if (this.Request != null)
		{
			this.Request.Dispose();
			this._request = null;
		}
		
		this._disposed = true;
	}
	#endregion

	bool _disposed;
	int _requestStateMask;
	String _url;
	WWW _request;
}
}
