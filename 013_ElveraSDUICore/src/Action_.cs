/*
 * Abstract base of all actions; its converter picks the subclass from "type".
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  [JsonConverter(typeof(Action_JsonConverter))]
  public abstract class Action_
  {
  }
}
