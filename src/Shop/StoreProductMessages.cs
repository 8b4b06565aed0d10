/*
 * Protobuf request bodies that report store transactions to the server. In each message, field 1
 * holds the required RequestMessage envelope and the transaction fields start at 2. The Google
 * Play message is built from a finished purchase: it copies the product id, the purchase's
 * original JSON and its signature, and names the server method to call.
 */
using System;

using Belsavel.Core;
using Belsavel.Core.API;
using Belsavel.Core.Protobuf;

namespace Belsavel.Shop
{
    [ProtoBuf.ProtoContract()]
    public class AppleStoreTransactionMessage : ProtobufMessage, IAPIRequest, ISerializableByteArray
    {
        /// <summary>
        /// The tag numbers fix the wire format the server reads, so renumbering a member breaks
        /// decoding.
        /// </summary>
        [ProtoBuf.ProtoMember(2)]
        public String productIdentifier;

        [ProtoBuf.ProtoMember(3)]
        public String transactionIdentifier;

        [ProtoBuf.ProtoMember(4)]
        public String transactionReceipt;

        [ProtoBuf.ProtoMember(5)]
        public String status;

        [ProtoBuf.ProtoMember(6)]
        public Int32 quantity;

        [ProtoBuf.ProtoMember(7)]
        public String localPrice;

        [ProtoBuf.ProtoMember(8)]
        public String currencyCode;

        #region IAPIRequest Implementation
        [ProtoBuf.ProtoMember(1, Name = "requestMessage", IsRequired = true)]
        public RequestMessage RequestMessage { get; set; }
        #endregion
    }

    [ProtoBuf.ProtoContract()]
    public class GooglePlayTransactionMessage : ProtobufMessage, IAPIRequest, ISerializableByteArray
    {
        public GooglePlayTransactionMessage(GooglePurchase googlePurchase)
        {
            // The method name, ver and path on the envelope are fixed values sent with every
            // Google Play transaction.
            RequestMessage = new RequestMessage("processProtobufAndroidMarketTransactions");
            RequestMessage.ver = "patch2";
            RequestMessage.path = "b";

            id = googlePurchase.productId;
            // The original JSON and signature are passed through unchanged, so the server receives
            // exactly what the store signed.
            data = googlePurchase.originalJson;
            signature = googlePurchase.signature;
        }

        [ProtoBuf.ProtoMember(2)]
        public String id;
        [ProtoBuf.ProtoMember(3)]
        public String data;
        [ProtoBuf.ProtoMember(4)]
        public String signature;

        #region IAPIRequest Implementation
        [ProtoBuf.ProtoMember(1, Name = "requestMessage", IsRequired = true)]
        public RequestMessage RequestMessage { get; set; }
        #endregion
    }
}
