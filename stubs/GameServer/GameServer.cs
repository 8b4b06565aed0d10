// The game server stand-in: not a rebuilt server. It listens where the game's settings point (AppConfig.ApiConnectUrl),
// reads the game's RequestMessage-based requests, answers login with a game context and one model value per key from
// its plain data file (ServerData.json), records the change events it receives and has not applied yet (rejecting a batch
// with one it cannot apply, and answering it with its own data, as login), verifies the Android purchases the game
// reports, resets the user, and answers an unknown method with a call-result error. As the content server it serves the asset bundle
// files of its Bundles folder (Bundles/OS/...) at /images/OS/..., where DownloadManager's base URL points.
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

		/// <summary>The game's GooglePlayTransactionMessage as the server reads it: the product id, the store's order data (JSON) and its signature.</summary>
		[ProtoContract]
		class AndroidMarketTransaction : ProtobufMessage
		{
			[ProtoMember(2)]
			public string id;
			[ProtoMember(3)]
			public string data;
			[ProtoMember(4)]
			public string signature;
		}

		const string kContentPath = "/images/";

		readonly HttpListener _listener = new HttpListener();
		readonly string _dataFile;
		readonly string _bundleFolder;
		readonly List<string> _downloads = new List<string>();
		readonly List<IChangeEvent> _received = new List<IChangeEvent>();
		readonly List<string> _methods = new List<string>();
		readonly HashSet<string> _failing = new HashSet<string>();
		uint _changeEventVersion;

		/// <summary>Starts answering at the game's API address (for example http://127.0.0.1:8888/api.php).</summary>
		public GameServer(string apiUrl, string dataFile)
		{
			_dataFile = dataFile;
			_bundleFolder = Path.Combine(AppContext.BaseDirectory, "Bundles");
			var uri = new Uri(apiUrl);
			_listener.Prefixes.Add(uri.GetLeftPart(UriPartial.Authority) + "/");
			_listener.Start();
			Task.Run(Serve);
		}

		/// <summary>The server's time in seconds, stamped on the user info it answers: the machine's clock, unless the player of the game hands it the device's.</summary>
		public Func<long> Clock { get; set; } = () => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

		/// <summary>The change events received in applied changes and piggybacked on requests, oldest first.</summary>
		public IList<IChangeEvent> ReceivedChangeEvents { get { lock (_received) return _received.ToList(); } }

		/// <summary>The methods called, oldest first.</summary>
		public IList<string> ReceivedMethods { get { lock (_received) return _methods.ToList(); } }

		/// <summary>The content paths (under /images/) of the bundle files served, oldest first.</summary>
		public IList<string> ReceivedDownloads { get { lock (_received) return _downloads.ToList(); } }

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
			if (request.HttpMethod == "GET" && request.Url.AbsolutePath.StartsWith(kContentPath)) return ReadBundle(Uri.UnescapeDataString(request.Url.AbsolutePath.Substring(kContentPath.Length)));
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
				SelfDescribingProtobufMessage[] changeEvents = header.changeEvents ?? new SelfDescribingProtobufMessage[0];
				bool rejected = _failing.Contains(header.method) || changeEvents.Any(e => CannotApply(e.GetContainedMessage()));
				foreach (SelfDescribingProtobufMessage e in changeEvents)
				{
					var changeEvent = e.GetContainedMessage() as IChangeEvent;
					// A batch sent again (the game's cache after a restart) holds events the server has already applied.
					if (changeEvent == null || rejected || changeEvent.ChangeEventMessage.version <= _changeEventVersion) continue;
					_received.Add(changeEvent);
					_changeEventVersion = Math.Max(_changeEventVersion, changeEvent.ChangeEventMessage.version);
				}
				if (rejected)
				{
					// The server keeps its own data: the client is told to drop its local changes and is given the server's, as at login.
					response.ErrorMessage = new ErrorMessage { code = 409, message = "Rejected: " + header.method, errorType = ErrorMessage.ErrorType.CallResultError };
					response.callResult.clearLocalData = true;
					FillLogin(response);
					return response.Serialize();
				}
			}
			switch (header.method)
			{
				case "login":
					FillLogin(response);
					break;
				case "applyChanges":
					response.gameContext = ReadGameContext().Serialize();
					break;
				case "resetUser":
					// The user's data is the data file's again: the stand-in keeps only the change event version it applied.
					lock (_received) _changeEventVersion = 0;
					break;
				case "processProtobufAndroidMarketTransactions":
					string refusal = VerifyAndroidPurchase(ProtobufMessage.Deserialize<AndroidMarketTransaction>(body));
					if (refusal != null)
						response.ErrorMessage = new ErrorMessage { code = 403, message = "We could not verify this purchase: " + refusal, errorType = ErrorMessage.ErrorType.CallResultError };
					break;
				default:
					response.ErrorMessage = new ErrorMessage { code = 404, message = "Unknown method: " + header.method, errorType = ErrorMessage.ErrorType.CallResultError };
					break;
			}
			return response.Serialize();
		}

		/// <summary>A change event the server cannot apply: skipping a task of a quest that does not exist (DebugActions' sync
		/// sends quest -1 to force a sync error).</summary>
		static bool CannotApply(object changeEvent)
		{
			var skip = changeEvent as SkipQuestTaskChangeEventMessage;
			return skip != null && skip.questId < 0;
		}

		/// <summary>A bundle file of the Bundles folder; null (404) for a path that names none.</summary>
		byte[] ReadBundle(string path)
		{
			string file = Path.GetFullPath(Path.Combine(_bundleFolder, path));
			if (!file.StartsWith(_bundleFolder + Path.DirectorySeparatorChar) || !File.Exists(file)) return null;
			lock (_received) _downloads.Add(path);
			return File.ReadAllBytes(file);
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
					if (userInfo != null) userInfo.UserInfo.serverTime = Clock();
					keys.Add(model.GetProperty("key").GetString());
					values.Add(new SelfDescribingProtobufMessage(value).Serialize());
				}
				response.modelKeys = keys.ToArray();
				response.modelValues = values.ToArray();
			}
		}

		/// <summary>
		/// Checks a purchase the store has charged and consumed; null when it holds, else why not. The stand-in's rule: the
		/// product is one of its store products (the data file's StoreProductListMessage) and the store's order data names
		/// that product as purchased. The game's server would also check the store's signature of the order data against
		/// the app's key; the billing stand-in signs nothing (its purchases carry an empty signature), so this stand-in
		/// cannot check one. A verified purchase is granted by answering success: the game adds the product's gems itself
		/// when this request succeeds (FavorPackage through StoreProduct), so the answer carries no UserInfo model, which
		/// would count them twice.
		/// </summary>
		string VerifyAndroidPurchase(AndroidMarketTransaction transaction)
		{
			bool sold;
			using (JsonDocument data = JsonDocument.Parse(File.ReadAllText(_dataFile)))
			{
				sold = data.RootElement.GetProperty("models").EnumerateArray()
					.Where(m => m.GetProperty("type").GetString() == typeof(Belsavel.Shop.StoreProductListMessage).FullName)
					.Select(m => (Belsavel.Shop.StoreProductListMessage)JsonBinder.Read(m.GetProperty("value"), typeof(Belsavel.Shop.StoreProductListMessage)))
					.Any(list => list.products != null && list.products.Any(p => p.productId == transaction.id));
			}
			if (!sold) return "no store product " + transaction.id;
			try
			{
				using (JsonDocument order = JsonDocument.Parse(transaction.data ?? ""))
				{
					JsonElement productId, state;
					if (!order.RootElement.TryGetProperty("productId", out productId) || productId.GetString() != transaction.id)
						return "the order is not for " + transaction.id;
					if (!order.RootElement.TryGetProperty("purchaseState", out state) || state.GetInt32() != 0)
						return "the order is not paid";
				}
			}
			catch (Exception e) when (e is JsonException || e is InvalidOperationException)
			{
				return "unreadable order data";
			}
			return null;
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
