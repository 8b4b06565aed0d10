/*
 * Protobuf contract for a rate-this-game notice: the shared notice fields plus texts, images and a
 * url, resolved by NoticeManager to RateThisGameNoticeViewController.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using Belsavel.UI;
using Belsavel.DisplayNotice.UI;
using ProtoBuf;

namespace Belsavel.DisplayNotice 
{
  [System.Serializable]
  [ProtoContract]
  public class RateThisGameNoticeMessage : ProtobufMessage, INoticeMessage {
    [ProtoMember(1)]
    public DisplayNoticeMessage displayNotice;
    [ProtoMember(2)]
    public string headerText;
    [ProtoMember(3)]
    public string text;
    [ProtoMember(4)]
    public string buttonText;
    [ProtoMember(5)]
    public string image;
    [ProtoMember(6)]
    public string buttonImage;
    [ProtoMember(7)]
    public string backgroundImage;
    [ProtoMember(8)]
    public string url;

    /// <summary>
    /// Exposes the nested common notice through INoticeMessage.
    /// </summary>
    public DisplayNoticeMessage DisplayNotice {
      get { 
        return displayNotice; 
      }
    }

    /// <summary>
    /// Must match RateThisGameNoticeViewController's full type name, which NoticeManager passes to
    /// Type.GetType.
    /// </summary>
    public string ControllerNamespaceAndClassName {
      get { 
        return "Belsavel.DisplayNotice.RateThisGameNoticeViewController"; 
      }
    }
  }
}
