// Unity engine stand-in: WWW, a real HTTP GET or POST through HttpClient that finishes in the background while frames run.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;

namespace UnityEngine
{
	/// <summary>
	/// An HTTP request started by the constructor: a GET, or a POST when given bytes. The reply
	/// arrives on a worker thread; a coroutine yields the request until isDone, then reads the
	/// bytes, the error and the response headers. LoadFromCacheOrDownload keeps asset bundles in
	/// Caching.
	/// </summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient _client = new HttpClient();

		readonly CancellationTokenSource _cancel = new CancellationTokenSource();
		volatile bool _isDone;
		string _error;
		byte[] _bytes;
		Dictionary<string, string> _responseHeaders = new Dictionary<string, string>();
		AssetBundle _assetBundle;

		WWW() { }

		public WWW(string url) : this(url, null) { }

		/// <summary>Posts the bytes as a form body, as Unity does.</summary>
		public WWW(string url, byte[] postData)
		{
			Send(url, postData, null);
		}

		/// <summary>The bundle version kept in Caching when there is one (done at once); otherwise a GET whose bytes are kept there once it succeeds.</summary>
		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash)
		{
			WWW www = new WWW();
			byte[] cached = Caching.Read(url, hash);
			if (cached != null)
			{
				www._bytes = cached;
				www._isDone = true;
			}
			else
			{
				www.Send(url, null, bytes => Caching.Write(url, hash, bytes));
			}
			return www;
		}

		/// <summary>A version number is kept as the hash 0-0-0-version.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return LoadFromCacheOrDownload(url, new Hash128(0, 0, 0, (uint)version));
		}

		public override bool keepWaiting { get { return !_isDone; } }

		public bool isDone { get { return _isDone; } }

		public float progress { get { return _isDone ? 1f : 0f; } }

		/// <summary>Null on success; the exception's text when the server could not be reached, or "404 Not Found" for an HTTP error status.</summary>
		public string error { get { return _isDone ? _error : null; } }

		/// <summary>The response body; null until done.</summary>
		public byte[] bytes { get { return _isDone ? _bytes : null; } }

		/// <summary>The response headers with upper-case names, and "STATUS" holding the status line ("HTTP/1.1 200 OK").</summary>
		public Dictionary<string, string> responseHeaders { get { return _isDone ? _responseHeaders : new Dictionary<string, string>(); } }

		/// <summary>The bundle read from the bytes (the same one on every call) once the download is done without error.</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (_assetBundle == null && _isDone && _error == null)
				{
					_assetBundle = AssetBundle.CreateFromMemoryImmediate(_bytes);
				}
				return _assetBundle;
			}
		}

		/// <summary>A blank texture once the download is done without error.</summary>
		public Texture2D texture { get { return _isDone && _error == null ? new Texture2D() : null; } }

		/// <summary>A silent clip once the download is done without error.</summary>
		public AudioClip audioClip { get { return _isDone && _error == null ? new AudioClip() : null; } }

		/// <summary>Stops a request still running.</summary>
		public void Dispose()
		{
			_cancel.Cancel();
		}

		/// <summary>Runs the request on a worker thread; onSuccess gets the body of a successful reply before isDone turns true.</summary>
		async void Send(string url, byte[] postData, Action<byte[]> onSuccess)
		{
			System.Threading.Interlocked.Increment(ref Pending);
			HttpRequestMessage request = null;
			try
			{
				request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				using (HttpResponseMessage response = await _client.SendAsync(request, _cancel.Token).ConfigureAwait(false))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					Dictionary<string, string> headers = new Dictionary<string, string>();
					foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers)
					{
						headers[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
					}
					foreach (KeyValuePair<string, IEnumerable<string>> header in response.Content.Headers)
					{
						headers[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
					}
					string status = (int)response.StatusCode + " " + response.ReasonPhrase;
					headers["STATUS"] = "HTTP/" + response.Version + " " + status;
					_responseHeaders = headers;
					_bytes = body;
					_error = response.IsSuccessStatusCode ? null : status;
					if (_error == null && onSuccess != null)
					{
						onSuccess(body);
					}
				}
			}
			catch (Exception e)
			{
				_bytes = new byte[0];
				_error = e.GetBaseException().Message;
			}
			finally
			{
				if (request != null)
				{
					request.Dispose();
				}
				_isDone = true;
				System.Threading.Interlocked.Decrement(ref Pending);
			}
		}

		/// <summary>How many requests are on their way.</summary>
		internal static int Pending;
	}
}
