/*
 * Holds a list of actions that its converter maps to a bare JSON array.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  [JsonConverter(typeof(ActionsJsonConverter))]
  public class Actions
  {
    public IList<Action_> Value { get; set; }
  }
}
