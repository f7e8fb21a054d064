/*
 * Lets Actions appear in JSON as a plain array of action objects rather than an object with a
 * Value property.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  public class ActionsJsonConverter : JsonConverter<Actions>
  {
    public override Actions Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
      // Each element is read through Action_'s converter, and an empty array gives an empty list.
      return new Actions
      {
        Value = JsonSerializer.Deserialize<IList<Action_>>(ref reader, options)
      };
    }

    public override void Write(Utf8JsonWriter writer, Actions value, JsonSerializerOptions options)
    {
      // Only the inner list is written, which keeps the array shape that Read expects.
      JsonSerializer.Serialize(writer, value.Value, options);
    }
  }
}
