// The game server stand-in: not a rebuilt server. It listens where the game's settings point (AppConfig.ApiConnectUrl),
// reads the game's RequestMessage-based requests, answers login with a game context and one model value per key from
// its plain data file (ServerData.json), records the change events it receives, and answers an unknown method with a
// call-result error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;
using Belsavel.Core;
using Belsavel.Core.API;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace GameServer
{
	public sealed class GameServer : IDisposable
	{
		/// <summary>The part of every request the server reads first: field 1 of each typed request is its RequestMessage.</summary>
		[ProtoContract]
		class Envelope : ProtobufMessage
		{
			[ProtoMember(1)]
			public RequestMessage requestMessage;
		}

		readonly HttpListener _listener = new HttpListener();
		readonly string _dataFile;
		readonly List<IChangeEvent> _received = new List<IChangeEvent>();
		readonly List<string> _methods = new List<string>();
		readonly HashSet<string> _failing = new HashSet<string>();
		uint _changeEventVersion;

		/// <summary>Starts answering at the game's API address (for example http://127.0.0.1:8888/api.php).</summary>
		public GameServer(string apiUrl, string dataFile)
		{
			_dataFile = dataFile;
			var uri = new Uri(apiUrl);
			_listener.Prefixes.Add(uri.GetLeftPart(UriPartial.Authority) + "/");
			_listener.Start();
			Task.Run(Serve);
		}

		/// <summary>The change events received in applied changes and piggybacked on requests, oldest first.</summary>
		public IList<IChangeEvent> ReceivedChangeEvents { get { lock (_received) return _received.ToList(); } }

		/// <summary>The methods called, oldest first.</summary>
		public IList<string> ReceivedMethods { get { lock (_received) return _methods.ToList(); } }

		/// <summary>Makes the next calls of a method answer a call-result error (as the game's server does when it rejects changes).</summary>
		public void Reject(string method, bool reject)
		{
			lock (_received)
			{
				if (reject) _failing.Add(method);
				else _failing.Remove(method);
			}
		}

		public void Dispose()
		{
			try { _listener.Stop(); } catch (ObjectDisposedException) { }
			_listener.Close();
		}

		async Task Serve()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext context;
				try { context = await _listener.GetContextAsync(); }
				catch (Exception) { return; }
				try
				{
					byte[] answer = Answer(context.Request);
					context.Response.StatusCode = answer == null ? 404 : 200;
					if (answer != null) await context.Response.OutputStream.WriteAsync(answer, 0, answer.Length);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("[GameServer] " + e);
					context.Response.StatusCode = 500;
				}
				context.Response.Close();
			}
		}

		byte[] Answer(HttpListenerRequest request)
		{
			if (request.HttpMethod != "POST" || !request.Url.AbsolutePath.EndsWith("/api.php")) return null;
			byte[] body;
			using (var memory = new MemoryStream())
			{
				request.InputStream.CopyTo(memory);
				body = memory.ToArray();
			}
			RequestMessage header = ProtobufMessage.Deserialize<Envelope>(body).requestMessage;
			var response = new ResponseMessage();
			lock (_received)
			{
				_methods.Add(header.method);
				foreach (SelfDescribingProtobufMessage e in header.changeEvents ?? new SelfDescribingProtobufMessage[0])
				{
					var changeEvent = e.GetContainedMessage() as IChangeEvent;
					if (changeEvent == null) continue;
					if (_failing.Contains(header.method)) continue;
					_received.Add(changeEvent);
					_changeEventVersion = Math.Max(_changeEventVersion, changeEvent.ChangeEventMessage.version);
				}
				if (_failing.Contains(header.method))
				{
					// The server keeps its own data: the client is told to drop its local changes.
					response.ErrorMessage = new ErrorMessage { code = 409, message = "Rejected: " + header.method, errorType = ErrorMessage.ErrorType.CallResultError };
					response.callResult.clearLocalData = true;
					response.gameContext = ReadGameContext().Serialize();
					return response.Serialize();
				}
			}
			switch (header.method)
			{
				case "login":
					FillLogin(response);
					break;
				case "applyChanges":
					break;
				default:
					response.ErrorMessage = new ErrorMessage { code = 404, message = "Unknown method: " + header.method, errorType = ErrorMessage.ErrorType.CallResultError };
					break;
			}
			return response.Serialize();
		}

		/// <summary>The game context and every model of the data file.</summary>
		void FillLogin(ResponseMessage response)
		{
			using (JsonDocument data = JsonDocument.Parse(File.ReadAllText(_dataFile)))
			{
				response.gameContext = ReadGameContext().Serialize();
				var keys = new List<string>();
				var values = new List<byte[]>();
				foreach (JsonElement model in data.RootElement.GetProperty("models").EnumerateArray())
				{
					Type type = FindType(model.GetProperty("type").GetString());
					var value = (ISerializableByteArray)JsonBinder.Read(model.GetProperty("value"), type);
					var userInfo = value as IUserInfoMessage;
					if (userInfo != null) userInfo.UserInfo.serverTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
					keys.Add(model.GetProperty("key").GetString());
					values.Add(new SelfDescribingProtobufMessage(value).Serialize());
				}
				response.modelKeys = keys.ToArray();
				response.modelValues = values.ToArray();
			}
		}

		/// <summary>The data file's game context, with the last change event version the server has applied.</summary>
		GameContextMessage ReadGameContext()
		{
			using (JsonDocument data = JsonDocument.Parse(File.ReadAllText(_dataFile)))
			{
				var gameContext = (GameContextMessage)JsonBinder.Read(data.RootElement.GetProperty("gameContext"), typeof(GameContextMessage));
				lock (_received)
				{
					_changeEventVersion = Math.Max(_changeEventVersion, gameContext.ChangeEventVersion);
					gameContext.ChangeEventVersion = _changeEventVersion;
				}
				return gameContext;
			}
		}

		static Type FindType(string name)
		{
			Type type = typeof(ResponseMessage).Assembly.GetType(name);
			if (type == null) throw new InvalidDataException("ServerData.json names an unknown message type " + name);
			return type;
		}
	}
}
