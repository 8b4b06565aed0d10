/*
 * Presents notices held in game-context data: NoticeManager reads the list from the DisplayNotices
 * model on Start and again whenever a game-context update includes "DisplayNotices". For each
 * entry that is an INoticeMessage, it creates a view controller by reflection from the type name
 * the message supplies, hands it the message and queues it for background presentation. The notice
 * message types carry their display content and name their own controller.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using Belsavel.UI;
using UnityEngine;
using ProtoBuf;

namespace Belsavel.DisplayNotice {
  [ProtoBuf.ProtoContract]
  public class DisplayNoticesMessage : ProtobufMessage {
    /// <summary>
    /// DynamicType lets the list hold different notice message types; OverwriteList replaces the
    /// list on merge rather than appending to it.
    /// </summary>
    [ProtoBuf.ProtoMember(1, DynamicType = true, OverwriteList = true)]
    public List<object> displayNotices;
  }

  public class NoticeManager : MonoBehaviour {
    private void Start() {
      Belsavel.Core.GameContext.GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
      ProcessDisplayNotices();
    }

    private void OnDestroy() {
      Belsavel.Core.GameContext.GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
    }

    private void HandleOnGameContextUpdated( Dictionary<string, object> updatedKeys ) {
      if(updatedKeys.ContainsKey("DisplayNotices")) {
        ProcessDisplayNotices();
      }
    }

    private void ProcessDisplayNotices() {
      List<object> noticeObjects = Singleton<DisplayNotices>.Instance.Notices;
      if(noticeObjects == null) { return; }

      // Every notice in the list is presented again on each update, not only new ones.
      foreach(object noticeObject in noticeObjects) {
        // Entries that are not notice messages are skipped without a log.
        DisplayNotice.INoticeMessage currentNotice = noticeObject as DisplayNotice.INoticeMessage;
        if(currentNotice != null) {
          try {
            // The named type needs a parameterless constructor; a null or unknown name, or a type
            // that is not an INoticeViewController, throws, and the catch below logs it so the
            // loop goes on to the next notice.
            System.Type controllerType = System.Type.GetType(currentNotice.ControllerNamespaceAndClassName);
            INoticeViewController viewController = System.Activator.CreateInstance(controllerType) as INoticeViewController;
            viewController.SetNoticeMessage(currentNotice);
            viewController.Present(ViewPresentation.Background);
          } catch {
            Debug.Log("Notice Failed to Activate");
          }
        }
      }
    }

  }

  [System.Serializable]
  [ProtoContract]
  public class DisplayNoticeMessage : ProtobufMessage, INoticeMessage {
    [ProtoMember(1)]
    public string requiredVC;
    [ProtoMember(2)]
    public string action;
    [ProtoMember(3)]
    public string icon;
    [ProtoMember(4)]
    public int flags;

    public DisplayNoticeMessage DisplayNotice {
      get { return this; }
    }

    public string ControllerNamespaceAndClassName {
      get { 
        // Returns null, so NoticeManager creates no controller for a bare notice and logs instead.
        return null; 
      }
    }
  }

  [System.Serializable]
  [ProtoContract]
  public class MandatoryNoticeMessage : ProtobufMessage, INoticeMessage {
    [ProtoMember(1)]
    public DisplayNoticeMessage displayNotice;
    [ProtoMember(2)]
    public string url;
    [ProtoMember(3)]
    public string html;
    [ProtoMember(4)]
    public string text;
    [ProtoMember(5)]
    public string buttonImage;
    [ProtoMember(6)]
    public string buttonText;
    [ProtoMember(7)]
    public string backgroundImage;
    [ProtoMember(8)]
    public string headerImage;
    [ProtoMember(9)]
    public string headerText;

    public DisplayNoticeMessage DisplayNotice {
      get { return displayNotice; }
    }

    public string ControllerNamespaceAndClassName {
      get { 
        // Must match the controller's full type name for the reflection lookup in NoticeManager.
        return "Belsavel.DisplayNotice.MandatoryNoticeViewController"; 
      }
    }
  }
}
