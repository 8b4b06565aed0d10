/*
 * Exposes the notice list from game-context data, giving an empty list while the data is not
 * available.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using UnityEngine;

namespace Belsavel.DisplayNotice {
  public class DisplayNotices : GameContextModel<DisplayNoticesMessage, DisplayNotices> {

    public List<object> Notices {
      get {
        if (!IsAvailable())
          return new List<object>();
        return Data.displayNotices;
      }
    }

  }
}
