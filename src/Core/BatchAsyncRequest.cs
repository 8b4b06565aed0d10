using System.Collections;
using System.Collections.Generic;

namespace Belsavel.Core
{
	/// <summary>
	/// Waits in a coroutine until every request of the batch has finished. The requests run on
	/// their own; Error is the first error among them.
	/// </summary>
	public class BatchAsyncRequest : IEnumerator, IAsyncRequest
	{
		private List<IAsyncRequest> _requests;

		public BatchAsyncRequest(List<IAsyncRequest> requests)
		{
			_requests = requests;
		}

		public string Error
		{
			get
			{
				foreach (IAsyncRequest request in _requests)
				{
					if (request.Error != null)
					{
						return request.Error;
					}
				}
				return null;
			}
		}

		public bool IsFinished
		{
			get
			{
				foreach (IAsyncRequest request in _requests)
				{
					if (!request.IsFinished)
					{
						return false;
					}
				}
				return true;
			}
		}

		#region IEnumerator interface
		public object Current { get { return null; } }

		public bool MoveNext() { return !IsFinished; }

		public void Reset() { }
		#endregion
	}
}
