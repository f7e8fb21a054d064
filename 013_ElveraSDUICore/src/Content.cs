/*
 * Abstract base of all content; its converter picks the subclass from "type".
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  [JsonConverter(typeof(ContentJsonConverter))]
  public abstract class Content
  {
  }
}
