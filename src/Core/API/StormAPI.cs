using System.Collections;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.Initialization;
using Belsavel.Core.Protobuf;
using UnityEngine;

namespace Belsavel.Core.API
{
	/// <summary>
	/// Sends API requests to the game server: each request is posted over HTTP to
	/// AppConfig.ApiConnectUrl as its serialized bytes, with the pending change events riding on a
	/// blocking call, and the ResponseMessage read from the answer. The static events hear every
	/// request's outcome first, then the request's own observer is told.
	/// </summary>
	public class StormAPI : Singleton<StormAPI>
	{
		public delegate void APIRequestCallback(IAPIRequest request, ResponseMessage response);

		public static event APIRequestCallback OnAPIRequestSuccess = delegate {};
		public static event APIRequestCallback OnAPIRequestError = delegate {};

		/// <summary>
		/// A sync error is a call-result error on a blocking call. ChangeEventController finds it
		/// while handling OnAPIRequestError and raises its OnSyncError once its queues are rebuilt
		/// from the server's version; this is that same event, so its listeners hear it then.
		/// </summary>
		public static event APIRequestCallback OnSyncError
		{
			add { ChangeEventController.OnSyncError += value; }
			remove { ChangeEventController.OnSyncError -= value; }
		}

		private string _apiConnectUrl;

		/// <summary>
		/// Takes the server address from the app config; requests go there from now on.
		/// </summary>
		public void Init()
		{
			_apiConnectUrl = AppConfig.Instance.ApiConnectUrl;
		}

		public void PerformRequest<T>() where T : IAPIRequest, new()
		{
			PerformRequest(new T(), null);
		}

		public void PerformRequest<T>(IAPIRequestObserver observer) where T : IAPIRequest, new()
		{
			PerformRequest(new T(), observer);
		}

		/// <summary>
		/// The request is serialized at once, after the change events are attached, so later
		/// changes to it are not sent. The observer may be null.
		/// </summary>
		public void PerformRequest(IAPIRequest request, IAPIRequestObserver observer)
		{
			ChangeEventController.Instance.PiggybackChangeEventsOntoRequestMessage(request);
			IHttpRequest httpRequest = new WWWHttpRequest(_apiConnectUrl, request.Serialize());
			StartCoroutine(SendRequest(request, httpRequest, observer));
		}

		private IEnumerator SendRequest(IAPIRequest request, IHttpRequest httpRequest, IAPIRequestObserver observer)
		{
			float startTime = Time.realtimeSinceStartup;
			httpRequest.Start();
			yield return httpRequest;

			ResponseMessage response = ReadResponse(httpRequest);
			response.startTime = startTime;
			response.endTime = Time.realtimeSinceStartup;

			if (response.ErrorMessage == null)
			{
				OnAPIRequestSuccess(request, response);
				if (observer != null)
				{
					observer.OnAPIRequestSuccess(request, response);
				}
			}
			else
			{
				if (response.IsConnectionError)
				{
					Debug.LogWarning("API connection error " + response.ErrorMessage.code + ": " + response.ErrorMessage.message);
				}
				OnAPIRequestError(request, response);
				if (observer != null)
				{
					observer.OnAPIRequestError(request, response);
				}
			}
		}

		/// <summary>
		/// A failed transfer (no answer, or an HTTP error status) or an unreadable answer is a
		/// connection error carrying the status code; otherwise the server's response as sent.
		/// </summary>
		private ResponseMessage ReadResponse(IHttpRequest httpRequest)
		{
			if (httpRequest.HasError())
			{
				return ConnectionErrorResponse(httpRequest.StatusCode(), httpRequest.ErrorMessage());
			}
			ResponseMessage response = ProtobufMessage.Deserialize<ResponseMessage>(httpRequest.Bytes());
			if (response == null)
			{
				return ConnectionErrorResponse(httpRequest.StatusCode(), "Unreadable response");
			}
			return response;
		}

		private ResponseMessage ConnectionErrorResponse(int code, string message)
		{
			ResponseMessage response = new ResponseMessage();
			response.ErrorMessage = new ErrorMessage();
			response.ErrorMessage.errorType = ErrorMessage.ErrorType.ConnectionError;
			response.ErrorMessage.code = code;
			response.ErrorMessage.message = message;
			return response;
		}
	}
}
