/*
 * Both callbacks receive the originating request and its ResponseMessage, for success or error.
 */
using Belsavel.Core.API;

namespace Belsavel.Core.API
{
	public interface IAPIRequestObserver
	{
		void OnAPIRequestSuccess( IAPIRequest request, ResponseMessage response );
		void OnAPIRequestError( IAPIRequest request, ResponseMessage response );
	}
}
