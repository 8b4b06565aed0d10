using UnityEngine;

namespace Belsavel.Core.API
{
	/// <summary>
	/// An HTTP POST of raw bytes through the engine's WWW. After Start it enumerates (one frame per
	/// step) until the answer has arrived.
	/// </summary>
	public class WWWHttpRequest : IHttpRequest
	{
		private readonly string _url;
		private readonly byte[] _postData;
		private WWW _www;

		public WWWHttpRequest(string url, byte[] postData)
		{
			_url = url;
			_postData = postData;
		}

		public void Start()
		{
			_www = new WWW(_url, _postData);
		}

		public byte[] Bytes()
		{
			return _www.bytes;
		}

		public string ErrorMessage()
		{
			return _www.error;
		}

		/// <summary>
		/// The code from the "STATUS" header ("HTTP/1.1 200 OK" gives 200); 0 when no answer came.
		/// </summary>
		public int StatusCode()
		{
			string status;
			if (!_www.responseHeaders.TryGetValue("STATUS", out status))
			{
				return 0;
			}
			string[] parts = status.Split(' ');
			int code;
			return parts.Length > 1 && int.TryParse(parts[1], out code) ? code : 0;
		}

		public bool HasError()
		{
			return !string.IsNullOrEmpty(_www.error);
		}

		#region IEnumerator
		public object Current { get { return null; } }

		public bool MoveNext()
		{
			return _www != null && !_www.isDone;
		}

		public void Reset() {}
		#endregion
	}
}
