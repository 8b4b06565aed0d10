/*
 * Returns the received requests and gifts lists straight from the loaded news data, so each call
 * throws if no data is loaded yet.
 */
using UnityEngine;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.GameContext;

namespace Belsavel.Core.GameContext
{
	public class News : GameContextModel<NewsMessage, News>
	{
		public List<ReceivedRequestMessage> ReceivedRequests () {
			return Data.receivedRequests;
		}

		public List<GiftMessage> ReceivedGifts () {
			return Data.receivedGifts;
		}
	}
}
