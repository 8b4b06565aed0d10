/*
 * Extends IEnumerator so it can be stepped, and reports bytes, error message, status code and
 * error state.
 */
using System.Collections;

namespace Belsavel.Core.API
{
	public interface IHttpRequest : IEnumerator
	{
		byte[] Bytes();
		string ErrorMessage();
		int StatusCode();
		bool HasError();
		void Start();
	}
}
